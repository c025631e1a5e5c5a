namespace AlmeNia.Properties {
    using System;

    /// <summary>A strongly-typed resource class, for looking up localized strings, etc.</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AlmeNia.Properties.Resources", typeof(global::AlmeNia.Properties.Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AlmeNia {
            get { return ResourceManager.GetString("AlmeNia", resourceCulture); }
        }

        internal static string LoginFailed {
            get { return ResourceManager.GetString("LoginFailed", resourceCulture); }
        }

        internal static string NoDataBase {
            get { return ResourceManager.GetString("NoDataBase", resourceCulture); }
        }

        internal static string InfomationLogged {
            get { return ResourceManager.GetString("InfomationLogged", resourceCulture); }
        }

        internal static string InfWaitProcessEnd {
            get { return ResourceManager.GetString("InfWaitProcessEnd", resourceCulture); }
        }

        internal static string InformationProcessRunning {
            get { return ResourceManager.GetString("InformationProcessRunning", resourceCulture); }
        }

        internal static string InformationDuplicateProductBatch {
            get { return ResourceManager.GetString("InformationDuplicateProductBatch", resourceCulture); }
        }

        internal static string NoCoincidencesFound {
            get { return ResourceManager.GetString("NoCoincidencesFound", resourceCulture); }
        }

        internal static string MandatoryFiels {
            get { return ResourceManager.GetString("MandatoryFiels", resourceCulture); }
        }

        internal static string UserWithProcesses {
            get { return ResourceManager.GetString("UserWithProcesses", resourceCulture); }
        }

        internal static string WarrnningUserExits {
            get { return ResourceManager.GetString("WarrnningUserExits", resourceCulture); }
        }

        internal static string WarningCoupleExits {
            get { return ResourceManager.GetString("WarningCoupleExits", resourceCulture); }
        }

        internal static string WarningLotNameInUse {
            get { return ResourceManager.GetString("WarningLotNameInUse", resourceCulture); }
        }

        internal static string WarningNoCouplesAvailable {
            get { return ResourceManager.GetString("WarningNoCouplesAvailable", resourceCulture); }
        }

        internal static string MMAlmeNiaQCRFormOnlyQCR {
            get { return ResourceManager.GetString("MMAlmeNiaQCRFormOnlyQCR", resourceCulture); }
        }

        internal static string txtQCRModelUn {
            get { return ResourceManager.GetString("txtQCRModelUn", resourceCulture); }
        }

        internal static string QuestionAddCouple {
            get { return ResourceManager.GetString("QuestionAddCouple", resourceCulture); }
        }

        internal static string QuestionUpdateCouple {
            get { return ResourceManager.GetString("QuestionUpdateCouple", resourceCulture); }
        }

        internal static string QuestionUserBeRegister {
            get { return ResourceManager.GetString("QuestionUserBeRegister", resourceCulture); }
        }

        internal static string QuestionUserBeModified {
            get { return ResourceManager.GetString("QuestionUserBeModified", resourceCulture); }
        }

        internal static string QuestionUserBeRemove {
            get { return ResourceManager.GetString("QuestionUserBeRemove", resourceCulture); }
        }

        internal static string QuestionProvessRemov {
            get { return ResourceManager.GetString("QuestionProvessRemov", resourceCulture); }
        }

        internal static string QuestionTemplateBeRegister {
            get { return ResourceManager.GetString("QuestionTemplateBeRegister", resourceCulture); }
        }

        internal static string QuestionTemplateModification {
            get { return ResourceManager.GetString("QuestionTemplateModification", resourceCulture); }
        }

        internal static string QuestionUpdateStdCurves {
            get { return ResourceManager.GetString("QuestionUpdateStdCurves", resourceCulture); }
        }

        internal static string QuestionAbortStep {
            get { return ResourceManager.GetString("QuestionAbortStep", resourceCulture); }
        }

        internal static string QuestionSign {
            get { return ResourceManager.GetString("QuestionSign", resourceCulture); }
        }

        internal static string MMDBQuestionSaveData {
            get { return ResourceManager.GetString("MMDBQuestionSaveData", resourceCulture); }
        }

        internal static string MMDBQuestionUpdateData {
            get { return ResourceManager.GetString("MMDBQuestionUpdateData", resourceCulture); }
        }

        internal static string MMDBWarningInUse {
            get { return ResourceManager.GetString("MMDBWarningInUse", resourceCulture); }
        }

        internal static string MMMacroFormInUse0 {
            get { return ResourceManager.GetString("MMMacroFormInUse0", resourceCulture); }
        }

        internal static string MMMacroFormInUse1 {
            get { return ResourceManager.GetString("MMMacroFormInUse1", resourceCulture); }
        }

        internal static string MMMacroFormMandField {
            get { return ResourceManager.GetString("MMMacroFormMandField", resourceCulture); }
        }

        internal static string MMMacroFormBrokeRelationShips {
            get { return ResourceManager.GetString("MMMacroFormBrokeRelationShips", resourceCulture); }
        }

        internal static string MMMacroFormAddRelationShip {
            get { return ResourceManager.GetString("MMMacroFormAddRelationShip", resourceCulture); }
        }

        internal static string MMMacroFormUpdate {
            get { return ResourceManager.GetString("MMMacroFormUpdate", resourceCulture); }
        }

        internal static string MMWarningNoReference {
            get { return ResourceManager.GetString("MMWarningNoReference", resourceCulture); }
        }

        internal static string MMAllProcessFittingWrong {
            get { return ResourceManager.GetString("MMAllProcessFittingWrong", resourceCulture); }
        }

        internal static string MMAllProcessFittingWrong2 {
            get { return ResourceManager.GetString("MMAllProcessFittingWrong2", resourceCulture); }
        }

        internal static string MMOnLineProcessNoFit {
            get { return ResourceManager.GetString("MMOnLineProcessNoFit", resourceCulture); }
        }

        internal static string MMWarningRegressionLow {
            get { return ResourceManager.GetString("MMWarningRegressionLow", resourceCulture); }
        }

        internal static string MMGuiWarProcess {
            get { return ResourceManager.GetString("MMGuiWarProcess", resourceCulture); }
        }

        internal static string MMGuiQuestSave {
            get { return ResourceManager.GetString("MMGuiQuestSave", resourceCulture); }
        }

        internal static string MMGuiQuestSaveSure {
            get { return ResourceManager.GetString("MMGuiQuestSaveSure", resourceCulture); }
        }

        internal static string MMGuiWarProcessName {
            get { return ResourceManager.GetString("MMGuiWarProcessName", resourceCulture); }
        }

        internal static string MMGuiWarVolume {
            get { return ResourceManager.GetString("MMGuiWarVolume", resourceCulture); }
        }

        internal static string MMGuiWarAlmeniaId {
            get { return ResourceManager.GetString("MMGuiWarAlmeniaId", resourceCulture); }
        }

        internal static string MMGuiTxtNotAssigned {
            get { return ResourceManager.GetString("MMGuiTxtNotAssigned", resourceCulture); }
        }

        internal static string MMGuiBtnMeasure {
            get { return ResourceManager.GetString("MMGuiBtnMeasure", resourceCulture); }
        }

        internal static string MMGuiBtnEnd {
            get { return ResourceManager.GetString("MMGuiBtnEnd", resourceCulture); }
        }

        internal static string MMGuiBtnForceStart {
            get { return ResourceManager.GetString("MMGuiBtnForceStart", resourceCulture); }
        }

        internal static string MMGuiBtnAbortStep {
            get { return ResourceManager.GetString("MMGuiBtnAbortStep", resourceCulture); }
        }

        internal static string BtnWait {
            get { return ResourceManager.GetString("BtnWait", resourceCulture); }
        }

        internal static string InfoMeasuring {
            get { return ResourceManager.GetString("InfoMeasuring", resourceCulture); }
        }

        internal static string MMAddButton {
            get { return ResourceManager.GetString("MMAddButton", resourceCulture); }
        }

        internal static string MMClearSelection {
            get { return ResourceManager.GetString("MMClearSelection", resourceCulture); }
        }

        internal static string MMEnableMacro {
            get { return ResourceManager.GetString("MMEnableMacro", resourceCulture); }
        }

        internal static string MMDisableMacro {
            get { return ResourceManager.GetString("MMDisableMacro", resourceCulture); }
        }

        internal static string MMShowDisabledMacros {
            get { return ResourceManager.GetString("MMShowDisabledMacros", resourceCulture); }
        }

        internal static string MMShowEnableMacros {
            get { return ResourceManager.GetString("MMShowEnableMacros", resourceCulture); }
        }

        internal static string MMQCRnoLinked {
            get { return ResourceManager.GetString("MMQCRnoLinked", resourceCulture); }
        }

        internal static string labelXaxis {
            get { return ResourceManager.GetString("labelXaxis", resourceCulture); }
        }

        internal static string labelXaxisMinutes {
            get { return ResourceManager.GetString("labelXaxisMinutes", resourceCulture); }
        }

        internal static string labelXaxisHours {
            get { return ResourceManager.GetString("labelXaxisHours", resourceCulture); }
        }

        internal static string labelYaxis {
            get { return ResourceManager.GetString("labelYaxis", resourceCulture); }
        }

        internal static string labelYData_smoothed_data {
            get { return ResourceManager.GetString("labelYData_smoothed_data", resourceCulture); }
        }

        internal static string labelYaxis_s {
            get { return ResourceManager.GetString("labelYaxis_s", resourceCulture); }
        }

        internal static string ColumnProcessRef {
            get { return ResourceManager.GetString("ColumnProcessRef", resourceCulture); }
        }

        internal static string ColumnUser {
            get { return ResourceManager.GetString("ColumnUser", resourceCulture); }
        }

        internal static string ColumnPass {
            get { return ResourceManager.GetString("ColumnPass", resourceCulture); }
        }

        internal static string ColumnAdm {
            get { return ResourceManager.GetString("ColumnAdm", resourceCulture); }
        }

        internal static string ColumnCouple {
            get { return ResourceManager.GetString("ColumnCouple", resourceCulture); }
        }

        internal static string ColumnQCR {
            get { return ResourceManager.GetString("ColumnQCR", resourceCulture); }
        }

        internal static string MMQCRColumnQCR {
            get { return ResourceManager.GetString("MMQCRColumnQCR", resourceCulture); }
        }

        internal static string ColumnProduct {
            get { return ResourceManager.GetString("ColumnProduct", resourceCulture); }
        }

        internal static string ColumnBatch {
            get { return ResourceManager.GetString("ColumnBatch", resourceCulture); }
        }

        internal static string ColumnWashings {
            get { return ResourceManager.GetString("ColumnWashings", resourceCulture); }
        }

        internal static string ColumnIni {
            get { return ResourceManager.GetString("ColumnIni", resourceCulture); }
        }

        internal static string ColumnEnd {
            get { return ResourceManager.GetString("ColumnEnd", resourceCulture); }
        }

        internal static string ColumnName {
            get { return ResourceManager.GetString("ColumnName", resourceCulture); }
        }

        internal static string ColumnLastUserUpd {
            get { return ResourceManager.GetString("ColumnLastUserUpd", resourceCulture); }
        }

        internal static string ColumnLastDateUpd {
            get { return ResourceManager.GetString("ColumnLastDateUpd", resourceCulture); }
        }

        internal static string ColumnDate {
            get { return ResourceManager.GetString("ColumnDate", resourceCulture); }
        }

        internal static string ColumnWashingNum {
            get { return ResourceManager.GetString("ColumnWashingNum", resourceCulture); }
        }

        internal static string ColumnWashingName {
            get { return ResourceManager.GetString("ColumnWashingName", resourceCulture); }
        }

        internal static string Columnt50 {
            get { return ResourceManager.GetString("Columnt50", resourceCulture); }
        }

        internal static string ColumnP {
            get { return ResourceManager.GetString("ColumnP", resourceCulture); }
        }

        internal static string Columntf {
            get { return ResourceManager.GetString("Columntf", resourceCulture); }
        }

        internal static string Columnt99 {
            get { return ResourceManager.GetString("Columnt99", resourceCulture); }
        }

        internal static string Columnt50the {
            get { return ResourceManager.GetString("Columnt50the", resourceCulture); }
        }

        internal static string ColumnPthe {
            get { return ResourceManager.GetString("ColumnPthe", resourceCulture); }
        }

        internal static string ColumnNextMeas {
            get { return ResourceManager.GetString("ColumnNextMeas", resourceCulture); }
        }

        internal static string ColumnPlotColor {
            get { return ResourceManager.GetString("ColumnPlotColor", resourceCulture); }
        }

        internal static string MMGridColPlot {
            get { return ResourceManager.GetString("MMGridColPlot", resourceCulture); }
        }

        internal static string MMGridColStartTrigger {
            get { return ResourceManager.GetString("MMGridColStartTrigger", resourceCulture); }
        }

        internal static string MMGridColProcessName {
            get { return ResourceManager.GetString("MMGridColProcessName", resourceCulture); }
        }

        internal static string MMGridColMacroName {
            get { return ResourceManager.GetString("MMGridColMacroName", resourceCulture); }
        }

        internal static string MMGridColProcessDescription {
            get { return ResourceManager.GetString("MMGridColProcessDescription", resourceCulture); }
        }

        internal static string MMGridColVolume {
            get { return ResourceManager.GetString("MMGridColVolume", resourceCulture); }
        }

        internal static string MMGridColProcessRef {
            get { return ResourceManager.GetString("MMGridColProcessRef", resourceCulture); }
        }

        internal static string MMGridColV0 {
            get { return ResourceManager.GetString("MMGridColV0", resourceCulture); }
        }

        internal static string MMGridColVmax {
            get { return ResourceManager.GetString("MMGridColVmax", resourceCulture); }
        }

        internal static string MMColumnRegression {
            get { return ResourceManager.GetString("MMColumnRegression", resourceCulture); }
        }

        internal static string MMSelectR2 {
            get { return ResourceManager.GetString("MMSelectR2", resourceCulture); }
        }

        internal static string AlmeNiaReportMultiTub {
            get { return ResourceManager.GetString("AlmeNiaReportMultiTub", resourceCulture); }
        }

        internal static string AlmeNiaReportMultiTubSelection {
            get { return ResourceManager.GetString("AlmeNiaReportMultiTubSelection", resourceCulture); }
        }

        internal static string AlmeNiaReportMultiTubRawData {
            get { return ResourceManager.GetString("AlmeNiaReportMultiTubRawData", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap LogoR {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("LogoR", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap arrow_left_2 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("arrow_left_2", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap arrow_right_2 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("arrow_right_2", resourceCulture))); }
        }
    }
}
