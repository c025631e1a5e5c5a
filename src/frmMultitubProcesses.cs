/*
 * Lets the user browse stored processes by folder and build a set to plot. Chosen rows are copied
 * from the folder grid's table into the plot grid's DataTable. Every change rebuilds the shared
 * getSetUserProcessesList in the parameters from the checked plot rows and then redraws the chart.
 * Readings are cached per step id in processData, so a redraw reads the database only for new step
 * ids unless a reload is asked for. Load must run first: it sets the parent, the visualizer and
 * both grid helpers that every handler uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DATAVISUALIZATIONClass;
using Steema.TeeChart;

namespace AlmeNia
{
    /// <summary>
    /// Measures > Retrieve Data: the processes of a folder (or of all folders) in the
    /// "processXMacroViewer" grid; the ones chosen go to the "processXMacroViewerSelected" grid,
    /// where each has its colour and can be plotted or not, raw or normalised, with or without
    /// its fitting and the folders' reference curves; then printed or exported.
    /// </summary>
    public class frmMultitubProcesses : Form, IDataVisualizationActions
    {
        private ParentForm parent;
        private dataGridMultitub gridViewer;
        private dataGridMultitub gridSelected;
        internal DataVisualization dataVisualizer;
        /// <summary>
        /// False means raw data; refreshPlot sets it back to false when any listed process lacks a
        /// usable V0/Vmax.
        /// </summary>
        private bool graphDataNormalize;
        private TChart tChart = new TChart();
        /// <summary>
        /// Step id to time stamp, taken from column 12 of the folder row on Add; rows that arrive
        /// any other way have no entry and get date 0.
        /// </summary>
        private Dictionary<int, long> processDates = new Dictionary<int, long>();
        /// <summary>
        /// Readings cache keyed by step id, filled on the first plot and cleared only by a reload;
        /// processes receive copies of these lists.
        /// </summary>
        private Dictionary<int, List<PointF>> processData = new Dictionary<int, List<PointF>>();
        /// <summary>
        /// Step ids added by View References, so unchecking it removes only those and not the ones
        /// the user added.
        /// </summary>
        private List<int> referencesShown = new List<int>();
        private SaveFileDialog saveFileDialog1;

        private TableLayoutPanel tlPanel;
        private TableLayoutPanel tlpProcesses;
        private Label lblFolder;
        internal ComboBox cmbFolders;
        internal DataGridView dgvProcesses;
        internal Button btnAddToPlot;
        internal Button btnRemoveFromPlot;
        internal DataGridView dgvProcessesToPlot;
        private Panel plotPanel;

        public frmMultitubProcesses()
        {
            InitializeComponent();
        }

        private void frmMultitubProcesses_Load(object sender, EventArgs e)
        {
            parent = (ParentForm)this.MdiParent;
            // For example, a parent client area of 1000x800 gives a form of 980x736.
            this.Size = new Size((int)(parent.ClientSize.Width * 0.98), (int)(parent.ClientSize.Height * 0.92));
            this.Location = new Point(0, 0);
            // Also called at the start of every rebuild in refreshMacroProcessesData, before
            // processes are added to the shared list.
            parent.getParameters.iniMultiprocessList();
            dataVisualizer = new DataVisualization(this, parent, tlPanel);

            DataSet folders = new DataSet();
            // Folders are templates with Steps=0 that are not hidden, one row per distinct id and
            // name.
            parent.getDataBase.populateList("SELECT DISTINCT t_ProcessTemplate.TemplateId, t_ProcessTemplate.ProductName FROM t_ProcessTemplate WHERE t_ProcessTemplate.Steps=0 AND t_ProcessTemplate.Hide = 0", "t_ProcessTemplate", ref folders);
            DataTable folderTable = folders.Tables[0];
            // An "All" row with id -1 is put first, so it is the initial choice and -1 is what the
            // fill method receives for it.
            DataRow all = folderTable.NewRow();
            all[0] = -1;
            all[1] = "All";
            folderTable.Rows.InsertAt(all, 0);
            cmbFolders.DataSource = folderTable;
            cmbFolders.ValueMember = "TemplateId";
            cmbFolders.DisplayMember = "ProductName";

            gridViewer = new dataGridMultitub(parent);
            gridViewer.setDataGrid("processXMacroViewer", dgvProcesses);
            gridSelected = new dataGridMultitub(parent);
            gridSelected.setDataGrid("processXMacroViewerSelected", dgvProcessesToPlot);
            showFolder();
            // The handler is attached only now, so binding the combo above cannot call showFolder
            // while gridViewer is still null.
            cmbFolders.SelectedIndexChanged += new EventHandler(cmbFolders_SelectedIndexChanged);

            dataVisualizer.setDataVisualization();
            dataVisualizer.setGraphFrame(plotPanel);
            // Draws the empty chart frame before any process has been chosen.
            refreshPlot();
        }

        private void showFolder()
        {
            ((DataTable)dgvProcesses.DataSource).Rows.Clear();
            // The cast holds because the combo's ValueMember is the int TemplateId column.
            gridViewer.fillProcessXMacroGridDataTableView((int)cmbFolders.SelectedValue);
        }

        internal void cmbFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While the combo is being rebound, SelectedValue can be something other than the id,
            // and this test keeps showFolder from casting it.
            if (cmbFolders.SelectedValue is int)
                showFolder();
        }

        /// <summary>The Date column sorts by the time stamp it shows.</summary>
        private void dgvProcesses_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dgvProcesses.Columns[e.ColumnIndex].Name != "Date")
                return;
            // Any glyph other than Ascending gives an ascending sort, so the first click shows the
            // oldest first and the next click reverses it.
            bool ascending = dgvProcesses.Columns["Date"].HeaderCell.SortGlyphDirection != SortOrder.Ascending;
            // Sorting on the dateTimeStamp column gives time order rather than the text order of
            // the Date column.
            dgvProcesses.Sort(dgvProcesses.Columns["dateTimeStamp"], ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
            dgvProcesses.Columns["Date"].HeaderCell.SortGlyphDirection = ascending ? SortOrder.Ascending : SortOrder.Descending;
        }

        private DataTable selectedTable
        {
            get { return (DataTable)dgvProcessesToPlot.DataSource; }
        }

        private bool isSelected(int stepId)
        {
            // Column 10 of the plot table holds the step id.
            foreach (DataRow row in selectedTable.Rows)
                if ((int)row[10] == stepId)
                    return true;
            return false;
        }

        /// <summary>The processes chosen in the folder grid are added to the plot.</summary>
        internal void btnAddToPlot_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow chosen in dgvProcesses.SelectedRows)
            {
                DataRow source = ((DataRowView)chosen.DataBoundItem).Row;
                // Column 9 of the folder row is the step id, so adding the same process twice does
                // nothing.
                if (isSelected((int)source[9]))
                    continue;
                DataRow row = selectedTable.NewRow();
                // Column map: 0-7 are copied as they are, 8 is the plot check, 9 the colour cell,
                // 10 the step id, 11 the reference flag used when rebuilding, 12 the shown date,
                // 13 the sensor id, and folder columns 13-17 land in 14-18 (for example,
                // source[15] goes to row[16]).
                for (int i = 0; i < 8; i++)
                    row[i] = source[i];
                row[8] = true;
                row[9] = "";
                row[10] = source[9];
                row[11] = source[10];
                row[12] = source[8];
                row[13] = source[11];
                for (int i = 13; i < 18; i++)
                    row[i + 1] = source[i];
                processDates[(int)source[9]] = (int)source[12];
                selectedTable.Rows.Add(row);
            }
            // False: cached readings are reused and only the new step ids are read.
            refreshMacroProcessesData(false);
        }

        /// <summary>The processes chosen in the plot grid leave it.</summary>
        internal void btnRemoveFromPlot_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow chosen in dgvProcessesToPlot.SelectedRows)
                ((DataRowView)chosen.DataBoundItem).Row.Delete();
            refreshMacroProcessesData(false);
        }

        /// <summary>
        /// Rebuilds the processes to plot from the plot grid: colours, values and readings (read
        /// once from the database, or again with reload), then the plot.
        /// </summary>
        internal void refreshMacroProcessesData(bool reload)
        {
            // A reload rereads the readings of every plotted process.
            if (reload)
                processData.Clear();
            // Colours are assigned first, because the loop reads each row's BackColor into its
            // process.
            gridSelected.addColorColumnAtProcessXMacroViewer();
            parent.getParameters.iniMultiprocessList();
            foreach (DataGridViewRow row in dgvProcessesToPlot.Rows)
            {
                // Reference rows (column 11 true) are painted over with the reference colour.
                if ((bool)row.Cells[11].Value)
                    row.Cells[9].Style.BackColor = gridSelected.getReferenceColor;
                // Unchecked rows stay in the grid but are left out of the shared list and the
                // plot.
                if (!(bool)row.Cells[8].Value)
                    continue;
                int stepId = (int)row.Cells[10].Value;
                MultiTubProcess process = new MultiTubProcess((string)row.Cells[3].Value);
                process.getSetProcessId = (int)row.Cells[0].Value;
                process.getSetProcessName = (string)row.Cells[1].Value;
                // Convert.ToSingle accepts any numeric cell type; the optional columns 14-18 fall
                // back to 0 when the cell does not hold the expected type, for example DBNull.
                process.getSetT50 = Convert.ToSingle(row.Cells[4].Value);
                process.getSetP = Convert.ToSingle(row.Cells[5].Value);
                process.getSetV0 = Convert.ToSingle(row.Cells[6].Value);
                process.getSetVmax = Convert.ToSingle(row.Cells[7].Value);
                process.getSetCellBackColor = row.Cells[9].Style.BackColor;
                process.getSetStepId = stepId;
                process.getSetSensorId = (string)row.Cells[13].Value;
                process.getSetRegression = row.Cells[14].Value is float ? (float)row.Cells[14].Value : 0;
                process.getSetRunningAverage = row.Cells[15].Value is int ? (int)row.Cells[15].Value : 0;
                process.getSetValuesExcluded = row.Cells[16].Value is int ? (int)row.Cells[16].Value : 0;
                process.getSetTimeToStop = row.Cells[17].Value is int ? (int)row.Cells[17].Value : 0;
                process.getSetSamplingRate = row.Cells[18].Value is int ? (int)row.Cells[18].Value : 0;
                long date;
                process.getSetProcessDate = processDates.TryGetValue(stepId, out date) ? date : 0;
                if (!processData.ContainsKey(stepId))
                    processData[stepId] = parent.getDataBase.getProcessData(stepId);
                // A copy is handed over, so filtering and smoothing the process never changes the
                // cached readings.
                process.getSetProcessData = new List<PointF>(processData[stepId]);
                parent.getParameters.dataFilter(ref process);
                // Smoothing needs more than 30 readings; with a running average of 0 the smoothed
                // data is a copy of the filtered data, and with 30 or fewer readings neither
                // branch runs.
                if (process.getSetRunningAverage > 0 && process.getSetProcessData.Count > 30)
                    parent.getParameters.smoothingAllRawData(ref process);
                else if (process.getSetRunningAverage == 0 && process.getSetProcessData.Count > 30)
                    process.getSetProcessSmoothedData = new List<PointF>(process.getSetProcessData);
                parent.getParameters.getSetUserProcessesList.Add(process);
            }
            refreshPlot();
        }

        internal void refreshPlot()
        {
            // A single process with V0 or Vmax at 0, or with the two equal, switches the whole
            // plot back to raw with a message, and the visualizer's raw/normalised choice is reset
            // to match.
            if (graphDataNormalize && parent.getParameters.getSetUserProcessesList.Exists(x => x.getSetV0 == 0 || x.getSetVmax == 0 || x.getSetVmax == x.getSetV0))
            {
                MessageBox.Show(Properties.Resources.MMAllProcessFittingWrong, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                graphDataNormalize = false;
                dataVisualizer.showRawOrNormalized(false);
            }
            dataVisualizer.prepareChart(tChart, graphDataNormalize, plotPanel);
            foreach (MultiTubProcess process in parent.getParameters.getSetUserProcessesList)
                dataVisualizer.addCurve(tChart, process, process.getSetCellBackColor, graphDataNormalize);
        }

        /// <summary>The plotted processes, in the columns of Manage Folders/Files' report.</summary>
        internal DataTable getTableSummarySource()
        {
            // Columns of the report summary; only checked rows are included, in grid order.
            DataTable table = new DataTable("summary");
            table.Columns.Add("Date", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Macro", typeof(string));
            table.Columns.Add("Volume", typeof(string));
            table.Columns.Add("SensorId", typeof(string));
            table.Columns.Add("t50", typeof(float));
            table.Columns.Add("P", typeof(float));
            table.Columns.Add("V0", typeof(int));
            table.Columns.Add("Vmax", typeof(int));
            table.Columns.Add("Regression", typeof(float));
            table.Columns.Add("Color", typeof(string));
            foreach (DataGridViewRow row in dgvProcessesToPlot.Rows)
            {
                if (!(bool)row.Cells[8].Value)
                    continue;
                Color color = row.Cells[9].Style.BackColor;
                table.Rows.Add(row.Cells[12].Value, row.Cells[1].Value, row.Cells[2].Value, row.Cells[3].Value, row.Cells[13].Value,
                    Convert.ToSingle(row.Cells[4].Value), Convert.ToSingle(row.Cells[5].Value), row.Cells[6].Value, row.Cells[7].Value,
                    row.Cells[14].Value is float ? row.Cells[14].Value : 0f, "background-color:rgb(" + color.R + ", " + color.G + ", " + color.B + ")");
            }
            return table;
        }

        public void btnRawData_Click(object sender, EventArgs e)
        {
            graphDataNormalize = false;
            dataVisualizer.showRawOrNormalized(false);
            refreshPlot();
        }

        public void btnNormalizeData_Click(object sender, EventArgs e)
        {
            graphDataNormalize = true;
            dataVisualizer.showRawOrNormalized(true);
            refreshPlot();
        }

        public void btnPrintData_Click(object sender, EventArgs e)
        {
            dataVisualizer.printPlot(tChart);
        }

        public void btnExportData_Click(object sender, EventArgs e)
        {
            dataVisualizer.exportData(saveFileDialog1);
        }

        public void btnGoToMultiselection_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// "View References": the reference process of each folder in the plot grid is added and
        /// plotted; unchecked, the ones added this way leave again.
        /// </summary>
        public void checkBoxReferences_CheckedChanged(object sender, EventArgs e)
        {
            if (dataVisualizer.chBoxViewReferences.Checked)
            {
                // The combo's table maps folder names to template ids.
                DataTable folders = (DataTable)cmbFolders.DataSource;
                for (int i = 0; i < dgvProcessesToPlot.Rows.Count; i++)
                {
                    // A negative result means the row's folder has no reference; references
                    // already in the plot are skipped.
                    int reference = gridSelected.findStepIdReferenceByName(i);
                    if (reference < 0 || isSelected(reference))
                        continue;
                    foreach (DataRow folder in folders.Rows)
                        if (folder[1].Equals(dgvProcessesToPlot.Rows[i].Cells[2].Value))
                            parent.getDataBase.getAProcess((int)folder[0], selectedTable);
                    referencesShown.Add(reference);
                }
                // Every reference row is checked for plotting, including ones that were already
                // present.
                foreach (DataRow row in selectedTable.Rows)
                    if ((bool)row[11])
                        row[8] = true;
            }
            else
            {
                // Select() returns an array, so rows can be deleted while it is being walked.
                foreach (DataRow row in selectedTable.Select())
                    if (referencesShown.Contains((int)row[10]))
                        row.Delete();
                referencesShown.Clear();
            }
            // Both branches end by rebuilding the list from the cached readings and redrawing.
            refreshMacroProcessesData(false);
        }

        public void chekBoxFitting_CheckedChanged(object sender, EventArgs e)
        {
            // Only a redraw is needed; the visualizer reads the fitting option itself while
            // drawing.
            refreshPlot();
        }

        private void InitializeComponent()
        {
            this.tlPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tlpProcesses = new System.Windows.Forms.TableLayoutPanel();
            this.lblFolder = new System.Windows.Forms.Label();
            this.cmbFolders = new System.Windows.Forms.ComboBox();
            this.dgvProcesses = new System.Windows.Forms.DataGridView();
            this.btnAddToPlot = new System.Windows.Forms.Button();
            this.btnRemoveFromPlot = new System.Windows.Forms.Button();
            this.dgvProcessesToPlot = new System.Windows.Forms.DataGridView();
            this.plotPanel = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcesses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcessesToPlot)).BeginInit();
            this.tlPanel.SuspendLayout();
            this.tlpProcesses.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlPanel: the processes in row 0; DataVisualization puts the plot in row 1.
            // 
            this.tlPanel.ColumnCount = 1;
            this.tlPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlPanel.Controls.Add(this.tlpProcesses, 0, 0);
            this.tlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlPanel.Name = "tlPanel";
            this.tlPanel.RowCount = 2;
            this.tlPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            // 
            // tlpProcesses
            // 
            this.tlpProcesses.ColumnCount = 3;
            this.tlpProcesses.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProcesses.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tlpProcesses.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProcesses.Controls.Add(this.lblFolder, 0, 0);
            this.tlpProcesses.Controls.Add(this.cmbFolders, 0, 1);
            this.tlpProcesses.Controls.Add(this.dgvProcesses, 0, 2);
            this.tlpProcesses.Controls.Add(this.btnAddToPlot, 1, 2);
            this.tlpProcesses.Controls.Add(this.btnRemoveFromPlot, 1, 3);
            this.tlpProcesses.Controls.Add(this.dgvProcessesToPlot, 2, 0);
            this.tlpProcesses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpProcesses.Name = "tlpProcesses";
            this.tlpProcesses.RowCount = 4;
            this.tlpProcesses.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpProcesses.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpProcesses.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProcesses.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpProcesses.SetRowSpan(this.dgvProcesses, 2);
            this.tlpProcesses.SetRowSpan(this.dgvProcessesToPlot, 4);
            // 
            // lblFolder
            // 
            this.lblFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFolder.Text = "Folder";
            // 
            // cmbFolders
            // 
            this.cmbFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbFolders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFolders.Name = "cmbFolders";
            // 
            // dgvProcesses
            // 
            this.dgvProcesses.AllowUserToAddRows = false;
            this.dgvProcesses.AllowUserToDeleteRows = false;
            this.dgvProcesses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProcesses.Name = "dgvProcesses";
            this.dgvProcesses.ReadOnly = true;
            this.dgvProcesses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvProcesses.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvProcesses_ColumnHeaderMouseClick);
            // 
            // btnAddToPlot
            // 
            this.btnAddToPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAddToPlot.Name = "btnAddToPlot";
            this.btnAddToPlot.Text = "Add >";
            this.btnAddToPlot.Click += new System.EventHandler(this.btnAddToPlot_Click);
            // 
            // btnRemoveFromPlot
            // 
            this.btnRemoveFromPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRemoveFromPlot.Name = "btnRemoveFromPlot";
            this.btnRemoveFromPlot.Text = "< Remove";
            this.btnRemoveFromPlot.Click += new System.EventHandler(this.btnRemoveFromPlot_Click);
            // 
            // dgvProcessesToPlot
            // 
            this.dgvProcessesToPlot.AllowUserToAddRows = false;
            this.dgvProcessesToPlot.AllowUserToDeleteRows = false;
            this.dgvProcessesToPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProcessesToPlot.Name = "dgvProcessesToPlot";
            // 
            // plotPanel
            // 
            this.plotPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plotPanel.Name = "plotPanel";
            // 
            // frmMultitubProcesses
            // 
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.tlPanel);
            this.Name = "frmMultitubProcesses";
            this.Text = "Retrieve Data";
            this.Load += new System.EventHandler(this.frmMultitubProcesses_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcesses)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcessesToPlot)).EndInit();
            this.tlpProcesses.ResumeLayout(false);
            this.tlPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
