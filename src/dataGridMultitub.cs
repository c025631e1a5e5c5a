/*
 * Drives one DataGridView for several screens, chosen by the kind string passed to setDataGrid.
 * For each kind, setDataGrid stores the grid and gridKind, then builds an empty typed DataTable
 * (or, for "addedProcesses", unbound columns). It binds that table and styles it by hiding columns
 * and then showing a chosen set in a fixed display order. Rows arrive later, either from the
 * fill...GridDataTable methods, which pass the bound table and a macro reference to the database
 * layer, or one process at a time through fillCurveModificationGrid. Handlers are detached before
 * a fill and attached after it, and they use getChild to find the MDI child form tied to gridKind
 * and push the clicked row's values into it. The selected macro id, refSelected and the
 * binding-complete flag are the state shared between the fills, the handlers and those forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Extends dataGrid and uses its grid, gridKind, parent, plotColors and refSelected members.
    /// The methods below act on the grid that setDataGrid last received.
    /// </summary>
    class dataGridMultitub:dataGrid
    {
        /// <summary>
        /// Id of the macro row last picked in a macro list, exposed through getMacroIdToCRU. It is
        /// -1 until the mouse is released over a "macrosList" or "macrosListNoVisible" grid with a
        /// current row.
        /// </summary>
        private int macroIdCRU;
        /// <summary>
        /// Tells GridGenData_MouseUp whether grid_DataBindingComplete counts as attached.
        /// disableDataGridBindingCompleteEvent detaches the handler and clears the flag, and the
        /// handler is only removed while this flag is true.
        /// </summary>
        internal bool dataGridBindingCompleteEnabled;
        /// <summary>
        /// Back colour with RGB 225, 0, 0 that addColorColumnAtProcessXMacro gives the colour
        /// button of a reference process instead of a palette entry.
        /// </summary>
        internal Color referenceColor = Color.FromArgb(225, 0, 0);

        /// <summary>
        /// Starts with no macro selected (-1) and the binding-complete flag cleared. The calling
        /// form is handed to the base constructor.
        /// </summary>
        public dataGridMultitub(ParentForm parentcaller) : base(parentcaller)
        {
            macroIdCRU = -1;
            dataGridBindingCompleteEnabled = false;
        }

        /// <summary>
        /// Returns macroIdCRU. The value is -1 when no macro row has been chosen since
        /// construction.
        /// </summary>
        public int getMacroIdToCRU
        {
            get { return macroIdCRU; }
        }

        /// <summary>
        /// Returns referenceColor, the back colour used for the colour buttons of reference rows.
        /// </summary>
        public Color getReferenceColor
        {
            get { return referenceColor; }
        }

        //retrieve form founded in frmParent childs collection
        protected override Form getChild()
        {
            // Searches the MDI children of parent and returns the first whose Name matches the
            // form tied to gridKind. For example, "macrosList" and "macrosListNoVisible" both map
            // to frmMultitubProcessMacro, and "processXMacroViewer" and
            // "processXMacroViewerSelected" both map to frmMultitubProcesses. Kinds with no case
            // here, such as "allProcesses" and "process modifications", give null, so a caller
            // that casts the result depends on gridKind and on which forms are open.
            var child = default(Form);
            // Set on the first match so the outer loop stops there. Without it, a later child with
            // the same name would overwrite the first match.
            bool isFounded = false;
            // With no parent form there is nothing to search, and default(Form), which is null, is
            // returned.
            if (parent != null)
            {
                foreach (Form frm in parent.MdiChildren)
                {
                    switch (gridKind)
                    {
                        case "addedProcesses":
                            if (frm.Name == "frmOnlineProcesses")
                            {
                                child = frm;
                                isFounded = true;
                            }
                            break;

                        case "macrosList":
                            if (frm.Name == "frmMultitubProcessMacro")
                            {
                                child = frm;
                                isFounded = true;
                            }
                            break;

                        case "macrosListNoVisible":
                            if (frm.Name == "frmMultitubProcessMacro")
                            {
                                child = frm;
                                isFounded = true;
                            }
                            break;

                        case "processesXMacro":
                            if (frm.Name == "frmMacroProcessAdministration")
                            {
                                child = frm;
                                isFounded = true;
                            }
                            break;

                        case "processXMacroViewerSelected":
                            if (frm.Name == "frmMultitubProcesses")
                            {
                                child = frm;
                                isFounded = true;
                            }
                            break;

                        case "couples administration":
                            if (frm.Name == "frmAlmeniaQCRMultitub")
                            {
                                child = frm;
                                isFounded = true;
                            }
                            break;

                        case "processXMacroViewer":
                            if (frm.Name == "frmMultitubProcesses")
                            {
                                child = frm;
                                isFounded = true;
                            }
                            break;
                    }

                    if (isFounded)
                        break;
                }
            }

            return child;
        }

        /// <summary>
        /// Entry point for every layout: it picks the fill routine from kind and wires the handlers
        /// that layout needs.
        /// </summary>
        public override void setDataGrid(string kind, DataGridView gridtofill)
        {
            // The grid is replaced on each call, and all later fills, styles and handlers act on
            // this instance.
            grid = gridtofill;
            // Removing before adding leaves exactly one ClientSizeChanged subscription when
            // setDataGrid runs again on the same grid. Removing a delegate that was never
            // subscribed does nothing.
            grid.ClientSizeChanged -= new EventHandler(GridGenData_ClientSizeChanged);
            grid.ClientSizeChanged += new EventHandler(GridGenData_ClientSizeChanged);

            // An unknown kind matches no case: gridKind keeps its previous value and nothing is
            // bound. Only the grid reference and the resize handler change.
            switch (kind)
            {
                case "addedProcesses":
                    // gridKind has to be set before the fill and before any handler fires, because
                    // getChild and GridGenData_MouseUp branch on it.
                    gridKind = kind;
                    // Each case detaches its handler, fills, then reattaches. Repeated calls
                    // therefore keep one subscription, and the handler cannot run while columns or
                    // the binding are being built.
                    grid.CellContentClick -= new DataGridViewCellEventHandler(processGrid_CellContentClick);
                    // This kind adds unbound columns, and its start button lands at column index
                    // 3, the index processGrid_CellContentClick tests.
                    fillTableMultiTubProcess();
                    grid.CellContentClick += new DataGridViewCellEventHandler(processGrid_CellContentClick);
                    break;
                case "macrosList":
                    gridKind = kind;
                    grid.MouseUp -= new MouseEventHandler(GridGenData_MouseUp);
                    // The true passed here is the only difference from the "macrosListNoVisible"
                    // case below, which passes false. Both hand the flag to getMultitubMacroList.
                    fillMacroData(true);
                    grid.MouseUp += new MouseEventHandler(GridGenData_MouseUp);
                    break;
                case "macrosListNoVisible":
                    gridKind = kind;
                    grid.MouseUp -= new MouseEventHandler(GridGenData_MouseUp);
                    fillMacroData(false);
                    grid.MouseUp += new MouseEventHandler(GridGenData_MouseUp);
                    break;
                case "processesXMacro":
                    gridKind = kind;
                    grid.MouseUp -= new MouseEventHandler(GridGenData_MouseUp);
                    // The CellClick handler is a method of the open frmMacroProcessAdministration
                    // form found through getChild. The removal matches the later addition because
                    // delegates to the same method on the same instance compare equal.
                    grid.CellClick -= new DataGridViewCellEventHandler(((frmMacroProcessAdministration)getChild()).dgvProcessMacroAss_CellClick);
                    fillprocessXMacro();
                    grid.CellClick += new DataGridViewCellEventHandler(((frmMacroProcessAdministration)getChild()).dgvProcessMacroAss_CellClick);
                    grid.MouseUp += new MouseEventHandler(GridGenData_MouseUp);
                    break;
                case "allProcesses":
                    gridKind = kind;
                    grid.MouseUp -= new MouseEventHandler(GridGenData_MouseUp);
                    // Builds the all-macros layout; its rows come later through
                    // fillProcessXAllMacroGridDataTable.
                    fillprocessXAllMacro();
                    grid.MouseUp += new MouseEventHandler(GridGenData_MouseUp);
                    break;
                case "processXMacroViewer":
                    gridKind = kind;
                    // This viewer kind attaches no handlers; only its schema and styling are set
                    // up.
                    fillprocessXMacroViewer();
                    break;

                case "processXMacroViewerSelected":
                    gridKind = kind;
                    // The plot toggle handler reads fixed column indexes 8 and 11. These match the
                    // column order that fillprocessXMacroViewSelection creates.
                    grid.CellContentClick -= new DataGridViewCellEventHandler(dgvProcessesToPlot_CellContentClick);
                    fillprocessXMacroViewSelection();
                    grid.CellContentClick += new DataGridViewCellEventHandler(dgvProcessesToPlot_CellContentClick);
                    break;

                case "couples administration":
                    gridKind = kind;
                    grid.MouseUp -= new MouseEventHandler(GridGenData_MouseUp);
                    // fillCouplesGrid is an override, so this call runs the version defined in
                    // this class.
                    fillCouplesGrid();
                    grid.MouseUp += new MouseEventHandler(GridGenData_MouseUp);
                    break;

                case "process modifications":
                    gridKind = kind;
                    // CellEndEdit for the curve modification grid is rewired around the fill, like
                    // the handlers of the other kinds.
                    grid.CellEndEdit -= new DataGridViewCellEventHandler(grid_CellEndEdit);
                    fillCurvesModificationGrid();
                    grid.CellEndEdit += new DataGridViewCellEventHandler(grid_CellEndEdit);
                    break;
            }
        }

        //FILL CURVES MODIFICATION TABLE
        private void fillCurvesModificationGrid()
        {
            // Builds only the empty schema. fillCurveModificationGrid appends rows later and
            // writes to these same column names.
            DataTable curve = new DataTable("Curve");
            // A failure while building or styling shows the exception text in a message box and
            // the method returns normally. The grid can then be left with its previous binding or
            // with a partly styled one.
            try
            {
                // Hidden key column that fillCurveModificationGrid fills with the process step id.
                DataColumn stepid = new DataColumn("Ref", System.Type.GetType("System.Int32"));
                curve.Columns.Add(stepid);
                // Most column names come from resource strings, so rows must be written and
                // columns looked up with the same resource keys.
                DataColumn processName = new DataColumn(Properties.Resources.MMGridColProcessName, System.Type.GetType("System.String"));
                curve.Columns.Add(processName);
                DataColumn qcr = new DataColumn(Properties.Resources.MMQCRColumnQCR, System.Type.GetType("System.String"));
                curve.Columns.Add(qcr);
                DataColumn volume = new DataColumn(Properties.Resources.MMGridColVolume, System.Type.GetType("System.String"));
                curve.Columns.Add(volume);
                DataColumn date = new DataColumn(Properties.Resources.ColumnDate, System.Type.GetType("System.String"));
                curve.Columns.Add(date);
                // t50, P and R² are Single; tf, t99, V0 and Vmax are Int32. Volume and date are
                // strings, so date cells compare as text.
                DataColumn t50 = new DataColumn(Properties.Resources.Columnt50, System.Type.GetType("System.Single"));
                curve.Columns.Add(t50);
                DataColumn p = new DataColumn(Properties.Resources.ColumnP, System.Type.GetType("System.Single"));
                curve.Columns.Add(p);
                DataColumn tf = new DataColumn(Properties.Resources.Columntf, System.Type.GetType("System.Int32"));
                curve.Columns.Add(tf);
                DataColumn t99 = new DataColumn(Properties.Resources.Columnt99, System.Type.GetType("System.Int32"));
                curve.Columns.Add(t99);
                DataColumn V0 = new DataColumn(Properties.Resources.MMGridColV0, System.Type.GetType("System.Int32"));
                curve.Columns.Add(V0);
                DataColumn vMax = new DataColumn(Properties.Resources.MMGridColVmax, System.Type.GetType("System.Int32"));
                curve.Columns.Add(vMax);
                DataColumn regression = new DataColumn(Properties.Resources.MMSelectR2, System.Type.GetType("System.Single"));
                curve.Columns.Add(regression);

                // runningAv and excluded travel with each row but are hidden by
                // styleCurvesModificationGrid.
                DataColumn av = new DataColumn("runningAv", System.Type.GetType("System.Int32"));
                curve.Columns.Add(av);

                DataColumn excluded = new DataColumn("excluded", System.Type.GetType("System.Int32"));
                curve.Columns.Add(excluded);

                // Binding comes before styling because the grid generates its columns from the
                // table, and the style method addresses those generated columns by name.
                grid.DataSource = curve;
                styleCurvesModificationGrid();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Appends one process, found by step id, to the table built by fillCurvesModificationGrid.
        /// The grid must already be bound to that table, because the row is added straight to it.
        /// </summary>
        internal void fillCurveModificationGrid(int stepId)
        {
            // Step ids below 0, such as the -1 this class uses for "not found", add nothing.
            if (stepId > -1)
            {
                // Looks up the step id in the user process list held by the parent's parameters.
                // List.Find returns the first match, or null when there is none.
                MultiTubProcess process = parent.getParameters.getSetUserProcessesList.Find(tp => tp.getSetStepId == stepId);

                // A step id with no matching process is ignored without any message.
                if (process != null)
                {
                    DataTable curvesTable = (DataTable)grid.DataSource;
                    DataRow newRow = null;                    
                    newRow = curvesTable.NewRow();
                    newRow["Ref"] = process.getSetStepId;
                    newRow[Properties.Resources.MMGridColProcessName] = process.getSetProcessName;
                    newRow[Properties.Resources.MMQCRColumnQCR] = process.getSetSensorId;
                    newRow[Properties.Resources.MMGridColVolume] = process.getSetProcessVolume;
                    // The stored timestamp is turned into a date by the database helper and placed
                    // in the string date column.
                    newRow[Properties.Resources.ColumnDate] = parent.getDataBase.timeStampToDateTime(process.getSetProcessDate);
                    newRow[Properties.Resources.Columnt50] = process.getSetT50;
                    newRow[Properties.Resources.ColumnP] = process.getSetP;
                    newRow[Properties.Resources.Columntf] = process.getSetTimeToStop;
                    newRow[Properties.Resources.Columnt99] = process.getSetTime99;
                    newRow[Properties.Resources.MMGridColV0] = process.getSetV0;
                    newRow[Properties.Resources.MMGridColVmax] = process.getSetVmax;
                    // Rounded to four decimals before storing; for example, 0.987654 becomes
                    // 0.9877, which is then converted into the Single column.
                    newRow[Properties.Resources.MMSelectR2] = Math.Round(process.getSetRegression,4);
                    newRow["runningAv"] = process.getSetRunningAverage;
                    newRow["excluded"] = process.getSetValuesExcluded;
                    // Adding to the bound table is what makes the grid display the new row; the
                    // grid itself is not touched.
                    curvesTable.Rows.Add(newRow);                
                }
            }
        }

        //styling
        private void styleCurvesModificationGrid()
        {
            // Hides every column except the last. The last one, excluded, is hidden explicitly at
            // the end, and the wanted columns are turned back on one by one below.
            for (int i = 0; i < (grid.ColumnCount - 1); i++)
            {
                grid.Columns[i].Visible = false;
            }

            //stepId
            grid.Columns["Ref"].Visible = false;
            // Ref stays hidden and keeps the step id that identifies each row.
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //name
            grid.Columns[Properties.Resources.MMGridColProcessName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].HeaderText = Properties.Resources.MMGridColProcessName;
            grid.Columns[Properties.Resources.MMGridColProcessName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColProcessName].DisplayIndex = 0;
            // Each visible column starts at a tenth of the grid width. For example, an 800-pixel
            // grid gives (int)(800 * 0.1) = 80 pixels, and the cast drops any fraction.
            grid.Columns[Properties.Resources.MMGridColProcessName].Width = (int)(grid.Width * 0.1);
            // Every column in this layout is read-only and unsortable, so rows stay in the order
            // fillCurveModificationGrid added them.
            grid.Columns[Properties.Resources.MMGridColProcessName].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].SortMode = DataGridViewColumnSortMode.NotSortable;

            //qcr
            grid.Columns[Properties.Resources.MMQCRColumnQCR].Visible = true;
            grid.Columns[Properties.Resources.MMQCRColumnQCR].HeaderText = Properties.Resources.MMQCRColumnQCR;
            grid.Columns[Properties.Resources.MMQCRColumnQCR].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMQCRColumnQCR].DisplayIndex = 1;
            grid.Columns[Properties.Resources.MMQCRColumnQCR].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMQCRColumnQCR].ReadOnly = true;
            grid.Columns[Properties.Resources.MMQCRColumnQCR].SortMode = DataGridViewColumnSortMode.NotSortable;

            //volume
            grid.Columns[Properties.Resources.MMGridColVolume].Visible = true;
            grid.Columns[Properties.Resources.MMGridColVolume].HeaderText = Properties.Resources.MMGridColVolume;
            grid.Columns[Properties.Resources.MMGridColVolume].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColVolume].DisplayIndex = 2;
            grid.Columns[Properties.Resources.MMGridColVolume].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMGridColVolume].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColVolume].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            //date
            grid.Columns[Properties.Resources.ColumnDate].Visible = false;
            // The date column gets display index 3 but stays hidden, so it takes no screen space.
            grid.Columns[Properties.Resources.ColumnDate].HeaderText = Properties.Resources.ColumnDate;
            grid.Columns[Properties.Resources.ColumnDate].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnDate].DisplayIndex = 3;
            grid.Columns[Properties.Resources.ColumnDate].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.ColumnDate].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnDate].SortMode = DataGridViewColumnSortMode.NotSortable;

            //t50
            grid.Columns[Properties.Resources.Columnt50].Visible = true;
            grid.Columns[Properties.Resources.Columnt50].HeaderText = Properties.Resources.Columnt50;
            grid.Columns[Properties.Resources.Columnt50].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt50].DisplayIndex = 3;
            grid.Columns[Properties.Resources.Columnt50].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.Columnt50].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50].SortMode = DataGridViewColumnSortMode.NotSortable;

            //p
            grid.Columns[Properties.Resources.ColumnP].Visible = true;
            grid.Columns[Properties.Resources.ColumnP].HeaderText = Properties.Resources.ColumnP;
            grid.Columns[Properties.Resources.ColumnP].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnP].DisplayIndex = 4;
            grid.Columns[Properties.Resources.ColumnP].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.ColumnP].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnP].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            //tf
            grid.Columns[Properties.Resources.Columntf].Visible = true;
            grid.Columns[Properties.Resources.Columntf].HeaderText = Properties.Resources.Columntf;
            grid.Columns[Properties.Resources.Columntf].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columntf].DisplayIndex = 5;
            grid.Columns[Properties.Resources.Columntf].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.Columntf].ReadOnly = true;
            grid.Columns[Properties.Resources.Columntf].SortMode = DataGridViewColumnSortMode.NotSortable;

            //t99
            grid.Columns[Properties.Resources.Columnt99].Visible = true;
            grid.Columns[Properties.Resources.Columnt99].HeaderText = Properties.Resources.Columnt99;
            grid.Columns[Properties.Resources.Columnt99].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt99].DisplayIndex = 6;
            grid.Columns[Properties.Resources.Columnt99].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.Columnt99].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt99].SortMode = DataGridViewColumnSortMode.NotSortable;

            //vo
            grid.Columns[Properties.Resources.MMGridColV0].Visible = true;
            grid.Columns[Properties.Resources.MMGridColV0].HeaderText = Properties.Resources.MMGridColV0;
            grid.Columns[Properties.Resources.MMGridColV0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColV0].DisplayIndex = 7;
            grid.Columns[Properties.Resources.MMGridColV0].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMGridColV0].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColV0].SortMode = DataGridViewColumnSortMode.NotSortable;

            //vmax
            grid.Columns[Properties.Resources.MMGridColVmax].Visible = true;
            grid.Columns[Properties.Resources.MMGridColVmax].HeaderText = Properties.Resources.MMGridColVmax;
            grid.Columns[Properties.Resources.MMGridColVmax].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColVmax].DisplayIndex = 8;
            grid.Columns[Properties.Resources.MMGridColVmax].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMGridColVmax].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColVmax].SortMode = DataGridViewColumnSortMode.NotSortable;

            //R2
            grid.Columns[Properties.Resources.MMSelectR2].Visible = true;
            // The header adds a superscript 2 to the resource text, but the column is still looked
            // up by the plain resource name.
            grid.Columns[Properties.Resources.MMSelectR2].HeaderText = Properties.Resources.MMSelectR2 + " ²";
            grid.Columns[Properties.Resources.MMSelectR2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMSelectR2].DisplayIndex = 9;
            grid.Columns[Properties.Resources.MMSelectR2].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMSelectR2].ReadOnly = true;
            grid.Columns[Properties.Resources.MMSelectR2].SortMode = DataGridViewColumnSortMode.NotSortable;

            //running average
            grid.Columns["runningAv"].Visible = false;
            // runningAv and excluded keep their own names as headers and stay hidden.
            grid.Columns["runningAv"].HeaderText = "runningAv";
            grid.Columns["runningAv"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            
            //excluded
            grid.Columns["excluded"].Visible = false;
            grid.Columns["excluded"].HeaderText = "excluded";
            grid.Columns["excluded"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
        }

        //MULTITUB PROCESS XMACRO FOR SELECTED PROCESSES
        private void fillprocessXMacroViewSelection()
        {
            //fill processXMacro
            DataTable table = new DataTable("</xsl:template>");

            // This column order fixes the indexes used by dgvProcessesToPlot_CellContentClick.
            // Counting ProcessRef as 0, the plot flag is index 8 and "Process Reference" is index
            // 11.
            DataColumn stepId = new DataColumn("ProcessRef", System.Type.GetType("System.Int32"));
            table.Columns.Add(stepId);
            DataColumn processName = new DataColumn(Properties.Resources.MMGridColProcessName, System.Type.GetType("System.String"));
            table.Columns.Add(processName);
            DataColumn macroName = new DataColumn(Properties.Resources.MMGridColMacroName, System.Type.GetType("System.String"));
            table.Columns.Add(macroName);
            DataColumn volume = new DataColumn(Properties.Resources.MMGridColVolume, System.Type.GetType("System.String"));
            table.Columns.Add(volume);
            DataColumn t50 = new DataColumn(Properties.Resources.Columnt50, System.Type.GetType("System.Single"));
            table.Columns.Add(t50);
            DataColumn p = new DataColumn(Properties.Resources.ColumnP, System.Type.GetType("System.Single"));
            table.Columns.Add(p);
            DataColumn V0 = new DataColumn(Properties.Resources.MMGridColV0, System.Type.GetType("System.Int32"));
            table.Columns.Add(V0);
            DataColumn vMax = new DataColumn(Properties.Resources.MMGridColVmax, System.Type.GetType("System.Int32"));
            table.Columns.Add(vMax);
            // Boolean plot flag for each row. Styling makes it read-only, so the click handler
            // flips it in code.
            DataColumn plot = new DataColumn(Properties.Resources.MMGridColPlot, System.Type.GetType("System.Boolean"));
            table.Columns.Add(plot);
            // The plot colour column starts with plain cells, which
            // addColorColumnAtProcessXMacroViewer replaces with coloured button cells.
            DataColumn plotColor = new DataColumn(Properties.Resources.ColumnPlotColor, System.Type.GetType("System.String"));
            table.Columns.Add(plotColor);
            // StepId is a second integer key next to ProcessRef; both stay hidden.
            DataColumn stepIdold = new DataColumn("StepId", System.Type.GetType("System.Int32"));
            table.Columns.Add(stepIdold);
            // Marks reference processes, which the plot toggle handles differently from ordinary
            // rows.
            DataColumn isRef = new DataColumn("Process Reference", System.Type.GetType("System.Boolean"));
            table.Columns.Add(isRef);
            DataColumn date = new DataColumn("Date", System.Type.GetType("System.String"));
            table.Columns.Add(date);
            DataColumn qcr = new DataColumn("QCR", System.Type.GetType("System.String"));
            table.Columns.Add(qcr);
            DataColumn regression = new DataColumn(Properties.Resources.MMSelectR2, System.Type.GetType("System.Single"));
            table.Columns.Add(regression);
            DataColumn av = new DataColumn("runningAv", System.Type.GetType("System.Int32"));
            table.Columns.Add(av);
            DataColumn excluded = new DataColumn("excluded", System.Type.GetType("System.Int32"));
            table.Columns.Add(excluded);
            DataColumn tf = new DataColumn("tf", System.Type.GetType("System.Int32"));
            table.Columns.Add(tf);
            DataColumn samplingRate = new DataColumn("samplingRate", System.Type.GetType("System.Int32"));
            table.Columns.Add(samplingRate);
            // The table is still empty here. The style call has to follow the bind so that the
            // named grid columns exist.
            grid.DataSource = table;
            styleprocessXMacroViewSelection();
        }

        /// <summary>
        /// Colours the plot colour column by row position: grid row 0 gets plotColors[0], row 1
        /// gets plotColors[1], and so on up to the table's row count.
        /// </summary>
        internal void addColorColumnAtProcessXMacroViewer()
        {
            DataTable table = (DataTable)grid.DataSource;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // A fresh button cell replaces whatever cell was there, so any earlier cell and
                // its styling are discarded on each call.
                DataGridViewDisableButtonCell cell = new DataGridViewDisableButtonCell();
                grid.Rows[i].Cells[Properties.Resources.ColumnPlotColor] = cell;
                cell.Enabled = true;
                cell.FlatStyle = FlatStyle.Popup;
                cell.Style.BackColor = plotColors[i];
                // After the replacement, the row lookup returns the new cell, so this sets the
                // same cell's colour through the row.
                grid.Rows[i].Cells[Properties.Resources.ColumnPlotColor].Style.BackColor = plotColors[i];
            }
        }

        /// <summary>
        /// Layout for the selectable process list: keys and bookkeeping columns hidden; names,
        /// curve values, R², plot flag and colour button shown.
        /// </summary>
        private void styleprocessXMacroViewSelection()
        {
            //disable all columns
            for (int i = 0; i < (grid.ColumnCount - 1); i++)
            {
                // The last column, samplingRate, is skipped by this loop and hidden explicitly at
                // the end.
                grid.Columns[i].Visible = false;
            }

            //ProcessRef
            grid.Columns["ProcessRef"].Visible = false;
            grid.Columns["ProcessRef"].HeaderText = "ProcessRef";
            grid.Columns["ProcessRef"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //process name
            grid.Columns[Properties.Resources.MMGridColProcessName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].HeaderText = Properties.Resources.MMGridColProcessName;
            // DisplayedCells sizes a column to the content currently shown. In this layout only
            // the macro name uses Fill and takes the remaining width.
            grid.Columns[Properties.Resources.MMGridColProcessName].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColProcessName].DisplayIndex = 0;
            grid.Columns[Properties.Resources.MMGridColProcessName].ReadOnly = true;
            // Automatic sort lets the user reorder rows by header click; the plot flag and colour
            // columns are set to NotSortable.
            grid.Columns[Properties.Resources.MMGridColProcessName].SortMode = DataGridViewColumnSortMode.Automatic;

            //macro name
            grid.Columns[Properties.Resources.MMGridColMacroName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColMacroName].HeaderText = Properties.Resources.MMGridColMacroName;
            grid.Columns[Properties.Resources.MMGridColMacroName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColMacroName].DisplayIndex = 1;
            grid.Columns[Properties.Resources.MMGridColMacroName].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColMacroName].SortMode = DataGridViewColumnSortMode.Automatic;

            //volume
            grid.Columns[Properties.Resources.MMGridColVolume].Visible = true;
            grid.Columns[Properties.Resources.MMGridColVolume].HeaderText = Properties.Resources.MMGridColVolume;
            grid.Columns[Properties.Resources.MMGridColVolume].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColVolume].DisplayIndex = 2;
            grid.Columns[Properties.Resources.MMGridColVolume].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColVolume].SortMode = DataGridViewColumnSortMode.Automatic;

            //t50
            grid.Columns[Properties.Resources.Columnt50].Visible = true;
            grid.Columns[Properties.Resources.Columnt50].HeaderText = Properties.Resources.Columnt50;
            grid.Columns[Properties.Resources.Columnt50].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.Columnt50].DisplayIndex = 3;
            grid.Columns[Properties.Resources.Columnt50].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50].SortMode = DataGridViewColumnSortMode.Automatic;

            //p
            grid.Columns[Properties.Resources.ColumnP].Visible = true;
            grid.Columns[Properties.Resources.ColumnP].HeaderText = Properties.Resources.ColumnP;
            grid.Columns[Properties.Resources.ColumnP].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.ColumnP].DisplayIndex = 4;
            grid.Columns[Properties.Resources.ColumnP].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnP].SortMode = DataGridViewColumnSortMode.Automatic;

            //vo
            grid.Columns[Properties.Resources.MMGridColV0].Visible = true;
            grid.Columns[Properties.Resources.MMGridColV0].HeaderText = Properties.Resources.MMGridColV0;
            grid.Columns[Properties.Resources.MMGridColV0].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColV0].DisplayIndex = 5;
            grid.Columns[Properties.Resources.MMGridColV0].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColV0].SortMode = DataGridViewColumnSortMode.Automatic;

            //vmax
            grid.Columns[Properties.Resources.MMGridColVmax].Visible = true;
            grid.Columns[Properties.Resources.MMGridColVmax].HeaderText = Properties.Resources.MMGridColVmax;
            grid.Columns[Properties.Resources.MMGridColVmax].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColVmax].DisplayIndex = 6;
            grid.Columns[Properties.Resources.MMGridColVmax].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColVmax].SortMode = DataGridViewColumnSortMode.Automatic;

            //plot
            grid.Columns[Properties.Resources.MMGridColPlot].Visible = true;
            grid.Columns[Properties.Resources.MMGridColPlot].HeaderText = Properties.Resources.MMGridColPlot;
            grid.Columns[Properties.Resources.MMGridColPlot].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            // Display order puts R² at 7, plot at 8 and the colour button at 9. Data column
            // indexes are unaffected, so the handler's index 8 still means the plot flag.
            grid.Columns[Properties.Resources.MMGridColPlot].DisplayIndex = 8;
            // Read-only keeps the check box from toggling itself;
            // dgvProcessesToPlot_CellContentClick changes the value instead.
            grid.Columns[Properties.Resources.MMGridColPlot].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColPlot].SortMode = DataGridViewColumnSortMode.NotSortable;

            //regression
            grid.Columns[Properties.Resources.MMSelectR2].Visible = true;
            grid.Columns[Properties.Resources.MMSelectR2].HeaderText = Properties.Resources.MMSelectR2 + " ²";
            grid.Columns[Properties.Resources.MMSelectR2].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMSelectR2].DisplayIndex = 7;
            grid.Columns[Properties.Resources.MMSelectR2].ReadOnly = true;
            grid.Columns[Properties.Resources.MMSelectR2].SortMode = DataGridViewColumnSortMode.Automatic;

            //plot color
            grid.Columns[Properties.Resources.ColumnPlotColor].Visible = true;
            // Blank header, because the column only shows colour swatches.
            grid.Columns[Properties.Resources.ColumnPlotColor].HeaderText = "";
            grid.Columns[Properties.Resources.ColumnPlotColor].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.ColumnPlotColor].DisplayIndex = 9;
            grid.Columns[Properties.Resources.ColumnPlotColor].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnPlotColor].SortMode = DataGridViewColumnSortMode.NotSortable;

            //StepId
            grid.Columns["StepId"].Visible = false;
            grid.Columns["StepId"].HeaderText = "StepId";
            grid.Columns["StepId"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //ProcessRef
            grid.Columns["Process Reference"].Visible = false;
            grid.Columns["Process Reference"].HeaderText = "isRef";
            grid.Columns["Process Reference"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //date
            grid.Columns["Date"].Visible = false;
            grid.Columns["Date"].HeaderText = "isRef";
            grid.Columns["Date"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //QCR
            grid.Columns["QCR"].Visible = false;
            grid.Columns["QCR"].HeaderText = "isRef";
            grid.Columns["QCR"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //avAv
            grid.Columns["runningAv"].Visible = false;
            grid.Columns["runningAv"].HeaderText = "runningAv";
            grid.Columns["runningAv"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //Excluded
            grid.Columns["excluded"].Visible = false;
            grid.Columns["excluded"].HeaderText = "excluded";
            grid.Columns["excluded"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //tf
            grid.Columns["tf"].Visible = false;
            grid.Columns["tf"].HeaderText = "tf";
            grid.Columns["tf"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //samplingRate
            grid.Columns["samplingRate"].Visible = false;
            grid.Columns["samplingRate"].HeaderText = "samplingRate";
            grid.Columns["samplingRate"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
        }

        //MULTITUB PROCESS XMACRO FOR PROCESSES VIEWER
        private void fillprocessXMacroViewer()
        {
            //fill processXMacro
            DataTable table = new DataTable("</xsl:template>");

            // Same keys and curve columns as the selection layout, without plot and plot colour,
            // plus a hidden integer dateTimeStamp. getProcessXMacroView fills this schema.
            DataColumn stepId = new DataColumn("ProcessRef", System.Type.GetType("System.Int32"));
            table.Columns.Add(stepId);
            DataColumn processName = new DataColumn(Properties.Resources.MMGridColProcessName, System.Type.GetType("System.String"));
            table.Columns.Add(processName);
            DataColumn macroName = new DataColumn(Properties.Resources.MMGridColMacroName, System.Type.GetType("System.String"));
            table.Columns.Add(macroName);
            DataColumn volume = new DataColumn(Properties.Resources.MMGridColVolume, System.Type.GetType("System.String"));
            table.Columns.Add(volume);
            DataColumn t50 = new DataColumn(Properties.Resources.Columnt50, System.Type.GetType("System.Single"));
            table.Columns.Add(t50);
            DataColumn p = new DataColumn(Properties.Resources.ColumnP, System.Type.GetType("System.Single"));
            table.Columns.Add(p);
            DataColumn V0 = new DataColumn(Properties.Resources.MMGridColV0, System.Type.GetType("System.Int32"));
            table.Columns.Add(V0);
            DataColumn vMax = new DataColumn(Properties.Resources.MMGridColVmax, System.Type.GetType("System.Int32"));
            table.Columns.Add(vMax);            
            DataColumn date = new DataColumn("Date", System.Type.GetType("System.String"));
            table.Columns.Add(date);
            DataColumn stepIdold = new DataColumn("StepId", System.Type.GetType("System.Int32"));
            table.Columns.Add(stepIdold);
            DataColumn isRef = new DataColumn("Process Reference", System.Type.GetType("System.Boolean"));
            table.Columns.Add(isRef);
            DataColumn qcr = new DataColumn("QCR", System.Type.GetType("System.String"));
            table.Columns.Add(qcr);
            // Integer timestamp kept next to the string Date, giving each row a numeric time
            // value.
            DataColumn dateStamp = new DataColumn("dateTimeStamp", System.Type.GetType("System.Int32"));
            table.Columns.Add(dateStamp);            
            DataColumn regression = new DataColumn(Properties.Resources.MMSelectR2, System.Type.GetType("System.Single"));
            table.Columns.Add(regression);
            DataColumn av = new DataColumn("runningAv", System.Type.GetType("System.Int32"));
            table.Columns.Add(av);
            DataColumn excluded = new DataColumn("excluded", System.Type.GetType("System.Int32"));
            table.Columns.Add(excluded);
            DataColumn tf = new DataColumn("tf", System.Type.GetType("System.Int32"));
            table.Columns.Add(tf);
            DataColumn samplingRate = new DataColumn("samplingRate", System.Type.GetType("System.Int32"));
            table.Columns.Add(samplingRate);
            // Bound empty; rows arrive through fillProcessXMacroGridDataTableView.
            grid.DataSource = table;
            styleprocessXMacroView();
        }

        /// <summary>
        /// Passes the currently bound table and the macro reference to the database layer, then
        /// binds whatever table comes back. setDataGrid("processXMacroViewer") must have run first
        /// so that DataSource holds this schema.
        /// </summary>
        internal void fillProcessXMacroGridDataTableView(int macroRef)
        {
            grid.DataSource = parent.getDataBase.getProcessXMacroView(macroRef, (DataTable)grid.DataSource);
        }

        /// <summary>
        /// Viewer layout: names, curve values, R² and date shown with header sorting; keys, flags
        /// and bookkeeping columns hidden.
        /// </summary>
        private void styleprocessXMacroView()
        {
            //disable all columns
            for (int i = 0; i < (grid.ColumnCount - 1); i++)
            {
                // All but the last column are hidden here, and the wanted ones are shown again
                // below.
                grid.Columns[i].Visible = false;
            }

            //ProcessRef
            grid.Columns["ProcessRef"].Visible = false;
            grid.Columns["ProcessRef"].HeaderText = "ProcessRef";
            grid.Columns["ProcessRef"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //process name
            grid.Columns[Properties.Resources.MMGridColProcessName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].HeaderText = Properties.Resources.MMGridColProcessName;
            grid.Columns[Properties.Resources.MMGridColProcessName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColProcessName].DisplayIndex = 0;
            // Process name, macro name and date start at 13% of the grid width and the numeric
            // columns at 10%. For example, a 1000-pixel grid gives 130 and 100 pixels.
            grid.Columns[Properties.Resources.MMGridColProcessName].Width = (int)(grid.Width * 0.13);
            grid.Columns[Properties.Resources.MMGridColProcessName].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].SortMode = DataGridViewColumnSortMode.Automatic;

            //macro name
            grid.Columns[Properties.Resources.MMGridColMacroName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColMacroName].HeaderText = Properties.Resources.MMGridColMacroName;
            grid.Columns[Properties.Resources.MMGridColMacroName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColMacroName].DisplayIndex = 1;
            grid.Columns[Properties.Resources.MMGridColMacroName].Width = (int)(grid.Width * 0.13);
            grid.Columns[Properties.Resources.MMGridColMacroName].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColMacroName].SortMode = DataGridViewColumnSortMode.Automatic;

            //volume
            grid.Columns[Properties.Resources.MMGridColVolume].Visible = true;
            grid.Columns[Properties.Resources.MMGridColVolume].HeaderText = Properties.Resources.MMGridColVolume;
            grid.Columns[Properties.Resources.MMGridColVolume].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColVolume].DisplayIndex = 2;
            grid.Columns[Properties.Resources.MMGridColVolume].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColVolume].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMGridColVolume].SortMode = DataGridViewColumnSortMode.Automatic;

            //t50
            grid.Columns[Properties.Resources.Columnt50].Visible = true;
            grid.Columns[Properties.Resources.Columnt50].HeaderText = Properties.Resources.Columnt50;
            grid.Columns[Properties.Resources.Columnt50].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt50].DisplayIndex = 3;
            grid.Columns[Properties.Resources.Columnt50].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.Columnt50].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50].SortMode = DataGridViewColumnSortMode.Automatic;

            //p
            grid.Columns[Properties.Resources.ColumnP].Visible = true;
            grid.Columns[Properties.Resources.ColumnP].HeaderText = Properties.Resources.ColumnP;
            grid.Columns[Properties.Resources.ColumnP].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnP].DisplayIndex = 4;
            grid.Columns[Properties.Resources.ColumnP].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.ColumnP].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnP].SortMode = DataGridViewColumnSortMode.Automatic;

            //vo
            grid.Columns[Properties.Resources.MMGridColV0].Visible = true;
            grid.Columns[Properties.Resources.MMGridColV0].HeaderText = Properties.Resources.MMGridColV0;
            grid.Columns[Properties.Resources.MMGridColV0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColV0].DisplayIndex = 5;
            grid.Columns[Properties.Resources.MMGridColV0].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMGridColV0].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColV0].SortMode = DataGridViewColumnSortMode.Automatic;

            //vmax
            grid.Columns[Properties.Resources.MMGridColVmax].Visible = true;
            grid.Columns[Properties.Resources.MMGridColVmax].HeaderText = Properties.Resources.MMGridColVmax;
            grid.Columns[Properties.Resources.MMGridColVmax].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColVmax].DisplayIndex = 6;
            grid.Columns[Properties.Resources.MMGridColVmax].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMGridColVmax].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColVmax].SortMode = DataGridViewColumnSortMode.Automatic;
            
            //regression
            grid.Columns[Properties.Resources.MMSelectR2].Visible = true;
            grid.Columns[Properties.Resources.MMSelectR2].HeaderText = Properties.Resources.MMSelectR2 + " ²";
            grid.Columns[Properties.Resources.MMSelectR2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMSelectR2].DisplayIndex = 7;
            grid.Columns[Properties.Resources.MMSelectR2].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMSelectR2].ReadOnly = true;
            grid.Columns[Properties.Resources.MMSelectR2].SortMode = DataGridViewColumnSortMode.Automatic;            

            //date
            grid.Columns["Date"].Visible = true;
            grid.Columns["Date"].HeaderText = "Date";
            grid.Columns["Date"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns["Date"].DisplayIndex = 8;
            grid.Columns["Date"].Width = (int)(grid.Width * 0.13);
            grid.Columns["Date"].ReadOnly = true;
            // Date holds strings, which an automatic sort would order as text. Programmatic means
            // a header click sorts nothing unless code calls Sort.
            grid.Columns["Date"].SortMode = DataGridViewColumnSortMode.Programmatic;

            //StepId
            grid.Columns["StepId"].Visible = false;
            grid.Columns["StepId"].HeaderText = "StepId";
            grid.Columns["StepId"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //ProcessRef
            grid.Columns["Process Reference"].Visible = false;
            grid.Columns["Process Reference"].HeaderText = "isRef";
            grid.Columns["Process Reference"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //qcr
            grid.Columns["QCR"].Visible = false;
            grid.Columns["QCR"].HeaderText = "QCR";
            grid.Columns["QCR"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //dateTimeStamp
            grid.Columns["dateTimeStamp"].Visible = false;
            grid.Columns["dateTimeStamp"].HeaderText = "dateTimeStamp";
            grid.Columns["dateTimeStamp"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            // The hidden numeric timestamp keeps Automatic sorting.
            grid.Columns["dateTimeStamp"].SortMode = DataGridViewColumnSortMode.Automatic;

            //avAv
            grid.Columns["runningAv"].Visible = false;
            grid.Columns["runningAv"].HeaderText = "runningAv";
            grid.Columns["runningAv"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //Excluded
            grid.Columns["excluded"].Visible = false;
            grid.Columns["excluded"].HeaderText = "excluded";
            grid.Columns["excluded"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //tf
            grid.Columns["tf"].Visible = false;
            grid.Columns["tf"].HeaderText = "tf";
            grid.Columns["tf"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //samplingRate
            grid.Columns["samplingRate"].Visible = false;
            grid.Columns["samplingRate"].HeaderText = "samplingRate";
            grid.Columns["samplingRate"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
        }

        //MULTITUB PROCESS XMACROS FOR EACH MACRO
        private void fillprocessXAllMacro()
        {
            //fill processXMacro
            DataTable table = new DataTable("</xsl:template>");

            // Layout for the processes of every macro. Unlike the viewer tables, it has a Boolean
            // reference column named by MMGridColProcessRef, and its regression column is named by
            // MMColumnRegression.
            DataColumn stepId = new DataColumn("ProcessRef", System.Type.GetType("System.Int32"));
            table.Columns.Add(stepId);
            DataColumn processName = new DataColumn(Properties.Resources.MMGridColProcessName, System.Type.GetType("System.String"));
            table.Columns.Add(processName);
            DataColumn macroName = new DataColumn(Properties.Resources.MMGridColMacroName, System.Type.GetType("System.String"));
            table.Columns.Add(macroName);
            DataColumn isRef = new DataColumn(Properties.Resources.MMGridColProcessRef, System.Type.GetType("System.Boolean"));
            table.Columns.Add(isRef);
            DataColumn t50 = new DataColumn(Properties.Resources.Columnt50, System.Type.GetType("System.Single"));
            table.Columns.Add(t50);
            DataColumn p = new DataColumn(Properties.Resources.ColumnP, System.Type.GetType("System.Single"));
            table.Columns.Add(p);
            DataColumn V0 = new DataColumn(Properties.Resources.MMGridColV0, System.Type.GetType("System.Int32"));
            table.Columns.Add(V0);
            DataColumn vMax = new DataColumn(Properties.Resources.MMGridColVmax, System.Type.GetType("System.Int32"));
            table.Columns.Add(vMax);
            DataColumn id = new DataColumn("StepId", System.Type.GetType("System.Int32"));
            table.Columns.Add(id);
            DataColumn volume = new DataColumn("Volume", System.Type.GetType("System.String"));
            table.Columns.Add(volume);
            DataColumn qcr = new DataColumn("QCR", System.Type.GetType("System.String"));
            table.Columns.Add(qcr);
            DataColumn data = new DataColumn("Data", System.Type.GetType("System.String"));
            table.Columns.Add(data);
            DataColumn regression = new DataColumn(Properties.Resources.MMColumnRegression, System.Type.GetType("System.Single"));
            table.Columns.Add(regression);
            DataColumn tf = new DataColumn("tf", System.Type.GetType("System.Int32"));
            table.Columns.Add(tf);
            DataColumn av = new DataColumn("runningAv", System.Type.GetType("System.Int32"));
            table.Columns.Add(av);
            DataColumn excluded = new DataColumn("excluded", System.Type.GetType("System.Int32"));
            table.Columns.Add(excluded);
            DataColumn samplingRate = new DataColumn("samplingRate", System.Type.GetType("System.Int32"));
            table.Columns.Add(samplingRate);
            DataColumn t99 = new DataColumn("t99", System.Type.GetType("System.Int32"));
            table.Columns.Add(t99);
            // Bound empty; fillProcessXAllMacroGridDataTable supplies the rows later.
            grid.DataSource = table;
            styleprocessXAllMacro();
        }

        /// <summary>
        /// Same exchange as fillProcessXMacroGridDataTableView, but through getProcessXAllMacro, so
        /// the grid must hold the "allProcesses" schema.
        /// </summary>
        internal void fillProcessXAllMacroGridDataTable(int macroRef)
        {
            grid.DataSource = parent.getDataBase.getProcessXAllMacro(macroRef, (DataTable)grid.DataSource);
        }

        /// <summary>
        /// Shows names, the reference flag, curve values and R²; hides keys, volume, QCR, data and
        /// bookkeeping columns.
        /// </summary>
        private void styleprocessXAllMacro()
        {
            //disable all columns
            for (int i = 0; i < (grid.ColumnCount - 1); i++)
            {
                // The last column, t99, is left to the explicit settings at the end.
                grid.Columns[i].Visible = false;
            }

            //ProcessRef
            grid.Columns["ProcessRef"].Visible = false;
            grid.Columns["ProcessRef"].HeaderText = "ProcessRef";
            grid.Columns["ProcessRef"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //process name
            grid.Columns[Properties.Resources.MMGridColProcessName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].HeaderText = Properties.Resources.MMGridColProcessName;
            grid.Columns[Properties.Resources.MMGridColProcessName].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColProcessName].DisplayIndex = 0;
            grid.Columns[Properties.Resources.MMGridColProcessName].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].SortMode = DataGridViewColumnSortMode.Automatic;

            //macro name
            grid.Columns[Properties.Resources.MMGridColMacroName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColMacroName].HeaderText = Properties.Resources.MMGridColMacroName;
            grid.Columns[Properties.Resources.MMGridColMacroName].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColMacroName].DisplayIndex = 1;
            grid.Columns[Properties.Resources.MMGridColMacroName].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColMacroName].SortMode = DataGridViewColumnSortMode.Automatic;

            //ref
            grid.Columns[Properties.Resources.MMGridColProcessRef].Visible = true;
            grid.Columns[Properties.Resources.MMGridColProcessRef].HeaderText = Properties.Resources.MMGridColProcessRef;
            grid.Columns[Properties.Resources.MMGridColProcessRef].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColProcessRef].DisplayIndex = 2;
            // The reference flag is shown read-only, and with no SortMode set it keeps the
            // generated column's default.
            grid.Columns[Properties.Resources.MMGridColProcessRef].ReadOnly = true;

            //t50
            grid.Columns[Properties.Resources.Columnt50].Visible = true;
            grid.Columns[Properties.Resources.Columnt50].HeaderText = Properties.Resources.Columnt50;
            grid.Columns[Properties.Resources.Columnt50].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.Columnt50].DisplayIndex = 3;
            grid.Columns[Properties.Resources.Columnt50].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50].SortMode = DataGridViewColumnSortMode.Automatic;

            //p
            grid.Columns[Properties.Resources.ColumnP].Visible = true;
            grid.Columns[Properties.Resources.ColumnP].HeaderText = Properties.Resources.ColumnP;
            grid.Columns[Properties.Resources.ColumnP].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.ColumnP].DisplayIndex = 4;
            grid.Columns[Properties.Resources.ColumnP].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnP].SortMode = DataGridViewColumnSortMode.Automatic;

            //vo
            grid.Columns[Properties.Resources.MMGridColV0].Visible = true;
            grid.Columns[Properties.Resources.MMGridColV0].HeaderText = Properties.Resources.MMGridColV0;
            grid.Columns[Properties.Resources.MMGridColV0].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColV0].DisplayIndex = 5;
            grid.Columns[Properties.Resources.MMGridColV0].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColV0].SortMode = DataGridViewColumnSortMode.Automatic;

            //vmax
            grid.Columns[Properties.Resources.MMGridColVmax].Visible = true;
            grid.Columns[Properties.Resources.MMGridColVmax].HeaderText = Properties.Resources.MMGridColVmax;
            grid.Columns[Properties.Resources.MMGridColVmax].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMGridColVmax].DisplayIndex = 6;
            grid.Columns[Properties.Resources.MMGridColVmax].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColVmax].SortMode = DataGridViewColumnSortMode.Automatic;

            //StepId
            grid.Columns["StepId"].Visible = false;
            grid.Columns["StepId"].HeaderText = "StepId";
            grid.Columns["StepId"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //volume
            grid.Columns["Volume"].Visible = false;
            grid.Columns["Volume"].HeaderText = "ProcessRef";
            grid.Columns["Volume"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //QCR
            grid.Columns["QCR"].Visible = false;
            grid.Columns["QCR"].HeaderText = "ProcessRef";
            grid.Columns["QCR"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //data
            grid.Columns["Data"].Visible = false;
            grid.Columns["Data"].HeaderText = "Data";
            grid.Columns["Data"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //regression
            grid.Columns[Properties.Resources.MMColumnRegression].Visible = true;
            // The header shows the R² label from MMSelectR2, while the column is addressed by
            // MMColumnRegression, the name fillprocessXAllMacro gave it.
            grid.Columns[Properties.Resources.MMColumnRegression].HeaderText = Properties.Resources.MMSelectR2 + " ²";
            grid.Columns[Properties.Resources.MMColumnRegression].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            grid.Columns[Properties.Resources.MMColumnRegression].DisplayIndex = 7;
            grid.Columns[Properties.Resources.MMColumnRegression].ReadOnly = true;
            grid.Columns[Properties.Resources.MMColumnRegression].SortMode = DataGridViewColumnSortMode.Automatic;

            //tf
            grid.Columns["tf"].Visible = false;
            grid.Columns["tf"].HeaderText = "tf";
            grid.Columns["tf"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //avAv
            grid.Columns["runningAv"].Visible = false;
            grid.Columns["runningAv"].HeaderText = "runningAv";
            grid.Columns["runningAv"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //Excluded
            grid.Columns["excluded"].Visible = false;
            grid.Columns["excluded"].HeaderText = "excluded";
            grid.Columns["excluded"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //samplingRate
            grid.Columns["samplingRate"].Visible = false;
            grid.Columns["samplingRate"].HeaderText = "samplingRate";
            grid.Columns["samplingRate"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //t99
            grid.Columns["t99"].Visible = false;
            grid.Columns["t99"].HeaderText = "t99";
            grid.Columns["t99"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
        }

        //MULTITU PROCESS XMACRO PER MACRO
        private void fillprocessXMacro()
        {
            //fill processXMacro
            DataTable table = new DataTable("</xsl:template>");

            // Per-macro layout used by "processesXMacro". ProcessRef is index 0, the process name
            // 1, the reference flag 2 and the plot colour 7.
            DataColumn stepId = new DataColumn("ProcessRef", System.Type.GetType("System.Int32"));
            table.Columns.Add(stepId);
            DataColumn processName = new DataColumn(Properties.Resources.MMGridColProcessName, System.Type.GetType("System.String"));
            table.Columns.Add(processName);
            DataColumn isRef = new DataColumn(Properties.Resources.MMGridColProcessRef, System.Type.GetType("System.Boolean"));
            table.Columns.Add(isRef);
            DataColumn t50 = new DataColumn(Properties.Resources.Columnt50, System.Type.GetType("System.Single"));
            table.Columns.Add(t50);
            DataColumn p = new DataColumn(Properties.Resources.ColumnP, System.Type.GetType("System.Single"));
            table.Columns.Add(p);
            DataColumn V0 = new DataColumn(Properties.Resources.MMGridColV0, System.Type.GetType("System.Int32"));
            table.Columns.Add(V0);
            DataColumn vMax = new DataColumn(Properties.Resources.MMGridColVmax, System.Type.GetType("System.Int32"));
            table.Columns.Add(vMax);
            // Object-typed column whose cells addColorColumnAtProcessXMacro swaps for coloured
            // button cells after rows are bound.
            DataColumn plot = new DataColumn(Properties.Resources.ColumnPlotColor, System.Type.GetType("System.Object"));
            table.Columns.Add(plot);
            DataColumn macroName = new DataColumn(Properties.Resources.MMGridColMacroName, System.Type.GetType("System.String"));
            table.Columns.Add(macroName);
            DataColumn id = new DataColumn("StepId", System.Type.GetType("System.Int32"));
            table.Columns.Add(id);
            DataColumn volume = new DataColumn("Volume", System.Type.GetType("System.String"));
            table.Columns.Add(volume);
            DataColumn qcr = new DataColumn("QCR", System.Type.GetType("System.String"));
            table.Columns.Add(qcr);
            DataColumn date = new DataColumn("Date", System.Type.GetType("System.String"));
            table.Columns.Add(date);
            DataColumn regression = new DataColumn(Properties.Resources.MMColumnRegression, System.Type.GetType("System.Single"));
            table.Columns.Add(regression);
            DataColumn tf = new DataColumn("tf", System.Type.GetType("System.Int32"));
            table.Columns.Add(tf);
            DataColumn av = new DataColumn("runningAv", System.Type.GetType("System.Int32"));
            table.Columns.Add(av);
            DataColumn excluded = new DataColumn("excluded", System.Type.GetType("System.Int32"));
            table.Columns.Add(excluded);
            DataColumn samplingRate = new DataColumn("samplingRate", System.Type.GetType("System.Int32"));
            table.Columns.Add(samplingRate);
            DataColumn t99 = new DataColumn("t99", System.Type.GetType("System.Int32"));
            table.Columns.Add(t99);
            // No colours are applied here, because the table has no rows yet.
            grid.DataSource = table;
            styleprocessXMacro();
        }

        /// <summary>
        /// Detaches grid_DataBindingComplete and clears the flag, so later rebinds no longer
        /// recolour through that event. fillProcessXMacroGridDataTable still colours the rows
        /// directly.
        /// </summary>
        internal void disableDataGridBindingCompleteEvent()
        {
            grid.DataBindingComplete -= new DataGridViewBindingCompleteEventHandler(grid_DataBindingComplete);
            dataGridBindingCompleteEnabled = false;
        }

        /// <summary>
        /// While subscribed, recolours every row each time the grid reports a finished binding.
        /// </summary>
        internal void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            addColorColumnAtProcessXMacro();
        }

        /// <summary>
        /// Hands the bound table and the macro reference to getProcessXSelectedMacro and binds the
        /// returned table.
        /// </summary>
        internal void fillProcessXMacroGridDataTable(int macroRef)
        {
            grid.DataSource = parent.getDataBase.getProcessXSelectedMacro(macroRef, (DataTable)grid.DataSource);

            // The colours are applied here after every bind. The DataBindingComplete handler may
            // repaint them, but Mono's grid raises that event only when the DataSource object
            // itself changes, not when rows are added to the bound table.
            addColorColumnAtProcessXMacro();
        }

        /// <summary>
        /// Per-macro layout: process name, editable reference flag, curve values, R² and colour
        /// button shown; macro name, keys and bookkeeping columns hidden.
        /// </summary>
        private void styleprocessXMacro()
        {

            //disable all columns
            for (int i = 0; i < (grid.ColumnCount - 1); i++)
            {
                // The last column, t99, is skipped here and hidden explicitly at the end.
                grid.Columns[i].Visible = false;
            }

            //ProcessRef
            grid.Columns["ProcessRef"].Visible = false;
            grid.Columns["ProcessRef"].HeaderText = "ProcessRef";
            grid.Columns["ProcessRef"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //process name
            grid.Columns[Properties.Resources.MMGridColProcessName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].HeaderText = Properties.Resources.MMGridColProcessName;
            grid.Columns[Properties.Resources.MMGridColProcessName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColProcessName].DisplayIndex = 0;
            // The process name starts at a quarter of the grid width and the reference flag at a
            // fifth. On a 1000-pixel grid that is 250 and 200 pixels, with numeric columns at 100
            // and the colour button at 50.
            grid.Columns[Properties.Resources.MMGridColProcessName].Width = (int)(grid.Width * 0.25);
            grid.Columns[Properties.Resources.MMGridColProcessName].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColProcessName].SortMode = DataGridViewColumnSortMode.Automatic;

            //ref
            grid.Columns[Properties.Resources.MMGridColProcessRef].Visible = true;
            grid.Columns[Properties.Resources.MMGridColProcessRef].HeaderText = Properties.Resources.MMGridColProcessRef;
            grid.Columns[Properties.Resources.MMGridColProcessRef].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColProcessRef].DisplayIndex = 1;
            // The reference flag is the only visible column left editable in this layout.
            grid.Columns[Properties.Resources.MMGridColProcessRef].ReadOnly = false;
            grid.Columns[Properties.Resources.MMGridColProcessRef].Width = (int)(grid.Width * 0.2);
            grid.Columns[Properties.Resources.MMGridColProcessRef].SortMode = DataGridViewColumnSortMode.NotSortable;

            //t50
            grid.Columns[Properties.Resources.Columnt50].Visible = true;
            grid.Columns[Properties.Resources.Columnt50].HeaderText = Properties.Resources.Columnt50;
            grid.Columns[Properties.Resources.Columnt50].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt50].DisplayIndex = 2;
            grid.Columns[Properties.Resources.Columnt50].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.Columnt50].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50].SortMode = DataGridViewColumnSortMode.Automatic;

            //p
            grid.Columns[Properties.Resources.ColumnP].Visible = true;
            grid.Columns[Properties.Resources.ColumnP].HeaderText = Properties.Resources.ColumnP;
            grid.Columns[Properties.Resources.ColumnP].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnP].DisplayIndex = 3;
            grid.Columns[Properties.Resources.ColumnP].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.ColumnP].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnP].SortMode = DataGridViewColumnSortMode.Automatic;

            //vo
            grid.Columns[Properties.Resources.MMGridColV0].Visible = true;
            grid.Columns[Properties.Resources.MMGridColV0].HeaderText = Properties.Resources.MMGridColV0;
            grid.Columns[Properties.Resources.MMGridColV0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColV0].DisplayIndex = 4;
            grid.Columns[Properties.Resources.MMGridColV0].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMGridColV0].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColV0].SortMode = DataGridViewColumnSortMode.Automatic;

            //vmax
            grid.Columns[Properties.Resources.MMGridColVmax].Visible = true;
            grid.Columns[Properties.Resources.MMGridColVmax].HeaderText = Properties.Resources.MMGridColVmax;
            grid.Columns[Properties.Resources.MMGridColVmax].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColVmax].DisplayIndex = 5;
            grid.Columns[Properties.Resources.MMGridColVmax].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMGridColVmax].ReadOnly = true;
            grid.Columns[Properties.Resources.MMGridColVmax].SortMode = DataGridViewColumnSortMode.Automatic;

            //plot color
            grid.Columns[Properties.Resources.ColumnPlotColor].Visible = true;
            grid.Columns[Properties.Resources.ColumnPlotColor].HeaderText = "";
            grid.Columns[Properties.Resources.ColumnPlotColor].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // Display order ends with R² at 6 and the colour button at 7.
            grid.Columns[Properties.Resources.ColumnPlotColor].DisplayIndex = 7;
            grid.Columns[Properties.Resources.ColumnPlotColor].Width = (int)(grid.Width * 0.05);
            grid.Columns[Properties.Resources.ColumnPlotColor].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnPlotColor].SortMode = DataGridViewColumnSortMode.NotSortable;

            //macro name
            grid.Columns[Properties.Resources.MMGridColMacroName].Visible = false;
            // The macro name is in the table but hidden in this single-macro view.
            grid.Columns[Properties.Resources.MMGridColMacroName].HeaderText = Properties.Resources.MMGridColMacroName;
            grid.Columns[Properties.Resources.MMGridColMacroName].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //dataId
            grid.Columns["StepId"].Visible = false;
            grid.Columns["StepId"].HeaderText = "StepId";
            grid.Columns["StepId"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //volume
            grid.Columns["Volume"].Visible = false;
            grid.Columns["Volume"].HeaderText = "ProcessRef";
            grid.Columns["Volume"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //QCR
            grid.Columns["QCR"].Visible = false;
            grid.Columns["QCR"].HeaderText = "ProcessRef";
            grid.Columns["QCR"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //date
            grid.Columns["Date"].Visible = false;
            grid.Columns["Date"].HeaderText = "date";
            grid.Columns["Date"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //regression
            grid.Columns[Properties.Resources.MMColumnRegression].Visible = true;
            grid.Columns[Properties.Resources.MMColumnRegression].HeaderText = Properties.Resources.MMSelectR2 + " ²";
            grid.Columns[Properties.Resources.MMColumnRegression].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMColumnRegression].DisplayIndex = 6;
            grid.Columns[Properties.Resources.MMColumnRegression].Width = (int)(grid.Width * 0.1);
            grid.Columns[Properties.Resources.MMColumnRegression].ReadOnly = true;
            grid.Columns[Properties.Resources.MMColumnRegression].SortMode = DataGridViewColumnSortMode.Automatic;

            //tf
            grid.Columns["tf"].Visible = false;
            grid.Columns["tf"].HeaderText = "tf";
            grid.Columns["tf"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //avAv
            grid.Columns["runningAv"].Visible = false;
            grid.Columns["runningAv"].HeaderText = "runningAv";
            grid.Columns["runningAv"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //Excluded
            grid.Columns["excluded"].Visible = false;
            grid.Columns["excluded"].HeaderText = "excluded";
            grid.Columns["excluded"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //samplingRate
            grid.Columns["samplingRate"].Visible = false;
            grid.Columns["samplingRate"].HeaderText = "samplingRate";
            grid.Columns["samplingRate"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //t99
            grid.Columns["t99"].Visible = false;
            grid.Columns["t99"].HeaderText = "t99";
            grid.Columns["t99"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
        }

        /// <summary>
        /// Gives each row's plot colour cell a button coloured from the palette, or referenceColor
        /// for reference processes. It runs after each bind from fillProcessXMacroGridDataTable,
        /// and also from grid_DataBindingComplete while that handler is attached.
        /// </summary>
        internal void addColorColumnAtProcessXMacro()
        {
            // Rows are coloured by position up to the bound table's row count.
            DataTable table = (DataTable)grid.DataSource;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // item is the block of hundreds and plotColor the offset inside it, so the palette
                // index repeats every 100 rows. For example, row 237 gives item 2 and plotColor
                // 237 - 200 = 37, while rows 0 to 99 use their own index.
                int item = i / 100;
                int plotColor = i > 99 ? i - (item * 100) : i;

                // The unboxing cast needs a Boolean in the reference cell; a DBNull value there
                // would throw InvalidCastException.
                bool isRef = (bool)grid.Rows[i].Cells[Properties.Resources.MMGridColProcessRef].Value;
                DataGridViewDisableButtonCell cell = new DataGridViewDisableButtonCell();
                // The new cell replaces the existing one in the colour column, and its styling is
                // then set on the cell that is now in the row.
                grid.Rows[i].Cells[Properties.Resources.ColumnPlotColor] = cell;
                cell.Enabled = true;
                cell.FlatStyle = FlatStyle.Popup;
                // Ordinary rows take a palette colour, and every reference row shares
                // referenceColor.
                if (!isRef)
                {
                    cell.Style.BackColor = plotColors[plotColor];
                }
                else
                {
                    cell.Style.BackColor = referenceColor;
                }
            }
        }
        #region grid utilities

        /// <summary>
        /// Returns the template step id whose product name equals the macro name shown in the given
        /// row, or -1 when the query finds nothing.
        /// </summary>
        internal int findStepIdReferenceByName(int row)
        {
            // Starts as a boxed -1, so a null query result maps to the same "not found" value.
            object val = -1;
            DataTable table = (DataTable)grid.DataSource;
            string name = "";

            // A null cell value would throw here, before any query is sent.
            name = grid.Rows[row].Cells[Properties.Resources.MMGridColMacroName].Value.ToString();
            // Single quotes in the name are doubled so they stay inside the SQL string literal;
            // for example, Mix'A is sent as 'Mix''A'.
            val = parent.getDataBase.selection("SELECT t_Steps.StepId FROM t_Steps, t_ProcessTemplate, t_Process WHERE t_Steps.isTemplate = yes And t_Steps.ProcessId = t_Process.ProcessId And t_Process.TemplateId = t_ProcessTemplate.TemplateId And t_ProcessTemplate.ProductName ='" + name.Replace("'", "''") + "'");

            // No matching row comes back as null and is turned into -1.
            if (val == null)
                val = -1;

            // The unboxing cast requires the database result to be a boxed int.
            return (int)val;
        }

        /// <summary>
        /// Returns the StepId of the first row whose reference flag is set, or -1 when none is set
        /// or the grid's form is not the macro administration form.
        /// </summary>
        internal int findStepIdReference()
        {
            int stepId = -1;
            DataTable table = (DataTable)grid.DataSource;

            // getChild follows gridKind, so among the kinds in getChild only "processesXMacro"
            // resolves to this form.
            if (getChild().Name == "frmMacroProcessAdministration")
            {
                for (int row = 0; row < table.Rows.Count; row++)
                {
                    // Rows are scanned from the top and the first flagged row wins; any later
                    // flagged rows are ignored.
                    bool fieldP = (bool)grid.Rows[row].Cells[Properties.Resources.MMGridColProcessRef].Value;

                    if (fieldP)
                    {
                        // StepId is parsed from its text, so the cell must print as a plain
                        // integer.
                        stepId = int.Parse(grid.Rows[row].Cells["StepId"].Value.ToString());
                        break;
                    }
                }
            }
            return stepId;
        }
        #endregion

        /// <summary>
        /// Builds the macro list schema, lets getMultitubMacroList fill or replace it, and binds
        /// the result. isVisible is passed through unchanged.
        /// </summary>
        private void fillMacroData(bool isVisible)
        {
            DataTable macroList = new DataTable("MacroList");
            try
            {
                // GridGenData_MouseUp reads these cells by index: 0 is the ref, 1 the macro name
                // and 6 the full description.
                DataColumn ref1 = new DataColumn(Properties.Resources.ColumnProcessRef, Type.GetType("System.Int32"));
                macroList.Columns.Add(ref1);
                DataColumn macroName = new DataColumn(Properties.Resources.MMGridColMacroName, Type.GetType("System.String"));
                macroList.Columns.Add(macroName);
                DataColumn description = new DataColumn(Properties.Resources.MMGridColProcessDescription, Type.GetType("System.String"));
                macroList.Columns.Add(description);
                DataColumn lastUpdateUser = new DataColumn(Properties.Resources.ColumnLastUserUpd, Type.GetType("System.String"));
                macroList.Columns.Add(lastUpdateUser);
                DataColumn lastUpdateDate = new DataColumn(Properties.Resources.ColumnLastDateUpd, Type.GetType("System.String"));
                macroList.Columns.Add(lastUpdateDate);
                DataColumn userRef = new DataColumn("userRef", Type.GetType("System.Int32"));
                macroList.Columns.Add(userRef);
                DataColumn description2 = new DataColumn("Full Description", Type.GetType("System.String"));
                macroList.Columns.Add(description2);
                // Integer timestamp kept hidden next to the string last-update date.
                DataColumn dateTimeStamp = new DataColumn("DateTimeStamp", Type.GetType("System.Int32"));
                macroList.Columns.Add(dateTimeStamp);
                // The returned table is the one bound, so it may be a different object from the
                // one built above.
                macroList = parent.getDataBase.getMultitubMacroList(macroList, isVisible);                
                grid.DataSource = macroList;
                styleGridMultitubMacroData();
            }
            catch (Exception ex)
            {
                // Errors show the full exception text. If the failure came before the assignment
                // below, the grid keeps its earlier binding.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Shows macro name, description, last user and last update date; hides the key, user ref,
        /// full description and timestamp.
        /// </summary>
        private void styleGridMultitubMacroData()
        {
            //disable all columns
            for (int index = 0; index < (grid.ColumnCount - 1); index++)
            {
                grid.Columns[index].Visible = false;
            }

            //ref
            grid.Columns["Ref"].Visible = false;
            // The column is addressed as "Ref" here, so the ColumnProcessRef resource used to
            // build it in fillMacroData must resolve to that name.
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            // The narrowest width the grid allows keeps this column out of the way even if it is made visible.
            grid.Columns["Ref"].Width = grid.Columns["Ref"].MinimumWidth;

            //macro name
            grid.Columns[Properties.Resources.MMGridColMacroName].Visible = true;
            grid.Columns[Properties.Resources.MMGridColMacroName].HeaderText = Properties.Resources.MMGridColMacroName;
            grid.Columns[Properties.Resources.MMGridColMacroName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColMacroName].DisplayIndex = 0;
            // The four visible columns start at a quarter of the width each; for example, a
            // 600-pixel grid gives 150 pixels per column.
            grid.Columns[Properties.Resources.MMGridColMacroName].Width = (int)(grid.Width * 0.25);

            //description
            grid.Columns[Properties.Resources.MMGridColProcessDescription].Visible = true;
            grid.Columns[Properties.Resources.MMGridColProcessDescription].HeaderText = Properties.Resources.MMGridColProcessDescription;
            grid.Columns[Properties.Resources.MMGridColProcessDescription].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.MMGridColProcessDescription].DisplayIndex = 1;
            grid.Columns[Properties.Resources.MMGridColProcessDescription].Width = (int)(grid.Width * 0.25);

            //last update user
            grid.Columns[Properties.Resources.ColumnLastUserUpd].Visible = true;
            grid.Columns[Properties.Resources.ColumnLastUserUpd].HeaderText = Properties.Resources.ColumnLastUserUpd;
            grid.Columns[Properties.Resources.ColumnLastUserUpd].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnLastUserUpd].DisplayIndex = 2;
            grid.Columns[Properties.Resources.ColumnLastUserUpd].Width = (int)(grid.Width * 0.25);

            //last update date
            grid.Columns[Properties.Resources.ColumnLastDateUpd].Visible = true;
            grid.Columns[Properties.Resources.ColumnLastDateUpd].HeaderText = Properties.Resources.ColumnLastDateUpd;
            grid.Columns[Properties.Resources.ColumnLastDateUpd].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnLastDateUpd].DisplayIndex = 3;
            grid.Columns[Properties.Resources.ColumnLastDateUpd].Width = (int)(grid.Width * 0.25);
            // The last-update date is text, so its header click does not sort automatically. The
            // hidden numeric DateTimeStamp keeps Automatic sorting.
            grid.Columns[Properties.Resources.ColumnLastDateUpd].SortMode = DataGridViewColumnSortMode.Programmatic;

            //userRef
            grid.Columns["userRef"].Visible = false;
            grid.Columns["userRef"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            // The other hidden columns get the same minimum width as Ref.
            grid.Columns["userRef"].Width = grid.Columns["userRef"].MinimumWidth;

            //full description
            grid.Columns["Full Description"].Visible = false;
            grid.Columns["Full Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            grid.Columns["Full Description"].Width = grid.Columns["Full Description"].MinimumWidth;

            //DateTimeStamp
            grid.Columns["DateTimeStamp"].Visible = false;
            grid.Columns["DateTimeStamp"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            grid.Columns["DateTimeStamp"].Width = grid.Columns["DateTimeStamp"].MinimumWidth;
            grid.Columns["DateTimeStamp"].SortMode = DataGridViewColumnSortMode.Automatic;
        }        

        /// <summary>
        /// Builds this layout from columns added straight to the grid instead of a bound table. In
        /// AddRange order they take indexes 0 to 3: id, name, volume and the start button.
        /// </summary>
        private void fillTableMultiTubProcess()
        {
            DataGridViewTextBoxColumn id = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn type = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn volume = new DataGridViewTextBoxColumn();
            // addANewProcessRow casts cells of this column to DataGridViewDisableButtonCell, so
            // the column must keep producing that cell type.
            DataGridViewDisableButtonColumn plot = new DataGridViewDisableButtonColumn();
            grid.Columns.AddRange(new DataGridViewColumn[] { id, type, volume, plot });

            //stepId
            id.Visible = false;
            id.HeaderText = "Id";
            id.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            //name
            type.Visible = true;
            type.HeaderText = Properties.Resources.MMGridColProcessName;
            type.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            type.DisplayIndex = 0;
            // Name, volume and button start at 45%, 35% and 20% of the grid width; for example, a
            // 400-pixel grid gives 180, 140 and 80 pixels.
            type.Width = (int)(grid.Width * 0.45);
            type.ReadOnly = true;
            type.SortMode = DataGridViewColumnSortMode.NotSortable;

            //volume
            volume.Visible = true;
            volume.HeaderText = Properties.Resources.MMGridColVolume;
            volume.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            volume.DisplayIndex = 1;
            volume.Width = (int)(grid.Width * 0.35);
            volume.ReadOnly = true;
            volume.SortMode = DataGridViewColumnSortMode.NotSortable;

            //plot column
            plot.Visible = true;
            plot.HeaderText = Properties.Resources.MMGridColStartTrigger;
            plot.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            plot.DisplayIndex = 2;
            // The button column is the only one here not marked read-only.
            plot.ReadOnly = false;
            plot.Width = (int)(grid.Width * 0.2);
        }

        /// <summary>
        /// Three columns: hidden Ref, couple name and QCR, which GridGenData_MouseUp reads back by
        /// index 0, 1 and 2.
        /// </summary>
        protected override void fillCouplesGrid()
        {
            DataTable userList = new DataTable("UserList");
            try
            {
                DataColumn typeRefCouple = new DataColumn("Ref", Type.GetType("System.Int32"));
                userList.Columns.Add(typeRefCouple);
                DataColumn typeCouple = new DataColumn(Properties.Resources.ColumnCouple, Type.GetType("System.String"));
                userList.Columns.Add(typeCouple);
                DataColumn typeQCR = new DataColumn(Properties.Resources.ColumnQCR, Type.GetType("System.String"));
                userList.Columns.Add(typeQCR);
                // The database fills the table built above, so the column names must match what
                // getCouplesAlmeniaADM writes.
                userList = parent.getDataBase.getCouplesAlmeniaADM(userList);
                // The table returned by getCouplesAlmeniaADM, not necessarily the one built above,
                // is the one bound.
                grid.DataSource = userList;
                styleCouplesGrid();
            }
            catch (Exception e)
            {
                // A failure shows the exception text and leaves the grid as it was when the error
                // occurred.
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Shows the couple name and QCR side by side and hides Ref.
        /// </summary>
        protected override void styleCouplesGrid()
        {
            //disable all columns
            for (int i = 0; i < (grid.ColumnCount - 1); i++)
            {
                // The last column is left to the explicit settings below.
                grid.Columns[i].Visible = false;
            }

            //ref
            grid.Columns["Ref"].Visible = false;
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            grid.Columns["Ref"].Width = grid.Columns["Ref"].MinimumWidth;

            //couple name
            grid.Columns[Properties.Resources.ColumnCouple].Visible = true;
            grid.Columns[Properties.Resources.ColumnCouple].HeaderText = Properties.Resources.ColumnCouple;
            grid.Columns[Properties.Resources.ColumnCouple].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnCouple].DisplayIndex = 0;
            // Couple name and QCR split the width evenly; for example, a 600-pixel grid gives 300
            // pixels each.
            grid.Columns[Properties.Resources.ColumnCouple].Width = (int)(grid.Width * 0.5);

            //qcr
            grid.Columns[Properties.Resources.ColumnQCR].Visible = true;
            // The column is found by ColumnQCR but titled with MMQCRColumnQCR, the same label the
            // other layouts use.
            grid.Columns[Properties.Resources.ColumnQCR].HeaderText = Properties.Resources.MMQCRColumnQCR;
            grid.Columns[Properties.Resources.ColumnQCR].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnQCR].DisplayIndex = 1;
            grid.Columns[Properties.Resources.ColumnQCR].Width = (int)(grid.Width * 0.5);

        }

        ////////////////////////////////////DATA GRID PROCESS MULTITUB HANDLERS///////////////////////////////////////
        //PLOT CHECKCOLUMN
        private void dgvProcessesToPlot_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Toggles the plot flag of a row in the "processXMacroViewerSelected" layout, then
            // asks the processes form to refresh its plotted data with false.
            int row = e.RowIndex;

            //checkbutton column to activate desactive n graphic
            if (e.ColumnIndex == 8)
            {
                // Index 11 is the hidden "Process Reference" flag, and index 8 the plot flag. An
                // ordinary process can always be toggled.
                if ((bool)grid.Rows[row].Cells[11].Value == false)
                {
                    // The plot column is read-only, so the value is flipped here: true becomes
                    // false and false becomes true.
                    if ((bool)grid.Rows[row].Cells[e.ColumnIndex].Value == true)
                    {
                        grid.Rows[row].Cells[e.ColumnIndex].Value = false;
                    }
                    else
                    {
                        grid.Rows[row].Cells[e.ColumnIndex].Value = true;
                    }
                    ((frmMultitubProcesses)getChild()).refreshMacroProcessesData(false);
                }
                else
                {                    
                    // A reference row toggles only while the form's view-references check box is
                    // cleared. With it checked, the click changes nothing and no refresh happens.
                    if (!((frmMultitubProcesses)getChild()).dataVisualizer.chBoxViewReferences.Checked)
                    {
                        if ((bool)grid.Rows[row].Cells[11].Value == true)
                        {
                            if ((bool)grid.Rows[row].Cells[e.ColumnIndex].Value == true)
                            {
                                grid.Rows[row].Cells[e.ColumnIndex].Value = false;
                            }
                            else
                            {
                                grid.Rows[row].Cells[e.ColumnIndex].Value = true;
                            }
                            ((frmMultitubProcesses)getChild()).refreshMacroProcessesData(false);
                        }
                    }
                }
            }
        }

        ////////////////////////////////////DATA GRID MACROS MULTITUB HANDLERS///////////////////////////////////////
        //EXECUTE MACRO ON MOUSE UP
        
        protected override void GridGenData_MouseUp(object sender, MouseEventArgs e)
        {
            // Stays -1 if reading the current row fails, which tells the catch block to stay
            // silent.
            int currentMouseOverRow = -1;

            try
            {
                // Uses the grid's current row, not the row under the pointer. With no current row,
                // CurrentRow is null and the resulting exception is swallowed.
                currentMouseOverRow = grid.CurrentRow.Index;

                switch (gridKind)
                {
                    case "macrosList":
                        // Stores the macro id from cell 0 for getMacroIdToCRU; int.Parse needs
                        // that text to be a whole number.
                        macroIdCRU = int.Parse(grid.Rows[currentMouseOverRow].Cells[0].Value.ToString());
                        frmMultitubProcessMacro frmLeft = (frmMultitubProcessMacro)getChild();
                        frmLeft.setMacroName = grid.Rows[currentMouseOverRow].Cells[1].Value.ToString();
                        // The name and the full description (cell 6) go to the form's edit fields
                        // and also to oldMacroCRUValues slots 0 and 1. This keeps a copy of the
                        // values as they were when the row was selected.
                        frmLeft.oldMacroCRUValues[0] = grid.Rows[currentMouseOverRow].Cells[1].Value.ToString();
                        frmLeft.setDescription = grid.Rows[currentMouseOverRow].Cells[6].Value.ToString();
                        frmLeft.oldMacroCRUValues[1] = grid.Rows[currentMouseOverRow].Cells[6].Value.ToString();
                        // true switches the form's macro buttons to their item-selected state.
                        frmLeft.cruMacroButtonsStatesAtSelectedItem(true);
                        break;
                    // Same handling as "macrosList", for the list built with the visible flag
                    // false.
                    case "macrosListNoVisible":
                        macroIdCRU = int.Parse(grid.Rows[currentMouseOverRow].Cells[0].Value.ToString());
                        frmMultitubProcessMacro frmLeft2 = (frmMultitubProcessMacro)getChild();
                        frmLeft2.setMacroName = grid.Rows[currentMouseOverRow].Cells[1].Value.ToString();
                        frmLeft2.oldMacroCRUValues[0] = grid.Rows[currentMouseOverRow].Cells[1].Value.ToString();
                        frmLeft2.setDescription = grid.Rows[currentMouseOverRow].Cells[6].Value.ToString();
                        frmLeft2.oldMacroCRUValues[1] = grid.Rows[currentMouseOverRow].Cells[6].Value.ToString();
                        frmLeft2.cruMacroButtonsStatesAtSelectedItem(true);
                        break;
                    case "couples administration":
                        // Stores the couple ref in refSelected and on the form, then loads the
                        // couple name and QCR into the text boxes and their old-value copies.
                        refSelected = int.Parse(grid.Rows[currentMouseOverRow].Cells[0].Value.ToString());
                        frmAlmeniaQCRMultitub frmCouples = (frmAlmeniaQCRMultitub)getChild();
                        frmCouples.refcouple = refSelected;
                        // A selected couple can be updated but not added again, so Update is
                        // enabled and Add disabled.
                        frmCouples.btnUpdate.Enabled = true;
                        frmCouples.btnAdd.Enabled = false;
                        frmCouples.txtAlmenia.Text = grid.Rows[currentMouseOverRow].Cells[1].Value.ToString();
                        frmCouples.oldAlmenia = frmCouples.txtAlmenia.Text;
                        frmCouples.txtMonitor.Text = grid.Rows[currentMouseOverRow].Cells[2].Value.ToString();
                        frmCouples.oldMonitor = frmCouples.txtMonitor.Text;
                        break;
                    case "processesXMacro":
                    case "allProcesses":
                        // A mouse release on either process grid detaches the binding-complete
                        // recolouring, but only while the flag still marks it as attached.
                        if (dataGridBindingCompleteEnabled)
                        {
                            disableDataGridBindingCompleteEvent();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions after a row index was read are shown; earlier ones, such as a missing
                // current row, are ignored.
                if (currentMouseOverRow != -1)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        //CHANGE TO MAIN TAB TEMP
        private void addANewProcessRow(int row, int cell)
        {
            // The clicked cell must be a DataGridViewDisableButtonCell; the cast throws for any
            // other cell type.
            DataGridViewDisableButtonCell b = (DataGridViewDisableButtonCell)grid.Rows[row].Cells[cell];

            // getSetIsStartProcess keeps a row from starting twice. The first click disables and
            // marks the button, and later clicks do nothing.
            if (!b.getSetIsStartProcess)
            {
                b.Enabled = false;
                b.getSetIsStartProcess = true;
                // Invalidate repaints the grid so the disabled button shows at once, before the
                // form opens the new tab.
                grid.Invalidate();

                ((frmOnlineProcesses)getChild()).setNewTabAndProcess(grid.Rows[row], row);
            }
        }

        //handlers process grid
        private void processGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks in column 3, the start button added last by fillTableMultiTubProcess,
            // start a process; clicks in other columns are ignored.
            if (e.ColumnIndex == 3)
            {
                int row = e.RowIndex;
                int cell = e.ColumnIndex;
                addANewProcessRow(row, cell);
            }
        }
    }
}
