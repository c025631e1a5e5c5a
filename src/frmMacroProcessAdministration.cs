/*
 * Lets a user move processes between a chosen macro template and a pool of unlinked processes,
 * mark one reference process per macro, and plot the chosen processes' curves. The checked
 * template list drives the form: picking an item stores its TemplateId, and the two grids are
 * rebuilt through dataGridMultitub wrappers. refreshMacroProcessesData turns each association-grid
 * row into a MultiTubProcess in the parent's shared user-process list and loads its raw data, and
 * refreshPlot draws from that list. Add and Remove edit only the bound tables and queue audit
 * entries; Save writes both tables, logs the queue and reloads the grids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Styles;



namespace AlmeNia
{
    /// <summary>
    /// Implements the visualization callback interface, so the shared DataVisualization object,
    /// created at load with this form as its owner, routes its raw, normalize, export and print
    /// button clicks to the explicit interface methods near the end of this class.
    /// </summary>
    public class frmMacroProcessAdministration : Form , DATAVISUALIZATIONClass.IDataVisualizationActions
    {

        ParentForm parent;                                                    /** Reference to MDI Parent form */
        /// <summary>
        /// Wrapper for the association grid; refreshProcessXMacro disposes it and creates a new one
        /// on each macro change.
        /// </summary>
        dataGridMultitub dgMacroXProcess;                                     /** Data Grid attached to association dataGridView*/
        /// <summary>
        /// Wrapper for the candidate grid; refreshProcessXAllMacro disposes it and creates a new
        /// one on each refresh.
        /// </summary>
        dataGridMultitub dgMacroXAllProcess;                                  /** Data Grid attached to all macro list dataGridView*/

        /// <summary>
        /// Created once with the form and reused by every refresh; doFitting and saveGraph act on
        /// this same instance.
        /// </summary>
        Steema.TeeChart.TChart tChart = new Steema.TeeChart.TChart();         /** Graph control*/

        /// <summary>
        /// Index 0 holds the process name last logged as reference and index 1 the name picked
        /// since then. newAuditEntry compares the two on Save. Both start as null.
        /// </summary>
        internal string[] macroReferencesControl;                             /** Control changes about macro solution*/

        curveFitting calculeFitting;                                          /** curve Fitting Process Object*/

        bool graphDataNormalize = false;                                      /** Control boolean to draw Normalized data or Raw data*/

        /// <summary>
        /// Read from the database at load. It is the fallback template checked on first load and
        /// the source template whose processes fill the candidate grid.
        /// </summary>
        int macroNotLinkedId = 0;                                             /** Template Id for Macro "No Linked"*/
        /// <summary>
        /// Holds a TemplateId, not a list position. checkIndexOfTemplateIdFromListBoxProcesses and
        /// the selection handler store the chosen row's TemplateId here; -1 means nothing is
        /// chosen.
        /// </summary>
        int macroSelectedListBox = -1;                                        /** selected item from the Macros Check List Box*/
        /// <summary>
        /// When not -1, fillMacroCheckList also checks the list item with this TemplateId before it
        /// applies the current selection.
        /// </summary>
        internal int macroSelectedRef = -1;                                   /** Process Id of the selected reference */
       
        private StreamWriter streamWriter = null;                             /** File Stream Writer*/

        internal DATAVISUALIZATIONClass.DataVisualization dataVisualizer;     /** Delegated Object to generalize the Data Visualization behavior*/

        /// <summary>
        /// Pending Add and Remove audit entries, at most one per process name, because a later
        /// action on the same process overwrites the earlier entry. newAuditEntry writes and clears
        /// it on Save; Reset clears it.
        /// </summary>
        List<frmMultitubProcessMacro.macroProcessAssChanges> listOfAssMacroProcessChanges = new List<frmMultitubProcessMacro.macroProcessAssChanges>();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel plotContener;
        private System.Windows.Forms.Button btnRawData;
        private System.Windows.Forms.Button btnNormalize;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnAddAss;
        private System.Windows.Forms.Button btnRemoveAss;
        private System.Windows.Forms.Label lblListOfProcess;
        private System.Windows.Forms.TableLayoutPanel tlPanelMacroProcessFunct;
        private System.Windows.Forms.Label lblProcessesXMacro;
        private System.Windows.Forms.Label lblMacros;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.DataGridView dgvProcessMacroAss;
        private System.Windows.Forms.DataGridView dgvAllProcess;
        private System.Windows.Forms.CheckedListBox listBoxProcesses;
        private System.Windows.Forms.TableLayoutPanel tlPanelProcessMacroGestion;
        private System.Windows.Forms.TableLayoutPanel tlpanelExtern;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

        /// <summary>
        /// Constructor of the Form
        /// </summary>
        public frmMacroProcessAdministration()
        {
            InitializeComponent();
            macroReferencesControl = new string[2];                        /** only two registers are saved (before change and after change)*/
        }

        /// <summary>
        /// Events related to Form loading. Every event that its associate to Form loading must we put here
        /// </summary>
        private void frmMacroProcessAdministration_Load(System.Object sender, System.EventArgs e)
        {
            // Sizes the form to 98% of the MDI parent's client width and 92% of its height; a
            // 1000x800 client area gives 980x736.
            Size mdiParentSize = MdiParent.ClientSize;
            Size = new Size((int)(mdiParentSize.Width - mdiParentSize.Width * .02), (int)(mdiParentSize.Height - mdiParentSize.Height * .08));

            // Order matters in these steps. The parent must be set before any database call. The
            // not-linked id must be known before fillMacroCheckList falls back to it. The check
            // list must set macroSelectedListBox before either grid is filled from it.
            parent = (ParentForm)MdiParent;                                       /** Asign the parent form */
            parent.getParameters.iniMultiprocessList();                           /** Ini the reference list */
            macroNotLinkedId = parent.getDataBase.getNoLinkedProcessTemplateRef(); /** to get the Process Template Id*/
            // The visualizer is created before the grids are filled because the first plot, drawn
            // inside processXMacroAtLoad, reads its hide-fit checkbox.
            dataVisualizer = new DATAVISUALIZATIONClass.DataVisualization(this,parent,tlPanelProcessMacroGestion);  /** instance of the class Data Visualization (common for all pages in MONITOR v3.2.3 )*/
            fillMacroCheckList();                                                 /** fill the Check List Series are loaded in here*/
            processXMacroAtLoad();                                                /** fill the gris with all the process of the selected Macro*/
            refreshProcessXAllMacro();                                            /** fill the grid with all the process that aren't linked and could be linked*/
            dataVisualizer.setDataVisualization();                                /** Add Buttons to the Data Visualization Component*/
            dataVisualizer.setGraphFrame(plotContener);                           /** Ref to graph control is given to the Data Visualization*/
        }
        
        /// <summary>
        /// Exposition of the control that store the macro selected
        /// </summary>
        public int getMacroSelectedListBox { get { return (macroSelectedListBox); } }


        /// <summary>
        /// Summary data are fill to put them in a .csv
        /// </summary>
        internal DataTable getTableSummarySource()
        {
            // Builds one summary row per association-grid row, reading cells by fixed position as
            // listed in refreshMacroProcessesData. It returns null when the grid has no data
            // source, so callers must test for null. A bound but empty table gives a table with
            // columns and no rows.
            System.Data.DataTable tableSourceToCsv = new DataTable("summary");   //** DataTable to fill the .csv
            if (dgvProcessMacroAss.DataSource != null)                      //** if there is some process linked to the selected Macro...
            {
                tableSourceToCsv.Columns.Add(new DataColumn("Date", System.Type.GetType("System.String")));  //** ...create the columns of the datatable
                tableSourceToCsv.Columns.Add(new DataColumn("Name", System.Type.GetType("System.String")));
                tableSourceToCsv.Columns.Add(new DataColumn("Macro", System.Type.GetType("System.String")));
                tableSourceToCsv.Columns.Add(new DataColumn("Volume", System.Type.GetType("System.String")));
                tableSourceToCsv.Columns.Add(new DataColumn("SensorId", System.Type.GetType("System.String")));
                tableSourceToCsv.Columns.Add(new DataColumn("t50", System.Type.GetType("System.Single")));
                tableSourceToCsv.Columns.Add(new DataColumn("P", System.Type.GetType("System.Single")));
                tableSourceToCsv.Columns.Add(new DataColumn("V0", System.Type.GetType("System.Int32")));
                tableSourceToCsv.Columns.Add(new DataColumn("Vmax", System.Type.GetType("System.Int32")));
                tableSourceToCsv.Columns.Add(new DataColumn("Regression", System.Type.GetType("System.Single")));
                tableSourceToCsv.Columns.Add(new DataColumn("Color", System.Type.GetType("System.String")));

                DataRow newRow;                              //** row to stores values
                string colorString;                          //** control string

                foreach (DataGridViewRow processMacro in dgvProcessMacroAss.Rows)   //** scan all the table rows...
                {
                    newRow = tableSourceToCsv.NewRow();                             //** get a new row

                    // Cells 3, 4 and 13 are unboxed directly as float and must hold Single values.
                    // V0 and Vmax go through Convert.ToInt32, which accepts any convertible
                    // number.
                    newRow[0] = (string)processMacro.Cells[12].Value;               //** fill it
                    newRow[1] = (string)processMacro.Cells[1].Value;
                    newRow[2] = (string)processMacro.Cells[8].Value;
                    newRow[3] = (string)processMacro.Cells[10].Value;
                    newRow[4] = (string)processMacro.Cells[11].Value;
                    newRow[5] = (float)processMacro.Cells[3].Value;
                    newRow[6] = (float)processMacro.Cells[4].Value;
                    newRow[7] = Convert.ToInt32(processMacro.Cells[5].Value);
                    newRow[8] = Convert.ToInt32(processMacro.Cells[6].Value);
                    newRow[9] = (float)processMacro.Cells[13].Value;
                    // The plot colour is stored as a CSS style string built from the colour cell's
                    // back colour; pure red gives background-color:rgb(255, 0, 0).
                    colorString = "background-color:rgb(" + processMacro.Cells[7].Style.BackColor.R + ", " + processMacro.Cells[7].Style.BackColor.G + ", " + processMacro.Cells[7].Style.BackColor.B + ")";
                    newRow[10] = colorString;

                    tableSourceToCsv.Rows.Add(newRow);                               //** add the row to the table
                }
                return (tableSourceToCsv);
            }
            return (null);
        }
            

        /// <summary>
        /// refresh the graph attached to the common Data Visualization control
        /// </summary>
        internal void refreshPlot()
        {
            // The same chart is reused on every refresh. Clearing its series first makes each call
            // redraw from scratch instead of stacking new series on old ones.
            if ((tChart != null) && tChart.Series.Count > 0)       //** if there is a graph...
            {
                tChart.Series.Clear();                             //** ...delete graph
            }

            tChart.Aspect.View3D = false;                          //** Draw 2d
            tChart.Aspect.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            tChart.Axes.Bottom.Title.Caption = Properties.Resources.labelXaxis;
            // The Y caption follows the current view mode, so it is set again on each refresh
            // after graphDataNormalize changes.
            tChart.Axes.Left.Title.Caption = (graphDataNormalize ? Properties.Resources.labelYaxis_s : Properties.Resources.labelYaxis);
            tChart.Axes.Left.Automatic = true;
            tChart.Axes.Bottom.Automatic = true;
            tChart.Cursor = System.Windows.Forms.Cursors.Default;
            tChart.Axes.Bottom.Grid.Visible = true;
            tChart.Axes.Left.Grid.Visible = true;
            tChart.Axes.Top.Visible = false;
            tChart.Axes.Right.Visible = false;
            tChart.Header.Lines = new string[] { };
            tChart.Legend.Visible = false;
            tChart.Location = new System.Drawing.Point(0, 0);
            tChart.Panel.Brush.Color = System.Drawing.Color.FromArgb(250,250,250);
            tChart.Dock = System.Windows.Forms.DockStyle.Fill;
            tChart.Visible = true;
            plotContener.Controls.Add(tChart);

            addSeries();                                     //**draw series
        }

        /// <summary>
        /// In this method curveFitting class is instanciated to show the sigmoid fitting
        /// </summary>
        /// <param name="process"> Process Object where store the extracted data from DB</param>
        /// <param name="listPoints"> list of point to be represented by the sigmoid</param>
        /// <param name="serie"> serie index where we want to put this sigmoid</param>
        private void doFitting(MultiTubProcess process, List<System.Drawing.PointF> listPoints, int serie)
        {
            // A fresh fitter is created per call, and fitting runs only with more than 30 points;
            // with 30 or fewer the chart is untouched. Resolution comes from the process sampling
            // rate and excluded is set to 1. calculeFactorTimeToDataNumber runs before
            // simpleFitCurveMM, which gets the chart by reference, the target series index and the
            // current view mode.
            calculeFitting = new curveFitting();
            if (listPoints.Count > 30)
            {
                calculeFitting.resolution = process.getSetSamplingRate;
                calculeFitting.excluded = 1;
                calculeFitting.calculeFactorTimeToDataNumber();
                calculeFitting.simpleFitCurveMM(process, listPoints, ref (tChart), serie,graphDataNormalize);
            }

        }
        

        /// <summary>
        /// For every Series is necesary two chart styles: 
        /// -Data
        /// -Sigmoid Fitting (two to ensure refreshing)
        /// </summary>
        /// <param name="dr">Current check indicator (related to MacroProcess Association DataGridView</param>
        private void prepareGraphs(DataGridViewRow dr)
        {
            // Each drawn process takes two consecutive series, data first and fit second.
            // addSeries relies on this order, addressing them as Series[n - 2] and Series[n - 1]
            // right after this call.
            Line lData = new Line();         //** create chart style for Data
            Line lFitting = new Line();      //** create chart style for Sigmoid Fitting
            // Both lines take the colour cell's back colour so the plot matches the grid. The fit
            // line is drawn three pixels wide.
            lData.Brush.Color = dr.Cells[Properties.Resources.ColumnPlotColor].Style.BackColor;  //** get backcolor from the associated grid cell
            lFitting.Brush.Color = dr.Cells[Properties.Resources.ColumnPlotColor].Style.BackColor;
            lData.Color = dr.Cells[Properties.Resources.ColumnPlotColor].Style.BackColor;
            lFitting.Color = dr.Cells[Properties.Resources.ColumnPlotColor].Style.BackColor;
            lFitting.LinePen.Width = 3;
            tChart.Series.Add(lData);       //** add both chart styles to the graph environment
            tChart.Series.Add(lFitting);
        }


        /// <summary>
        /// for every series ADD Sigmoid curve, Warnings are checked and enventually Vmax-V0 normalization
        /// </summary>
        private void addSeries()
        {
            // Normalized view needs a usable V0 and Vmax. If any process in the shared list has V0
            // = 0, Vmax = 0 or Vmax equal to V0, the user is told and the whole plot falls back to
            // raw view. The full list is scanned on each grid row, so with at least one row, any
            // such process anywhere triggers the fallback.
            if (graphDataNormalize)                                                       /** Check if Vmax-V0 normalization is checked*/          
            {
                bool someVmaxV0AreZero = false;                                           /** Indicator to know if normalization is not possible for every serie*/
                foreach (DataGridViewRow drGrid in dgvProcessMacroAss.Rows)               /** scan the whole Association Data Grid*/
                {

                    foreach (MultiTubProcess processData in parent.getParameters.getSetUserProcessesList)  /** scan the whole MultiProcess data for everyone to check Vmax-V0*/
                    {
                        if ((processData.getSetV0 == 0) || (processData.getSetVmax == 0) || (processData.getSetVmax - processData.getSetV0 == 0))
                        {
                            someVmaxV0AreZero = true;
                            break;
                        }

                    }
                    if (someVmaxV0AreZero)
                       break;
                }

                if (someVmaxV0AreZero)                                                 /** if Vmax-V0 could't be calculated...*/
                {
                    MessageBox.Show(Properties.Resources.MMAllProcessFittingWrong, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // viewRawData clears graphDataNormalize before it replots, so the nested
                    // refreshPlot does not come back into this branch; it has drawn the series.
                    viewRawData();                                                    /** ...Raw Data view forced*/
                    return;

                }
                
            }
            
            
            // For each association-grid row, the shared list is searched for the process whose Id
            // equals cell 0. The first match is drawn and the search stops. Entries visited before
            // the match are filtered, and smoothed when needed, on the way.
            foreach (DataGridViewRow drGrid in dgvProcessMacroAss.Rows)                /** scan the whole Association Data Grid*/
            {
                // pData exists because a foreach variable cannot be passed by ref. The filter and
                // smoothing calls work through it, while the tests below read processData, which
                // is the same object unless a callee assigns a new one.
                MultiTubProcess pData;
               foreach (MultiTubProcess processData in parent.getParameters.getSetUserProcessesList)    /** scan the whole MultiProcess data for everyone*/
               {
                    /*****************************************************/
                    pData = processData;
                    //From data base (sometimes from some BD is uncompleted), 
                    //the data values are parsed from the nvarChar type to float type ("," in the place of "." could occur):
                    parent.getParameters.dataFilter(ref pData);

                    /*****************************************************/
                   /*** check if Process Data Smoothed is empty ***/
                    if ((processData.getSetProcessSmoothedData.Count == 0) && (processData.getSetRunningAverage > 0) && (processData.getSetProcessData.Count > 30) )
                   {
                       /** if Smoothed data arent calculate them.*/
                       parent.getParameters.smoothingAllRawData(ref (pData));
                   }
                    else if ((processData.getSetProcessSmoothedData.Count == 0) && (processData.getSetRunningAverage == 0) && (processData.getSetProcessData.Count > 30))
                   {
                       // With no running average, the raw points are copied into a new list and
                       // used as smoothed data. Neither branch runs with 30 or fewer raw points,
                       // which leaves the smoothed data empty and the process undrawn.
                       pData.getSetProcessSmoothedData = new List<System.Drawing.PointF>(processData.getSetProcessData);
                   }
                    /*********************************/
                   if ((processData.getSetProcessId == (int)drGrid.Cells[0].Value) && ((processData.getSetProcessSmoothedData.Count - 2 * processData.getSetValuesExcluded) > 30))    /** ...put them in the graph*/
                   {
                       // Reached only when the Ids match and the smoothed count minus twice the
                       // excluded count exceeds 30. With 40 smoothed points and 5 excluded, 40 -
                       // 10 = 30 fails the test, so that row gets no series at all.
                       prepareGraphs(drGrid);
                       // n is read after prepareGraphs, so Series[n - 2] is this process's data
                       // line and Series[n - 1] its fit line.
                       int n = tChart.Series.Count;
                       int i = 0;
                       if (!graphDataNormalize)
                       {
                           // Raw points are kept by index: strictly above the excluded count and
                           // below the smoothed count minus it. With 2 excluded and 50 smoothed
                           // points, indices 3 through 47 are drawn.
                           foreach (System.Drawing.PointF point in processData.getSetProcessData)
                           {

                               if (i > processData.getSetValuesExcluded && i < processData.getSetProcessSmoothedData.Count - processData.getSetValuesExcluded)
                               {
                                   tChart.Series[n - 2].Add(point);                            /** add rawdata to the series*/
                               }
                               i++;
                           }
                           i = 0;
                           // While the shared hide-fit checkbox is checked, the fit series gets no
                           // points.
                           if (!dataVisualizer.chBoxHideFit.Checked)
                           {
                               foreach (System.Drawing.PointF point in processData.getSetProcessSmoothedData)
                               {
                                   if (i > processData.getSetValuesExcluded && i < processData.getSetProcessSmoothedData.Count - processData.getSetValuesExcluded)
                                   {
                                       // Evaluates V0 + (Vmax - V0) / (1 + (x / t50)^P) at each
                                       // kept smoothed point's X. With V0 100, Vmax 500, t50 10
                                       // and P 2, x = 10 gives 100 + 400 / 2 = 300. A NaN result,
                                       // such as from 0/0, is replaced by the smoothed point's own
                                       // Y.
                                       float valueFunctionToPaint = (float)(processData.getSetV0 + ((processData.getSetVmax - processData.getSetV0) / (1 + Math.Pow(point.X / processData.getSetT50, processData.getSetP))));
                                       tChart.Series[n - 1].Add(new System.Drawing.PointF(point.X, (float.IsNaN(valueFunctionToPaint) ? point.Y : valueFunctionToPaint)));   /** add fitting to the series*/
                                   }
                                   i++;
                               }
                           }

                       }
                       else
                       {
                           // Normalized drawing also needs nonzero V0 and Vmax. Otherwise the
                           // series pair already added by prepareGraphs stays empty for this
                           // process.
                           if ((processData.getSetV0 != 0) && (processData.getSetVmax != 0))
                           {
                               List<System.Drawing.PointF> vmaxv0Data = new List<System.Drawing.PointF>();
                               i = 0;
                               foreach (System.Drawing.PointF point in processData.getSetProcessSmoothedData)
                               {
                                   if (i > processData.getSetValuesExcluded && i < processData.getSetProcessSmoothedData.Count - processData.getSetValuesExcluded)
                                   {
                                       // Scales each kept smoothed point to percent of the
                                       // V0-to-Vmax span with (y - V0) / (Vmax - V0) * 100; with
                                       // V0 100 and Vmax 500, a Y of 300 becomes 50.
                                       vmaxv0Data.Add(new System.Drawing.PointF(point.X, (point.Y - processData.getSetV0) / (processData.getSetVmax - processData.getSetV0) * 100));
                                   }
                                   i++;
                               }

                               foreach (System.Drawing.PointF point in vmaxv0Data)
                               {
                                   tChart.Series[n - 2].Add(point);                            /** add maxv0data to the series*/
                               }
                               i = 0;
                               if (!dataVisualizer.chBoxHideFit.Checked)
                               {
                                   foreach (System.Drawing.PointF point in processData.getSetProcessSmoothedData)
                                   {
                                       if (i > processData.getSetValuesExcluded && i < processData.getSetProcessSmoothedData.Count - processData.getSetValuesExcluded)
                                       {
                                           // The fit value is computed as in raw view and falls
                                           // back to the point's Y when NaN. It is then scaled
                                           // with the same percent formula, so data and fit share
                                           // one axis.
                                           float valueFunctionToPaint = (float)(processData.getSetV0 + ((processData.getSetVmax - processData.getSetV0) / (1 + Math.Pow(point.X / processData.getSetT50, processData.getSetP))));
                                           valueFunctionToPaint = float.IsNaN(valueFunctionToPaint) ? point.Y : valueFunctionToPaint;
                                           tChart.Series[n - 1].Add(new System.Drawing.PointF(point.X, ((valueFunctionToPaint - processData.getSetV0) / (processData.getSetVmax - processData.getSetV0) * 100)));   /** add fitting to the series*/
                                       }
                                       i++;
                                   }
                               }
                           }


                       }

                       // Only the first list entry with this Id is drawn for the row.
                       break;                                                 /** serie found*/
                   }
                }
            }
        }

        /// <summary>
        /// To Refresh Macro-Process association information at Load time
        /// </summary>
        private void refreshMacroProcessesData()
        {
            // Rebuilds the shared user-process list from the grid rows now shown, including
            // unsaved Add and Remove edits, so the plot and the colour restore after sorting work
            // from these freshly built objects.
            parent.getParameters.iniMultiprocessList();                            /** Clean user processes list*/

            MultiTubProcess processMacro;
            // Field in the macroProcess selected list grid (:-( not OOP way)
            // 0. Id
            // 1. name
            // 2.- Reference
            // 3. T50
            // 4. P
            // 5. V0
            // 6. VMax
            // 7. color 
            // 8. Macro name
            // 9. stepId
            // 10.volume
            // 11.sensorId
            // 12.date
            // 13.fit
            // 14.time to stop
            // 15.running average
            // 16.Off set
            // 17.re-sampling
            // 18.t99

            foreach (DataGridViewRow drGrid in dgvProcessMacroAss.Rows)  // load all the association in the grid
            {
                //************ Add new user process to the macroProcess selected list  ************/
                processMacro = new MultiTubProcess((string)drGrid.Cells[Properties.Resources.MMGridColVolume].Value);
                // Cells are unboxed by exact type. T50, P and fit must be Single, V0 and Vmax must
                // be Int32 before widening to float, and the other numeric cells must be Int32. A
                // cell of another type throws InvalidCastException.
                processMacro.getSetP = (float)drGrid.Cells[4].Value;
                processMacro.getSetProcessId = (int)drGrid.Cells[0].Value;
                processMacro.getSetProcessName = (string)drGrid.Cells[1].Value;
                processMacro.getSetSensorId = (string)drGrid.Cells[11].Value;
                processMacro.getSetT50 = (float)drGrid.Cells[3].Value;
                processMacro.getSetV0 = Convert.ToSingle((int)drGrid.Cells[5].Value);
                processMacro.getSetVmax = Convert.ToSingle((int)drGrid.Cells[6].Value);
                processMacro.getSetStepId = (int)drGrid.Cells[9].Value;
                processMacro.getSetCellBackColor = drGrid.Cells[7].Style.BackColor;
                processMacro.getSetRegression = (float)drGrid.Cells[13].Value;
                processMacro.getSetTimeToStop = (int)drGrid.Cells[14].Value;
                processMacro.getSetRunningAverage = (int)drGrid.Cells[15].Value;
                processMacro.getSetValuesExcluded = (int)drGrid.Cells[16].Value;
                processMacro.getSetSamplingRate = (int)drGrid.Cells[17].Value;
                processMacro.getSetTime99 = (int)drGrid.Cells[18].Value;
                // The date cell must match day/month/two-digit year hour:minute exactly, or
                // ParseExact throws FormatException. The parsed value is converted to the database
                // timestamp form.
                processMacro.getSetProcessDate = parent.getDataBase.DateTimeToTimeStamp(DateTime.ParseExact((string)drGrid.Cells[12].Value, "dd/MM/yy HH:mm", null));
                parent.getParameters.getSetUserProcessesList.Add(processMacro);
            }
            // Raw data are fetched only after every row is in the list, with one database query
            // per process, keyed by step Id.
            for (int n = 0; n < parent.getParameters.getSetUserProcessesList.Count; n++)                 //** load raw data from BD
            {
                parent.getParameters.getSetUserProcessesList[n].getSetProcessData = parent.getDataBase.getProcessData(parent.getParameters.getSetUserProcessesList[n].getSetStepId);
            }
            // The Reference column becomes read-only only when columnDisable finds the trash macro
            // among the checked items.
            dgvProcessMacroAss.Columns[Properties.Resources.MMGridColProcessRef].ReadOnly = columnDisable(macroSelectedListBox);   //** check if the column Reference is enable/disable "Non linked Macro"->reference = 0 
            // Replotting comes last, so it draws the freshly loaded raw data.
            refreshPlot();                                                      //** refresh the all plot
        }

        /// <summary>
        /// Refresh of the grid when the form start is load
        /// </summary>
        internal void processXMacroAtLoad()
        {

            // At load, the grid's DataBindingComplete event is wired to this wrapper and enabled.
            // Handlers that edit the grid call disableDataGridBindingCompleteEvent first.
            dgMacroXProcess = new dataGridMultitub((ParentForm)MdiParent);              //**create data grid object
            dgMacroXProcess.setDataGrid("processesXMacro", dgvProcessMacroAss);         //** attach the grid to the object */
            dgvProcessMacroAss.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgMacroXProcess.grid_DataBindingComplete);
            dgMacroXProcess.dataGridBindingCompleteEnabled = true;
            // Nothing is filled when the check list found no template to check, because
            // macroSelectedListBox is then still -1.
            if (macroSelectedListBox != -1)       //** if a macro has been selected (listbox item...)
            {
                if (macroSelectedListBox == 1)
                {
                    btnRemoveAss.Enabled = false;       //** "no linked Macro" can't be removed
                }
                dgMacroXProcess.fillProcessXMacroGridDataTable(macroSelectedListBox);           //** Fill the "Macro X Process" Association Grid (called ever a Macro is selected from the list) */
                refreshMacroProcessesData();                                                    //** Refresh the Graph when association change 
                
            }
        }

        /// <summary>
        /// Refresh of the grid when "Macro" list change Macro so new associacion data will be given
        /// </summary>
        private void refreshProcessXMacro()
        {
            // Replaces the wrapper on each macro change. The old wrapper is disposed, the new one
            // refills the grid for the selected TemplateId, and then the process list and plot are
            // rebuilt.
            if (dgMacroXProcess != null)        //** anterior object is being disposed
            {
                dgMacroXProcess.Dispose();
            }
            // Columns are cleared only when rows exist; an empty grid keeps its earlier columns
            // for the refill.
            if (dgvProcessMacroAss.Rows.Count > 0)     //** If grid has rows...
            {
                dgvProcessMacroAss.Columns.Clear();       //** ...clear the columns...
            }
            dgMacroXProcess = new dataGridMultitub((ParentForm)MdiParent);      //** ...and prepare to fill it again

            dgMacroXProcess.setDataGrid("processesXMacro", dgvProcessMacroAss);
            if (macroSelectedListBox != -1)           //** normal *************/
            {
                dgMacroXProcess.fillProcessXMacroGridDataTable(macroSelectedListBox);      //** Fill the "Macro X Process" Association Grid (called ever a Macro is selected from the list) */
                refreshMacroProcessesData();
            }
        }
 
        /// <summary>
        /// Refresh of the grid when "Macro" list change Macro so new associacion data will be given for link or unlink commands
        /// </summary>
        private void refreshProcessXAllMacro()
        {
            // The candidate grid is filled with the processes of the not-linked template. This
            // happens only when a template is selected and it is not the not-linked one; otherwise
            // the grid is left without new rows.
            if (dgMacroXAllProcess != null)    //** anterior object is being disposed
            {
                dgMacroXAllProcess.Dispose();
            }
            if (dgvAllProcess.Rows.Count > 0)       //** If grid has rows...
            {
                dgvAllProcess.Columns.Clear();     //** ...clear the columns...
            }
            dgMacroXAllProcess = new dataGridMultitub((ParentForm)MdiParent);     //** ...and prepare to fill it again
            dgMacroXAllProcess.setDataGrid("allProcesses", dgvAllProcess);
            if ((macroSelectedListBox != -1) && (macroNotLinkedId != macroSelectedListBox))              //** normal ************/
            {
                dgMacroXAllProcess.fillProcessXAllMacroGridDataTable(macroNotLinkedId);    
            }
        }
        
        /***************Private Methods******************/

        /// <summary>
        /// Check if the selected macro has to enable/disable Association Grid column
        /// </summary>
        /// <param name="refSelected">templated Id selected</param>
        /// <returns></returns>
        private bool columnDisable(int refSelected)
        {
            // Returns true when any checked item's display column (index 1) equals the literal
            // "Processes Trash", and false when nothing is checked. The result depends on the
            // checked items alone.
            bool disable = false;
            foreach (DataRowView item in listBoxProcesses.CheckedItems)        //** scan Check List
            {
                if (item[1].ToString().Equals("Processes Trash"))   //** and check if "No linked Macro" is in checked list
                {
                    disable = true;
                    break;
                }

            }
            
            return(disable);
        }

        /// <summary>
        /// Fill the check list with the macros
        /// </summary>
        private void fillMacroCheckList()
        {
            // Rebinds the template list from the database, keeping only templates with Steps = 0
            // and Hide = 0, shown by ProductName and keyed by TemplateId. The selection handler is
            // detached for the whole rebind, so binding and checking items do not fire it and
            // reload the grids midway.
            Cursor.Current = Cursors.WaitCursor;
            if (listBoxProcesses.DataSource != null)             //** if CheckListBox is already attach to somewhere
            {
                listBoxProcesses.DataSource = null;
            }
            listBoxProcesses.SelectedIndexChanged -= new EventHandler(listBoxProcesses_SelectedIndexChanged);   //** avoid exceptions
            DataSet dataSetMacros = new DataSet();
            
            parent.getDataBase.populateList("SELECT DISTINCT t_ProcessTemplate.TemplateId, t_ProcessTemplate.ProductName FROM t_ProcessTemplate WHERE t_ProcessTemplate.Steps=0 AND t_ProcessTemplate.Hide = 0", "t_ProcessTemplate", ref dataSetMacros);
            
            listBoxProcesses.DataSource = dataSetMacros.Tables[0];     //** attach the Macro list to the Check List
            listBoxProcesses.ValueMember = "TemplateId";
            listBoxProcesses.DisplayMember = "ProductName";

            // Checking order is the stored reference template first, then the current selection
            // or, on first load, the not-linked template. Each successful check overwrites
            // macroSelectedListBox, so the last match wins.
            if (macroSelectedRef != -1)
            {
                checkIndexOfTemplateIdFromListBoxProcesses(macroSelectedRef);
            }
            if (macroSelectedListBox != -1)
            {
                checkIndexOfTemplateIdFromListBoxProcesses(macroSelectedListBox);     //** put the item who is being shown
            }
            else
            {
                checkIndexOfTemplateIdFromListBoxProcesses(macroNotLinkedId);             //others 
            }



            listBoxProcesses.SelectedIndexChanged += new EventHandler(listBoxProcesses_SelectedIndexChanged);

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Check the item in the selected index
        /// </summary>
        /// <param name="refTemplate">item to be checked</param>
        private void checkIndexOfTemplateIdFromListBoxProcesses(int refTemplate)
        {
            // Linear search of the bound rows by TemplateId. On the first match it checks the
            // item, stores the id as the current selection, and ends the loop by pushing i past
            // the end. With no match, nothing changes.
            for (int i = 0; i < listBoxProcesses.Items.Count; i++)
            {
                DataRow dr = null;
                dr = ((DataRowView)listBoxProcesses.Items[i]).Row;
                if ((int)dr["TemplateId"] == refTemplate)
                {
                    listBoxProcesses.SetItemChecked(i, true); ;
                    macroSelectedListBox = refTemplate;
                    i = listBoxProcesses.Items.Count;
                }
            }
        }

        /// <summary>
        /// Refresh the attached color on the "Plot" cell control
        /// </summary>
        private void dgvProcessMacroAss_Sorted(object sender, EventArgs e)
        {
            // Sorting reorders the rows, so the colour cells are rebuilt here. For each process in
            // the shared list, the row with the same Id gets a new enabled popup-style button
            // cell, and its back colour is restored from the process object.
            if (dgMacroXProcess.dataGridBindingCompleteEnabled) //** disable dataGridBindingComplete Event
            {
                dgMacroXProcess.disableDataGridBindingCompleteEvent();
            }
            foreach (MultiTubProcess drProcess in parent.getParameters.getSetUserProcessesList)
            {
                foreach (DataGridViewRow drGrid in dgvProcessMacroAss.Rows)
                {
                    if (drProcess.getSetProcessId == (int)drGrid.Cells[0].Value)
                    {
                        DataGridViewDisableButtonCell btnCol = new DataGridViewDisableButtonCell();    //** add a new color button colum to the grid
                        drGrid.Cells[Properties.Resources.ColumnPlotColor] = btnCol;
                        btnCol.Enabled = true;
                        btnCol.FlatStyle = FlatStyle.Popup;
                        btnCol.Style.BackColor = drProcess.getSetCellBackColor;
                        drGrid.Cells[Properties.Resources.ColumnPlotColor].Style.BackColor = drProcess.getSetCellBackColor;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Remove Association option
        /// </summary>
        private void btnRemoveAss_Click(object sender, EventArgs e)
        {
            // Remove makes three passes over the selected rows: copy each into the candidate
            // table, record an audit entry, then delete it from the association table. The copy
            // must come before the delete, and the audit name is read while the row still exists.
            // Only in-memory tables change; Save writes them.
            if (dgMacroXProcess.dataGridBindingCompleteEnabled) //** disable dataGridBindingComplete Event
            {
                dgMacroXProcess.disableDataGridBindingCompleteEvent();
            }
            if (dgvProcessMacroAss.SelectedRows.Count > 0)
            {
                DialogResult res = MessageBox.Show(Properties.Resources.MMMacroFormBrokeRelationShips, Properties.Resources.AlmeNia, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    // The candidate table uses a different layout. Its index 2 takes the macro
                    // name from cell 8, the reference flag moves to index 3, and the rest shift to
                    // match. Every cast is exact, so a cell of another type throws.
                    System.Data.DataTable tableSource = (System.Data.DataTable)dgvAllProcess.DataSource;         //** Add the data to the "All Process" grid (Insert instruction  are generated on table base)*/
                     System.Data.DataRow newRow;
                    foreach (DataGridViewRow rowToAdd in dgvProcessMacroAss.SelectedRows)
                    {

                        newRow = tableSource.NewRow();
                        newRow[0] = (int)rowToAdd.Cells[0].Value;
                        newRow[1] = (string)rowToAdd.Cells[1].Value;
                        newRow[2] = (string)rowToAdd.Cells[8].Value;
                        newRow[3] = (bool)rowToAdd.Cells[2].Value;
                        newRow[4] = (float)rowToAdd.Cells[3].Value;
                        newRow[5] = (float)rowToAdd.Cells[4].Value;
                        newRow[6] = (int)rowToAdd.Cells[5].Value;
                        newRow[7] = (int)rowToAdd.Cells[6].Value;
                        newRow[8] = (int)rowToAdd.Cells[9].Value;
                        newRow[9] = (string)rowToAdd.Cells[10].Value;
                        newRow[10] = (string)rowToAdd.Cells[11].Value;
                        newRow[11] = (string)rowToAdd.Cells[12].Value;
                        newRow[12] = (float)rowToAdd.Cells[13].Value;
                        newRow[13] = (int)rowToAdd.Cells[14].Value;
                        newRow[14] = (int)rowToAdd.Cells[15].Value;
                        newRow[15] = (int)rowToAdd.Cells[16].Value;
                        newRow[16] = (int)rowToAdd.Cells[17].Value;
                        newRow[17] = (int)rowToAdd.Cells[18].Value;
                        tableSource.Rows.Add(newRow);

                        
                    }
                    
                    int n;
                    bool found;
                    foreach (DataGridViewRow rowToRemove in dgvProcessMacroAss.SelectedRows)              //** AuditChanges
                    {
                        // Audit entries are keyed by process name. An existing entry for the same
                        // process is copied out, edited and written back in place; otherwise a new
                        // one is added. A process added and then removed before Save therefore
                        // ends as one Remove entry.
                        n = 0; found = false;
                       
                        foreach (frmMultitubProcessMacro.macroProcessAssChanges auditProcessChange in listOfAssMacroProcessChanges)
                        {
                           
                            if (auditProcessChange.processName == (string)dgvProcessMacroAss.Rows[rowToRemove.Index].Cells[1].Value)
                            {
                                var processChange = listOfAssMacroProcessChanges[n];

                                processChange.action = "Remove";
                                processChange.newMacro = "notLinked";
                                // The old macro name is looked up in t_ProcessTemplate by the
                                // current TemplateId, with one query per removed row.
                                processChange.oldMacro = (string)parent.getDataBase.selection("SELECT ProductName FROM t_ProcessTemplate WHERE TemplateId=" + macroSelectedListBox);
                                processChange.processName = (string)dgvProcessMacroAss.Rows[rowToRemove.Index].Cells[1].Value;
                                listOfAssMacroProcessChanges[n] = processChange;
                                found = true;
                                break;
                            }
                            n++;
                        }
                        if (!found)
                        {
                            frmMultitubProcessMacro.macroProcessAssChanges processChange;
                            processChange.action = "Remove";
                            processChange.newMacro = "notLinked";
                            processChange.oldMacro = (string)parent.getDataBase.selection("SELECT ProductName FROM t_ProcessTemplate WHERE TemplateId=" + macroSelectedListBox);
                            processChange.processName = (string)dgvProcessMacroAss.Rows[rowToRemove.Index].Cells[1].Value;
                            listOfAssMacroProcessChanges.Add(processChange);
                        }
                        
                        // The row is removed only after its name has been read for the audit
                        // entry. It is deleted from the bound table, which the grid follows
                        // (Mono's grid does not pass Rows.RemoveAt on to its table).
                        ((DataRowView)rowToRemove.DataBoundItem).Row.Delete();
                    }
                    // Rebuilding the process list from the remaining rows also redraws the plot
                    // without the removed processes.
                    refreshMacroProcessesData();                                            //** Refresh Plot
                }
            }
        }
        

        /// <summary>
        /// Add Association option
        /// </summary>
        private void btnAddAss_Click(object sender, EventArgs e)
        {
            // Mirrors Remove in the other direction. Selected candidate rows are copied into the
            // association table, audited as Add and deleted from the candidate table. Changes stay
            // in memory until Save.
            if (dgMacroXProcess.dataGridBindingCompleteEnabled) //** disable dataGridBindingComplete Event
            {
                dgMacroXProcess.disableDataGridBindingCompleteEvent();
            }
            if (dgvAllProcess.SelectedRows.Count > 0)
            {
                DialogResult res = MessageBox.Show(Properties.Resources.MMMacroFormAddRelationShip, Properties.Resources.AlmeNia, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    System.Data.DataTable tableSource = (System.Data.DataTable)dgvProcessMacroAss.DataSource;     //** Add the data to the process grid (Insert instruction  are generated on table base)*/
                    System.Data.DataRow newRow;
                    foreach (DataGridViewRow rowToAdd in dgvAllProcess.SelectedRows)
                    {

                        // New association rows start with Reference false and an empty colour. The
                        // candidate row's cell 3, its reference flag, is not copied, so from T50
                        // on each value comes from the cell one position later.
                        newRow = tableSource.NewRow();
                        newRow[0] = (int)rowToAdd.Cells[0].Value;
                        newRow[1] = (string)rowToAdd.Cells[1].Value;
                        newRow[2] = false;
                        newRow[3] = (float)rowToAdd.Cells[4].Value;
                        newRow[4] = (float)rowToAdd.Cells[5].Value;
                        newRow[5] = (int)rowToAdd.Cells[6].Value;
                        newRow[6] = (int)rowToAdd.Cells[7].Value;
                        newRow[7] = "";
                        newRow[8] = (string)rowToAdd.Cells[2].Value;
                        newRow[9] = (int)rowToAdd.Cells[8].Value;
                        newRow[10] = (string)rowToAdd.Cells[9].Value;
                        newRow[11] = (string)rowToAdd.Cells[10].Value;
                        newRow[12] = (string)rowToAdd.Cells[11].Value;
                        newRow[13] = (float)rowToAdd.Cells[12].Value;
                        // Field in the macroProcess selected list grid (:-( not OOP way)
                        // 0. Id
                        // 1. name
                        // 2.- Reference
                        // 3. T50
                        // 4. P
                        // 5. V0
                        // 6. VMax
                        // 7. Color
                        // 8.- Macro name
                        // 9.- stepId
                        // 10.volume
                        // 11.sensorId
                        // 12.date
                        // 13.fit
                        newRow[14] = (int)rowToAdd.Cells[13].Value;
                        newRow[15] = (int)rowToAdd.Cells[14].Value;
                        newRow[16] = (int)rowToAdd.Cells[15].Value;
                        newRow[17] = (int)rowToAdd.Cells[16].Value;
                        newRow[18] = (int)rowToAdd.Cells[17].Value;
                        // 14.time to stop
                        // 15.running average
                        // 16.Off set
                        // 17.re-sampling
                        // 18.t99

                        tableSource.Rows.Add(newRow);
                    }
                    // The colour column is re-added after the new rows are in the table and before
                    // the process list is rebuilt, since that rebuild reads each row's colour
                    // cell.
                    dgMacroXProcess.addColorColumnAtProcessXMacro();
                    int n;
                    bool found;
                    foreach (DataGridViewRow rowToRemove in dgvAllProcess.SelectedRows)              //** AuditChanges
                    {
                        // Same keying as Remove: a process removed and then added back before Save
                        // leaves a single Add entry.
                        n = 0; found = false;

                        foreach (frmMultitubProcessMacro.macroProcessAssChanges auditProcessChange in listOfAssMacroProcessChanges)
                        {

                            if (auditProcessChange.processName == (string)dgvAllProcess.Rows[rowToRemove.Index].Cells[1].Value)
                            {
                                var processChange = listOfAssMacroProcessChanges[n];

                                processChange.action = "Add";
                                processChange.oldMacro = "notLinked";
                                processChange.newMacro = (string)parent.getDataBase.selection("SELECT ProductName FROM t_ProcessTemplate WHERE TemplateId=" + macroSelectedListBox);
                                processChange.processName = (string)dgvAllProcess.Rows[rowToRemove.Index].Cells[1].Value;
                                listOfAssMacroProcessChanges[n] = processChange;
                                found = true;
                                break;
                            }
                            n++;
                        }
                        if (!found)
                        {
                            frmMultitubProcessMacro.macroProcessAssChanges processChange;
                            processChange.action = "Add";
                            processChange.oldMacro = "notLinked";
                            processChange.newMacro = (string)parent.getDataBase.selection("SELECT ProductName FROM t_ProcessTemplate WHERE TemplateId=" + macroSelectedListBox);
                            processChange.processName = (string)dgvAllProcess.Rows[rowToRemove.Index].Cells[1].Value;
                            listOfAssMacroProcessChanges.Add(processChange);
                        }
                        ((DataRowView)rowToRemove.DataBoundItem).Row.Delete();
                    }
                    // Row.Delete removes a row added in this session outright and marks a loaded
                    // one as Deleted, and the grid drops it either way; this table, in that state,
                    // is what Save passes to updateProcessXAllMacro. The rebuild then redraws the
                    // plot with the added processes.
                    refreshMacroProcessesData();                                            //** Refresh Plot
                }
            }
        }

        /// <summary>
        /// Save Option saves the association process-macro
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Save order is: write the association table for the selected template, write the
            // candidate table for the not-linked and selected templates, log audit entries, then
            // reload both grids from the database, which replaces the in-memory tables. Answering
            // No keeps all pending edits.
            DialogResult res = MessageBox.Show(Properties.Resources.MMMacroFormUpdate, Properties.Resources.AlmeNia, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.Yes)
            {
                
                parent.getDataBase.updateProcessXSelectedMacro(macroSelectedListBox, (System.Data.DataTable)dgvProcessMacroAss.DataSource);    //** Save the grid in to the macro-Process table
                parent.getDataBase.updateProcessXAllMacro(macroNotLinkedId, macroSelectedListBox, (System.Data.DataTable)dgvAllProcess.DataSource);        //** Save the grid in to the macro-Process table for deleted process
                // newAuditEntry picks its text by button name, so the sender must be the Save
                // button for anything to be logged.
                newAuditEntry((Button)sender);
               
                refreshProcessXMacro();
                refreshProcessXAllMacro();


            }
        }

        /// <summary>
        /// Reset Option (as if Load time)
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            // Reloads both grids from the database and drops pending audit entries and reference
            // tracking, which undoes unsaved Add, Remove and reference edits. Unlike Save, nothing
            // is written.
            refreshProcessXMacro();
            refreshProcessXAllMacro();
            listOfAssMacroProcessChanges.Clear();
            // Slot 0 returns to null too, so the next logged reference change reports its old
            // value as no reference assigned.
            macroReferencesControl = new string[2];                //** when Reset Association changes are erased
        }

        /// <summary>
        /// Export the shown data to a file chosen by the user
        /// </summary>
        private void exportData()
        {
            if (parent.getParameters.getSetUserRef == 0)                       //** only a logged user can export
            {
                MessageBox.Show(Properties.Resources.InfomationLogged, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The dialog opens in c:\ with the second filter (.xls) preselected, because
            // FilterIndex counts from 1. Cancelling leaves fileName empty, and nothing is written.
            string fileName = "";
            saveFileDialog1.InitialDirectory = "c:\\";
            saveFileDialog1.Filter = "txt files (*.txt)|*.txt|excel files (*.xls)|*.xls";
            saveFileDialog1.FilterIndex = 2;
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog1.FileName;
            }
            if (!string.IsNullOrEmpty(fileName))
            {
                dataVisualizer.fileToSaveName = fileName;
                // dataVisualizer owns the writer. The name is set, the writer opened, the header
                // and data lines written, and the writer closed, in that order.
                dataVisualizer.iniWriter();
                if (dataVisualizer.getSetStreamWriter != null)              //** write the file only if it could be opened
                {
                    dataVisualizer.writeExporInformationLine("Multitub");
                    dataVisualizer.writeExportInformationData();
                    dataVisualizer.closeWriter();
                }
            }
        }
        
     /************ CHECK LIST SELECTION CHANGE *********************/
        /// <summary>
        /// Selection Change for Check List
        /// </summary>
        private void listBoxProcesses_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Makes the checked list act as a single choice: when an item is selected, every item
            // is unchecked and only that one is checked.
            Cursor.Current = Cursors.WaitCursor;
            if (dgMacroXProcess.dataGridBindingCompleteEnabled) //** disable dataGridBindingComplete Event
            {
                dgMacroXProcess.disableDataGridBindingCompleteEvent();
            }
            listBoxProcesses.SelectedIndexChanged -= new EventHandler(listBoxProcesses_SelectedIndexChanged);  //** avoid an infinite loop behavior setting CheckState below
            if ((listBoxProcesses.SelectedIndex > -1) && listBoxProcesses.GetSelected(listBoxProcesses.SelectedIndex))
            {
                int itemIndex = listBoxProcesses.SelectedIndex;
                for (int i = 0; i < listBoxProcesses.Items.Count; i++)
                {
                    listBoxProcesses.SetItemCheckState(i, System.Windows.Forms.CheckState.Unchecked);
                }
                listBoxProcesses.SetItemCheckState(itemIndex, System.Windows.Forms.CheckState.Checked);

                DataTable mydt = (System.Data.DataTable)listBoxProcesses.DataSource;

                // Remove is disabled when the chosen item's display name equals the resource text
                // for the not-linked macro, and enabled for any other item.
                if (mydt.Rows[itemIndex].ItemArray[1].ToString() == Properties.Resources.MMQCRnoLinked)
                {
                    btnRemoveAss.Enabled = false;
                }
                else
                {
                    btnRemoveAss.Enabled = true;
                }
                // Changing macro always returns to raw view. The button highlights are reset and
                // graphDataNormalize is cleared before the grids reload, so the replot inside
                // refreshProcessXMacro draws raw data.
                dataVisualizer.btnNormalize.BackColor = System.Drawing.SystemColors.Control;
                dataVisualizer.btnRawData.BackColor = System.Drawing.Color.GreenYellow;
                graphDataNormalize = false;
                // The TemplateId must be stored before the two refreshes, since both read
                // macroSelectedListBox.
                macroSelectedListBox = (int)mydt.Rows[itemIndex].ItemArray[0];               /** non linked does not have refMacroProcess = 0*/
                refreshProcessXMacro();
                refreshProcessXAllMacro();
            }
            listBoxProcesses.SelectedIndexChanged += new EventHandler(listBoxProcesses_SelectedIndexChanged);
            Cursor.Current = Cursors.Default;
        }
        /*********************************************************/

        /// <summary>
        /// to find whether a process is suitable to be reference or no
        /// </summary>
        /// <param name="rowIndex">
        /// The Process stepid</param>
        /// <returns>True if t50 and P is grator than 0</returns>
        internal bool isAReferenciableProcess(int rowIndex)
        {
            // The argument is a grid row index, and its T50 and P cells must hold Single values.
            // Both must be strictly positive for the process to be used as reference; T50 0.5 with
            // P 0 gives false.
            bool referenciable = false;
            if ((((float)dgvProcessMacroAss.Rows[rowIndex].Cells[Properties.Resources.Columnt50].Value) > 0) && (((float)dgvProcessMacroAss.Rows[rowIndex].Cells[Properties.Resources.ColumnP].Value) > 0))
            {
                referenciable = true;
            }
            return (referenciable);
        }
        

        /// <summary>
        /// Manage Reference or color select for a Process in the Grid 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void dgvProcessMacroAss_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {

            // Header clicks give RowIndex -1 and are ignored.
            int rowSelected = e.RowIndex;
            if (rowSelected > -1)
            {
                bool isdispo = isAReferenciableProcess(rowSelected);
                // Reference column for a qualifying process: clicking a checked box clears it, and
                // clicking an unchecked one clears every row first and checks only this one, so at
                // most one reference exists. The clicked name becomes the pending reference for
                // the Save audit whether it was checked or cleared.
                if (e.ColumnIndex == 2) //**Is Reference Column**/
                {
                    if (isdispo)
                    {
                        if (dgMacroXProcess.dataGridBindingCompleteEnabled) //** disable dataGridBindingComplete Event
                        {
                            dgMacroXProcess.disableDataGridBindingCompleteEvent();
                        }
                        if ((bool)dgvProcessMacroAss.Rows[rowSelected].Cells[e.ColumnIndex].Value)
                        {
                            dgvProcessMacroAss.Rows[rowSelected].Cells[e.ColumnIndex].Value = false;
                        }
                        else
                        {
                            foreach (DataGridViewRow drGrid in dgvProcessMacroAss.Rows)
                            {
                                drGrid.Cells[Properties.Resources.MMGridColProcessRef].Value = false;
                            }

                            dgvProcessMacroAss.Rows[rowSelected].Cells[Properties.Resources.MMGridColProcessRef].Value = true;
                        }
                        macroReferencesControl[1] = (string)dgvProcessMacroAss.Rows[rowSelected].Cells[1].Value;

                        // The colour column is re-added and the plot redrawn after each reference
                        // change. The early return skips the colour and warning branches below.
                        dgMacroXProcess.addColorColumnAtProcessXMacro();
                        refreshPlot();
                        return;
                    }
                }
                // Colour column: any open curve selector is disposed and a new one opened for this
                // row, so only one selector exists at a time.
                if (e.ColumnIndex == 7) //*** is Plot Color Column ****/
                {
                    // new color time
                    if (parent.selectCurve == null)
                    {
                        openSelectCurveNewInstance(rowSelected);
                    }
                    else
                    {
                        parent.selectCurve.Dispose();
                        openSelectCurveNewInstance(rowSelected);
                        
                    }
                }
                else
                {
                    // Reached for any column other than colour, including Reference when the
                    // process does not qualify. The warning shows only when T50 or P is not
                    // positive; other cells of a qualifying row do nothing.
                    if (!isdispo)
                    {
                        MessageBox.Show(Properties.Resources.MMWarningNoReference, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <param name="rowSelected">row to select process data</param>
        private void openSelectCurveNewInstance(int rowSelected)
        {
            // The selector gets this form as caller, the row's StepId parsed from its text, and
            // the step Id of the current reference process. setWarningt99Low is called only after
            // the selector has been opened.
            parent.selectCurve = new frmSelectCurve();
            parent.selectCurve.caller = ((frmMacroProcessAdministration)this);
            parent.selectCurve.refStep = int.Parse(dgvProcessMacroAss.Rows[rowSelected].Cells["StepId"].Value.ToString()); ;
            parent.selectCurve.curveReference = dgMacroXProcess.findStepIdReference();    //stepId of the process reference
            parent.openForm(parent.selectCurve);

            parent.selectCurve.setWarningt99Low();
        }

        
        private void saveGraph()
        {
            // Writes the chart as reportPlotMultiTub.jpeg in the application's startup folder, and
            // File.Create replaces any earlier file. Zoom is undone first so the full range is
            // captured. The background is set to white and stays white afterwards.
            if (tChart != null)
            {
                if (tChart.Zoom != null)
                    tChart.Zoom.Undo();
                string path = Application.StartupPath;
                Bitmap myGrafica = null;
                Size sizeTMP = tChart.Size;

                Steema.TeeChart.TChart tchart = null;

                FileStream fs = null;

                tchart = tChart;

                tchart.BackColor = Color.White;

                tchart.Size = sizeTMP;
                myGrafica = tchart.Bitmap;

                System.IO.MemoryStream jpg = new System.IO.MemoryStream();
                // The bitmap is encoded to memory as JPEG and disposed, and the bytes are then
                // written to the file in one block.
                myGrafica.Save(jpg, System.Drawing.Imaging.ImageFormat.Jpeg);
                myGrafica.Dispose();
                byte[] datos = jpg.ToArray();

                fs = System.IO.File.Create(path + "\\reportPlotMultiTub.jpeg");
                fs.Write(datos, 0, datos.Length);
                fs.Flush();
                fs.Close();

                tchart.Size = sizeTMP;

            }
        }

        private void viewRawData()
        {
            // Raw view: the normalization flag is cleared, Raw is highlighted, Normalize is reset,
            // and the plot is redrawn.
            graphDataNormalize = false;
            dataVisualizer.btnRawData.BackColor = System.Drawing.Color.GreenYellow;
            dataVisualizer.btnNormalize.BackColor = System.Drawing.SystemColors.Control;
            refreshPlot();
        }

        void DATAVISUALIZATIONClass.IDataVisualizationActions.btnRawData_Click(object sender, EventArgs e)
        {
            viewRawData();
        }

        void DATAVISUALIZATIONClass.IDataVisualizationActions.btnNormalizeData_Click(object sender, EventArgs e)
        {
            // Sets normalization before replotting. If any process lacks a usable V0 and Vmax,
            // addSeries switches back to raw view at once.
            graphDataNormalize = true;
            dataVisualizer.btnRawData.BackColor = System.Drawing.SystemColors.Control;
            dataVisualizer.btnNormalize.BackColor = System.Drawing.Color.GreenYellow;
            refreshPlot();
        }

        void DATAVISUALIZATIONClass.IDataVisualizationActions.btnGoToMultiselection_Click(object sender, EventArgs e)
        {
            //Void
        }
        void DATAVISUALIZATIONClass.IDataVisualizationActions.btnExportData_Click(object sender, EventArgs e)
        {
            exportData();
        }

        void DATAVISUALIZATIONClass.IDataVisualizationActions.btnPrintData_Click(object sender, EventArgs e)
        {
            // The chart image is written to the startup folder before the report form opens.
            saveGraph();
            parent.openForm(new frmReportRawMultitub());
        }

        void DATAVISUALIZATIONClass.IDataVisualizationActions.checkBoxReferences_CheckedChanged(object sender, EventArgs e)
        {
            //Void
        }

        /// <summary>
        /// Rebuilds the process list from the grid and redraws, re-reading raw data from the
        /// database for every process.
        /// </summary>
        void DATAVISUALIZATIONClass.IDataVisualizationActions.chekBoxFitting_CheckedChanged(object sender, EventArgs e)
        {
            //if the Fitting check is unchecked it is not necessary to fit sigmoid curve again
            //will be drawn graphic without calculate sigmoid curve, again
            refreshMacroProcessesData();
        }

        private void newAuditEntry(Button sender)
        {
            // Only the Save button's name produces entries; any other button logs nothing. Each
            // queued change becomes its own audit record under the current user reference, and the
            // queue is emptied afterwards.
            string buttonName = sender.Name;
            string texto = "";
            switch (buttonName)
            {
                case "btnSave":         //show changes if there were association changes or reference changes (last case exclusive)
                    texto = "[Update Macro-Process association]: ";                                              //Control Change
                    if (listOfAssMacroProcessChanges.Count > 0)
                    {
                        foreach (var item in listOfAssMacroProcessChanges)
                        {
                            texto = "[Update Macro-Process association]: ";
                            texto += "[Action]=" + item.action + " [Old Macro]=" + item.oldMacro + " [New Macro]=" + item.newMacro + " [Process]=" + item.processName + "\n";
                            parent.getDataBase.addAudit(texto, parent.getParameters.getSetUserRef);
                        }
                        listOfAssMacroProcessChanges.Clear();
                    }
                    texto = "";
                    // A reference entry is logged only when a new name is pending and differs from
                    // the last logged one. With both slots null, a save without any reference
                    // click logs nothing. After logging, slot 0 takes the new name and slot 1
                    // becomes empty, so the same change is not logged twice.
                    if (macroReferencesControl[1] != "" && macroReferencesControl[0] != macroReferencesControl[1])
                    {
                        texto = "[Macro Process Reference]: [Old Reference]=" + (string.IsNullOrEmpty(macroReferencesControl[0]) ? "no reference assigned" : macroReferencesControl[0]);
                        texto += " [New Reference]=" + macroReferencesControl[1];
                        parent.getDataBase.addAudit(texto, parent.getParameters.getSetUserRef);
                        macroReferencesControl[0] = macroReferencesControl[1];
                        macroReferencesControl[1] = "";
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the process list and redraws, so the fit lines follow the hide-fit checkbox.
        /// </summary>
        private void chBoxHideFit_CheckedChanged(object sender, EventArgs e)
        {
            refreshMacroProcessesData();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; the base form then
            // releases the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support – do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMacroProcessAdministration));
            this.plotContener = new System.Windows.Forms.Panel();
            this.btnRawData = new System.Windows.Forms.Button();
            this.btnNormalize = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnAddAss = new System.Windows.Forms.Button();
            this.btnRemoveAss = new System.Windows.Forms.Button();
            this.lblListOfProcess = new System.Windows.Forms.Label();
            this.tlPanelMacroProcessFunct = new System.Windows.Forms.TableLayoutPanel();
            this.lblProcessesXMacro = new System.Windows.Forms.Label();
            this.lblMacros = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.dgvProcessMacroAss = new System.Windows.Forms.DataGridView();
            this.dgvAllProcess = new System.Windows.Forms.DataGridView();
            this.listBoxProcesses = new System.Windows.Forms.CheckedListBox();
            this.tlPanelProcessMacroGestion = new System.Windows.Forms.TableLayoutPanel();
            this.tlpanelExtern = new System.Windows.Forms.TableLayoutPanel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.tlPanelMacroProcessFunct.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcessMacroAss)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAllProcess)).BeginInit();
            this.tlPanelProcessMacroGestion.SuspendLayout();
            this.tlpanelExtern.SuspendLayout();
            this.SuspendLayout();
            // 
            // plotContener
            // 
            this.plotContener.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plotContener.Location = new System.Drawing.Point(3, 3);
            this.plotContener.Name = "plotContener";
            this.plotContener.Size = new System.Drawing.Size(829, 295);
            this.plotContener.TabIndex = 1;
            // 
            // btnRawData
            // 
            this.btnRawData.Location = new System.Drawing.Point(0, 0);
            this.btnRawData.Name = "btnRawData";
            this.btnRawData.Size = new System.Drawing.Size(75, 23);
            this.btnRawData.TabIndex = 0;
            // 
            // btnNormalize
            // 
            this.btnNormalize.Location = new System.Drawing.Point(0, 0);
            this.btnNormalize.Name = "btnNormalize";
            this.btnNormalize.Size = new System.Drawing.Size(75, 23);
            this.btnNormalize.TabIndex = 0;
            // 
            // btnReset
            // 
            this.btnReset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnReset.Location = new System.Drawing.Point(3, 68);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(60, 59);
            this.btnReset.TabIndex = 2;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSave.Location = new System.Drawing.Point(3, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 59);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnAddAss
            // 
            this.btnAddAss.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAddAss.Image = global::AlmeNia.Properties.Resources.arrow_left_2;
            this.btnAddAss.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddAss.Location = new System.Drawing.Point(3, 68);
            this.btnAddAss.Name = "btnAddAss";
            this.btnAddAss.Size = new System.Drawing.Size(59, 59);
            this.btnAddAss.TabIndex = 2;
            this.btnAddAss.Text = "Add";
            this.btnAddAss.UseVisualStyleBackColor = true;
            this.btnAddAss.Click += new System.EventHandler(this.btnAddAss_Click);
            // 
            // btnRemoveAss
            // 
            this.btnRemoveAss.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRemoveAss.Image = global::AlmeNia.Properties.Resources.arrow_right_2;
            this.btnRemoveAss.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRemoveAss.Location = new System.Drawing.Point(3, 3);
            this.btnRemoveAss.Name = "btnRemoveAss";
            this.btnRemoveAss.Size = new System.Drawing.Size(59, 59);
            this.btnRemoveAss.TabIndex = 1;
            this.btnRemoveAss.Text = "Remove";
            this.btnRemoveAss.UseVisualStyleBackColor = true;
            this.btnRemoveAss.Click += new System.EventHandler(this.btnRemoveAss_Click);
            // 
            // lblListOfProcess
            // 
            this.lblListOfProcess.AutoSize = true;
            this.lblListOfProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblListOfProcess.Location = new System.Drawing.Point(548, 0);
            this.lblListOfProcess.Name = "lblListOfProcess";
            this.lblListOfProcess.Size = new System.Drawing.Size(326, 23);
            this.lblListOfProcess.TabIndex = 3;
            this.lblListOfProcess.Text = "Processes";
            this.lblListOfProcess.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tlPanelMacroProcessFunct
            // 
            this.tlPanelMacroProcessFunct.ColumnCount = 5;
            this.tlPanelMacroProcessFunct.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tlPanelMacroProcessFunct.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tlPanelMacroProcessFunct.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.5F));
            this.tlPanelMacroProcessFunct.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tlPanelMacroProcessFunct.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.5F));
            this.tlPanelMacroProcessFunct.Controls.Add(this.lblListOfProcess, 3, 0);
            this.tlPanelMacroProcessFunct.Controls.Add(this.lblProcessesXMacro, 1, 0);
            this.tlPanelMacroProcessFunct.Controls.Add(this.lblMacros, 0, 0);
            this.tlPanelMacroProcessFunct.Controls.Add(this.tableLayoutPanel2, 2, 1);
            this.tlPanelMacroProcessFunct.Controls.Add(this.tableLayoutPanel3, 4, 1);
            this.tlPanelMacroProcessFunct.Controls.Add(this.dgvProcessMacroAss, 1, 1);
            this.tlPanelMacroProcessFunct.Controls.Add(this.dgvAllProcess, 3, 1);
            this.tlPanelMacroProcessFunct.Controls.Add(this.listBoxProcesses, 0, 1);
            this.tlPanelMacroProcessFunct.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlPanelMacroProcessFunct.Location = new System.Drawing.Point(3, 3);
            this.tlPanelMacroProcessFunct.Name = "tlPanelMacroProcessFunct";
            this.tlPanelMacroProcessFunct.RowCount = 2;
            this.tlPanelMacroProcessFunct.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tlPanelMacroProcessFunct.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 85F));
            this.tlPanelMacroProcessFunct.Size = new System.Drawing.Size(949, 159);
            this.tlPanelMacroProcessFunct.TabIndex = 0;
            // 
            // lblProcessesXMacro
            // 
            this.lblProcessesXMacro.AutoSize = true;
            this.lblProcessesXMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProcessesXMacro.Location = new System.Drawing.Point(145, 0);
            this.lblProcessesXMacro.Name = "lblProcessesXMacro";
            this.lblProcessesXMacro.Size = new System.Drawing.Size(326, 23);
            this.lblProcessesXMacro.TabIndex = 2;
            this.lblProcessesXMacro.Text = "Selected Folder Processes";
            this.lblProcessesXMacro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMacros
            // 
            this.lblMacros.AutoSize = true;
            this.lblMacros.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMacros.Location = new System.Drawing.Point(3, 0);
            this.lblMacros.Name = "lblMacros";
            this.lblMacros.Size = new System.Drawing.Size(136, 23);
            this.lblMacros.TabIndex = 1;
            this.lblMacros.Text = "Folders";
            this.lblMacros.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.btnAddAss, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnRemoveAss, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(477, 26);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(65, 130);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.btnReset, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.btnSave, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(880, 26);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(66, 130);
            this.tableLayoutPanel3.TabIndex = 5;
            // 
            // dgvProcessMacroAss
            // 
            this.dgvProcessMacroAss.AllowUserToAddRows = false;
            this.dgvProcessMacroAss.AllowUserToDeleteRows = false;
            this.dgvProcessMacroAss.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProcessMacroAss.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProcessMacroAss.Location = new System.Drawing.Point(145, 26);
            this.dgvProcessMacroAss.Name = "dgvProcessMacroAss";
            this.dgvProcessMacroAss.ReadOnly = true;
            this.dgvProcessMacroAss.Size = new System.Drawing.Size(326, 130);
            this.dgvProcessMacroAss.TabIndex = 7;
            this.dgvProcessMacroAss.Sorted += new System.EventHandler(this.dgvProcessMacroAss_Sorted);
            // 
            // dgvAllProcess
            // 
            this.dgvAllProcess.AllowUserToAddRows = false;
            this.dgvAllProcess.AllowUserToDeleteRows = false;
            this.dgvAllProcess.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAllProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvAllProcess.Location = new System.Drawing.Point(548, 26);
            this.dgvAllProcess.Name = "dgvAllProcess";
            this.dgvAllProcess.ReadOnly = true;
            this.dgvAllProcess.Size = new System.Drawing.Size(326, 130);
            this.dgvAllProcess.TabIndex = 8;
            // 
            // listBoxProcesses
            // 
            this.listBoxProcesses.CheckOnClick = true;
            this.listBoxProcesses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxProcesses.FormattingEnabled = true;
            this.listBoxProcesses.Location = new System.Drawing.Point(3, 26);
            this.listBoxProcesses.Name = "listBoxProcesses";
            this.listBoxProcesses.Size = new System.Drawing.Size(136, 130);
            this.listBoxProcesses.TabIndex = 9;
            // 
            // tlPanelProcessMacroGestion
            // 
            this.tlPanelProcessMacroGestion.ColumnCount = 1;
            this.tlPanelProcessMacroGestion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlPanelProcessMacroGestion.Controls.Add(this.tlPanelMacroProcessFunct, 0, 0);
            this.tlPanelProcessMacroGestion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlPanelProcessMacroGestion.Location = new System.Drawing.Point(3, 3);
            this.tlPanelProcessMacroGestion.Name = "tlPanelProcessMacroGestion";
            this.tlPanelProcessMacroGestion.RowCount = 2;
            this.tlPanelProcessMacroGestion.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tlPanelProcessMacroGestion.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 65F));
            this.tlPanelProcessMacroGestion.Size = new System.Drawing.Size(955, 472);
            this.tlPanelProcessMacroGestion.TabIndex = 1;
            // 
            // tlpanelExtern
            // 
            this.tlpanelExtern.ColumnCount = 1;
            this.tlpanelExtern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpanelExtern.Controls.Add(this.tlPanelProcessMacroGestion, 0, 0);
            this.tlpanelExtern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpanelExtern.Location = new System.Drawing.Point(0, 0);
            this.tlpanelExtern.Name = "tlpanelExtern";
            this.tlpanelExtern.RowCount = 1;
            this.tlpanelExtern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpanelExtern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpanelExtern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpanelExtern.Size = new System.Drawing.Size(961, 478);
            this.tlpanelExtern.TabIndex = 1;
            // 
            // frmMacroProcessAdministration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(961, 478);
            this.Controls.Add(this.tlpanelExtern);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMacroProcessAdministration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Manage Folders/Files";
            this.Load += new System.EventHandler(this.frmMacroProcessAdministration_Load);
            this.tlPanelMacroProcessFunct.ResumeLayout(false);
            this.tlPanelMacroProcessFunct.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvProcessMacroAss)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAllProcess)).EndInit();
            this.tlPanelProcessMacroGestion.ResumeLayout(false);
            this.tlpanelExtern.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
