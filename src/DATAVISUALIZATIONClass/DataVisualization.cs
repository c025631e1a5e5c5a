/*
 * Builds a docked two-column panel: a wide plot area on the left and a narrow column of buttons
 * and check boxes on the right. Which controls appear, and some captions, depend on the Name of
 * the parent form, and every control event is handled by that form through
 * IDataVisualizationActions. The same class exports process curves as tab-separated text:
 * exportData checks the login, asks for a file, opens the shared streamWriter, writes the
 * parameter header lines and then the data rows, and closes the writer, so the writer must be
 * opened before any write and closed after. The chart helpers clear and style a chart, add each
 * process's readings and fitted sigmoid, and print by saving the chart image to a file before
 * opening a report form.
 */
using System.Windows.Forms;

namespace DATAVISUALIZATIONClass
{
    using AlmeNia;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The panel is itself a TableLayoutPanel, so it lays out its own two cells and can be placed
    /// as one control into the caller's container.
    /// </summary>
    class DataVisualization: TableLayoutPanel
    {
        /// <summary>
        /// Right-hand column that holds the buttons and check boxes, one control per row.
        /// </summary>
        private TableLayoutPanel buttonsFrame;
        /// <summary>
        /// Left-hand area that receives the plot control given to setGraphFrame.
        /// </summary>
        private Panel graphFrame;
        /// <summary>
        /// Form that owns this panel; its Name selects the layout and captions, and it must
        /// implement IDataVisualizationActions because every control event is wired to it.
        /// </summary>
        private Form parent;
        /// <summary>
        /// Source of the process parameters, the database time conversion and openForm, all used by
        /// export and print.
        /// </summary>
        private ParentForm parentOfMyParent;
        /// <summary>
        /// Container that receives this panel when setDataVisualization is called.
        /// </summary>
        private TableLayoutPanel myContener;
        /// <summary>
        /// Writer shared by iniWriter, the write methods and closeWriter; it is null until
        /// iniWriter succeeds or the property sets it.
        /// </summary>
        private StreamWriter streamWriter;
        /// <summary>
        /// Path used by iniWriter; it stays empty until exportData copies the chosen file name into
        /// it.
        /// </summary>
        internal string fileToSaveName;

        internal Button btnPrint;
        internal Button btnExport;
        internal CheckBox chBoxViewReferences;
        internal Button btnNormalize;
        internal Button btnRawData;
        internal Button btnGoToMultiSelection;
        internal CheckBox chBoxHideFit;
        /// <summary>
        /// The parent's Name must already be set here, because the button layout, captions and
        /// event wiring are decided once in this constructor and are not redone later.
        /// </summary>
        public DataVisualization(Form myParent, ParentForm myParentParent, TableLayoutPanel myPanel)
        {
            buttonsFrame = new TableLayoutPanel();
            graphFrame = new Panel();
            this.parent = myParent;
            parentOfMyParent = myParentParent;
            this.myContener = myPanel;
            // Both frames are created first, so iniExternFrame can place them and
            // setButtonsAndButtonsLayout can fill the right one.
            this.iniExternFrame();
            this.setButtonsAndButtonsLayout();
            fileToSaveName = "";
        }

        /// <summary>
        /// Puts the whole panel into cell column 0, row 1 of the container; calling it again adds
        /// the same control again rather than a second copy.
        /// </summary>
        public void setDataVisualization()
        {
            myContener.Controls.Add(this, 0, 1);
        }

        /// <summary>
        /// Lets callers read or replace the export writer; a writer set here is the one the write
        /// methods and closeWriter use.
        /// </summary>
        public StreamWriter getSetStreamWriter
        {
            get { return streamWriter; }
            set { streamWriter = value; }
        }

        /// <summary>
        /// Each call adds one more control to the plot area without removing earlier ones; the
        /// frame is docked to fill its cell.
        /// </summary>
        public void setGraphFrame(Control plot)
        {
            graphFrame.Controls.Add(plot);
            graphFrame.Location = new Point(3, 3);
            graphFrame.Name = "graphFrame";
            graphFrame.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Splits the panel into a plot column of 84 percent and a control column of 16 percent in
        /// a single full-height row, then docks it to fill its host cell.
        /// </summary>
        private void iniExternFrame()
        {
            ColumnCount = 2;
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 84F));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16F));
            this.Controls.Add(graphFrame, 0, 0);
            this.Controls.Add(buttonsFrame, 1, 0);
            Dock = DockStyle.Fill;
            RowCount = 1;
            RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        }

        /// <summary>
        /// Creates every button and check box, but only adds to the column those that fit the
        /// parent form, then sets their look and wires their events to the parent.
        /// </summary>
        private void setButtonsAndButtonsLayout()
        {
            btnPrint = new Button();
            btnExport = new Button();
            btnNormalize = new Button();
            btnRawData = new Button();
            btnGoToMultiSelection = new Button();
            chBoxHideFit = new CheckBox();
            chBoxViewReferences = new CheckBox();

            buttonsFrame.ColumnCount = 1;
            buttonsFrame.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            // Raw Data, Normalize, Print and Export are added for every parent; rows 4 and 7 never
            // get a control and stay as gaps between groups.
            buttonsFrame.Controls.Add(btnRawData, 0, 2);
            buttonsFrame.Controls.Add(btnNormalize, 0, 3);
            buttonsFrame.Controls.Add(btnPrint, 0, 5);
            buttonsFrame.Controls.Add(btnExport, 0, 6);

            // The reference check box goes in row 0 only for these three parent names; for others
            // it is created and wired but never shown.
            if (parent.Name == "frmMultitubProcesses" || parent.Name=="frmProcesses" ||
                parent.Name == "frmSelectCurve")
            {
                buttonsFrame.Controls.Add(chBoxViewReferences, 0, 0);
            }

            // Only the frmProcesses parent gets the button in row 8 that leads to multiselection.
            if (parent.Name == "frmProcesses")
            {
                buttonsFrame.Controls.Add(btnGoToMultiSelection, 0, 8);
            }
            
            // The fitting check box goes in row 1 only for these four parent names, so for
            // frmProcesses row 1 stays empty.
            if (parent.Name == "frmMultitubProcesses" || parent.Name == "frmMacroProcessAdministration"
                || parent.Name=="frmCurveMultiSelection" || parent.Name=="frmSelectCurve")
            {
                buttonsFrame.Controls.Add(chBoxHideFit, 0, 1);
            }

            buttonsFrame.Dock = DockStyle.Fill;
            buttonsFrame.Name = "buttonsFrame";
            // Nine rows match the highest row index used, 8; the percent heights are shared out in
            // proportion over the column height.
            buttonsFrame.RowCount = 9;
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 6F));
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 16.4F));
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 16.4F));
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 4F));
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 15.4F));
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 15.4F));
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 2F));
            buttonsFrame.RowStyles.Add(new RowStyle(SizeType.Percent, 14.4F));

            //
            // chBoxViewReferences
            //
            chBoxViewReferences.Dock = DockStyle.Fill;
            chBoxViewReferences.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            chBoxViewReferences.Location = new Point(3, 3);
            chBoxViewReferences.Name = "chBoxViewReferences";
            // The caption depends on the parent: frmProcesses and frmSelectCurve get a "Hide"
            // caption, frmMultitubProcesses a "View" caption, and any other parent leaves the text
            // empty.
            if (parent.Name=="frmProcesses" || parent.Name=="frmSelectCurve")
            {
                chBoxViewReferences.Text = "Hide Reference Curve";
            }

            if (parent.Name == "frmMultitubProcesses")
            {
                chBoxViewReferences.Text = "View References";
            }
            // Every handler comes from the parent through the interface, so whichever form is the
            // parent reacts to the box and the buttons in its own way.
            chBoxViewReferences.CheckedChanged += (parent as IDataVisualizationActions).checkBoxReferences_CheckedChanged;
            //
            // chBoxHideFit
            //
            chBoxHideFit.Dock = DockStyle.Fill;
            chBoxHideFit.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            chBoxHideFit.Location = new Point(3, 3);
            chBoxHideFit.Name = "chBoxHideFit";
            chBoxHideFit.Text = "Hide Fitting";
            chBoxHideFit.CheckedChanged += (parent as IDataVisualizationActions).chekBoxFitting_CheckedChanged;
            //
            // btnNormalize
            // 
            btnNormalize.Dock = DockStyle.Fill;
            btnNormalize.BackColor = SystemColors.Control;
            btnNormalize.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnNormalize.Location = new Point(3, 3);
            btnNormalize.Name = "btnNormalize";
            btnNormalize.Text = "Normalize";
            btnNormalize.Click += (parent as IDataVisualizationActions).btnNormalizeData_Click;
            // 
            // btnRawData
            // 
            btnRawData.Dock = DockStyle.Fill;
            btnRawData.BackColor = Color.GreenYellow;
            btnRawData.Location = new Point(3, 3);
            btnRawData.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnRawData.Name = "btnRawData";
            btnRawData.Text = "Raw Data";
            btnRawData.Click += (parent as IDataVisualizationActions).btnRawData_Click;
            // 
            // btnPrint
            // 
            btnPrint.BackColor = SystemColors.Control;
            btnPrint.Dock = DockStyle.Fill;
            btnPrint.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnPrint.Location = new Point(3, 3);
            btnPrint.Name = "btnPrint";
            btnPrint.Text = "Print";
            btnPrint.Click += (parent as IDataVisualizationActions).btnPrintData_Click;
            // 
            // btnExport
            // 
            btnExport.BackColor = SystemColors.Control;
            btnExport.Dock = DockStyle.Fill;
            btnExport.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnExport.Location = new Point(3, 3);
            btnExport.Name = "btnExport";
            btnExport.Text = "Export";
            btnExport.Click += (parent as IDataVisualizationActions).btnExportData_Click;

            // 
            // btnGoToMultiselection
            // 
            btnGoToMultiSelection.BackColor = SystemColors.Control;
            btnGoToMultiSelection.Dock = DockStyle.Fill;
            btnGoToMultiSelection.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnGoToMultiSelection.Location = new Point(3, 3);
            btnGoToMultiSelection.Name = "btnGoToMultiSelection";
            btnGoToMultiSelection.Text = "Go To Multiselection";
            btnGoToMultiSelection.Click += (parent as IDataVisualizationActions).btnGoToMultiselection_Click;
        }

        /// <summary>
        /// Opens fileToSaveName for writing, creating or overwriting the file; exportData checks
        /// the writer for null afterwards before it writes.
        /// </summary>
        internal void iniWriter()
        {
            try
            {
                // A file held open by another program is the case the message names, but any
                // exception ends in the same message.
                streamWriter = new StreamWriter(fileToSaveName);
            }

            catch (Exception)
            {
                // On failure streamWriter is left as it was, and the message shows the path that
                // could not be opened.
                string information = "The file " + fileToSaveName + " is open. Please, close it.";
                MessageBox.Show(information, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Needs an open writer; flushing before closing makes sure buffered lines reach the file.
        /// </summary>
        internal void closeWriter()
        {
            this.streamWriter.Flush();
            this.streamWriter.Close();
        }

        /// <summary>
        /// Writes one header item chosen by its description text; "Steps", "DataHeader" and any
        /// description not listed here write nothing.
        /// </summary>
        internal void writeExporInformationLine(string description)
        {
            string information = "";
            switch (description)
            {
                // One line with the product name and the lot name, separated by a tab.
                case "Product Name":
                    information = "Product Name:" + parentOfMyParent.getParameters.getProcessTemplate.productName
                        + "\t Product Lot:" + parentOfMyParent.getParameters.getSetBatchName;
                    streamWriter.WriteLine(information);
                    break;
                    
                // Start and end of the process, both converted from timestamps to date-time text
                // by the database helper.
                case "AlmeNia Process Ini":
                    information = "AlmeNia Process Ini:" + parentOfMyParent.getDataBase.timeStampToDateTime(parentOfMyParent.getParameters.getSetIniProcess)
                        + "\t AlmeNia Process End:" + parentOfMyParent.getDataBase.timeStampToDateTime(parentOfMyParent.getParameters.getSetEndProcess);
                    streamWriter.WriteLine(information);
                    break;

                case "Multitub":
                    writeMultitubParameters();
                    break;

                // These two are accepted, but nothing is written for them here.
                case "Steps":
                case "DataHeader":
                    break;
            }
        }

        /// <summary>
        /// Writes the parameter header of the export as one line per heading, in one of three
        /// layouts chosen by the parent name: one process for frmSelectCurve, only processes with
        /// data for the multitub and macro forms, or every process otherwise.
        /// </summary>
        private void writeMultitubParameters()
        {
            // microseparator ends each value and separator follows each heading, giving cells such
            // as "Name: \tA\t \t \t".
            string microseparator = "\t \t \t";
            string separator = ": \t";
            string information = "";
            // For frmSelectCurve only the process of the selected step is written, and its heading
            // list is the only one that includes tf and t99.
            if (parent.Name == "frmSelectCurve")
            {
                // The array order is the order of the header lines in the file; the DataHeader
                // entry comes last so the column labels sit just above the data rows.
                string[] multitubdataHeader = { "Date", "Name", "Volume", "Sensor Id", "t50", "P","tf","t99",
                                                  "V0", "Vmax", "Regression", "Values excluded",
                                                  "Running average", "DataHeader"
                                              };
                // Find returns null when no process has the form's refStep as step id, and the
                // member reads that follow would then throw.
                MultiTubProcess process = this.parentOfMyParent.getParameters.getSetUserProcessesList.Find(tp_ => tp_.getSetStepId == (parent as AlmeNia.frmSelectCurve).refStep);
                // Each heading produces exactly one line, and information is reset after it so the
                // next heading starts empty.
                foreach (string heading in multitubdataHeader)
                {
                    switch (heading)
                    {
                        case "Date":
                            information += heading + separator + parentOfMyParent.getDataBase.timeStampToDateTime(process.getSetProcessDate) + microseparator;
                            break;
                        case "Name":
                            information += heading + separator + process.getSetProcessName + microseparator;
                            break;
                        case "Volume":
                            information += heading + separator + process.getSetProcessVolume + microseparator;
                            break;
                        case "Sensor Id":
                            information += heading + separator + process.getSetSensorId + microseparator;
                            break;
                        case "t50":
                            information += heading + separator + process.getSetT50 + microseparator;
                            break;
                        case "P":
                            information += heading + separator + process.getSetP + microseparator;
                            break;
                        case "V0":
                            information += heading + separator + process.getSetV0 + microseparator;
                            break;
                        case "Vmax":
                            information += heading + separator + process.getSetVmax + microseparator;
                            break;
                        case "Regression":
                            information += heading + separator + process.getSetRegression + microseparator;
                            break;
                        case "Values excluded":
                            information += heading + separator + process.getSetValuesExcluded + microseparator;
                            break;
                        case "Running average":
                            // The running average is stored as a half-width n and written as the
                            // full window 2n + 1, so a stored 3 is written as 7.
                            information += heading + separator + ((process.getSetRunningAverage * 2) + 1) + microseparator;
                            break;
                        case "DataHeader":
                            // The last line labels the four data columns written by
                            // writeExportInformationData: X, Y, the smoothed Y and the normalised
                            // value.
                            information += AlmeNia.Properties.Resources.labelXaxis + "\t " +
                            AlmeNia.Properties.Resources.labelYaxis + "\t " + AlmeNia.Properties.Resources.labelYData_smoothed_data + "\t " + AlmeNia.Properties.Resources.labelYaxis_s;
                            break;

                        case "tf":
                                information += heading + separator + process.getSetTimeToStop + microseparator;
                            break;

                        case "t99":
                                information += heading + separator + process.getSetTime99 + microseparator;
                            break;
                    }
                    // Written after the switch, so a heading that the switch does not handle still
                    // produces an empty line.
                    streamWriter.WriteLine(information);
                    information = "";
                }
            }

            else
            {
                // The multitub and macro forms write only processes that hold at least one
                // reading, so they line up with the data rows, which use the same filter.
                if (parent.Name == "frmMultitubProcesses" || parent.Name == "frmMacroProcessAdministration")
                {
                    string[] multitubdataHeader = { "Date", "Name", "Volume", "Sensor Id", "t50", "P",
                                              "V0", "Vmax", "Regression", "Values excluded",
                                              "Running average", "DataHeader"
                                          };
                    // Built as a new list, so the parameters list itself is not changed.
                    List<MultiTubProcess> listOfProcessModified = new List<MultiTubProcess>();
                    foreach (MultiTubProcess tp in this.parentOfMyParent.getParameters.getSetUserProcessesList)
                    {
                        if (tp.getSetProcessData.Count > 0)
                        {
                            listOfProcessModified.Add(tp);
                        }
                    }

                    // When no process has data, no header line is written at all.
                    if (listOfProcessModified.Count > 0)
                    {
                        // Headings form the outer loop and processes the inner one, so each line
                        // holds the same heading for every process side by side, one process per
                        // column group.
                        foreach (string heading in multitubdataHeader)
                        {
                            // Each process adds its own cell group to the same line; with two
                            // processes the Name line reads like "Name: \tA\t \t \tName: \tB\t \t
                            // \t".
                            foreach (MultiTubProcess process in listOfProcessModified)
                            {
                                switch (heading)
                                {
                                    case "Date":
                                        information += heading + separator + parentOfMyParent.getDataBase.timeStampToDateTime(process.getSetProcessDate) + microseparator;
                                        break;
                                    case "Name":
                                        information += heading + separator + process.getSetProcessName + microseparator;
                                        break;
                                    case "Volume":
                                        information += heading + separator + process.getSetProcessVolume + microseparator;
                                        break;
                                    case "Sensor Id":
                                        information += heading + separator + process.getSetSensorId + microseparator;
                                        break;
                                    case "t50":
                                        information += heading + separator + process.getSetT50 + microseparator;
                                        break;
                                    case "P":
                                        information += heading + separator + process.getSetP + microseparator;
                                        break;
                                    case "V0":
                                        information += heading + separator + process.getSetV0 + microseparator;
                                        break;
                                    case "Vmax":
                                        information += heading + separator + process.getSetVmax + microseparator;
                                        break;
                                    case "Regression":
                                        information += heading + separator + process.getSetRegression + microseparator;
                                        break;
                                    case "Values excluded":
                                        information += heading + separator + process.getSetValuesExcluded + microseparator;
                                        break;
                                    case "Running average":
                                        information += heading + separator + ((process.getSetRunningAverage * 2) + 1) + microseparator;
                                        break;
                                    case "DataHeader":
                                        information += AlmeNia.Properties.Resources.labelXaxis + "\t " +
                                        AlmeNia.Properties.Resources.labelYaxis + "\t " + AlmeNia.Properties.Resources.labelYData_smoothed_data + "\t " + AlmeNia.Properties.Resources.labelYaxis_s + "\t";
                                        break;
                                }
                            }
                            // One line per heading, holding that field for all listed processes.
                            streamWriter.WriteLine(information);
                            information = "";
                        }
                    }
                }
                else
                {
                    // Any other parent name takes every process in the list, including those with
                    // no readings, using the same heading order as the multitub branch.
                    string[] multitubdataHeader = { "Date", "Name", "Volume", "Sensor Id", "t50", "P",
                                              "V0", "Vmax", "Regression", "Values excluded",
                                              "Running average", "DataHeader"
                                          };
                    foreach (string heading in multitubdataHeader)
                    {
                        // Processes without data still add their header cells, while the data rows
                        // add blank cells for them.
                        foreach (MultiTubProcess process in this.parentOfMyParent.getParameters.getSetUserProcessesList)
                        {
                            switch (heading)
                            {
                                case "Date":
                                    information += heading + separator + parentOfMyParent.getDataBase.timeStampToDateTime(process.getSetProcessDate) + microseparator;
                                    break;
                                case "Name":
                                    information += heading + separator + process.getSetProcessName + microseparator;
                                    break;
                                case "Volume":
                                    information += heading + separator + process.getSetProcessVolume + microseparator;
                                    break;
                                case "Sensor Id":
                                    information += heading + separator + process.getSetSensorId + microseparator;
                                    break;
                                case "t50":
                                    information += heading + separator + process.getSetT50 + microseparator;
                                    break;
                                case "P":
                                    information += heading + separator + process.getSetP + microseparator;
                                    break;
                                case "V0":
                                    information += heading + separator + process.getSetV0 + microseparator;
                                    break;
                                case "Vmax":
                                    information += heading + separator + process.getSetVmax + microseparator;
                                    break;
                                case "Regression":
                                    information += heading + separator + process.getSetRegression + microseparator;
                                    break;
                                case "Values excluded":
                                    information += heading + separator + process.getSetValuesExcluded + microseparator;
                                    break;
                                case "Running average":
                                    information += heading + separator + ((process.getSetRunningAverage * 2) + 1) + microseparator;
                                    break;
                                case "DataHeader":
                                    information += AlmeNia.Properties.Resources.labelXaxis + "\t " +
                                    AlmeNia.Properties.Resources.labelYaxis + "\t " + AlmeNia.Properties.Resources.labelYData_smoothed_data + "\t " + AlmeNia.Properties.Resources.labelYaxis_s + "\t";
                                    break;
                            }
                        }
                        streamWriter.WriteLine(information);
                        information = "";
                    }
                }
            }
            
        }

        /// <summary>
        /// Writes the data rows below the header: row i holds, for each process in turn, X and Y of
        /// reading i, the smoothed Y and its percentage between V0 and Vmax. The number of rows is
        /// the longest data list, and shorter processes fill their cells with blanks.
        /// </summary>
        internal void writeExportInformationData()
        {
            // Used in place of a missing X and Y pair so the following columns stay under their
            // headings.
            string microseparator = " \t \t";
            string information = "";
            int counterOfMaxWriting = 0;
            int i = 0;
            double percentage = 0;
            bool checkP = false;
            // Same process filter as writeMultitubParameters, so the data column groups match the
            // header column groups.
            if (parent.Name == "frmMultitubProcesses" || parent.Name == "frmMacroProcessAdministration")
            {
                List<MultiTubProcess> listOfOnlyProcessModified = new List<MultiTubProcess>();
                foreach (MultiTubProcess tp in this.parentOfMyParent.getParameters.getSetUserProcessesList)
                {
                    if (tp.getSetProcessData.Count > 0)
                    {
                        listOfOnlyProcessModified.Add(tp);
                    }
                }

                if (listOfOnlyProcessModified.Count > 0)
                {
                    foreach (MultiTubProcess tp_ in listOfOnlyProcessModified)
                    {
                        // counterOfMaxWriting ends as the largest reading count; with 40 and 55
                        // readings, 55 rows are written.
                        if (counterOfMaxWriting < tp_.getSetProcessData.Count)
                        {
                            counterOfMaxWriting = tp_.getSetProcessData.Count;
                        }
                    }

                    // information is cleared at the start of each row, so each WriteLine gets
                    // exactly one row.
                    for (i = 0; i < counterOfMaxWriting; i++)
                    {
                        information = "";
                        foreach (MultiTubProcess process in listOfOnlyProcessModified)
                        {
                            // The percentage is computed only when both V0 and Vmax are non-zero;
                            // otherwise the column gets 0.
                            if (process.getSetV0 != 0 && process.getSetVmax != 0)
                            {
                                checkP = true;
                            }
                            else
                            {
                                checkP = false;
                            }
                            // The Count > 0 test is covered by the index test, which alone keeps
                            // short processes from reading past their end.
                            if (process.getSetProcessData.Count > 0 && i < process.getSetProcessData.Count)
                            {
                                information += process.getSetProcessData[i].X + "\t" + process.getSetProcessData[i].Y + "\t";
                            }
                            else
                            {
                                // A process that has run out of readings writes blank cells for X
                                // and Y.
                                information += microseparator;
                            }

                            // The smoothed column starts at row runningAverage and reads point i -
                            // runningAverage, so the smoothed curve is shifted down by that many
                            // rows. With runningAverage 2 and 10 smoothed points, rows 0 and 1 are
                            // blank and rows 2 to 9 show points 0 to 7.
                            if (process.getSetProcessSmoothedData.Count > 0 &&
                                i < (process.getSetProcessSmoothedData.Count) && i > (process.getSetRunningAverage - 1))
                            {
                                // The row index, not the shifted index, is tested against the
                                // smoothed count, so the shifted read always stays within the
                                // list.
                                information += process.getSetProcessSmoothedData[i - process.getSetRunningAverage].Y + "\t";
                            }
                            else
                            {
                                information += "\t";
                            }

                            if (process.getSetProcessSmoothedData.Count > 0 &&
                                i < (process.getSetProcessSmoothedData.Count) &&
                                i > (process.getSetRunningAverage - 1))
                            {
                                // Percentage places the smoothed value shown beside it between V0
                                // and Vmax: with V0 = 2, Vmax = 10 and Y = 6 it gives (6 - 2) /
                                // (10 - 2) * 100 = 50. When checkP is false the column shows 0
                                // rather than a computed value.
                                percentage = checkP == true ? (process.getSetProcessSmoothedData[i - process.getSetRunningAverage].Y - process.getSetV0) / (process.getSetVmax - process.getSetV0) * 100 : 0;
                                information += percentage + "\t";
                            }
                            else
                            {
                                information += "\t";
                            }
                        }
                        streamWriter.WriteLine(information);
                    }
                }

            }
            else
            {
                // For frmSelectCurve only the process of the selected step is exported, and the
                // number of rows is its own reading count.
                if (parent.Name == "frmSelectCurve")
                {
                    // Same lookup as in the header, so header and data describe the same process.
                    MultiTubProcess process = this.parentOfMyParent.getParameters.getSetUserProcessesList.Find(tp_ => tp_.getSetStepId == (parent as AlmeNia.frmSelectCurve).refStep);
                    // Rows stop with the last raw reading; smoothed points beyond that count are
                    // not written.
                    counterOfMaxWriting = process.getSetProcessData.Count;
                    if (process.getSetV0 != 0 && process.getSetVmax != 0)
                    {
                        checkP = true;
                    }
                    else
                    {
                        checkP = false;
                    }

                    for (i = 0; i < counterOfMaxWriting; i++)
                    {
                        information = "";
                        if (process.getSetProcessData.Count > 0 && i < process.getSetProcessData.Count)
                        {
                            information += process.getSetProcessData[i].X + "\t" + process.getSetProcessData[i].Y + "\t";
                        }
                        else
                        {
                            information += microseparator;
                        }

                        // Unlike the other branches, this one reads smoothed point i with no
                        // shift; with runningAverage 2, rows 0 and 1 are blank and row 2 shows
                        // point 2.
                        if (process.getSetProcessSmoothedData.Count > 0 && i < (process.getSetProcessSmoothedData.Count) && i >=(process.getSetRunningAverage))
                        {
                            information += process.getSetProcessSmoothedData[i].Y + "\t";
                        }
                        else
                        {
                            // Blank smoothed and percentage cells here use the wider separator,
                            // while the other branches use a single tab.
                            information += microseparator;
                        }

                        if (process.getSetProcessSmoothedData.Count > 0 && i < (process.getSetProcessSmoothedData.Count) && i >= (process.getSetRunningAverage))
                        {
                            // Uses the same unshifted point as the smoothed column beside it, so
                            // the percentage always refers to the value written in that row.
                            percentage = checkP == true ? (process.getSetProcessSmoothedData[i].Y - process.getSetV0) / (process.getSetVmax - process.getSetV0) * 100 : 0;
                            information += percentage + "\t";
                        }
                        else
                        {
                            information += microseparator;
                        }

                        streamWriter.WriteLine(information);
                    }
                }

                else
                {
                    // Every process counts toward the row total here, including those with no
                    // readings.
                    foreach (MultiTubProcess tp in this.parentOfMyParent.getParameters.getSetUserProcessesList)
                    {
                        if (counterOfMaxWriting < tp.getSetProcessData.Count)
                        {
                            counterOfMaxWriting = tp.getSetProcessData.Count;
                        }
                    }

                    // Each row visits every process in list order, the same order the header used
                    // for its column groups.
                    for (i = 0; i < counterOfMaxWriting; i++)
                    {
                        information = "";
                        foreach (MultiTubProcess process in this.parentOfMyParent.getParameters.getSetUserProcessesList)
                        {
                            // checkP is decided again for each process, so one process with a zero
                            // V0 or Vmax writes 0 percentages without affecting the others.
                            if (process.getSetV0 != 0 && process.getSetVmax != 0)
                            {
                                checkP = true;
                            }
                            else
                            {
                                checkP = false;
                            }
                            if (process.getSetProcessData.Count > 0 && i < process.getSetProcessData.Count)
                            {
                                information += process.getSetProcessData[i].X + "\t" + process.getSetProcessData[i].Y + "\t";
                            }
                            else
                            {
                                information += microseparator;
                            }

                            // Same shifted read as the multitub branch: the row must be at least
                            // runningAverage and below the smoothed count.
                            if (process.getSetProcessSmoothedData.Count > 0 &&
                                i < (process.getSetProcessSmoothedData.Count) && i > (process.getSetRunningAverage - 1))
                            {
                                information += process.getSetProcessSmoothedData[i - process.getSetRunningAverage].Y + "\t";
                            }
                            else
                            {
                                information += "\t";
                            }

                            if (process.getSetProcessSmoothedData.Count > 0 &&
                                i < (process.getSetProcessSmoothedData.Count) &&
                                i > (process.getSetRunningAverage - 1))
                            {
                                percentage = checkP == true ? (process.getSetProcessSmoothedData[i - process.getSetRunningAverage].Y - process.getSetV0) / (process.getSetVmax - process.getSetV0) * 100 : 0;
                                information += percentage + "\t";
                            }
                            else
                            {
                                information += "\t";
                            }
                        }
                        streamWriter.WriteLine(information);
                    }
                }
            }
        }

        /// <summary>Shows which of raw or normalised data is plotted.</summary>
        internal void showRawOrNormalized(bool normalized)
        {
            // Exactly one of the two buttons is highlighted at a time; the constructor starts with
            // Raw Data highlighted, which matches normalized being false.
            btnRawData.BackColor = normalized ? SystemColors.Control : Color.GreenYellow;
            btnNormalize.BackColor = normalized ? Color.GreenYellow : SystemColors.Control;
        }

        /// <summary>Empties the chart of a curve window and gives it the look of the process plots.</summary>
        internal void prepareChart(Steema.TeeChart.TChart chart, bool normalized, Panel plotPanel)
        {
            // Clearing the series first lets the caller rebuild the chart on every change without
            // plotting old curves twice.
            chart.Series.Clear();
            chart.Aspect.View3D = false;
            chart.Aspect.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            chart.Axes.Bottom.Title.Caption = AlmeNia.Properties.Resources.labelXaxis;
            // The normalised label is the same one used for the normalised column in the export
            // header.
            chart.Axes.Left.Title.Caption = normalized ? AlmeNia.Properties.Resources.labelYaxis_s : AlmeNia.Properties.Resources.labelYaxis;
            chart.Axes.Left.Automatic = true;
            chart.Axes.Bottom.Automatic = true;
            chart.Axes.Top.Visible = false;
            chart.Axes.Right.Visible = false;
            chart.Header.Lines = new string[] { };
            chart.Legend.Visible = false;
            chart.Panel.Brush.Color = Color.FromArgb(250, 250, 250);
            chart.Dock = DockStyle.Fill;
            // The check keeps repeated calls from adding the chart to the panel more than once.
            if (!plotPanel.Controls.Contains(chart))
                plotPanel.Controls.Add(chart);
        }

        /// <summary>
        /// A process's readings and, unless the fitting is hidden, its sigmoid; normalised, V0 is
        /// 0 % and Vmax 100 %.
        /// </summary>
        internal void addCurve(Steema.TeeChart.TChart chart, MultiTubProcess process, Color color, bool normalized)
        {
            // Two series per process, the readings and the fit, both in the process colour; the
            // fit is drawn three pixels wide so it stands out from the readings.
            Steema.TeeChart.Styles.Line data = new Steema.TeeChart.Styles.Line();
            Steema.TeeChart.Styles.Line fit = new Steema.TeeChart.Styles.Line();
            data.Color = color;
            fit.Color = color;
            fit.LinePen.Width = 3;
            chart.Series.Add(data);
            chart.Series.Add(fit);
            // span is Vmax - V0; when they are equal, normalising divides a float by zero and
            // yields infinity or NaN instead of throwing.
            float span = process.getSetVmax - process.getSetV0;
            foreach (PointF point in process.getSetProcessData)
            {
                data.Add(point.X, normalized ? (point.Y - process.getSetV0) / span * 100 : point.Y);
                // The fit is skipped when the box is ticked or when t50 is not positive, since t50
                // is the divisor of X in the formula; the readings are always added.
                if (!chBoxHideFit.Checked && process.getSetT50 > 0)
                {
                    // Sigmoid V0 + span / (1 + (x / t50)^P): at x = 0 it gives Vmax and at x = t50
                    // the midpoint. With V0 = 2, Vmax = 10, t50 = 30 and P = 2, x = 30 gives 6 (50
                    // percent normalised) and x = 60 gives 2 + 8 / 5 = 3.6 (20 percent).
                    double value = process.getSetV0 + span / (1 + Math.Pow(point.X / process.getSetT50, process.getSetP));
                    fit.Add(point.X, normalized ? (value - process.getSetV0) / span * 100 : value);
                }
            }
        }

        /// <summary>The plot image the reports show, then the report of the open curve windows.</summary>
        internal void printPlot(Steema.TeeChart.TChart chart)
        {
            // The image goes to a fixed file in the application folder and is overwritten on each
            // print; the using blocks release the bitmap and close the file before the report form
            // opens.
            using (Bitmap plot = chart.Bitmap)
            using (FileStream file = File.Create(Application.StartupPath + "\\reportPlotMultiTub.jpeg"))
                plot.Save(file, System.Drawing.Imaging.ImageFormat.Jpeg);
            // The report form is opened through the grandparent form, after the image file has
            // been written.
            parentOfMyParent.openForm(new frmReportRawMultitub());
        }

        /// <summary>Only a logged-in user exports, to the file named in the dialog.</summary>
        internal void exportData(SaveFileDialog dialog)
        {
            // A user reference of 0 means nobody is logged in; the message is shown and no dialog
            // or file is opened.
            if (parentOfMyParent.getParameters.getSetUserRef == 0)
            {
                MessageBox.Show(AlmeNia.Properties.Resources.InfomationLogged, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Both choices give the same tab-separated text, because the writers never look at the
            // chosen filter.
            dialog.Filter = "txt files (*.txt)|*.txt|excel files (*.xls)|*.xls";
            // FilterIndex is 1-based, so 2 preselects the xls entry.
            dialog.FilterIndex = 2;
            dialog.RestoreDirectory = true;
            // A cancelled dialog or an empty name ends here, leaving fileToSaveName unchanged.
            if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrEmpty(dialog.FileName))
                return;
            fileToSaveName = dialog.FileName;
            // Order matters: the writer is opened, the header lines go first, the data rows next,
            // and closing last flushes everything to the file.
            iniWriter();
            // If opening failed and no writer exists, nothing is written; the user has already
            // seen the message from iniWriter.
            if (streamWriter != null)
            {
                writeExporInformationLine("Multitub");
                writeExportInformationData();
                closeWriter();
            }
        }
    }
}
