/*
 * Runs the process-monitoring window, in which each stored device pair becomes a tube with its own
 * process slot and panel. A named process is added to the grid with a free volume; its start
 * button puts it on that tube in a waiting state, with the reading of that moment as its basal
 * value. A 200 ms timer compares each waiting tube's reading with that basal value and starts the
 * measurement once the fall reaches the trigger level; Force Start does the same without the
 * reading. A background thread watches the save and discard flags the tubes raise and does the
 * database work. Volumes, grid rows and tube state stay in step through the positions list, the
 * savedRows list and the process flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Measures > Process Monitoring. Each stored device pair is a tube (a MultiTubProcess with its
    /// OnlineProcessGui). A process added to the grid is put on its tube with the row's start
    /// button; the tube then waits until its reading has fallen from the basal one by the trigger
    /// level, or until Force Start, and measures until End or Abort. The saving and discarding the
    /// tubes ask for are done here, on a thread of its own.
    /// </summary>
    public class frmOnlineProcesses : Form
    {
        private ParentForm parent;
        private dataGridMultitub gridFiller;
        /// <summary>
        /// One entry per tube, in the order loaded, matched by couple name or sensor id; every
        /// change is made on a local taken from the list and then stored back at the same index,
        /// and that store-back must be kept.
        /// </summary>
        internal List<controlOfVolumePositions> positionsVancanciesControl;
        /// <summary>
        /// Grid row indexes of saved processes, whose start buttons stay disabled.
        /// </summary>
        private List<int> savedRows;
        private bool isTabView;
        private bool isTileView;
        /// <summary>
        /// Runs keepData until isClosing is set in Dispose; isClosing is volatile because that
        /// thread reads it.
        /// </summary>
        private Thread dataKeeper;
        private volatile bool isClosing;

        private TableLayoutPanel tlpExtern;
        private TableLayoutPanel tlpNewProcess;
        private Label lblProcessName;
        internal TextBox txtProcessName;
        private Label lblVolume;
        internal ComboBox cmbVolume;
        internal Button btnAddProcess;
        internal DataGridView dgvProcesses;
        internal Label lblTrigger;
        private Button buttonTab;
        private Button buttonTile;
        private Button btnReport;
        private Panel pnlView;
        internal TabControl tabProcesses;
        internal TableLayoutPanel tlpTiles;
        private System.Windows.Forms.Timer triggerTimer;
        private System.ComponentModel.IContainer components;

        public frmOnlineProcesses()
        {
            InitializeComponent();
            positionsVancanciesControl = new List<controlOfVolumePositions>();
            savedRows = new List<int>();
        }

        /// <summary>
        /// One tube per stored device pair: its position, its process slot and its panel. The
        /// panels need this form to be an MDI child already, so this runs in Load.
        /// </summary>
        private void frmOnlineProcesses_Load(object sender, EventArgs e)
        {
            // The form must be opened as an MDI child of ParentForm, or this cast fails.
            parent = (ParentForm)this.MdiParent;
            // Takes 98% of the parent's width and 92% of its height, so a 1000×700 client area
            // gives 980×644.
            this.Size = new Size((int)(parent.ClientSize.Width * 0.98), (int)(parent.ClientSize.Height * 0.92));
            this.Location = new Point(0, 0);
            // Runs before any tube is added, so the list filled below starts from the state
            // iniMultiprocessList leaves it in.
            parent.getParameters.iniMultiprocessList();

            // Columns 0, 1 and 2 of each couple row are the database id, the couple name and the
            // sensor id.
            foreach (DataRow couple in parent.getDataBase.getCouplesAlmeniaQCROverride().Rows)
            {
                controlOfVolumePositions position = new controlOfVolumePositions();
                position.ddbbId = (int)couple[0];
                position.coupleName = (string)couple[1];
                position.positionId = (string)couple[2];
                positionsVancanciesControl.Add(position);

                MultiTubProcess process = new MultiTubProcess(position.coupleName);
                parent.getParameters.getSetUserProcessesList.Add(process);
                OnlineProcessGui gui = process.getSetProcessGui;
                gui.getSetMyParent = parent;
                gui.iniParentVariables();
                // The panel's index is the slot just added, so Count - 1; slots and tubes
                // therefore share the order of the couple rows.
                gui.getSetMyListIndex = parent.getParameters.getSetUserProcessesList.Count - 1;
                gui.getSetOnlineProcessGuiContener();
                gui.resetButtons();
                // The couple name is also the volume, and it is the key used for the tab pages and
                // for the lookups on each grid row.
                cmbVolume.Items.Add(position.coupleName);
            }

            gridFiller = new dataGridMultitub(parent);
            dgvProcesses.Columns.Clear();
            gridFiller.setDataGrid("addedProcesses", dgvProcesses);

            // The window opens in tab view.
            buttonTab_Click(this, EventArgs.Empty);
            dataKeeper = new Thread(keepData);
            // As a background thread it does not keep the application running once the forms are
            // gone.
            dataKeeper.IsBackground = true;
            dataKeeper.Start();
            triggerTimer.Start();
        }

        /// <summary>Closing the window while a tube measures would leave it without its panel.</summary>
        private void frmOnlineProcesses_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (parent != null && parent.getParameters.getIsProcessRunning)
            {
                MessageBox.Show(Properties.Resources.InformationProcessRunning, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        internal bool getSetIsTabView
        {
            get { return isTabView; }
            set { isTabView = value; }
        }

        internal bool getSetIsTileView
        {
            get { return isTileView; }
            set { isTileView = value; }
        }

        #region new processes

        /// <summary>A process name and a free volume become a row of the grid; the volume is kept for it.</summary>
        internal void btnAddProcess_Click(object sender, EventArgs e)
        {
            string name = txtProcessName.Text.Trim();
            if (name.Length == 0 || cmbVolume.SelectedItem == null)
            {
                MessageBox.Show(Properties.Resources.MandatoryFiels, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // A name already in column 1 of the grid is blanked, so the check below gives the same
            // in-use warning as a name already in the database.
            foreach (DataGridViewRow row in dgvProcesses.Rows)
                if (name.Equals(row.Cells[1].Value))
                    name = "";
            if (name.Length == 0 || parent.getDataBase.processExists(name))
            {
                MessageBox.Show(Properties.Resources.WarningLotNameInUse, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            string volume = (string)cmbVolume.SelectedItem;
            // Column 0 takes the row count from before the add, which is the 0-based index of the
            // new row, and column 3 is the start button.
            int index = dgvProcesses.Rows.Add(dgvProcesses.Rows.Count, name, volume, Properties.Resources.MMGridColStartTrigger);
            dgvProcesses.Rows[index].Cells[3].Value = Properties.Resources.MMGridColStartTrigger;
            // The volume leaves the list so no second row can take it; refreshVolumeComboBox puts
            // it back after a save.
            cmbVolume.Items.Remove(volume);
            txtProcessName.Text = "";
        }

        /// <summary>
        /// The start button of a grid row: the process goes on the tube of its volume and waits
        /// there for its trigger, from the reading of this moment.
        /// </summary>
        internal void setNewTabAndProcess(DataGridViewRow row, int rowIndex)
        {
            string volume = (string)row.Cells[2].Value;
            // The slot and the position are both found by the row's volume, which is one of the
            // couple names added in Load.
            int slot = parent.getParameters.getSetUserProcessesList.FindIndex(x => x.getSetProcessVolume == volume);
            int position = positionsVancanciesControl.FindIndex(x => x.coupleName == volume);
            MultiTubProcess process = parent.getParameters.getSetUserProcessesList[slot];

            process.getSetProcessName = (string)row.Cells[1].Value;
            process.getSetSensorId = positionsVancanciesControl[position].positionId;
            process.getSetRowGridView = rowIndex;
            // IsStart and IsEnd both true is the waiting state tested by the timer, Force Start
            // and resetTriggerForm; startMeasuring clears IsEnd to begin measuring.
            process.getSetIsEnd = true;
            process.getSetIsStart = true;

            controlOfVolumePositions info = positionsVancanciesControl[position];
            info.isBusy = true;
            // Each reading is later compared with this basal reading. The current value starts
            // equal to it, so the label shows no fall yet.
            info.basalSensorValue = currentReading(info.positionId);
            info.currentSensorValue = info.basalSensorValue;
            positionsVancanciesControl[position] = info;

            process.getSetProcessGui.waittingForMeasure(parent.getIsDeviceAttached);
            clearTabAndTileControl();
            setTabsForActiveProcess();
            if (isTabView)
                tabProcesses.SelectedIndex = tabProcesses.TabPages.IndexOfKey(volume);
            resetTriggerForm();
        }

        #endregion

        #region trigger

        /// <summary>
        /// The reading has fallen from the basal one by at least the trigger level. A reading
        /// above the basal one does not count (the unsigned difference would wrap).
        /// </summary>
        internal static bool isTriggered(uint basal, uint current, int triggerLevel)
        {
            // With basal 1000 and a level of 50, a reading of 940 is a fall of 60 and triggers, a
            // reading of 960 is a fall of 40 and does not, and 1010 fails the first test.
            return current < basal && basal - current >= triggerLevel;
        }

        private uint currentReading(string sensorId)
        {
            uint value = 0;
            parent.checkDeviceState(55);
            // A sensor missing from the readings gives 0, and 0 never counts as a fall, because
            // nothing is below the basal value.
            parent.getReadedValues.TryGetValue(sensorId, out value);
            return value;
        }

        /// <summary>Each waiting tube is started once its reading meets the trigger.</summary>
        private void triggerTimer_Tick(object sender, EventArgs e)
        {
            // Works on a copy of the list, so changes made to it during the loop do not break the
            // enumeration.
            foreach (MultiTubProcess process in parent.getParameters.getSetUserProcessesList.ToArray())
            {
                if (!(process.getSetIsStart && process.getSetIsEnd))
                    continue;
                int position = positionsVancanciesControl.FindIndex(x => x.positionId == process.getSetSensorId);
                controlOfVolumePositions info = positionsVancanciesControl[position];
                info.currentSensorValue = currentReading(info.positionId);
                positionsVancanciesControl[position] = info;
                // A tube only starts while the device is attached, even after its reading has
                // fallen far enough.
                if (parent.getIsDeviceAttached && isTriggered(info.basalSensorValue, info.currentSensorValue, parent.getParameters.getSetTriggerLevel))
                    startMeasuring(process);
            }
            resetTriggerForm();
        }

        /// <summary>
        /// Force Start of a waiting tube: the tube whose button was pressed, or else the one that
        /// has waited longest.
        /// </summary>
        internal void forceStart()
        {
            MultiTubProcess chosen = null;
            // Climbs from the focused control through its parents to find a waiting tube panel
            // that contains the focus.
            for (Control focused = this.ActiveControl; focused != null && chosen == null; focused = focused.Parent)
                foreach (MultiTubProcess process in parent.getParameters.getSetUserProcessesList)
                    if (process.getSetProcessGui == focused && process.getSetIsStart && process.getSetIsEnd)
                        chosen = process;
            if (chosen == null)
                foreach (MultiTubProcess process in parent.getParameters.getSetUserProcessesList)
                    if (process.getSetIsStart && process.getSetIsEnd && (chosen == null || process.getSetRowGridView < chosen.getSetRowGridView))
                        chosen = process;
            if (chosen != null)
                startMeasuring(chosen);
            resetTriggerForm();
        }

        /// <summary>The process and its step are stored as it starts; its readings when it is saved.</summary>
        private void startMeasuring(MultiTubProcess process)
        {
            long now = parent.getDataBase.DateTimeToTimeStamp(DateTime.Now);
            // The values stored are the user reference, the name, false, the sensor id, the start
            // stamp and the volume; ids[0] is the new process id and ids[1] is its step id.
            object[] values = { parent.getParameters.getSetUserRef, process.getSetProcessName, false, process.getSetSensorId, now, process.getSetProcessVolume };
            int[] ids = parent.getDataBase.addAMultitubProcess(values);
            process.getSetProcessId = ids[0];
            process.getSetStepId = ids[1];
            process.getSetProcessDate = now;
            process.getSetSamplingRate = parent.getParameters.getSetSamplingRate;
            // Clearing IsEnd moves the tube from waiting to measuring, so the timer and Force
            // Start stop offering it.
            process.getSetIsEnd = false;
            process.getSetProcessGui.iniParentVariables();
            process.getSetProcessGui.stepMeasuring(parent.getIsDeviceAttached);
            process.getSetProcessGui.setAxesPlotAndTimingResolution();
        }

        /// <summary>Shows the tubes that wait for their trigger, and which grid rows can still be started.</summary>
        internal void resetTriggerForm()
        {
            string waiting = "";
            List<int> activeRows = new List<int>();
            foreach (MultiTubProcess process in parent.getParameters.getSetUserProcessesList)
            {
                // A row is active while its process is on a tube, waiting or measuring.
                if (process.getSetIsStart)
                    activeRows.Add(process.getSetRowGridView);
                if (process.getSetIsStart && process.getSetIsEnd)
                {
                    controlOfVolumePositions info = positionsVancanciesControl.Find(x => x.positionId == process.getSetSensorId);
                    // Each waiting tube is shown as name (volume): basal / current, for example
                    // "Lot1 (A): 1000 / 985".
                    waiting += process.getSetProcessName + " (" + process.getSetProcessVolume + "): " + info.basalSensorValue + " / " + info.currentSensorValue + "   ";
                }
            }
            lblTrigger.Text = waiting.Length > 0 ? Properties.Resources.BtnWait + " " + waiting : "";
            foreach (DataGridViewRow row in dgvProcesses.Rows)
            {
                DataGridViewDisableButtonCell start = (DataGridViewDisableButtonCell)row.Cells[3];
                // A row's start button is enabled only when its process is neither saved nor on a
                // tube.
                bool free = !savedRows.Contains(row.Index) && !activeRows.Contains(row.Index);
                start.Enabled = free;
                start.getSetIsStartProcess = !free;
            }
            // Repaints the grid so the changed button states show.
            dgvProcesses.Invalidate();
        }

        #endregion

        #region tubes in tabs or tiles

        internal void clearTabAndTileControl()
        {
            // Every caller clears both containers before setTabsForActiveProcess adds the panels,
            // so each panel is placed in one container only.
            tabProcesses.TabPages.Clear();
            tlpTiles.Controls.Clear();
        }

        internal void setTabsForActiveProcess()
        {
            List<MultiTubProcess> active = parent.getParameters.getSetUserProcessesList.FindAll(x => x.getSetIsStart);
            if (isTabView)
            {
                foreach (MultiTubProcess process in active)
                {
                    TabPage page = new TabPage(process.getSetProcessVolume + ": " + process.getSetProcessName);
                    page.Name = process.getSetProcessVolume;
                    page.Controls.Add(process.getSetProcessGui);
                    tabProcesses.TabPages.Add(page);
                }
            }
            else
            {
                // Lays the active tubes out in a near-square grid. Five tubes give ceil(√5) = 3
                // columns and (5 + 2) / 3 = 2 rows. With none, a single 1×1 cell remains.
                int columns = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(active.Count)));
                int rows = Math.Max(1, (active.Count + columns - 1) / columns);
                tlpTiles.ColumnStyles.Clear();
                tlpTiles.RowStyles.Clear();
                tlpTiles.ColumnCount = columns;
                tlpTiles.RowCount = rows;
                for (int i = 0; i < columns; i++)
                    tlpTiles.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / columns));
                for (int i = 0; i < rows; i++)
                    tlpTiles.RowStyles.Add(new RowStyle(SizeType.Percent, 100F / rows));
                for (int i = 0; i < active.Count; i++)
                    tlpTiles.Controls.Add(active[i].getSetProcessGui, i % columns, i / columns);
            }
        }

        internal void buttonTab_Click(object sender, EventArgs e)
        {
            isTabView = true;
            isTileView = false;
            clearTabAndTileControl();
            setTabsForActiveProcess();
            tlpTiles.Visible = false;
            tabProcesses.Visible = true;
        }

        internal void buttonTile_Click(object sender, EventArgs e)
        {
            isTabView = false;
            isTileView = true;
            clearTabAndTileControl();
            setTabsForActiveProcess();
            tabProcesses.Visible = false;
            tlpTiles.Visible = true;
        }

        #endregion

        #region after a process

        /// <summary>The tube's position is free for a new measurement.</summary>
        internal void resetTheControlOfVolumePositions(string sensorId)
        {
            int position = positionsVancanciesControl.FindIndex(x => x.positionId == sensorId);
            // An unknown sensor id is ignored.
            if (position < 0)
                return;
            controlOfVolumePositions info = positionsVancanciesControl[position];
            info.isBusy = false;
            info.basalSensorValue = 0;
            info.currentSensorValue = 0;
            positionsVancanciesControl[position] = info;
        }

        /// <summary>A saved process gives its volume back to the list of free volumes.</summary>
        internal void refreshVolumeComboBox(bool isFree, string volume)
        {
            // A volume already in the list is not added a second time.
            if (isFree && !cmbVolume.Items.Contains(volume))
                cmbVolume.Items.Add(volume);
        }

        /// <summary>The grid row of a saved process cannot be started again.</summary>
        internal void updateProcessDataGridView(int row)
        {
            // A row index outside the grid is ignored.
            if (row < 0 || row >= dgvProcesses.Rows.Count)
                return;
            savedRows.Add(row);
            // The grey back colour marks the row as saved.
            dgvProcesses.Rows[row].DefaultCellStyle.BackColor = Color.LightGray;
            resetTriggerForm();
        }

        /// <summary>
        /// Does what the tubes ask for: a tube that is to be saved gets its readings and results
        /// stored, a discarded one loses the rows stored when it started. Each tube waits until
        /// its flag is cleared, so this runs on its own thread with its own database access.
        /// </summary>
        private void keepData()
        {
            // This thread uses its own database object and never uses parent.getDataBase.
            ddbbGestorMultitub ddbb = new ddbbGestorMultitub();
            while (!isClosing)
            {
                foreach (MultiTubProcess process in parent.getParameters.getSetUserProcessesList.ToArray())
                {
                    if (process.getSetSaveTheData)
                    {
                        // The flag is cleared only after the save returns, so a tube waiting on it
                        // does not go on until its data are stored.
                        saveProcess(ddbb, process);
                        process.getSetSaveTheData = false;
                    }
                    if (process.getSetResetData)
                    {
                        // A process id of 0 or less means startMeasuring never stored the process,
                        // so there are no rows to delete.
                        if (process.getSetProcessId > 0)
                            ddbb.deleteAnStepTemplateStepAndProcess(process.getSetProcessId, process.getSetStepId);
                        process.getSetResetData = false;
                    }
                }
                // The flags are polled every 50 ms. After isClosing is set, the loop ends within
                // one pass and one pause.
                Thread.Sleep(50);
            }
        }

        private void saveProcess(ddbbGestorMultitub ddbb, MultiTubProcess process)
        {
            // Each reading point of a copy of the data is stored under the process and step ids
            // from startMeasuring; then the step and process get their results.
            foreach (PointF point in process.getSetProcessData.ToArray())
                ddbb.addAProcessData(process.getSetProcessId, process.getSetStepId, point);
            ddbb.saveStepAndProcess(process, parent.getParameters.getSetSamplingRate, parent.getParameters.getSetTriggerLevel);
        }

        #endregion

        /// <summary>
        /// The raw report of the tube in the selected tab, which has readings; it is the one
        /// window that may open while a process runs.
        /// </summary>
        internal void btnReport_Click(object sender, EventArgs e)
        {
            // The report follows the selected tab, so it works only in tab view. The tab's Name
            // gives the volume of its tube.
            if (tabProcesses.SelectedTab == null)
                return;
            MultiTubProcess process = parent.getParameters.getSetUserProcessesList.Find(x => x.getSetProcessVolume == tabProcesses.SelectedTab.Name);
            if (process == null || process.getSetProcessData.Count == 0)
                return;
            // The chart is written to the startup folder as a JPEG before the report opens, and
            // the file and bitmap are closed first.
            using (Bitmap plot = process.getSetProcessGui.tChart.Bitmap)
            using (FileStream file = File.Create(Application.StartupPath + "\\reportOnLinePlot.jpeg"))
                plot.Save(file, System.Drawing.Imaging.ImageFormat.Jpeg);
            frmReportRawMultitub report = new frmReportRawMultitub();
            report.getSetRawProcessData = process;
            parent.openForm(report);
        }

        protected override void Dispose(bool disposing)
        {
            // Setting isClosing first ends the keepData loop.
            isClosing = true;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The left column is 300 px wide and holds the inputs, the grid and the buttons over both
        /// rows. On the right, a 30 px row shows the trigger label and the panel below it holds the
        /// tab control and the tile table, one shown at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlpExtern = new System.Windows.Forms.TableLayoutPanel();
            this.tlpNewProcess = new System.Windows.Forms.TableLayoutPanel();
            this.lblProcessName = new System.Windows.Forms.Label();
            this.txtProcessName = new System.Windows.Forms.TextBox();
            this.lblVolume = new System.Windows.Forms.Label();
            this.cmbVolume = new System.Windows.Forms.ComboBox();
            this.btnAddProcess = new System.Windows.Forms.Button();
            this.dgvProcesses = new System.Windows.Forms.DataGridView();
            this.lblTrigger = new System.Windows.Forms.Label();
            this.buttonTab = new System.Windows.Forms.Button();
            this.buttonTile = new System.Windows.Forms.Button();
            this.btnReport = new System.Windows.Forms.Button();
            this.pnlView = new System.Windows.Forms.Panel();
            this.tabProcesses = new System.Windows.Forms.TabControl();
            this.tlpTiles = new System.Windows.Forms.TableLayoutPanel();
            this.triggerTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcesses)).BeginInit();
            this.tlpExtern.SuspendLayout();
            this.tlpNewProcess.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpExtern
            // 
            this.tlpExtern.ColumnCount = 2;
            this.tlpExtern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tlpExtern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpExtern.Controls.Add(this.tlpNewProcess, 0, 0);
            this.tlpExtern.Controls.Add(this.lblTrigger, 1, 0);
            this.tlpExtern.Controls.Add(this.pnlView, 1, 1);
            this.tlpExtern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpExtern.Name = "tlpExtern";
            this.tlpExtern.RowCount = 2;
            this.tlpExtern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpExtern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpExtern.SetRowSpan(this.tlpNewProcess, 2);
            // 
            // pnlView
            // 
            this.pnlView.Controls.Add(this.tabProcesses);
            this.pnlView.Controls.Add(this.tlpTiles);
            this.pnlView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlView.Name = "pnlView";
            // 
            // tlpNewProcess
            // 
            this.tlpNewProcess.ColumnCount = 1;
            this.tlpNewProcess.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpNewProcess.Controls.Add(this.lblProcessName, 0, 0);
            this.tlpNewProcess.Controls.Add(this.txtProcessName, 0, 1);
            this.tlpNewProcess.Controls.Add(this.lblVolume, 0, 2);
            this.tlpNewProcess.Controls.Add(this.cmbVolume, 0, 3);
            this.tlpNewProcess.Controls.Add(this.btnAddProcess, 0, 4);
            this.tlpNewProcess.Controls.Add(this.dgvProcesses, 0, 5);
            this.tlpNewProcess.Controls.Add(this.buttonTab, 0, 6);
            this.tlpNewProcess.Controls.Add(this.buttonTile, 0, 7);
            this.tlpNewProcess.Controls.Add(this.btnReport, 0, 8);
            this.tlpNewProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpNewProcess.Name = "tlpNewProcess";
            this.tlpNewProcess.RowCount = 9;
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tlpNewProcess.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            // 
            // lblProcessName
            // 
            this.lblProcessName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProcessName.Text = "Process name";
            // 
            // txtProcessName
            // 
            this.txtProcessName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtProcessName.MaxLength = 50;
            this.txtProcessName.Name = "txtProcessName";
            // 
            // lblVolume
            // 
            this.lblVolume.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVolume.Text = "Volume";
            // 
            // cmbVolume
            // 
            this.cmbVolume.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVolume.Name = "cmbVolume";
            // 
            // btnAddProcess
            // 
            this.btnAddProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAddProcess.Name = "btnAddProcess";
            this.btnAddProcess.Text = "Add Process";
            this.btnAddProcess.Click += new System.EventHandler(this.btnAddProcess_Click);
            // 
            // dgvProcesses
            // 
            this.dgvProcesses.AllowUserToAddRows = false;
            this.dgvProcesses.AllowUserToDeleteRows = false;
            this.dgvProcesses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProcesses.Name = "dgvProcesses";
            this.dgvProcesses.RowHeadersVisible = false;
            // 
            // lblTrigger
            // 
            this.lblTrigger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTrigger.Name = "lblTrigger";
            this.lblTrigger.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonTab
            // 
            this.buttonTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonTab.Name = "buttonTab";
            this.buttonTab.Text = "Tabs";
            this.buttonTab.Click += new System.EventHandler(this.buttonTab_Click);
            // 
            // buttonTile
            // 
            this.buttonTile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonTile.Name = "buttonTile";
            this.buttonTile.Text = "Tiles";
            this.buttonTile.Click += new System.EventHandler(this.buttonTile_Click);
            // 
            // btnReport
            // 
            this.btnReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnReport.Name = "btnReport";
            this.btnReport.Text = "Report";
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // tabProcesses
            // 
            this.tabProcesses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabProcesses.Name = "tabProcesses";
            // 
            // tlpTiles
            // 
            this.tlpTiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpTiles.Name = "tlpTiles";
            this.tlpTiles.Visible = false;
            // 
            // triggerTimer
            // 
            this.triggerTimer.Interval = 200;
            this.triggerTimer.Tick += new System.EventHandler(this.triggerTimer_Tick);
            // 
            // frmOnlineProcesses
            // 
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.tlpExtern);
            this.Name = "frmOnlineProcesses";
            this.Text = "Process Monitoring";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmOnlineProcesses_FormClosing);
            this.Load += new System.EventHandler(this.frmOnlineProcesses_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcesses)).EndInit();
            this.tlpNewProcess.ResumeLayout(false);
            this.tlpNewProcess.PerformLayout();
            this.tlpExtern.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
