/*
 * Main MDI window: it hosts the child forms, allows or blocks menu actions depending on login
 * state and on whether a process is running, and passes Windows device-change notifications to one
 * shared device object. The constructor creates the device, the process parameters and the
 * database helper. Ini then opens the device connection, starts a background worker that runs the
 * device's read/write routine and loads the sampling and trigger settings. About 2.5 seconds after
 * start the timer opens the login form once. Child forms reach the shared state through the public
 * getters and ask the device for readings or the model through checkDeviceState. openForm decides
 * which children close when another opens, and the database file is copied to a backup on exit and
 * on dispose.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Collections.Generic;

namespace AlmeNia
{
    /// <summary>
    /// Parent Window with device change detection.
    /// </summary>
    public class ParentForm : System.Windows.Forms.Form
    {
        #region Initial Variables
        #region Other Forms
        /// <summary>
        /// Holds the most recent password form; Logout focuses its user name box, so the Logout
        /// path needs a login to have happened since startup.
        /// </summary>
        passwordForm login;

        ProcessParametersMultitub parameters;

        ddbbGestorMultitub ddbb;

        frmMultitubProcesses processes;

        frmUserAdm users;

        frmMultitubProcessMacro multitubProcessMacro;

        /// <summary>
        /// Internal so other forms in the assembly can reach the currently open instance; each menu
        /// click replaces it with a fresh form.
        /// </summary>
        internal frmMacroProcessAdministration macroProcessAssociation;

        internal frmSelectCurve selectCurve;

        internal frmInfo frmInfo;

        internal frmHelp frmHelp;

        frmProcessParameters processParametersForm;
        #endregion

        #region Windows Form Variables
        /// <summary>
        /// Set from the device's presence check each time createANewAlmeNiaConnection runs.
        /// </summary>
        bool IsDevicePresent;
        /// <summary>
        /// Refreshed on every checkDeviceState call and read by other forms through
        /// getIsDeviceAttached.
        /// </summary>
        bool IsDeviceAttached;
        bool IsDeviceAttachedBroken;

        /// <summary>
        /// Replaced, not updated in place, by every checkDeviceState call. Ini creates it empty, so
        /// callers see an empty dictionary until the first device query.
        /// </summary>
        System.Collections.Generic.Dictionary<String, uint> readValues;
        /// <summary>
        /// Replaced together with readValues on every checkDeviceState call, whichever kind of data
        /// was requested.
        /// </summary>
        System.Collections.Generic.List<String> activeSensorList;
        System.Collections.Generic.List<String> deviceVolume;

        uint readValue;

        string deviceId;
        bool isDataDownload;
        int userKind;
        bool isProcessAborted;
        /// <summary>
        /// One device object shared by the UI thread (checkDeviceState, WndProc) and the background
        /// worker thread running ReadWriteFromDevice.
        /// </summary>
        usbdeviceMultiProcesses device;

        /// <summary>
        /// Field layout matching the Win32 volume broadcast header (size, device type, reserved,
        /// unit mask), declared in that order as four ints.
        /// </summary>
        public struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
        }

        System.Random randomDataSensor;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenu;
        private System.Windows.Forms.ToolTip ToolTip;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem administratorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem processTemplatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem auditTrailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem newMacroToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem processMacroAdmToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem processParametersToolStripMenuItem;
        #endregion
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ParentForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            // Must exist before Ini runs, because Ini opens the connection through it and starts
            // the worker that uses it.
            device = new usbdeviceMultiProcesses();

            // Sizes the window to the primary monitor minus 25 pixels of height; on a 1920x1080
            // screen that gives 1920x1055. The designer also sets WindowState to Maximized.
            Size screenSize = System.Windows.Forms.SystemInformation.PrimaryMonitorSize;

            this.Width = screenSize.Width;
            this.Height = screenSize.Height-25;

            parameters = new ProcessParametersMultitub();
            // Created before Ini, because getProcessParameters reads through it.
            ddbb = new ddbbGestorMultitub();                     

            isDataDownload = false;

            Ini();
        }

        /// <summary>
        /// Resets device and reading state, opens the device connection and loads the process
        /// parameters. Enabling timer1 first schedules the login form for 2500 ms later; the tick
        /// cannot run before the constructor returns, because it needs the UI message loop.
        /// </summary>
        private void Ini()
        {
            this.timer1.Enabled = true;
            
            IsDevicePresent = false;

            this.IsDeviceAttached = false;
            this.IsDeviceAttachedBroken = false;

            this.readValue = 0;
            this.readValues = new System.Collections.Generic.Dictionary<String, uint>();
            this.activeSensorList = new System.Collections.Generic.List<string>();

            this.deviceVolume = new System.Collections.Generic.List<string>();

            this.createANewAlmeNiaConnection();

            this.isProcessAborted = false;

            getProcessParameters();
        }

        /// <summary>
        /// Starts from defaults of 100 for sampling rate and 30 for trigger level and passes both
        /// by reference. Whatever values the call leaves in them are copied into parameters, so the
        /// defaults stand if the call leaves them unchanged. Internal so other forms can reload the
        /// values after changing them.
        /// </summary>
        internal void getProcessParameters()
        {
            int samplingRate = 100;
            int triggerLevel = 30;
            ddbb.getUpdateProcessParametes(true,ref samplingRate, ref triggerLevel);

            parameters.getSetSamplingRate = samplingRate;
            parameters.getSetTriggerLevel = triggerLevel;
        }

        private void ParentForm_Load(object sender, EventArgs e)
        {
            
        }
        
        #region Menu Options Methods
        /// <summary>
        /// Opens the data retrieval form. A user reference of 0 means nobody is logged in, and the
        /// form is refused while a process is running.
        /// </summary>
        private void OpenFile(object sender, System.EventArgs e)
        {
            if(parameters.getSetUserRef == 0)
            {
                MessageBox.Show(Properties.Resources.InfomationLogged, Properties.Resources.AlmeNia,MessageBoxButtons.OK,MessageBoxIcon.Information);
            }
            else
            {
                if (!parameters.getIsProcessRunning)
                {
                    processes = new frmMultitubProcesses();
                    this.openForm(processes);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.InfWaitProcessEnd,Properties.Resources.AlmeNia,MessageBoxButtons.OK,MessageBoxIcon.Information);
                }
            }
        }
                
        /// <summary>
        /// Copies the database file before exiting. While a process runs, the exit is refused and
        /// only a message is shown.
        /// </summary>
        private void ExitToolsStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!parameters.getIsProcessRunning)
            {
                this.createDataBaseBackUp();
                Application.Exit();
            }
            else
            {
                MessageBox.Show(Properties.Resources.InformationProcessRunning, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion

        #region Timers

        /// <summary>
        /// Disables itself first so the 2500 ms timer fires only once; the login form is therefore
        /// opened a single time at startup.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            this.timer1.Enabled = false;

            login = new passwordForm();
            this.openForm(login);
        }

        #endregion

        /// <summary>
        /// Both paths sit in the Almenia\MONITOR folder under the common documents folder.
        /// File.Copy with overwrite true replaces the previous backup, and it throws if the source
        /// file is missing. Exit and Dispose both call this method.
        /// </summary>
        public void createDataBaseBackUp() 
        {
            string pathActual = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Almenia\\MONITOR\\" + "AlmeniaMonitorDDBBv2.mdb";
            string pathCopyReference = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\Almenia\\MONITOR\\" + "AlmeniaMonitorDDBBv2_lastCopy.mdb";
            File.Copy(pathActual, pathCopyReference, true);
        }

        #region Device Communication

        /// <summary>
        /// The worker is started whether or not the device was found, so ReadWriteFromDevice runs
        /// in both cases. RunWorkerAsync throws if the worker is already busy, so this must not be
        /// called again while the previous run is still going.
        /// </summary>
        internal void createANewAlmeNiaConnection()
        {
            IsDevicePresent = device.CheckIfPresentAndGetUSBDevicePath();
            if (IsDevicePresent)
            {
                device.OpenReadWriteHandles(IsDevicePresent);
            }

            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread; the device object it uses is also touched by the UI
        /// thread.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            device.ReadWriteFromDevice();
        }

        /// <summary>
        /// Enabling restarts the worker and throws if it is still busy. Disabling only sets
        /// CancellationPending, which is allowed because the designer turns on
        /// WorkerSupportsCancellation; the work stops only if the code it runs reads that flag.
        /// </summary>
        internal void changeBackgroundWorkerStatus(bool enable)
        {
            if (enable)
            {
                backgroundWorker1.RunWorkerAsync();
            }
            else if (!enable)
            {
                backgroundWorker1.CancelAsync();
            }
        }

        /// <summary>
        /// Sets the kind of data wanted, waits 10 ms, records whether the device is attached and
        /// then takes both the value dictionary and the active sensor list from the device. The
        /// caller's thread is blocked for the 10 ms sleep.
        /// </summary>
        internal void checkDeviceState(uint dataRequired)
        {
            device.DataType = dataRequired;
            Thread.Sleep(10);
            this.IsDeviceAttached = device.GetIsAttached();

            // The value 55 fills readValues with the sensors' readings; any other value asks for
            // the device model, which then fills readValues.
            if (dataRequired == 55)
            {
                readValues = device.GetValue();
                activeSensorList = device.getActiveSensorList();
            }
            else
            {
                readValues = device.GetModel();
                activeSensorList = device.getActiveSensorList();
            }
        }

        #endregion

        #region Getters and Setters
        
        public bool getSetIsProcessAborted
        {
            get
            {
                return this.isProcessAborted;
            }
            set
            {
                this.isProcessAborted = value;
            }
        }

        public int getSetUserType
        {
            get
            {
                return this.userKind;
            }
            set
            {
                this.userKind = value;
            }
        }

        public bool getIsDevicePresent
        {
            get { return this.IsDevicePresent; }
        }

        public bool getIsDeviceAttached
        {
            get { return this.IsDeviceAttached; }
        }

        public bool getIsDeviceAttachedBroken
        {
            get { return this.IsDeviceAttachedBroken; }
        }

        /// <summary>
        /// Returns the live dictionary. Because checkDeviceState replaces the field, a reference
        /// taken earlier keeps pointing at the older readings.
        /// </summary>
        public  System.Collections.Generic.Dictionary<String, uint> getReadedValues
        {
            get { return readValues; }
        }

        public System.Collections.Generic.List<String> getActiveSensorList()
        {
            return this.activeSensorList;
        }

        public uint getReadedValue
        {
            get { return this.readValue; }
            set { this.readValue = value; }
        }

        /// <summary>
        /// Returns deviceId, which no code in this class assigns.
        /// </summary>
        public String getDeviceModel
        {
            get { return this.deviceId; }
        }

        public ProcessParametersMultitub getParameters
        {
            get { return this.parameters; }
        }

        public ddbbGestorMultitub getDataBase
        {
            get { return this.ddbb; }
        }

        public BackgroundWorker getWorker
        {
            get { return this.backgroundWorker1; }
        }

        public frmUserAdm getUsersAdm
        {
            get { return this.users; }
        }

        public bool getDataDownload
        {
            get { return isDataDownload; }
            set { isDataDownload = value; }
        }

        public ToolStripMenuItem getStripMenuItem
        {
            get { return this.toolStripMenuItem2; }
        }

        /// <summary>
        /// Builds a new array on every call: index 0 is the Administration menu and index 1 is the
        /// Measures menu. Logout relies on index 0 to hide Administration.
        /// </summary>
        public ToolStripMenuItem[] getMenuProcess
        {
            get {
                return new ToolStripMenuItem[2] { this.toolsMenu, this.fileMenu };
            }
        }

        public ToolStripMenuItem getOpenProcess
        {
            get { return this.openToolStripMenuItem; }
        }

        public ToolStripMenuItem getUserAdm
        {
            get { return this.administratorToolStripMenuItem; }
        }

        /// <summary>
        /// Builds a new array on every call: index 0 is Process Monitoring and index 1 is Retrieve
        /// Data.
        /// </summary>
        public ToolStripMenuItem[] getFileMenuItems
        {
            get {
                return new ToolStripMenuItem[2] { this.toolStripMenuItem1, this.openToolStripMenuItem };
            }
        }

        #endregion

        #region Device Control

        /// <summary>
        /// Win32 message sent to top-level windows when device or hardware configuration changes;
        /// the event code arrives in WParam.
        /// </summary>
        const int WM_DEVICECHANGE = 0x219;

        const int DBT_CONFIGCHANGED = 0x18;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVEPENDING = 0x8003;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Forwards the four device-change event codes named above to the device object, passing
        /// the message id (always WM_DEVICECHANGE here) and the event code. Other codes and
        /// messages are ignored. base.WndProc runs in every case so normal window processing
        /// continues.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:
                        device.DeviceChanged(m.Msg, DBT_DEVICEARRIVAL);
                        break;

                    case DBT_DEVICEREMOVEPENDING:
                        device.DeviceChanged(m.Msg, DBT_DEVICEREMOVEPENDING);
                        break;

                    case DBT_DEVICEREMOVECOMPLETE:
                        device.DeviceChanged(m.Msg, DBT_DEVICEREMOVECOMPLETE);
                        break;

                    case DBT_CONFIGCHANGED:
                        device.DeviceChanged(m.Msg, DBT_CONFIGCHANGED);
                        break;

                    default:
                        break;
                }
            }
            base.WndProc(ref m);
        }

        #endregion

        /// <summary>
        /// Matches by the form's Name property, not by instance, so any open child with the same
        /// Name counts. Returns false when there are no MDI children.
        /// </summary>
        internal bool isACurrentMdiChild(Form form)
        {

            bool answer = false;

            Form[] childForms = this.MdiChildren;

            foreach (Form childForm in childForms)
            {
                if(childForm.Name.Equals(form.Name))
                {
                    answer = true;
                    break;
                }
            }

            return answer;
        }

        /// <summary>
        /// Opens a form as an MDI child, matching forms by their Name. While no process runs, the
        /// main workspace forms close one another: for example, opening frmMultitubProcesses
        /// disposes any open frmOnlineProcesses, macro, macro administration, parameter and curve
        /// selection forms. An already open frmMultitubProcesses sets isOpen, and then the new
        /// instance is not shown. MdiChildren returns an array copy, so disposing children inside
        /// the loops does not disturb the iteration.
        /// </summary>
        internal void openForm(Form form)
        {
            Form[] childForms = this.MdiChildren;

            bool isOpen = false;

            if (!this.parameters.getIsProcessRunning)
            {
                if (form.Name.Equals("frmOnlineProcesses"))
                {
                    foreach (Form childForm in childForms)
                    {
                        if (childForm.Name.Equals("frmMultitubProcesses"))
                        {
                            childForm.Dispose();
                        }
                        else if(childForm.Name.Equals("frmMultitubProcessMacro"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMacroProcessAdministration"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmProcessParameters"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmOnlineProcesses"))
                        {
                            isOpen = true; 
                        }

                        else if (childForm.Name.Equals("frmSelectCurve"))
                        {
                            childForm.Dispose();
                        }
                    }
                }
                else if (form.Name.Equals("frmMultitubProcesses"))
                {
                    foreach (Form childForm in childForms)
                    {
                        if (childForm.Name.Equals("frmOnlineProcesses"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMultitubProcessMacro"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMacroProcessAdministration"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmProcessParameters"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMultitubProcesses"))
                        {
                            isOpen = true;
                        }
                        else if (childForm.Name.Equals("frmSelectCurve"))
                        {
                            childForm.Dispose();
                        }
                    }
                }
                else if (form.Name.Equals("frmMultitubProcessMacro"))
                {
                    foreach (Form childForm in childForms)
                    {
                        if (childForm.Name.Equals("frmOnlineProcesses"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMultitubProcesses"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMacroProcessAdministration"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmProcessParameters"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMultitubProcessMacro"))
                        {
                            isOpen = true;
                        }
                        else if (childForm.Name.Equals("frmSelectCurve"))
                        {
                            childForm.Dispose();
                        }
                    }

                }
                else if (form.Name.Equals("frmMacroProcessAdministration"))
                {
                    foreach (Form childForm in childForms)
                    {
                        if (childForm.Name.Equals("frmOnlineProcesses"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMultitubProcesses"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMultitubProcessMacro"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmProcessParameters"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMacroProcessAdministration"))
                        {
                            isOpen = true;
                        }
                        else if (childForm.Name.Equals("frmSelectCurve"))
                        {
                            childForm.Dispose();
                        }
                    }

                }
                else if (form.Name.Equals("frmSelectCurve"))
                {
                    // Any open curve selector is disposed and isOpen is set, so the new one is not
                    // shown. A second request closes the selector instead of opening another. With
                    // none open, the new one is shown.
                    foreach (Form childForm in childForms)
                    {
                        if (childForm.Name.Equals("frmSelectCurve"))
                        {
                            childForm.Dispose();
                            isOpen = true;
                        }
                    }
                }
                else if(form.Name.Equals("frmProcessParameters")){

                    foreach (Form childForm in childForms)
                    {
                        if (childForm.Name.Equals("frmOnlineProcesses"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMultitubProcesses"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMultitubProcessMacro"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmMacroProcessAdministration"))
                        {
                            childForm.Dispose();
                        }
                        else if (childForm.Name.Equals("frmProcessParameters"))
                        {
                            isOpen = true;
                        }
                        else if (childForm.Name.Equals("frmSelectCurve"))
                        {
                            childForm.Dispose();
                        }
                    }
                }
        
                // Dialog-style forms in this list open centred on the screen; all other forms use
                // Manual positioning.
                if(form.Name == "passwordForm" ||
                    form.Name == "frmUserAdm" ||
                    form.Name == "frmProcessTemplate" ||
                    form.Name == "frmAlmeniaQCR" ||
                    form.Name == "frmAlmeniaQCRMultitub" ||
                    form.Name == "frmMultitubProcessMacro" ||
                    form.Name == "frmProcessParameters")
                {
                    form.StartPosition = FormStartPosition.CenterScreen;
                }
                else
                {
                    form.StartPosition = FormStartPosition.Manual;
                }

                // Setting MdiParent needs IsMdiContainer, which the designer sets on this form.
                if (!isOpen)
                {
                    form.MdiParent = this;
                    form.Show();
                }
            }
            else
            {
                // While a process runs, only the raw report may open, and only when it already
                // holds raw process data; a report without data is dropped without a message.
                // Every other form gets the wait message.
                if(form.Name.Equals("frmReportRawMultitub"))
                {
                    if(((frmReportRawMultitub)form).getSetRawProcessData != null)
                    {
                        form.MdiParent = this;

                        form.StartPosition = FormStartPosition.Manual;

                        form.Show();
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.InfWaitProcessEnd, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
        }

        #region Main Menu Methods

        /// <summary>
        /// Login-Logout user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // The same item toggles between login and logout by comparing its displayed text with
            // these literals.
            if(toolStripMenuItem2.Text == "Login")
            {
                login = new passwordForm();

                login.PasswordTextBox.Text = "";
                login.UsernameTextBox.Text = "";
                login.UsernameTextBox.Focus();

                this.openForm(login);
            }
            else if(toolStripMenuItem2.Text == "Logout")
            {
                if(!parameters.getIsProcessRunning)
                {
                    // Closes every child window before clearing the session, so no form keeps
                    // working with the logged-out user's state.
                    System.Windows.Forms.Form[] childForms = this.MdiChildren;

                    foreach (System.Windows.Forms.Form childForm in childForms)
                    {
                        childForm.Dispose();
                    }

                    // The session is reset only when a user name is set. An empty name leaves
                    // menus and parameters unchanged, although the children have already been
                    // disposed.
                    if (parameters.getSetUserName != "")
                    {
                        this.toolStripMenuItem2.Text = "Login";

                        //Hide login menus
                        this.getOpenProcess.Visible = false;

                        this.getMenuProcess[0].Visible = false;
                        this.toolStripMenuItem1.Visible = false;
                        this.openToolStripMenuItem.Visible = false;

                        this.getUserAdm.Visible = false;

                        // Resets the parameters, then clears the admin flag, the user reference (0
                        // means nobody is logged in, as OpenFile checks) and the user name.
                        this.parameters.iniValues();
                        this.parameters.getSetIsUserAdm = false;
                        this.parameters.getSetUserRef = 0;
                        this.parameters.getSetUserName = "";

                        login.UsernameTextBox.Focus();
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.InformationProcessRunning, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Administrators open user management when no process runs and get a wait message
        /// otherwise. A logged-in user without the admin flag matches no branch, so nothing
        /// happens.
        /// </summary>
        private void administratorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.parameters.getSetIsUserAdm && !this.parameters.getIsProcessRunning)
            {
                users = new frmUserAdm();
                this.openForm(users);
            }
            else if (this.parameters.getSetIsUserAdm && this.parameters.getIsProcessRunning)
            {
                MessageBox.Show(Properties.Resources.InfWaitProcessEnd, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if(parameters.getSetUserRef == 0)// user not logged in
            {
                MessageBox.Show(Properties.Resources.InfomationLogged, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void processMacroToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unlike the other handlers, this one does not check login here; openForm still refuses it
        /// while a process runs.
        /// </summary>
        private void processParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            processParametersForm = new frmProcessParameters();

            this.openForm(processParametersForm);
        }

        private void newMacroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            multitubProcessMacro = new frmMultitubProcessMacro();
            this.openForm(multitubProcessMacro);
        }

        private void processMacroAdmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            macroProcessAssociation = new frmMacroProcessAdministration();
            this.openForm(macroProcessAssociation);
        }
        #endregion

        private void processTemplatesToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void auditTrailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new instance is built on every click; openForm decides whether it is shown.
            this.openForm(new frmAudit());
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.openForm(new frmOnlineProcesses());
        }

        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            this.openForm(new frmAlmeniaQCRMultitub());
        }

        /// <summary>
        /// With no process running, the database backup is made before the designer components and
        /// the base form are disposed. When a process is running, only the message is shown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(this.parameters.getIsProcessRunning)
            {
                MessageBox.Show(Properties.Resources.InformationProcessRunning, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                this.createDataBaseBackUp();

                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds the menus and status bar and wires each item to its handler. Administration,
        /// Process Monitoring, Retrieve Data and Add/Modify Users start hidden. It also sets the
        /// 2500 ms login timer, enables worker cancellation and makes the form an MDI container,
        /// which openForm needs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParentForm));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.administratorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.processTemplatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.processMacroAdmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newMacroToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.processParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.auditTrailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.toolsMenu});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(632, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "MenuStrip";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripSeparator1,
            this.toolStripMenuItem1,
            this.openToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileMenu.ImageTransparentColor = System.Drawing.SystemColors.ActiveBorder;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(63, 20);
            this.fileMenu.Text = "Measures";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.ImageTransparentColor = System.Drawing.Color.Black;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
            this.toolStripMenuItem2.Size = new System.Drawing.Size(222, 22);
            this.toolStripMenuItem2.Text = "&Login";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(219, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control)));
            this.toolStripMenuItem1.Size = new System.Drawing.Size(222, 22);
            this.toolStripMenuItem1.Text = "Process Monitoring";
            this.toolStripMenuItem1.Visible = false;
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Black;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.openToolStripMenuItem.Text = "Retrieve Data";
            this.openToolStripMenuItem.Visible = false;
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenFile);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(219, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolsStripMenuItem_Click);
            // 
            // toolsMenu
            // 
            this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.administratorToolStripMenuItem,
            this.processTemplatesToolStripMenuItem,
            this.processParametersToolStripMenuItem,
            this.toolStripMenuItem3,
            this.toolStripSeparator3,
            this.auditTrailsToolStripMenuItem});
            this.toolsMenu.Name = "toolsMenu";
            this.toolsMenu.Size = new System.Drawing.Size(98, 20);
            this.toolsMenu.Text = "Administration";
            this.toolsMenu.Visible = false;
            // 
            // administratorToolStripMenuItem
            // 
            this.administratorToolStripMenuItem.Name = "administratorToolStripMenuItem";
            this.administratorToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.U | System.Windows.Forms.Keys.Control)));
            this.administratorToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.administratorToolStripMenuItem.Text = "Add/Modify Users";
            this.administratorToolStripMenuItem.Visible = false;
            this.administratorToolStripMenuItem.Click += new System.EventHandler(this.administratorToolStripMenuItem_Click);
            // 
            // processTemplatesToolStripMenuItem
            // 
            this.processTemplatesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.processMacroAdmToolStripMenuItem,
            this.newMacroToolStripMenuItem});
            this.processTemplatesToolStripMenuItem.Name = "processTemplatesToolStripMenuItem";
            this.processTemplatesToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.processTemplatesToolStripMenuItem.Text = "Add/Manage Folders";
            this.processTemplatesToolStripMenuItem.Click += new System.EventHandler(this.processTemplatesToolStripMenuItem_Click);
            // 
            // processMacroAdmToolStripMenuItem
            // 
            this.processMacroAdmToolStripMenuItem.Name = "processMacroAdmToolStripMenuItem";
            this.processMacroAdmToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this.processMacroAdmToolStripMenuItem.Size = new System.Drawing.Size(226, 22);
            this.processMacroAdmToolStripMenuItem.Text = "Manage Folders/Files";
            this.processMacroAdmToolStripMenuItem.Click += new System.EventHandler(this.processMacroAdmToolStripMenuItem_Click);
            // 
            // newMacroToolStripMenuItem
            // 
            this.newMacroToolStripMenuItem.Name = "newMacroToolStripMenuItem";
            this.newMacroToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control)));
            this.newMacroToolStripMenuItem.Size = new System.Drawing.Size(226, 22);
            this.newMacroToolStripMenuItem.Text = "Add New Folder";
            this.newMacroToolStripMenuItem.Click += new System.EventHandler(this.newMacroToolStripMenuItem_Click);
            // 
            // processParametersToolStripMenuItem
            // 
            this.processParametersToolStripMenuItem.Name = "processParametersToolStripMenuItem";
            this.processParametersToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.processParametersToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.processParametersToolStripMenuItem.Text = "Modify Process Parameters";
            this.processParametersToolStripMenuItem.Click += new System.EventHandler(this.processParametersToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            this.toolStripMenuItem3.Size = new System.Drawing.Size(258, 22);
            this.toolStripMenuItem3.Text = "Add/Modify Devices";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(255, 6);
            // 
            // auditTrailsToolStripMenuItem
            // 
            this.auditTrailsToolStripMenuItem.Name = "auditTrailsToolStripMenuItem";
            this.auditTrailsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)));
            this.auditTrailsToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this.auditTrailsToolStripMenuItem.Text = "Audit Trail";
            this.auditTrailsToolStripMenuItem.Click += new System.EventHandler(this.auditTrailsToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 431);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(632, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(39, 17);
            this.toolStripStatusLabel.Text = "Status";
            // 
            // timer1
            // 
            this.timer1.Interval = 2500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            // 
            // ParentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 453);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "ParentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Monitor";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.ParentForm_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
