/*
 * Edits one curve of a folder. Load fills the grid with the curve's row, and with the reference's
 * row when that is a different step, then sets the spin boxes and plots both curves. Refit copies
 * the spin boxes into grid row 0 and writes the fit results onto the process object. It then puts
 * those results back into the row, redraws, and updates the t99 warning. Save stores the process
 * and audits the change, then reloads the opener when it is the folder window. The opener must set
 * refStep and curveReference before Load, since the constructor leaves both at -1.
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
    /// One curve of a folder (opened from its colour cell in Manage Folders/Files): its values in
    /// the "process modifications" grid, its plot beside the folder's reference curve, and a
    /// refit with the running average, the excluded values and the tf the grid holds. The curve
    /// is one of the processes the caller has loaded in the parameters' process list.
    /// </summary>
    public class frmSelectCurve : Form, IDataVisualizationActions
    {
        private const int BASEDEV = 1;

        /// <summary>
        /// The opener. setWarningt99Low takes the MDI parent from it when Load has not run yet, and
        /// btnSave_Click reloads it when it is still an open frmMacroProcessAdministration.
        /// </summary>
        internal Form caller;
        /// <summary>
        /// Step id of the edited curve. Load reads the process found for it without a null check,
        /// so it must name an existing step.
        /// </summary>
        internal int refStep;
        /// <summary>
        /// Step id of the reference curve. When it equals refStep there is no separate reference:
        /// no second grid row, no second plotted curve, no second report row.
        /// </summary>
        internal int curveReference;
        private ParentForm parent;
        /// <summary>
        /// Fills dgvCurve and supplies the colour the reference curve is drawn in.
        /// </summary>
        private dataGridMultitub gridFiller;
        internal DataVisualization dataVisualizer;
        /// <summary>
        /// False at start. The raw and normalise buttons set it, and refreshPlot sets it back to
        /// false when normalising cannot be done.
        /// </summary>
        private bool graphDataNormalize;
        /// <summary>
        /// The same chart instance is handed to prepareChart, addCurve and printPlot on every call.
        /// </summary>
        private TChart tChart = new TChart();
        private SaveFileDialog saveFileDialog1;

        private TableLayoutPanel tlPanel;
        private TableLayoutPanel tlpCurve;
        internal DataGridView dgvCurve;
        private Label lblRunningAv;
        private Label lblExcluded;
        private Label lblTf;
        internal NumericUpDown numRunningAv;
        internal NumericUpDown numExcluded;
        internal NumericUpDown numTf;
        internal Button btnRefit;
        internal Button btnSave;
        internal Label lblWarning;
        private Panel plotPanel;

        public frmSelectCurve()
        {
            InitializeComponent();
            refStep = -1;
            curveReference = -1;
        }

        /// <summary>
        /// Returns null when no process in the parent's list has that step id.
        /// </summary>
        private MultiTubProcess curve(int stepId)
        {
            return parent.getParameters.getSetUserProcessesList.Find(x => x.getSetStepId == stepId);
        }

        private void frmSelectCurve_Load(object sender, EventArgs e)
        {
            // The size is 80 % by 85 % of the parent's client area; for example, a 1000 x 800
            // parent gives 800 x 680.
            parent = (ParentForm)this.MdiParent;
            this.Size = new Size((int)(parent.ClientSize.Width * 0.8), (int)(parent.ClientSize.Height * 0.85));
            dataVisualizer = new DataVisualization(this, parent, tlPanel);
            gridFiller = new dataGridMultitub(parent);
            gridFiller.setDataGrid("process modifications", dgvCurve);
            // The curve's own row is filled first; btnRefit_Click edits Rows[0] on the assumption
            // that it is this row.
            gridFiller.fillCurveModificationGrid(refStep);
            if (curveReference != refStep)
                gridFiller.fillCurveModificationGrid(curveReference);

            MultiTubProcess process = curve(refStep);
            this.Text = "Curve - " + process.getSetProcessName;
            numRunningAv.Value = process.getSetRunningAverage;
            numExcluded.Value = process.getSetValuesExcluded;
            // A negative stored tf is shown as 0, because setting Value below the box's Minimum (0
            // by default) throws ArgumentOutOfRangeException.
            numTf.Value = Math.Max(0, process.getSetTimeToStop);

            // The visualizer is set up and given plotPanel before refreshPlot draws into it.
            dataVisualizer.setDataVisualization();
            dataVisualizer.setGraphFrame(plotPanel);
            refreshPlot();
        }

        /// <summary>
        /// Warns when the measurement ended (tf) before the curve covered 99 % of its fall (t99).
        /// A curve stored before t99 and r² were kept gets both from a fit, and they are stored.
        /// </summary>
        internal void setWarningt99Low()
        {
            // This method can be called on a window whose Load has not yet run, so parent is then
            // taken from the opener's MDI parent.
            if (parent == null)
                parent = (ParentForm)caller.MdiParent;
            MultiTubProcess process = curve(refStep);
            if (process == null)
                return;
            // A t99 or regression of 0 is treated as never computed. The curve is refit with its
            // stored running average, excluded count and tf, and both values are stored only when
            // the fit succeeds.
            if (process.getSetTime99 == 0 || process.getSetRegression == 0)
            {
                if (refit(process, process.getSetRunningAverage, process.getSetValuesExcluded, process.getSetTimeToStop))
                {
                    parent.getDataBase.updateMMStept99(process.getSetTime99, process.getSetStepId);
                    parent.getDataBase.updateMMStepRegression(process.getSetRegression, process.getSetStepId);
                }
            }
            // For example, tf 300 and t99 450 show the warning, while t99 250 clears it. A t99
            // left at 0 by a failed fit shows nothing for any tf of 0 or more.
            lblWarning.Text = process.getSetTime99 > process.getSetTimeToStop
                ? "Warning: tf (" + process.getSetTimeToStop + ") is lower than t99 (" + process.getSetTime99 + "): the measurement ended before the curve levelled off."
                : "";
        }

        /// <summary>
        /// Fits the curve again on its readings up to tf, smoothed with the running average,
        /// leaving out the excluded values. False when too few readings are left.
        /// </summary>
        internal bool refit(MultiTubProcess process, int runningAverage, int excluded, int tf)
        {
            // Only readings whose time X is at most tf are fitted; tf 300 keeps the points from 0
            // to 300 and drops later ones.
            List<PointF> data = process.getSetProcessData.FindAll(x => x.X <= tf);
            // When this check fails, a message is shown and the process object is left untouched.
            if (!parent.getParameters.theresEnoughtData(excluded, runningAverage, data.Count))
            {
                MessageBox.Show(Properties.Resources.MMOnLineProcessNoFit, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // A scratch process with the same volume holds the kept readings, so
            // smoothingAllRawData fills its smoothed list and not the real curve's.
            MultiTubProcess smoothing = new MultiTubProcess(process.getSetProcessVolume);
            smoothing.getSetProcessData = data;
            smoothing.getSetRunningAverage = runningAverage;
            // A running average of 0 means no smoothing: the kept readings are copied as the
            // smoothed data.
            if (runningAverage > 0)
                parent.getParameters.smoothingAllRawData(ref smoothing);
            else
                smoothing.getSetProcessSmoothedData = new List<PointF>(data);

            // The fitter gets the sampling rate as resolution before calculeFactorTimeToDataNumber
            // is called, then the excluded count, the smoothed values, zero waits and tf, and only
            // then analizeData.
            curveFitting2018 fitting = new curveFitting2018();
            fitting.resolution = process.getSetSamplingRate;
            fitting.calculeFactorTimeToDataNumber();
            fitting.excluded = excluded;
            fitting.stepValues = smoothing.getSetProcessSmoothedData;
            fitting.t50wait = 0;
            fitting.pwait = 0;
            fitting.Tf = tf;
            fitting.analizeData();

            // Results go onto the process object only; nothing is stored here. P, t50, V0 and Vmax
            // are rounded to 2 places and regression to 4, so 0.987654 becomes 0.9877.
            process.getSetRunningAverage = runningAverage;
            process.getSetValuesExcluded = excluded;
            process.getSetProcessSmoothedData = smoothing.getSetProcessSmoothedData;
            process.getSetP = (float)Math.Round(fitting.pobs, 2);
            process.getSetT50 = (float)Math.Round(fitting.t50obs, 2);
            process.getSetV0 = (float)Math.Round(fitting.getSetVmin, 2);
            process.getSetVmax = (float)Math.Round(fitting.getSetVmax, 2);
            process.getSetRegression = (float)Math.Round(fitting.getSetRegression, 4);
            process.getSetTime99 = fitting.getSett99;
            process.getSetTimeToStop = tf;
            return true;
        }

        /// <summary>The grid's running average, excluded values and tf give a new fit of the curve.</summary>
        internal void btnRefit_Click(object sender, EventArgs e)
        {
            MultiTubProcess process = curve(refStep);
            // The three inputs are written into the row and read back from it for the fit. Those
            // columns must hold int, because unboxing with (int) throws for any other type.
            DataTable table = (DataTable)dgvCurve.DataSource;
            DataRow row = table.Rows[0];
            row["runningAv"] = (int)numRunningAv.Value;
            row["excluded"] = (int)numExcluded.Value;
            row[Properties.Resources.Columntf] = (int)numTf.Value;
            // On a failed fit the result columns, plot and warning stay as they were, although the
            // row already shows the new inputs.
            if (!refit(process, (int)row["runningAv"], (int)row["excluded"], (int)row[Properties.Resources.Columntf]))
                return;
            row[Properties.Resources.Columnt50] = process.getSetT50;
            row[Properties.Resources.ColumnP] = process.getSetP;
            row[Properties.Resources.Columnt99] = process.getSetTime99;
            // V0 and Vmax are shown truncated to int, so 12.87 appears as 12.
            row[Properties.Resources.MMGridColV0] = (int)process.getSetV0;
            row[Properties.Resources.MMGridColVmax] = (int)process.getSetVmax;
            row[Properties.Resources.MMSelectR2] = process.getSetRegression;
            refreshPlot();
            setWarningt99Low();
        }

        /// <summary>Stores the curve's values as they stand, and shows them in the folder window.</summary>
        internal void btnSave_Click(object sender, EventArgs e)
        {
            MultiTubProcess process = curve(refStep);
            // Whatever the process object holds is stored, including refit values; a curve never
            // refit is stored as it was loaded.
            parent.getDataBase.updateMMStep(process, process.getSetStepId);
            parent.getDataBase.addAudit("[Curve modification]: [Process]=" + process.getSetProcessName + " [t50]=" + process.getSetT50 +
                " [P]=" + process.getSetP + " [tf]=" + process.getSetTimeToStop + " [Running average]=" + process.getSetRunningAverage +
                " [Values excluded]=" + process.getSetValuesExcluded, parent.getParameters.getSetUserRef);
            // Only an opener that is still open and is a frmMacroProcessAdministration is
            // refreshed.
            if (caller is frmMacroProcessAdministration && !caller.IsDisposed)
                ((frmMacroProcessAdministration)caller).processXMacroAtLoad();
        }

        /// <summary>The curve and, unless hidden, the reference curve: readings and fit, raw or normalised.</summary>
        internal void refreshPlot()
        {
            MultiTubProcess process = curve(refStep);
            // There is no reference when it is the same step; an id with no matching process also
            // gives null and is not drawn.
            MultiTubProcess reference = curveReference == refStep ? null : curve(curveReference);
            // Normalising needs Vmax to differ from V0 for the curve and for any reference.
            // Otherwise a message is shown and the plot falls back to raw values.
            if (graphDataNormalize && (process.getSetVmax == process.getSetV0 || (reference != null && reference.getSetVmax == reference.getSetV0)))
            {
                MessageBox.Show(Properties.Resources.MMAllProcessFittingWrong, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                graphDataNormalize = false;
                dataVisualizer.showRawOrNormalized(false);
            }
            dataVisualizer.prepareChart(tChart, graphDataNormalize, plotPanel);
            dataVisualizer.addCurve(tChart, process, process.getSetCellBackColor, graphDataNormalize);
            // The reference is drawn only while the hide box is unchecked.
            if (reference != null && !dataVisualizer.chBoxViewReferences.Checked)
                dataVisualizer.addCurve(tChart, reference, gridFiller.getReferenceColor, graphDataNormalize);
        }

        /// <summary>The values of the curve and of the reference for the curve report.</summary>
        internal DataTable getTableSummarySource()
        {
            DataTable table = new DataTable("summarySelection");
            foreach (string column in new[] { "Date", "Name", "Volume", "SensorId", "t50", "P", "tf", "t99", "V0", "Vmax", "Regression", "ValuesExcluded", "RunningAverage", "Color" })
                table.Columns.Add(column, typeof(string));
            List<int> steps = new List<int> { refStep };
            // The reference row is added only for a distinct id above -1, and steps with no
            // process are skipped.
            if (curveReference != refStep && curveReference > -1)
                steps.Add(curveReference);
            foreach (int step in steps)
            {
                MultiTubProcess process = curve(step);
                if (process == null)
                    continue;
                Color color = step == refStep ? process.getSetCellBackColor : gridFiller.getReferenceColor;
                // RunningAverage is reported as 2n+1, so a stored 3 appears as 7. Color becomes a
                // CSS string such as "background-color:rgb(255, 0, 0)".
                table.Rows.Add(parent.getDataBase.timeStampToDateTime(process.getSetProcessDate), process.getSetProcessName,
                    process.getSetProcessVolume, process.getSetSensorId, process.getSetT50, process.getSetP, process.getSetTimeToStop,
                    process.getSetTime99, process.getSetV0, process.getSetVmax, process.getSetRegression, process.getSetValuesExcluded,
                    (process.getSetRunningAverage * 2) + 1, "background-color:rgb(" + color.R + ", " + color.G + ", " + color.B + ")");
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
            // The flag is set before refreshPlot, which can still turn it back to raw.
            graphDataNormalize = true;
            dataVisualizer.showRawOrNormalized(true);
            refreshPlot();
        }

        /// <summary>The plot image, then the curve report (multitubProcessesReport picks this window).</summary>
        public void btnPrintData_Click(object sender, EventArgs e)
        {
            dataVisualizer.printPlot(tChart);
        }

        /// <summary>The single-curve layout DataVisualization writes, to the file the user names.</summary>
        public void btnExportData_Click(object sender, EventArgs e)
        {
            dataVisualizer.exportData(saveFileDialog1);
        }

        public void btnGoToMultiselection_Click(object sender, EventArgs e)
        {
        }

        /// <summary>"Hide Reference Curve".</summary>
        public void checkBoxReferences_CheckedChanged(object sender, EventArgs e)
        {
            // Redrawing is enough, because refreshPlot reads the checkbox state itself.
            refreshPlot();
        }

        public void chekBoxFitting_CheckedChanged(object sender, EventArgs e)
        {
            refreshPlot();
        }

        /// <summary>
        /// The grid spans three rows on the left, with the spin boxes and buttons to its right and
        /// the warning across the bottom row. The limits are running average 50, excluded 500 and
        /// tf 1000000.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tlpCurve = new System.Windows.Forms.TableLayoutPanel();
            this.dgvCurve = new System.Windows.Forms.DataGridView();
            this.lblRunningAv = new System.Windows.Forms.Label();
            this.lblExcluded = new System.Windows.Forms.Label();
            this.lblTf = new System.Windows.Forms.Label();
            this.numRunningAv = new System.Windows.Forms.NumericUpDown();
            this.numExcluded = new System.Windows.Forms.NumericUpDown();
            this.numTf = new System.Windows.Forms.NumericUpDown();
            this.btnRefit = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblWarning = new System.Windows.Forms.Label();
            this.plotPanel = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCurve)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRunningAv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numExcluded)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTf)).BeginInit();
            this.tlPanel.SuspendLayout();
            this.tlpCurve.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlPanel: the curve's values in row 0; DataVisualization puts the plot in row 1.
            // 
            this.tlPanel.ColumnCount = 1;
            this.tlPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlPanel.Controls.Add(this.tlpCurve, 0, 0);
            this.tlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlPanel.Name = "tlPanel";
            this.tlPanel.RowCount = 2;
            this.tlPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tlPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // tlpCurve
            // 
            this.tlpCurve.ColumnCount = 4;
            this.tlpCurve.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCurve.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tlpCurve.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpCurve.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpCurve.Controls.Add(this.dgvCurve, 0, 0);
            this.tlpCurve.Controls.Add(this.lblRunningAv, 1, 0);
            this.tlpCurve.Controls.Add(this.numRunningAv, 2, 0);
            this.tlpCurve.Controls.Add(this.lblExcluded, 1, 1);
            this.tlpCurve.Controls.Add(this.numExcluded, 2, 1);
            this.tlpCurve.Controls.Add(this.lblTf, 1, 2);
            this.tlpCurve.Controls.Add(this.numTf, 2, 2);
            this.tlpCurve.Controls.Add(this.btnRefit, 3, 0);
            this.tlpCurve.Controls.Add(this.btnSave, 3, 1);
            this.tlpCurve.Controls.Add(this.lblWarning, 0, 3);
            this.tlpCurve.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpCurve.Name = "tlpCurve";
            this.tlpCurve.RowCount = 4;
            this.tlpCurve.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tlpCurve.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tlpCurve.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCurve.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpCurve.SetColumnSpan(this.lblWarning, 4);
            this.tlpCurve.SetRowSpan(this.dgvCurve, 3);
            // 
            // dgvCurve
            // 
            this.dgvCurve.AllowUserToAddRows = false;
            this.dgvCurve.AllowUserToDeleteRows = false;
            this.dgvCurve.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCurve.Name = "dgvCurve";
            this.dgvCurve.RowHeadersVisible = false;
            // 
            // lblRunningAv, lblExcluded, lblTf
            // 
            this.lblRunningAv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRunningAv.Text = "Running average";
            this.lblRunningAv.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblExcluded.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblExcluded.Text = "Values excluded";
            this.lblExcluded.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTf.Text = "tf (s)";
            this.lblTf.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numRunningAv, numExcluded, numTf
            // 
            this.numRunningAv.Name = "numRunningAv";
            this.numRunningAv.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.numExcluded.Name = "numExcluded";
            this.numExcluded.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numTf.Name = "numTf";
            this.numTf.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            // 
            // btnRefit
            // 
            this.btnRefit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRefit.Name = "btnRefit";
            this.btnRefit.Text = "Refit";
            this.btnRefit.Click += new System.EventHandler(this.btnRefit_Click);
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblWarning
            // 
            this.lblWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWarning.ForeColor = System.Drawing.Color.Red;
            this.lblWarning.Name = "lblWarning";
            // 
            // plotPanel
            // 
            this.plotPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plotPanel.Name = "plotPanel";
            // 
            // frmSelectCurve
            // 
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.tlPanel);
            this.Name = "frmSelectCurve";
            this.Text = "Curve";
            this.Load += new System.EventHandler(this.frmSelectCurve_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCurve)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRunningAv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numExcluded)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTf)).EndInit();
            this.tlpCurve.ResumeLayout(false);
            this.tlPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
