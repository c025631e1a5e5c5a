using System;
using System.Data;
using System.IO;
using System.Data.Odbc;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;

namespace AlmeNia
{
    //informe html de un proceso multitubo
    public class conceppgReportOnlineMultitub
    {
        private const string M_REPORT_STYLE_SHEET_MULTIT = "AlmeNiaReportMultiTubRawData.xsl";
        private const string M_REPORT_HTML_OUT = "AlmeniaReportMultiTubRawData.html";
        private ParentForm myOwner;
        private string htmFullPath;
        private MultiTubProcess data;

        public conceppgReportOnlineMultitub(MultiTubProcess processToPrint)
        {
            this.htmFullPath = "";
            this.data = processToPrint;
        }

        //escribe la hoja de estilo de los recursos en el directorio de la aplicación
        private string createXmlTemplateFromResources(string xmlResourceName)
        {
            string templatePath = "";
            string startupPath = Application.StartupPath;
            string filePath = startupPath + "\\" + xmlResourceName;
            using (StreamWriter writer = File.CreateText(filePath))
            {
                writer.Write(Properties.Resources.AlmeNiaReportMultiTubRawData);
                writer.Flush();
                writer.Close();
            }
            if (File.Exists(filePath))
            {
                templatePath = filePath;
            }
            return templatePath;
        }

        public void createHTMLDocument()
        {
            DataSet reportDataSet = new DataSet();
            try
            {
                string startupPath = Application.StartupPath;
                string styleSheetPath = "";
                reportDataSet = createDataSet();
                XmlDataDocument xmlDoc = new XmlDataDocument(reportDataSet);
                XmlTextWriter htmlWriter = null;
                XslTransform transform = new XslTransform();
                styleSheetPath = createXmlTemplateFromResources(M_REPORT_STYLE_SHEET_MULTIT);
                if (styleSheetPath != "")
                {
                    transform.Load(styleSheetPath);
                }
                htmFullPath = startupPath + "\\" + M_REPORT_HTML_OUT;
                htmlWriter = new XmlTextWriter(htmFullPath, Encoding.UTF8);
                try
                {
                    transform.Transform(xmlDoc, (XsltArgumentList)null, htmlWriter, (XmlResolver)null);
                }
                finally
                {
                    htmlWriter.Close();
                }
            }
            catch (XsltCompileException)
            {
            }
            catch (Exception ex)
            {
                htmFullPath = "";
                MessageBox.Show("XLS exception " + ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private DataSet createDataSet()
        {
            DataSet reportDataSet = null;
            reportDataSet = new DataSet("aReportDataSet");
            reportDataSet.Tables.Add(createTable());
            reportDataSet.Tables[0].TableName = "summary";
            return reportDataSet;
        }

        private DataTable createTable()
        {
            string startupPath = Application.StartupPath;
            DataTable table = new DataTable("images");
            DataRow row = null;

            table.Columns.Add(new DataColumn("Plot", typeof(string)));
            table.Columns.Add(new DataColumn("Logo", typeof(string)));
            table.Columns.Add(new DataColumn("CurveSummary", typeof(string)));
            table.Columns.Add(new DataColumn("t50", typeof(double)));
            table.Columns.Add(new DataColumn("P", typeof(double)));
            table.Columns.Add(new DataColumn("V0", typeof(double)));
            table.Columns.Add(new DataColumn("Vmax", typeof(double)));
            table.Columns.Add(new DataColumn("tf", typeof(int)));

            row = table.NewRow();
            row[0] = startupPath + "\\reportOnLinePlot.jpeg";

            //guardamos el logo de los recursos como jpeg
            Bitmap logo = Properties.Resources.LogoR;
            MemoryStream logoStream = new MemoryStream();
            logo.Save(logoStream, System.Drawing.Imaging.ImageFormat.Jpeg);
            logo.Dispose();
            byte[] logoBytes = logoStream.ToArray();
            FileStream logoFile = File.Create(startupPath + "\\Logo.jpeg");
            logoFile.Write(logoBytes, 0, logoBytes.Length);
            logoFile.Flush();
            logoFile.Close();
            row[1] = startupPath + "\\Logo.jpeg";

            row[2] = "Process Name: " + data.getSetProcessName + " Volume: " + data.getSetProcessVolume
                + " Almenia id: " + data.getSetSensorId + " Date: " + myOwner.getDataBase.timeStampToDate(data.getSetProcessDate);
            row[3] = Math.Round(data.getSetT50, 2);
            row[4] = Math.Round(data.getSetP, 2);
            row[5] = Math.Round(data.getSetV0, 2);
            row[6] = Math.Round(data.getSetVmax, 2);
            table.Rows.Add(row);
            return table;
        }

        internal void setOwner(ParentForm obj)
        {
            this.myOwner = obj;
        }

        public string getHtmlFullPath
        {
            get { return this.htmFullPath; }
        }
    }

    public class StepCurveData
    {
        //resultados de cada tubo
        float t50;             //tiempo medio de cada tubo
        float P;
        int tf;

        List<PointF> values;         //list with tube downstream
        List<PointF> normalizedValues;         //list downstream normalized

        int nWash;
        string washName;
        bool isSTD;
        bool isEnd;
        bool isNormalized;
        int stepId;
        int stepTemplate;

        float max;
        float min;

        string coupleName;

        public StepCurveData()         //constructor por defecto
        {
            this.t50 = 0;
            this.P = 0;
            this.tf = 0;
            this.max = 0;
            this.min = 0;
            nWash = 1;
            values = new List<PointF>();
            normalizedValues = new List<PointF>();
            isSTD = false;
            isEnd = false;
            isNormalized = false;
            stepTemplate = -1;
            stepId = -1;
            coupleName = "";
        }
        public string getSetCoupleName
        {
            get { return this.coupleName; }
            set { this.coupleName = value; }
        }
        public string getSetWashName
        {
            get { return this.washName; }
            set { this.washName = value; }
        }
        public bool getSetIsEnd
        {
            get { return this.isEnd; }
            set { this.isEnd = value; }
        }
        public bool getSetIsSTD
        {
            get { return this.isSTD; }
            set { this.isSTD = value; }
        }
        public bool getIsNormalized
        {
            get { return this.isNormalized; }
            set { this.isNormalized = value; }
        }
        public float getSett50
        {
            get { return this.t50; }
            set { this.t50 = value; }
        }
        public float getSetP
        {
            get { return this.P; }
            set { this.P = value; }
        }
        public int getSettf
        {
            get { return this.tf; }
            set { this.tf = value; }
        }
        public int getSetWash
        {
            get { return this.nWash; }
            set { this.nWash = value; }
        }
        public float getSetMaximum
        {
            get { return max; }
            set { this.max = value; }
        }
        public float getSetMinimum
        {
            get { return this.min; }
            set { this.min = value; }

        }
        public List<PointF> getCurveNormalizeValues
        {
            get { return this.normalizedValues; }
            set { normalizedValues = value; }

        }
        public List<PointF> getCurveValues
        {
            get { return this.values; }
            set { values = value; }

        }
        public int getSetStepId
        {
            get { return stepId; }
            set { this.stepId = value; }
        }
        public int getSetStepTemplateId
        {
            get { return stepTemplate; }
            set { this.stepTemplate = value; }
        }
    }
    public class ProcessTemplate
    {
        internal int lastUserModId;
        internal long lastDataMod;
        internal string productName;
        internal int templateId;
        internal int steps;
        internal List<StepTemplate> stepTemplateList;
        internal bool isInUse;

        public ProcessTemplate()
        {
            this.lastUserModId = 0;
            TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            this.lastDataMod = (long)t.TotalSeconds;
            this.productName = "";
            this.templateId = 0;
            this.steps = 0;
            this.stepTemplateList = new List<StepTemplate>();
            this.isInUse = false;

        }
    }
    public class StepTemplate
    {
        internal int stepId;
        internal int almeniaId;
        internal string stepName;
        internal int stepNumber;
        internal int templateId;
        internal int tf;
        internal bool isFreez;

        public StepTemplate()
        {
            this.stepId = 0;
            this.almeniaId = 0;
            this.stepName = "";
            this.stepNumber = 0;
            this.templateId = 0;
            this.tf = 0;
            this.isFreez = false;
        }
    }

    public class ProcessParameters
    {
        private String productName;
        private String batchName;
        private String userName;
        private int userRef;
        private int samplenum;
        private bool isUserAdm;
        private String idAlmeNia;
        private int idAlmeNiaProcess;
        private long iniProcess;
        private long endProcess;
        private ArrayList results;
        private ArrayList resultsSamples;
        protected bool isProcessRun = false;
        private int processTime;
        private int processResolutionTime;
        private string triggerL;
        private string deviceLetter;

        private int nWashings;
        private ArrayList curvesWashings;
        private int templateId;
        private ProcessTemplate processTemplate;

        private List<StepCurveData> stepCurvesData;

        public int getSetWashingNumber
        {
            get { return nWashings; }
            set { nWashings = value; }
        }
        public ArrayList getSetCurvesWashings
        {
            get { return curvesWashings; }

        }
        public String getSetProductName
        {
            get { return productName; }
            set { productName = value; }
        }
        public String getSetBatchName
        {
            get { return batchName; }
            set { batchName = value; }
        }
        public String getSetUserName
        {
            get { return userName; }
            set { userName = value; }
        }
        public int getSetUserRef
        {
            get { return userRef; }
            set { userRef = value; }
        }
        public bool getSetIsUserAdm
        {
            get { return isUserAdm; }
            set { isUserAdm = value; }
        }
        public String getSetIdAlmeNia
        {
            get { return idAlmeNia; }
            set {idAlmeNia= value; }
        }
        public int getSetIdAlmeNiaProcess
        {
            get { return idAlmeNiaProcess; }
            set { idAlmeNiaProcess = value; }
        }
        public long getSetIniProcess
        {
            get { return iniProcess; }
            set { iniProcess = value; }
        }
        public long getSetEndProcess
        {
            get { return endProcess; }
            set { endProcess = value; }
        }
        public ArrayList getSetResults
        {
            get { return results; }
            set { results = value; }
        }
        public ArrayList getSetXValues
        {
            get { return resultsSamples; }
            set { resultsSamples = value; }
        }
        public bool getSetIsProcessRunning
        {
            get { return isProcessRun; }
            set { isProcessRun = value; }
        }
        public int getSetProcessResolutionTime
        {
            get { return processResolutionTime; }
            set { processResolutionTime = value; }
        }
        public int getSetProcessTime
        {
            get { return processTime; }
            set { processTime = value; }
        }

        public int getSetSampleNumber
        {
            get { return samplenum; }
            set { samplenum = value; }
        }

        public String getSetTriggerLevel
        {
            get { return triggerL; }
            set { triggerL = value; }
        }

        public String getSetDeviceLetter
        {
            get { return deviceLetter; }
            set { deviceLetter = value; }
        }

        public ProcessTemplate getProcessTemplate
        {
            get { return this.processTemplate; }
        }
        public List<StepCurveData> getStepCurveData
        {
            get { return stepCurvesData; }
            set { this.stepCurvesData = value; }
        }

        internal void iniValues()
        {
            this.productName = "";
            this.batchName = "";
            this.triggerL = "Low";
            this.samplenum = 600;
            this.idAlmeNiaProcess = -1;
            this.iniProcess = 0;
            this.endProcess = 0;
            this.results = new ArrayList();
            this.resultsSamples = new ArrayList();
            this.isProcessRun = false;
            this.processTime = 5;
            this.processResolutionTime = 500;
            this.nWashings = 1;
            this.curvesWashings = new ArrayList();
            this.processTemplate = new ProcessTemplate();
            this.stepCurvesData = new List<StepCurveData>();
        }
        ////constructor por defecto
        public ProcessParameters()
        {
          iniValues();          //como constructor por defecto
        }
    }

    //******************************
    //Multitube Clase ProparametersMultitube

    public class ProcessParametersMultitub : ProcessParameters
    {

        private const int MINIMUMDATA = 80;
        private const int ABSMINIMUMDATA = 30;
        private List<MultiTubProcess> userProcesses;
        private int samplingRate;
        private int triggerLevel;
        internal int FILTERVALUEH = 1400;



        public ProcessParametersMultitub()
            : base()
        {
            userProcesses = new List<MultiTubProcess>();
        }
        public int getSetSamplingRate
        {
            get { return samplingRate; }
            set { samplingRate = value; }

        }
        public int getSetTriggerLevel
        {
            get { return triggerLevel; }
            set { triggerLevel = value; }
        }
        public bool getIsProcessRunning
        {
            get
            {
                isProcessRun = false;
                foreach (MultiTubProcess process in userProcesses)
                {
                    if (process.getSetIsStart)
                    {
                        isProcessRun = true;
                        break;
                    }
                }
                return isProcessRun;
            }
        }
        public List<MultiTubProcess> getSetUserProcessesList
        {
            get { return this.userProcesses; }

        }
        internal void iniMultiprocessList()
        {
            userProcesses = new List<MultiTubProcess>();
        }

        internal void dataFilter(ref MultiTubProcess onlineProcess)
        {
            List<PointF> filterDataList = new List<PointF>();

            if (!onlineProcess.getSetIsDataFiltered)
            {
                for (int i = 0; i < onlineProcess.getSetProcessData.Count; i++)
                {
                    PointF value = onlineProcess.getSetProcessData[i];

                    if (value.Y < FILTERVALUEH)
                    {
                        if (onlineProcess.getSetProcessData[i].Y > 0)
                        {
                            filterDataList.Add(onlineProcess.getSetProcessData[i]);
                        }
                    }
                }
                onlineProcess.getSetProcessData = filterDataList;
                onlineProcess.getSetIsDataFiltered = true;

            }

        }

        internal bool theresEnoughtData(int valuesExcluded, int currentProcessData)
        {
            bool thereIS = true;
            try
            {
                if ((currentProcessData - valuesExcluded) * 100 / currentProcessData < MINIMUMDATA)
                {
                    thereIS = false;
                }
            }
            catch (DivideByZeroException)
            {
                thereIS = false;
            }
            return thereIS;
        }
        internal bool theresEnoughtData(int valuesExcluded, int runningAv, int currentProcessData)
        {
            bool thereIS = true;
            int runningAvData = (runningAv * 2) + 1;
            int absoluteProcessData = currentProcessData - runningAvData - valuesExcluded;
            try
            {
                if ((currentProcessData - runningAvData - valuesExcluded) * 100 / currentProcessData < MINIMUMDATA
                    || absoluteProcessData < ABSMINIMUMDATA)
                    thereIS =false;
            }
            catch (DivideByZeroException)
            {
                thereIS = false;
            }
            return thereIS;
        }
        internal void smoothingAllRawData(ref MultiTubProcess currentStep)
        {
            List<PointF> firstData = new List<PointF>();
            int divisor = (currentStep.getSetRunningAverage * 2) + 1;
            int counter;
            //put the first range values on firstData
            for (counter = 0; counter < (currentStep.getSetRunningAverage * 2) + 1; counter++)
            {
                firstData.Add(currentStep.getSetProcessData[counter]);
            }
            int iniFirstData = 0;
            int endFirstData = firstData.Count - 1;
            int iniCentalPointFirstData = endFirstData - currentStep.getSetRunningAverage;
            int previousfirstDatacount = firstData.Count;
            if (currentStep.getSetProcessSmoothedData.Count == 0)
            {
                //Calculamos el primer dato suavizado
                float sum = 0;
                foreach (PointF tempPointF in firstData)
                {
                    sum = sum + tempPointF.Y;
                }
                sum = sum / (divisor);
                currentStep.getSetProcessSmoothedData.Add(new PointF(firstData[iniCentalPointFirstData].X, sum));
            }
            firstData.Add(currentStep.getSetProcessData[previousfirstDatacount]);
             endFirstData = firstData.Count - 1;
             iniCentalPointFirstData = endFirstData - currentStep.getSetRunningAverage;
          
            //Utilizamos la media anterior para continuar con los suavizados
            do
            {
                PointF tempSmoothedPoint;
                float newSmoothedAverage;
                tempSmoothedPoint = currentStep.getSetProcessSmoothedData[currentStep.getSetProcessSmoothedData.Count - 1];          //We take the previous one

                newSmoothedAverage = tempSmoothedPoint.Y + (firstData[endFirstData].Y - firstData[iniFirstData].Y) / divisor;
                currentStep.getSetProcessSmoothedData.Add(new PointF(firstData[iniCentalPointFirstData].X, newSmoothedAverage));

                firstData.RemoveAt(iniFirstData);
                previousfirstDatacount++;
                firstData.Add(currentStep.getSetProcessData[previousfirstDatacount]);

            } while (previousfirstDatacount < currentStep.getSetProcessData.Count - 1);

        }

        internal void formatRichTextBoxText(string key, string value, Color color, System.Windows.Forms.RichTextBox richTextBox)
        {
            string newText = "";
            if (color != Color.Empty)
            {
                newText = string.Format(@"{{\rtf1\ansi \b {0}\b0  {1} }}", key, "");
                richTextBox.SelectionStart = richTextBox.TextLength;
                richTextBox.SelectedRtf = newText;
                int left = richTextBox.TextLength;
                richTextBox.AppendText(value);
                int right = richTextBox.TextLength;
                richTextBox.Select(left, right - left);
                richTextBox.SelectionColor = color;
                richTextBox.SelectionLength = 0;
                richTextBox.AppendText("\n");
            }
            else
            {
                newText = string.Format(@"{{\rtf1\ansi \b {0}\b0  {1} \line }}", key, value);
                richTextBox.SelectionStart = richTextBox.TextLength;
                richTextBox.SelectedRtf = newText;
            }
        }
    }

        public class MultiTubProcess
        {
            private string processName;
            private string processVolume;
            private string almeniaId;
            private long date;
            private int timeToStop;
            private int time99;
            private int dataGridRow;
            private bool isStart;
            private bool isEnd;
            //calculated parameters
            private float t50;
            private float P;
            private float V0;
            private float Vmax;
            private float regression;
            private List<PointF> processData;
            private List<PointF> smoothedData;
            private OnlineProcessGui processGui;
            private int stepId;
            private int processId;
            private int oldCounter;
            private int refreshedCounter;
            private bool resetData;
            private bool saveTheData;
            private Color backColor;
            private bool isFiltered;
            private int runningAv;
            private int valuesExcluded;
            private int samplingRate;


            public MultiTubProcess(string pProcessVolume)
            {
                this.processVolume = pProcessVolume;   //0,1,2...3,...,etc., must be unique at any moment
                this.processName = "";
                this.almeniaId = "";
                this.date = 0;
                this.dataGridRow = -1;
                this.isStart = false;
                this.isEnd = true;
                this.t50 = 0;
                this.P = 0;
                this.V0 = 0;
                this.Vmax = 0;
                this.regression = 0;
                processData = new List<PointF>();
                this.smoothedData = new List<PointF>();
                this.processGui = new OnlineProcessGui();
                this.stepId = -1;
                this.processId = -1;
                this.timeToStop = -1;
                this.oldCounter = 0;
                this.refreshedCounter = 0;
                this.resetData = false;
                this.saveTheData = false;
                this.backColor = Color.WhiteSmoke;
                this.isFiltered = false;
                this.runningAv = 0;
                this.valuesExcluded = 0;
                this.samplingRate = 1;
                this.time99 = 0;

            }

            public int getSetTime99
            {

                get { return this.time99; }
                set { this.time99 = value; }
            }

            public int getSetSamplingRate
            {
                get { return this.samplingRate; }
                set { this.samplingRate = value; }

            }
            //Este valor contendrá el numero de datos anteriores y publicatodos que deben usarse para la media de cada elemento
            //Si el running average es de 4, entonces se utilizarán 4 anteriores 4 posteriores y el actual para calcular la media
            //Es conveniente utilizar valores impares para utilizar un número similar de datos anteriores y posteriores
            public int getSetRunningAverage
            {
                get { return this.runningAv; }
                set { this.runningAv = value; }

            }
            //Este valor contendrá los datos excluidos por los valores superiores a un cierto límite, por lo que
            //posteriormente se restarán del conjunto de datos a reemplear para los algoritmos de obtención de curvas y
            //paràmetros relacionados
            public int getSetValuesExcluded
            {
                get { return this.valuesExcluded; }
                set { this.valuesExcluded = value; }

            }
          public float getSetRegression
        {
            get { return this.regression; }
            set { this.regression = value; }
        }
          public bool getSetIsDataFiltered
          {
              get { return this.isFiltered; }
              set { this.isFiltered = value; }
          }
          public Color getSetCellBackColor
        {
            get { return this.backColor; }
            set { this.backColor = value; }
        }
        public bool getSetSaveTheData
        {
            get { return this.saveTheData; }
            set { this.saveTheData = value; }
        }
        public bool getSetResetData
        {
            get { return this.resetData; }
            set { this.resetData = value; }
        }
        public int getSetOldCounter
        {
            get { return this.oldCounter; }
            set { this.oldCounter = value; }
        }
        public int refreshCounter()
        {
            refreshedCounter = processData.Count;
            return refreshedCounter;
        }
        public OnlineProcessGui getSetProcessGui
        {
            get { return this.processGui ; }
            set { this.processGui = value; }
        }
        public int getSetStepId
        {
            get { return stepId; }
            set { this.stepId = value; }
        }
        public int getSetProcessId
        {
            get { return processId; }
            set { this.processId = value; }
        }
        public string getSetSensorId
        {
            get { return almeniaId; }
            set { this.almeniaId = value; }
        }
        public string getSetProcessVolume
        {
            get { return processVolume; }
            set { this.processVolume = value; }
        }
        public string getSetProcessName
        {
            get { return processName; }
            set { this.processName = value; }
        }
        public long getSetProcessDate
        {
            get { return date; }
            set { this.date = value; }
        }
        public int getSetRowGridView
        {
            get { return dataGridRow; }
            set { this.dataGridRow = value; }
        }
        public bool getSetIsStart
        {
            get { return this.isStart; }
            set { this.isStart = value; }
        }
        public bool getSetIsEnd
        {
            get { return this.isEnd; }
            set { this.isEnd = value; }
        }
        public List<PointF> getSetProcessData
        {
            get { return processData; }
            set { processData = value; }
        }
        public List<PointF> getSetProcessSmoothedData
        {
            get { return smoothedData; }
            set { smoothedData = value; }
        }
        public float getSetT50
        {
            get { return t50; }
            set { this.t50 = value; }
        }
        public float getSetP
        {
            get { return P; }
            set { this.P = value; }
        }

        public float getSetV0
        {
            get { return this.V0; }
            set { this.V0 = value; }
        }

        public float getSetVmax
        {
            get { return this.Vmax; }
            set { this.Vmax = value; }
        }
        public int getSetTimeToStop
        {
            get { return this.timeToStop; }
            set { this.timeToStop = value; }
        }
        internal void resetParameters()
        {
            this.processName = "";
            this.almeniaId = "";
            this.date = 0;
            this.isStart = false;
            this.isEnd = true;
            this.t50 = 0;
            this.P = 0;
            this.V0 = 0;
            this.Vmax = 0;
            processData = new List<PointF>();
            smoothedData = new List<PointF>();
            this.stepId = -1;
            this.processId = -1;
            this.timeToStop = -1;
            this.dataGridRow = -1;
            this.oldCounter = 0;
            this.refreshedCounter = 0;
            this.resetData = false;
            this.saveTheData = false;
            this.backColor = Color.WhiteSmoke;
            this.samplingRate = 1;
        }
    }

}
