/*
 * Binds a caller's DataGridView to one of several tables and keeps it styled and linked to the MDI
 * child form that owns it. setDataGrid stores the grid and a kind string, builds a DataTable
 * schema, fills it from parent.getDataBase or with placeholder rows, and applies a matching style
 * method. The stored kind then steers four things: the resize restyle, the child lookup in
 * getChild, the mouse-up handler that copies the current row into that child, and the combo
 * handlers that save a chosen couple. refSelected is shared selection state, with -1 meaning none.
 * Nothing works until setDataGrid has set grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace AlmeNia
{
    /// <summary>
    /// Derives from Form, but every method acts on the grid given to setDataGrid, not on controls
    /// of its own. The fill methods, style methods and event handlers share grid, gridKind,
    /// refSelected and the combo-edit fields. They therefore depend on setDataGrid having run for
    /// the current kind.
    /// </summary>
    class dataGrid : Form
    {
        /// <summary>
        /// Supplies getDataBase for the queries, getParameters for the step lists the combo
        /// handlers update, and MdiChildren for getChild. It is set once by the constructor.
        /// </summary>
        protected ParentForm parent = null;
        /// <summary>
        /// Ref of the chosen record, -1 when nothing is chosen. The mouse-up handler sets it from
        /// column 0 of the current row for users and couples. fillCurvesParameters treats -1 as a
        /// new template (blank rows, editable couple combo) and any other value as the template to
        /// load. fillParentParameters also stamps that value on each StepTemplate.
        /// </summary>
        internal int refSelected;
        internal int stepSelected;
        /// <summary>
        /// Grid being managed. It is null until setDataGrid, so calling getSelectedRow or any fill
        /// or style method first throws NullReferenceException.
        /// </summary>
        protected DataGridView grid;
        /// <summary>
        /// Kind copied from setDataGrid's argument when that argument is one of its cases. The
        /// resize, mouse-up, getChild and EndEdit switches compare against the same literals, so a
        /// new kind has to be added to each switch that should handle it. The empty starting value
        /// matches no case.
        /// </summary>
        protected string gridKind;
        /// <summary>
        /// Row count of the template loaded by fillCurvesParameters. The blank-row path leaves it
        /// unchanged.
        /// </summary>
        internal int gridRows;
        /// <summary>
        /// Combo editing control last shown by the grid, captured in grid_EditingControlShowing.
        /// EndEdit does nothing while it is null, and the combo handlers read its SelectedValue and
        /// DataSource.
        /// </summary>
        private ComboBox gridCombo = null;
        private CheckBox checkBox = null;
        /// <summary>
        /// Cell that was current when the combo editor appeared. Its RowIndex is the row the combo
        /// handlers update in the DataTable, the step template list and the step curve data, so
        /// those lists must share row order with the grid.
        /// </summary>
        private DataGridViewCell currentCell = null;
        /// <summary>
        /// Number of blank rows fillCurvesParameters creates when refSelected is -1. For example, 3
        /// gives washing numbers 1, 2 and 3; zero yields an empty table.
        /// </summary>
        internal short washNumber;
        /// <summary>
        /// Single fully transparent color: alpha 0 over white.
        /// </summary>
        internal Color[] transparentColor = {Color.FromArgb(0,255,255,255)};
        /// <summary>
        /// Fixed palette built with FromArgb(r, g, b). That overload sets alpha to 255, so every
        /// entry is opaque.
        /// </summary>
        internal Color[] plotColors = {
            Color.FromArgb(223, 103,100),
            Color.FromArgb(156,  54, 103),
            Color.FromArgb(060,  041,108),
            Color.FromArgb(022, 232, 162),
            Color.FromArgb(086, 165,  84),
            Color.FromArgb(241,  60, 224),
            Color.FromArgb(094,  094,149),
            Color.FromArgb(048, 195, 254),
            Color.FromArgb(013, 197,  143),
            Color.FromArgb(046, 205, 122),
            Color.FromArgb(228, 212, 11),
            Color.FromArgb(069, 132, 138),
            Color.FromArgb(165,  32,  81),
            Color.FromArgb(026, 145,  26),
            Color.FromArgb(103,  31, 185),
            Color.FromArgb(200,  3,  161),
            Color.FromArgb(204, 220,  75),
            Color.FromArgb(154, 33,  243),
            Color.FromArgb(244, 174,  163),
            Color.FromArgb(101, 142,112),
            Color.FromArgb(214, 13,   91),
            Color.FromArgb(240, 48,  20),
            Color.FromArgb(151,  17,  32),
            Color.FromArgb(201, 76,  28),
            Color.FromArgb(142, 68, 203),
            Color.FromArgb(122, 199, 164),
            Color.FromArgb(68,  68,  193),
            Color.FromArgb(236, 97,  240),
            Color.FromArgb(47,  74,  178),
            Color.FromArgb(22,  79,  212),
            Color.FromArgb(230, 64,  144),
            Color.FromArgb(224, 66,  132),
            Color.FromArgb(190, 117, 237),
            Color.FromArgb(165, 48,  241),
            Color.FromArgb(128,   3,  143),
            Color.FromArgb(47,  11,  220),
            Color.FromArgb(41,  122, 230),
            Color.FromArgb(252, 32,   74),
            Color.FromArgb(173, 232, 171),
            Color.FromArgb(106, 193, 229),
            Color.FromArgb(97, 128,  192),
            Color.FromArgb(74,  226,  12),
            Color.FromArgb(138, 173,   1),
            Color.FromArgb(71,  186,  82),
            Color.FromArgb(182, 158,  19),
            Color.FromArgb(206, 108,  93),
            Color.FromArgb(096,  000, 62),
            Color.FromArgb(212, 237, 212),
            Color.FromArgb(237, 231,  31),
            Color.FromArgb(69,   50,  89),
            Color.FromArgb(215,  84, 178),
            Color.FromArgb(8,   67,  175),
            Color.FromArgb(48,   53,  32),
            Color.FromArgb(131, 163,  92),
            Color.FromArgb(219, 224, 190),
            Color.FromArgb(148, 71,  128),
            Color.FromArgb(54,  221, 124),
            Color.FromArgb(77,  10,  193),
            Color.FromArgb(166, 139, 145),
            Color.FromArgb(135, 92,  249),
            Color.FromArgb(235, 68,  123),
            Color.FromArgb(165, 110, 102),
            Color.FromArgb(158, 174,  90),
            Color.FromArgb(099, 158,  54),
            Color.FromArgb(61,  219,  91),
            Color.FromArgb(225, 248,  13),
            Color.FromArgb(22,   89, 160),
            Color.FromArgb(157,  15,  83),
            Color.FromArgb(219, 137,  74),
            Color.FromArgb(239,  96, 182),
            Color.FromArgb(029, 068,  216),
            Color.FromArgb(037, 151,  94),
            Color.FromArgb(224,  51, 113),
            Color.FromArgb(224, 151, 113),
            Color.FromArgb(87,   244,152),
            Color.FromArgb(38,   210,  63),
            Color.FromArgb(70,    16,  45),
            Color.FromArgb(102,  195, 146),
            Color.FromArgb(132,  212,   2),
            Color.FromArgb(89,    77,  53),
            Color.FromArgb(40,    202,227),
            Color.FromArgb(28,    173,  77),
            Color.FromArgb(28,    173,  77),
            Color.FromArgb(162,    69,  89),
            Color.FromArgb(92,    23,  68),
            Color.FromArgb(252,    01, 197),
            Color.FromArgb(154,  189,  99),
            Color.FromArgb(08,    119,  60),
            Color.FromArgb(19,   149, 121),
            Color.FromArgb(28,   137, 155),
            Color.FromArgb(36,   151, 110),
            Color.FromArgb(214,  203,  73),
            Color.FromArgb(40,   183, 103),
            Color.FromArgb(40,   183, 103),
            Color.FromArgb(74,   58,   70),
            Color.FromArgb(74,   130, 140),

            Color.FromArgb(229,  233,247),
            Color.FromArgb(231, 104,194),
            Color.FromArgb(204, 133, 23),
            Color.FromArgb(157, 80, 212)


        };


        /// <summary>
        /// Stores the parent and resets the selection and counters. gridKind starts empty, so no
        /// handler switch matches until setDataGrid runs.
        /// </summary>
        public dataGrid(ParentForm parentcaller)
        {
            parent = parentcaller;
            refSelected = -1;
            stepSelected = -1;
            washNumber = 0;
            gridRows = 0;
            gridKind = "";
        }

        /// <summary>
        /// Returns the index of a selected row, or -1 when no row is selected. The loop overwrites
        /// the result on each pass, so with several rows selected the value comes from the last
        /// entry in SelectedRows. For example, with SelectedRows holding rows 4 and 2 in that
        /// order, it returns 2. The loop bound is the count of rows in the Selected state.
        /// </summary>
        public int getSelectedRow()
        {
            int selectedrowindex = -1;
            int cnt = grid.Rows.GetRowCount(DataGridViewElementStates.Selected);
            if(cnt > 0){
                for(int i = 0; i < cnt; i++){
                    selectedrowindex = grid.SelectedRows[i].Index;
                }
            }
            return selectedrowindex;
        }


        /// <summary>
        /// Binds the helper to gridtofill and fills it for kind. For a recognised kind it records
        /// gridKind, detaches the handlers that kind uses, runs its fill method and attaches them
        /// again. The fill therefore runs with those handlers off, and each handler ends up
        /// attached once. For an unknown kind the grid reference and resize handler are still set,
        /// but gridKind and the grid contents stay as they were.
        /// </summary>
        public virtual void setDataGrid(string kind, DataGridView gridtofill) {
            grid = gridtofill;
            // The handler is removed before it is added, so repeated calls to setDataGrid on the
            // same grid keep one subscription.
            grid.ClientSizeChanged -= new EventHandler(GridGenData_ClientSizeChanged);
            grid.ClientSizeChanged += new EventHandler(GridGenData_ClientSizeChanged);
            switch (kind) {
                case "process run":
                    gridKind = kind;
                    grid.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    fillProcessRunGrid();
                    grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    break;
                // Uses the same fill as "process run". Only gridKind differs, which changes the
                // child form getChild finds and means resize does not restyle this grid.
                case "process online":
                    gridKind = kind;
                    grid.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    fillProcessRunGrid();
                    grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    break;
                case "processes summary":
                    gridKind = kind;
                    grid.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    fillGridSummaryProcesses();
                    grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    break;
                case "processes param summary":
                    gridKind = kind;
                    grid.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    fillGridProcessParamSummary();
                    grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    break;
                // The run grid also takes edits, so the editor, end-of-edit and content-click
                // handlers are cycled around the fill together with MouseUp.
                case "processes param run":
                    gridKind = kind;
                    grid.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    grid.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(this.grid_EditingControlShowing);
                    grid.CellEndEdit -= new DataGridViewCellEventHandler(this.grid_CellEndEdit);
                    grid.CellContentClick -= new DataGridViewCellEventHandler(this.grid_CellContentClick);
                    fillGridProcessParamRun();
                    grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.grid_EditingControlShowing);
                    grid.CellEndEdit += new DataGridViewCellEventHandler(this.grid_CellEndEdit);
                    grid.CellContentClick += new DataGridViewCellEventHandler(this.grid_CellContentClick);
                    break;
                // This kind also commits each dirty cell at once through
                // dataGridView1_CurrentCellDirtyStateChanged. All four handlers follow the same
                // remove, fill, add order around fillCurvesParameters.
                case "curves params":
                    gridKind = kind;
                    grid.MouseUp -= new MouseEventHandler(this.GridGenData_MouseUp);
                    grid.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(this.grid_EditingControlShowing);
                    grid.CellEndEdit -= new DataGridViewCellEventHandler(this.grid_CellEndEdit);
                    grid.CurrentCellDirtyStateChanged -= new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged); 
                    fillCurvesParameters();
                    grid.MouseUp += new MouseEventHandler(this.GridGenData_MouseUp);
                    grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.grid_EditingControlShowing);
                    grid.CellEndEdit += new DataGridViewCellEventHandler(this.grid_CellEndEdit);
                    grid.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged); 
                    break;
                case "users administration":
                    gridKind = kind;
                    grid.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    fillUserGrid();
                    grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    break;
                case "couples administration":
                    gridKind = kind;
                    grid.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    fillCouplesGrid();
                    grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GridGenData_MouseUp);
                    break;
            } 
        }
        /// <summary>
        /// Builds the couples schema (Ref, couple name, QCR), lets getCouplesAlmeniaADM fill it,
        /// then binds and styles the returned table. Column names come from resources and must
        /// match those used by styleCouplesGrid. The couples branch of the mouse-up handler reads
        /// cells 0 to 2 by position. Any exception, from the query or from a style lookup, is shown
        /// with its full text, and the grid keeps whatever was applied before the failure.
        /// </summary>
        protected virtual void fillCouplesGrid() {
            DataTable dataTable = new DataTable("UserList");

            try {

                DataColumn dc1 = new DataColumn("Ref", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn(Properties.Resources.ColumnCouple, Type.GetType("System.String"));
                dataTable.Columns.Add(dc2);

                DataColumn dc3 = new DataColumn(Properties.Resources.ColumnQCR, Type.GetType("System.String"));
                dataTable.Columns.Add(dc3);

                // The returned table replaces the local one, so the grid gets whatever columns it
                // comes back with. The style method then finds them by the names set above.
                dataTable = parent.getDataBase.getCouplesAlmeniaADM(dataTable);
                grid.DataSource = dataTable;

                styleCouplesGrid();
            }
            catch (Exception exc) {
                MessageBox.Show(exc.ToString());
            }
        }
        /// <summary>
        /// The loop stops one short of ColumnCount, so it hides every column except the last, and
        /// the named columns are then shown again. With the three bound columns, Ref and couple are
        /// hidden first and QCR is left as is. Couple and QCR are then shown, each set to half the
        /// grid width.
        /// </summary>
        protected virtual void styleCouplesGrid() {
            for (int i = 0; i < grid.ColumnCount - 1; i++) {
                grid.Columns[i].Visible = false;                
            }
            grid.Columns["Ref"].Visible = false;
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            grid.Columns["Ref"].Width = grid.Columns["Ref"].MinimumWidth;

            grid.Columns[Properties.Resources.ColumnCouple].Visible = true;
            grid.Columns[Properties.Resources.ColumnCouple].HeaderText = Properties.Resources.ColumnCouple;
            grid.Columns[Properties.Resources.ColumnCouple].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnCouple].DisplayIndex = 0;
            grid.Columns[Properties.Resources.ColumnCouple].Width = (int)(grid.Width * 0.50);

            grid.Columns[Properties.Resources.ColumnQCR].Visible = true;
            grid.Columns[Properties.Resources.ColumnQCR].HeaderText = Properties.Resources.ColumnQCR;
            grid.Columns[Properties.Resources.ColumnQCR].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnQCR].DisplayIndex = 1;
            grid.Columns[Properties.Resources.ColumnQCR].Width = (int)(grid.Width * 0.50);

        }
        
        /// <summary>
        /// Builds the user schema (Ref, user, password, admin flag), loads it with getUsers and
        /// binds it. It then passes the current selection and the user count to the frmUserAdm
        /// child before styling. If no child named frmUserAdm is open, getChild returns null and
        /// the first assignment throws. The catch then shows the error and styleGridUsers is
        /// skipped.
        /// </summary>
        private void fillUserGrid() {

            DataTable dataTable = new DataTable("UserList");

            try {

                DataColumn dc1 = new DataColumn("Ref", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn(Properties.Resources.ColumnUser, Type.GetType("System.String"));
                dataTable.Columns.Add(dc2);

                DataColumn dc3 = new DataColumn(Properties.Resources.ColumnPass, Type.GetType("System.String"));
                dataTable.Columns.Add(dc3);

                DataColumn dc4 = new DataColumn(Properties.Resources.ColumnAdm, Type.GetType("System.String"));
                dataTable.Columns.Add(dc4);

                dataTable = parent.getDataBase.getUsers(dataTable);
                grid.DataSource = dataTable;
                // The cast relies on the users-administration mapping in getChild. A form with
                // that name but of another type makes the cast throw into the same catch.
                frmUserAdm  child = (frmUserAdm)getChild();
                child.userSelected =refSelected;
                child.nUsers = dataTable.Rows.Count;
                styleGridUsers();
            }catch(Exception exc){
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Hides and deselects all columns but the last, then shows user, password and admin at 37,
        /// 37 and 25 percent of the grid width. An 800-pixel grid gives 296, 296 and 200. The admin
        /// column is last in the schema, so the loop leaves it untouched and only the explicit
        /// lines below change it.
        /// </summary>
        private void styleGridUsers() {

            for (int i = 0; i < grid.ColumnCount - 1; i++) {
                grid.Columns[i].Visible = false;
                grid.Columns[i].Selected = false;
            }
            grid.Columns["Ref"].Visible = false;
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            grid.Columns["Ref"].Width = grid.Columns["Ref"].MinimumWidth;

            grid.Columns[Properties.Resources.ColumnUser].Visible = true;
            grid.Columns[Properties.Resources.ColumnUser].HeaderText = Properties.Resources.ColumnUser;
            grid.Columns[Properties.Resources.ColumnUser].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnUser].DisplayIndex = 0;
            grid.Columns[Properties.Resources.ColumnUser].Width = (int)(grid.Width * 0.37);

            grid.Columns[Properties.Resources.ColumnPass].Visible = true;
            grid.Columns[Properties.Resources.ColumnPass].HeaderText = Properties.Resources.ColumnPass;
            grid.Columns[Properties.Resources.ColumnPass].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnPass].DisplayIndex = 1;
            grid.Columns[Properties.Resources.ColumnPass].Width = (int)(grid.Width * 0.37);

            grid.Columns[Properties.Resources.ColumnAdm].Visible = true;
            grid.Columns[Properties.Resources.ColumnAdm].HeaderText = Properties.Resources.ColumnAdm;
            grid.Columns[Properties.Resources.ColumnAdm].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnAdm].DisplayIndex = 2;
            grid.Columns[Properties.Resources.ColumnAdm].Width = (int)(grid.Width * 0.25);

        }

        /// <summary>
        /// Builds the seven-column process summary schema and loads it with getProcessesV1. Its
        /// first column is named from ColumnProcessRef, while the style method looks that column up
        /// as the literal "Ref", so the two must hold the same text. A name lookup that finds no
        /// column returns null, so the style line throws and this catch reports it.
        /// </summary>
        private void fillGridSummaryProcesses() {
 
            DataTable dataTable = new DataTable("Processes");

            try{

                DataColumn dc1 = new DataColumn(Properties.Resources.ColumnProcessRef, Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn(Properties.Resources.ColumnProduct, Type.GetType("System.String"));
                dataTable.Columns.Add(dc2);

                DataColumn dc3 = new DataColumn(Properties.Resources.ColumnBatch, Type.GetType("System.String"));
                dataTable.Columns.Add(dc3);

                DataColumn dc4 = new DataColumn(Properties.Resources.ColumnWashings, Type.GetType("System.Int16"));
                dataTable.Columns.Add(dc4);

                DataColumn dc5 = new DataColumn(Properties.Resources.ColumnUser, Type.GetType("System.String"));
                dataTable.Columns.Add(dc5);

                DataColumn dc6 = new DataColumn(Properties.Resources.ColumnIni, Type.GetType("System.String"));
                dataTable.Columns.Add(dc6);

                DataColumn dc7 = new DataColumn(Properties.Resources.ColumnEnd, Type.GetType("System.String"));
                dataTable.Columns.Add(dc7);

                dataTable = parent.getDataBase.getProcessesV1(dataTable);
                grid.DataSource = dataTable;
                styleGridSummaryProcesses();
            }catch(Exception exc){
                MessageBox.Show(exc.ToString());
            }
        }
        /// <summary>
        /// Also runs on every resize for this kind, so widths are recomputed from the current grid
        /// width. Product is 16, batch 24, washings 10, user 14, ColumnIni 18 and ColumnEnd 18
        /// percent, which sum to 100. Every shown column is set read-only and unsortable, except
        /// ColumnIni, whose ReadOnly flag is not changed here.
        /// </summary>
        private void styleGridSummaryProcesses(){
            
            for (int i = 0; i < grid.ColumnCount - 1; i++) {
                grid.Columns[i].Visible = false;
            }
            grid.Columns["Ref"].Visible = false;
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            grid.Columns[Properties.Resources.ColumnProduct].Visible = true;
            grid.Columns[Properties.Resources.ColumnProduct].HeaderText = Properties.Resources.ColumnProduct;
            grid.Columns[Properties.Resources.ColumnProduct].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnProduct].DisplayIndex = 0;
            grid.Columns[Properties.Resources.ColumnProduct].Width = (int)(grid.Width * 0.16);
            grid.Columns[Properties.Resources.ColumnProduct].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnProduct].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnBatch].Visible = true;
            grid.Columns[Properties.Resources.ColumnBatch].HeaderText = Properties.Resources.ColumnBatch;
            grid.Columns[Properties.Resources.ColumnBatch].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnBatch].DisplayIndex = 1;
            grid.Columns[Properties.Resources.ColumnBatch].Width = (int)(grid.Width * 0.24);
            grid.Columns[Properties.Resources.ColumnBatch].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnBatch].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnWashings].Visible = true;
            grid.Columns[Properties.Resources.ColumnWashings].HeaderText = Properties.Resources.ColumnWashings;
            grid.Columns[Properties.Resources.ColumnWashings].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnWashings].DisplayIndex = 2;
            grid.Columns[Properties.Resources.ColumnWashings].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnWashings].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnWashings].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnUser].Visible = true;
            grid.Columns[Properties.Resources.ColumnUser].HeaderText = Properties.Resources.ColumnUser;
            grid.Columns[Properties.Resources.ColumnUser].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnUser].DisplayIndex = 3;
            grid.Columns[Properties.Resources.ColumnUser].Width = (int)(grid.Width * 0.14);
            grid.Columns[Properties.Resources.ColumnUser].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnUser].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnIni].Visible = true;
            grid.Columns[Properties.Resources.ColumnIni].HeaderText = Properties.Resources.ColumnIni;
            grid.Columns[Properties.Resources.ColumnIni].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnIni].DisplayIndex = 4;
            grid.Columns[Properties.Resources.ColumnIni].Width = (int)(grid.Width * 0.18);
            grid.Columns[Properties.Resources.ColumnIni].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnEnd].Visible = true;
            grid.Columns[Properties.Resources.ColumnEnd].HeaderText = Properties.Resources.ColumnEnd;
            grid.Columns[Properties.Resources.ColumnEnd].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnEnd].DisplayIndex = 5;
            grid.Columns[Properties.Resources.ColumnEnd].Width = (int)(grid.Width * 0.18);
            grid.Columns[Properties.Resources.ColumnEnd].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnEnd].SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        /// <summary>
        /// Rebuilds the shared step template list from the loaded template table, one StepTemplate
        /// per row in row order. List index i therefore matches grid row i for
        /// comboGridProductTemplate. Values are read by position: 0 step id, 1 couple id, 2 washing
        /// number, 3 name and 6 the tf column; templateId is the current refSelected. The direct
        /// casts unbox, so a DBNull in columns 0 to 3 throws InvalidCastException, which the
        /// caller's catch reports.
        /// </summary>
        private void fillParentParameters(DataTable dataTable){
            List<StepTemplate> templates = parent.getParameters.getProcessTemplate.stepTemplateList;
            if (templates.Count > 0) { templates.Clear(); }
            for (int i = 0; i < dataTable.Rows.Count; i++) {
                DataRow row = dataTable.Rows[i];
                StepTemplate stepTemplate = new StepTemplate();
                stepTemplate.stepId = (int)row[0];
                stepTemplate.almeniaId = (int)row[1];
                stepTemplate.stepNumber = (short)row[2];
                stepTemplate.stepName = (string)row[3];
                stepTemplate.templateId = refSelected;
                // tf is stored as Single, so it goes through its text. A value of 12 prints as
                // "12" and parses; a fractional value such as 12.5 makes int.Parse throw
                // FormatException.
                stepTemplate.tf = int.Parse(row[6].ToString());
                templates.Add(stepTemplate);
            }
        }
        
        /// <summary>
        /// Builds the curves parameter schema and fills it one of two ways, then styles it and
        /// appends the couple combo column. With refSelected above -1 it loads that template from
        /// the database, records the row count and copies the rows into the step template list.
        /// With -1 it creates washNumber placeholder rows instead. Every combo cell then gets a
        /// starting couple; if the couple list is empty, a warning is shown and the grid is
        /// unbound.
        /// </summary>
        private void fillCurvesParameters() {
            DataTable dataTable = new DataTable("CurvesParams");
            try {

                DataColumn dc1 = new DataColumn("Ref", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn("CoupleId", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc2);

                DataColumn dc3 = new DataColumn(Properties.Resources.ColumnWashingNum, Type.GetType("System.Int16"));
                dataTable.Columns.Add(dc3);

                DataColumn dc4 = new DataColumn(Properties.Resources.ColumnWashingName, Type.GetType("System.String"));
                dataTable.Columns.Add(dc4);

                DataColumn dc6 = new DataColumn(Properties.Resources.Columnt50, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc6);

                DataColumn dc7 = new DataColumn(Properties.Resources.ColumnP, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc7);

                DataColumn dc8 = new DataColumn(Properties.Resources.Columntf, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc8);

                DataColumn dc9 = new DataColumn("tf_aux", Type.GetType("System.Single"));
                dataTable.Columns.Add(dc9);

                if (refSelected > -1) {
                    dataTable = parent.getDataBase.getAllFromASelectedProcessTemplate(refSelected, dataTable);
                    gridRows = dataTable.Rows.Count;
                    grid.DataSource = dataTable;
                    fillParentParameters(dataTable);
                } else {

                    // Placeholder rows carry -1 in Ref and CoupleId, a 1-based washing number, an
                    // empty name and zeros in the value columns. For example, washNumber 2 gives
                    // rows numbered 1 and 2.
                    DataRow dr = null;
                    for (int i = 0; i < washNumber; i++) {
                        dr = dataTable.NewRow();
                        dr[0] = -1;
                        dr[1] = -1;
                        dr[2] = i + 1;
                        dr[3] = "";
                        dr[4] = 0;
                        dr[5] = 0;
                        dr[6] = 0;
                        dr[7] = 0;
                        dataTable.Rows.Add(dr);
                    }
                    grid.DataSource = dataTable;
                }
                
                // At this point tf_aux is the last column, so the style's hide loop skips it and
                // its own line hides it. The combo column is appended afterwards and is last on
                // later resizes, so those restyles leave it visible.
                basicStyleCurvesParameters();

                if (addComboBoxColumns()) {
                    DataTable data;
                    int i = 0;
                    // The counter i pairs grid row i with dataTable.Rows[i] for the
                    // loaded-template branch.
                    foreach (DataGridViewRow item in grid.Rows) {

                        DataGridViewComboBoxCell ccc = item.Cells[Properties.Resources.ColumnCouple] as DataGridViewComboBoxCell;
                        if (ccc != null) {
                            data = (DataTable)ccc.DataSource;
                            // Rows[0] exists here because addComboBoxColumns returns true only for
                            // a non-empty couple table. The default is the first field of that
                            // row, while the combo's ValueMember is coupleId, so the table is
                            // expected to hold coupleId first. For a new template every row starts
                            // with that couple and stays editable. For a loaded template each row
                            // shows the CoupleId stored in its own data row.
                            object[] myClientArray = data.Rows[0].ItemArray;
                            if (refSelected == -1) {
                                ccc.Value = (int)myClientArray[0];
                                ccc.ReadOnly = false;
                            } else {
                                DataRow dr = dataTable.Rows[i];
                                ccc.Value = (int)dr[1];
                            }
                        }
                        i++;
                    }
                    
                } else {
                    MessageBox.Show(Properties.Resources.WarningNoCouplesAvailable, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    grid.DataSource = null; 
                }
            }
            catch (Exception exc) {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Shows the washing number, name, t50, P and tf columns and hides Ref, CoupleId and
        /// tf_aux. It runs from fillCurvesParameters and on every resize while the grid is bound.
        /// Editability depends on refSelected: a new template lets the name be typed and locks tf.
        /// A loaded template locks the name and leaves tf editable only in rows whose tf is
        /// non-zero, so a row with tf 0 is read-only and one with 15 is not.
        /// </summary>
        private void basicStyleCurvesParameters() {

            for (int i = 0; i < grid.ColumnCount - 1; i++) {
                grid.Columns[i].Visible = false;
            }

            grid.Columns["Ref"].Visible = false;
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            grid.Columns["CoupleId"].Visible = false;
            grid.Columns["CoupleId"].HeaderText = "CoupleId";
            grid.Columns["CoupleId"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            grid.Columns[Properties.Resources.ColumnWashingNum].Visible = true;
            grid.Columns[Properties.Resources.ColumnWashingNum].HeaderText = Properties.Resources.ColumnWashingNum;
            grid.Columns[Properties.Resources.ColumnWashingNum].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnWashingNum].DisplayIndex = 0;
            grid.Columns[Properties.Resources.ColumnWashingNum].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnWashingNum].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnWashingNum].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnWashingName].Visible = true;
            grid.Columns[Properties.Resources.ColumnWashingName].HeaderText = Properties.Resources.ColumnWashingName;
            grid.Columns[Properties.Resources.ColumnWashingName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnWashingName].DisplayIndex = 1;
            grid.Columns[Properties.Resources.ColumnWashingName].Width = (int)(grid.Width * 0.29);
            grid.Columns[Properties.Resources.ColumnWashingName].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.Columnt50].Visible = true;
            grid.Columns[Properties.Resources.Columnt50].HeaderText = Properties.Resources.Columnt50;
            grid.Columns[Properties.Resources.Columnt50].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt50].DisplayIndex = 2;
            grid.Columns[Properties.Resources.Columnt50].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.Columnt50].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnP].Visible = true;
            grid.Columns[Properties.Resources.ColumnP].HeaderText = Properties.Resources.ColumnP;
            grid.Columns[Properties.Resources.ColumnP].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnP].DisplayIndex = 3;
            grid.Columns[Properties.Resources.ColumnP].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnP].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnP].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.Columntf].Visible = true;
            grid.Columns[Properties.Resources.Columntf].HeaderText = Properties.Resources.Columntf;
            grid.Columns[Properties.Resources.Columntf].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columntf].DisplayIndex = 4;
            grid.Columns[Properties.Resources.Columntf].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.Columntf].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns["tf_aux"].Visible = false;
            grid.Columns["tf_aux"].HeaderText = "tf_aux";
            grid.Columns["tf_aux"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            if (refSelected == -1) {
                grid.Columns[Properties.Resources.ColumnWashingName].ReadOnly = false;
                grid.Columns[Properties.Resources.Columntf].ReadOnly = true;
            } else {            
                grid.Columns[Properties.Resources.ColumnWashingName].ReadOnly = true;
                if (grid.Rows.Count > 0) {
                    for (int i = 0; i < grid.Rows.Count; i++) {
                        // The value is parsed through its text because the column is Single. A
                        // DBNull cell prints as an empty string, which float.Parse rejects.
                        if (float.Parse(grid.Rows[i].Cells[Properties.Resources.Columntf].Value.ToString()) == 0) {
                            grid.Rows[i].Cells[Properties.Resources.Columntf].ReadOnly = true;
                        } else {
                            grid.Rows[i].Cells[Properties.Resources.Columntf].ReadOnly = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the couple combo column and points it at the couple table. It names the column
        /// with the ColumnCouple resource so cells can be fetched by that name, then appends it as
        /// the last grid column. The column is added even when the couple table is empty. The
        /// return value, true only when the table has rows, tells fillCurvesParameters whether to
        /// seed values or unbind the grid.
        /// </summary>
        private bool addComboBoxColumns() {
            bool goodBox = false;
            DataGridViewComboBoxColumn cbc = createComboBoxColumn();
            goodBox = SetAlternateChoicesUsingDataSource(cbc);
            cbc.Name = Properties.Resources.ColumnCouple;
            cbc.HeaderText = Properties.Resources.ColumnCouple;

            grid.Columns.Add(cbc);
            return goodBox;
        }
        /// <summary>
        /// Sets the column's list from getCouplesAlmeniaQCR, showing coupleName and storing
        /// coupleId as each cell's value, and reports whether any couple exists. The result is cast
        /// to DataTable, so any other data source type throws InvalidCastException into the
        /// caller's catch.
        /// </summary>
        private bool SetAlternateChoicesUsingDataSource(DataGridViewComboBoxColumn comboboxColumn)
        {
            comboboxColumn.DataSource = parent.getDataBase.getCouplesAlmeniaQCR();
            comboboxColumn.DisplayMember = "coupleName";
            comboboxColumn.ValueMember = "coupleId";
            if (((DataTable)comboboxColumn.DataSource).Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Width is 29 percent of the grid width at creation. It is not recomputed on resize,
        /// because the curves style method never touches this column.
        /// </summary>
        private DataGridViewComboBoxColumn createComboBoxColumn() {
            DataGridViewComboBoxColumn dcbc = new DataGridViewComboBoxColumn();
            
            dcbc.HeaderText = Properties.Resources.ColumnCouple;
            dcbc.Width = (int)(grid.Width * 0.29);
            dcbc.FlatStyle = FlatStyle.Flat;

            // Only a new template (no ref selected) leaves the column editable at creation;
            // fillCurvesParameters also unlocks each of its cells.
            if (refSelected == -1) {
                dcbc.ReadOnly = false;
            } else {
                dcbc.ReadOnly = true;
            }
            return dcbc;
        }

        /// <summary>
        /// Builds the process list schema (ref, name, washings, last user, last date, userRef),
        /// loads it with getProcessesForANewOne and styles it. The same fill serves both the
        /// "process run" and "process online" kinds. As in the summary fill, the first column's
        /// resource name must equal the "Ref" literal used by the style method.
        /// </summary>
        private void fillProcessRunGrid() {
            DataTable dataTable = new DataTable("ProcessRun");

            try{

                DataColumn dc1 = new DataColumn(Properties.Resources.ColumnProcessRef, Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn(Properties.Resources.ColumnName, Type.GetType("System.String"));
                dataTable.Columns.Add(dc2);

                DataColumn dc3 = new DataColumn(Properties.Resources.ColumnWashings, Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc3);

                DataColumn dc4 = new DataColumn(Properties.Resources.ColumnLastUserUpd, Type.GetType("System.String"));
                dataTable.Columns.Add(dc4);

                DataColumn dc5 = new DataColumn(Properties.Resources.ColumnLastDateUpd, Type.GetType("System.String"));
                dataTable.Columns.Add(dc5);

                DataColumn dc6 = new DataColumn("userRef", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc6);

                dataTable = parent.getDataBase.getProcessesForANewOne(dataTable);
                grid.DataSource = dataTable;
                styleGridProcessToRun();
            }catch(Exception exc){
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Hides all but the last column, then shows name, washings, last user and last date at 29,
        /// 15, 25 and 25 percent. A 1000-pixel grid gives 290, 150, 250 and 250. userRef is last,
        /// so the loop skips it and its own line hides it at minimum width. This runs again on
        /// every resize, but for the "process run" kind only.
        /// </summary>
        private void styleGridProcessToRun() {

            for (int i = 0; i < grid.ColumnCount - 1; i++) {            
                grid.Columns[i].Visible = false;
            }
            grid.Columns["Ref"].Visible = false;
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            grid.Columns["Ref"].Width = grid.Columns["Ref"].MinimumWidth;

            grid.Columns[Properties.Resources.ColumnName].Visible = true;
            grid.Columns[Properties.Resources.ColumnName].HeaderText = Properties.Resources.ColumnName;
            grid.Columns[Properties.Resources.ColumnName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnName].DisplayIndex = 0;
            grid.Columns[Properties.Resources.ColumnName].Width = (int)(grid.Width * 0.29);



            grid.Columns[Properties.Resources.ColumnWashings].Visible = true;
            grid.Columns[Properties.Resources.ColumnWashings].HeaderText = Properties.Resources.ColumnWashings;
            grid.Columns[Properties.Resources.ColumnWashings].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnWashings].DisplayIndex = 1;
            grid.Columns[Properties.Resources.ColumnWashings].Width = (int)(grid.Width * 0.15);

            grid.Columns[Properties.Resources.ColumnLastUserUpd].Visible = true;
            grid.Columns[Properties.Resources.ColumnLastUserUpd].HeaderText = Properties.Resources.ColumnLastUserUpd;
            grid.Columns[Properties.Resources.ColumnLastUserUpd].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnLastUserUpd].DisplayIndex = 2;
            grid.Columns[Properties.Resources.ColumnLastUserUpd].Width = (int)(grid.Width * 0.25);

            grid.Columns[Properties.Resources.ColumnLastDateUpd].Visible = true;
            grid.Columns[Properties.Resources.ColumnLastDateUpd].HeaderText = Properties.Resources.ColumnLastDateUpd;
            grid.Columns[Properties.Resources.ColumnLastDateUpd].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnLastDateUpd].DisplayIndex = 3;
            grid.Columns[Properties.Resources.ColumnLastDateUpd].Width = (int)(grid.Width * 0.25);

            grid.Columns["userRef"].Visible = false;
            grid.Columns["userRef"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            grid.Columns["userRef"].Width = grid.Columns["userRef"].MinimumWidth;
        }


        
        
        /// <summary>
        /// Defines the parameter summary schema and binds it with no rows. Nothing here queries the
        /// database, so after this call the grid shows only headers.
        /// </summary>
        private void fillGridProcessParamSummary() {

            DataTable dataTable = new DataTable("CurvesParamsRun");

            try{

                DataColumn dc1 = new DataColumn("Ref", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn("CoupleId", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc2);

                DataColumn dc3 = new DataColumn(Properties.Resources.ColumnWashingNum, Type.GetType("System.Int16"));
                dataTable.Columns.Add(dc3);

                DataColumn dc4 = new DataColumn(Properties.Resources.ColumnWashingName, Type.GetType("System.String"));
                dataTable.Columns.Add(dc4);

                DataColumn dc5 = new DataColumn(Properties.Resources.ColumnCouple, Type.GetType("System.String"));
                dataTable.Columns.Add(dc5);

                DataColumn dc6 = new DataColumn(Properties.Resources.Columnt50the, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc6);

                DataColumn dc7 = new DataColumn(Properties.Resources.ColumnPthe, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc7);

                DataColumn dc8 = new DataColumn(Properties.Resources.Columnt50, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc8);

                DataColumn dc9 = new DataColumn(Properties.Resources.ColumnP, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc9);

                grid.DataSource = dataTable;
                styleGridProcessParamSummary();
            }catch(Exception exc){
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Shows washing number, name, couple, Columnt50the, ColumnPthe, t50 and P at 10, 30, 20,
        /// 10, 10, 10 and 10 percent, summing to 100, all unsortable. Every shown column is set
        /// read-only except the name column, whose flag is left as it was. This kind is not
        /// restyled on resize, so these widths are fixed when the grid is bound.
        /// </summary>
        private void styleGridProcessParamSummary() {

            for (int i = 0; i < grid.ColumnCount - 1; i++) {
                grid.Columns[i].Visible = false;
            }
            grid.Columns["Ref"].Visible = false;
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            
            grid.Columns["CoupleId"].Visible = false;
            grid.Columns["CoupleId"].HeaderText = "CoupleId";
            grid.Columns["CoupleId"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            grid.Columns[Properties.Resources.ColumnWashingNum].Visible = true;
            grid.Columns[Properties.Resources.ColumnWashingNum].HeaderText = Properties.Resources.ColumnWashingNum;
            grid.Columns[Properties.Resources.ColumnWashingNum].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnWashingNum].DisplayIndex = 0;
            grid.Columns[Properties.Resources.ColumnWashingNum].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnWashingNum].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnWashingNum].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnWashingName].Visible = true;
            grid.Columns[Properties.Resources.ColumnWashingName].HeaderText = Properties.Resources.ColumnWashingName;
            grid.Columns[Properties.Resources.ColumnWashingName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnWashingName].DisplayIndex = 1;
            grid.Columns[Properties.Resources.ColumnWashingName].Width = (int)(grid.Width * 0.30);
            grid.Columns[Properties.Resources.ColumnWashingName].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnCouple].Visible = true;
            grid.Columns[Properties.Resources.ColumnCouple].HeaderText = Properties.Resources.ColumnCouple;
            grid.Columns[Properties.Resources.ColumnCouple].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnCouple].DisplayIndex = 2;
            grid.Columns[Properties.Resources.ColumnCouple].Width = (int)(grid.Width * 0.20);
            grid.Columns[Properties.Resources.ColumnCouple].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnCouple].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            grid.Columns[Properties.Resources.Columnt50the].Visible = true;
            grid.Columns[Properties.Resources.Columnt50the].HeaderText = Properties.Resources.Columnt50the;
            grid.Columns[Properties.Resources.Columnt50the].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt50the].DisplayIndex = 3;
            grid.Columns[Properties.Resources.Columnt50the].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.Columnt50the].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50the].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            grid.Columns[Properties.Resources.ColumnPthe].Visible = true;
            grid.Columns[Properties.Resources.ColumnPthe].HeaderText = Properties.Resources.ColumnPthe;
            grid.Columns[Properties.Resources.ColumnPthe].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnPthe].DisplayIndex = 4;
            grid.Columns[Properties.Resources.ColumnPthe].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnPthe].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnPthe].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            grid.Columns[Properties.Resources.Columnt50].Visible = true;
            grid.Columns[Properties.Resources.Columnt50].HeaderText = Properties.Resources.Columnt50;
            grid.Columns[Properties.Resources.Columnt50].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt50].DisplayIndex = 5;
            grid.Columns[Properties.Resources.Columnt50].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.Columnt50].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnP].Visible = true;
            grid.Columns[Properties.Resources.ColumnP].HeaderText = Properties.Resources.ColumnP;
            grid.Columns[Properties.Resources.ColumnP].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnP].DisplayIndex = 6;
            grid.Columns[Properties.Resources.ColumnP].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnP].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnP].SortMode = DataGridViewColumnSortMode.NotSortable;

        }
        /// <summary>
        /// Builds the thirteen-column run schema, binds it without rows, styles it, then swaps the
        /// NextMeas column for an unbound checkbox. Later code relies on these positions: 0 Ref, 1
        /// CoupleId and 3 washing number, read by comboGridProcessForm. Columns 6 and 7 are the
        /// Columnt50the and ColumnPthe values written by setStatistics. Column 10 is NextMeas,
        /// replaced by fillColumnNext and watched by grid_CellContentClick.
        /// </summary>
        private void fillGridProcessParamRun() {

            DataTable dataTable = new DataTable("CurvesParamsRun");

            try{

                DataColumn dc1 = new DataColumn("Ref", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn("CoupleId", Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc2);

                DataColumn dc3 = new DataColumn("Next", Type.GetType("System.Boolean"));
                dataTable.Columns.Add(dc3);

                DataColumn dc4 = new DataColumn(Properties.Resources.ColumnWashingNum, Type.GetType("System.Int16"));
                dataTable.Columns.Add(dc4);

                DataColumn dc5 = new DataColumn(Properties.Resources.ColumnWashingName, Type.GetType("System.String"));
                dataTable.Columns.Add(dc5);

                DataColumn dc6 = new DataColumn(Properties.Resources.ColumnCouple, Type.GetType("System.String"));
                dataTable.Columns.Add(dc6);

                DataColumn dc7 = new DataColumn(Properties.Resources.Columnt50the, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc7);

                DataColumn dc8 = new DataColumn(Properties.Resources.ColumnPthe, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc8);

                DataColumn dc9 = new DataColumn(Properties.Resources.Columnt50, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc9);

                DataColumn dc10 = new DataColumn(Properties.Resources.ColumnP, Type.GetType("System.Single"));
                dataTable.Columns.Add(dc10);

                DataColumn dc11 = new DataColumn(Properties.Resources.ColumnNextMeas, Type.GetType("System.Boolean"));
                dataTable.Columns.Add(dc11);

                DataColumn dc12 = new DataColumn(Properties.Resources.Columntf, Type.GetType("System.Int32"));
                dataTable.Columns.Add(dc12);

                DataColumn dc13 = new DataColumn("isFreez", Type.GetType("System.Boolean"));
                dataTable.Columns.Add(dc13);

                grid.DataSource = dataTable;
                // The order matters. The style method finds NextMeas by name, and the checkbox
                // column inserted by fillColumnNext gets a header text but no Name, so styling
                // after the swap would not find it.
                styleGridProcessParamRun();
                fillColumnQCR();
                fillColumnNext();
            }catch(Exception exc){
                MessageBox.Show(exc.ToString());
            }
        }
        /// <summary>
        /// Removes whatever column is at index 10 and inserts a new unbound checkbox column there.
        /// The new column has the NextMeas header, display position 7 and 10 percent width. Because
        /// it is unbound, its ticks are not stored in the DataTable, and calling this again
        /// discards them along with the old column.
        /// </summary>
        internal void fillColumnNext() {
            grid.Columns.RemoveAt(10);
            DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
            checkBoxColumn.HeaderText = Properties.Resources.ColumnNextMeas;
            checkBoxColumn.Width = (int)(grid.Width * 0.10);
            checkBoxColumn.DisplayIndex = 7;
            grid.Columns.Insert(10, checkBoxColumn);

        }
        internal void fillColumnQCR() {
        }

        /// <summary>
        /// Shows washing number, name, couple, Columnt50the, ColumnPthe, t50, P and NextMeas at 10,
        /// 20, 20 and five times 10 percent, summing to 100. It hides Ref, CoupleId, Next, tf and
        /// isFreez. Washing number, name and the four value columns are made read-only; couple and
        /// NextMeas are not set read-only here, so they stay editable.
        /// </summary>
        private void styleGridProcessParamRun() {

            for (int i = 0; i < grid.ColumnCount - 1; i++) {
                grid.Columns[i].Visible = false;
            }
            grid.Columns["Ref"].Visible = false;
            grid.Columns["Ref"].HeaderText = "Ref";
            grid.Columns["Ref"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            grid.Columns["CoupleId"].Visible = false;
            grid.Columns["CoupleId"].HeaderText = "CoupleId";
            grid.Columns["CoupleId"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            
            grid.Columns["Next"].Visible = false;
            grid.Columns["Next"].HeaderText = "CoupleId";
            grid.Columns["Next"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            
            grid.Columns[Properties.Resources.ColumnWashingNum].Visible = true;
            grid.Columns[Properties.Resources.ColumnWashingNum].HeaderText = Properties.Resources.ColumnWashingNum;
            grid.Columns[Properties.Resources.ColumnWashingNum].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnWashingNum].DisplayIndex = 0;
            grid.Columns[Properties.Resources.ColumnWashingNum].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnWashingNum].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnWashingNum].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnWashingName].Visible = true;
            grid.Columns[Properties.Resources.ColumnWashingName].HeaderText = Properties.Resources.ColumnWashingName;
            grid.Columns[Properties.Resources.ColumnWashingName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnWashingName].DisplayIndex = 1;
            grid.Columns[Properties.Resources.ColumnWashingName].Width = (int)(grid.Width * 0.20);
            grid.Columns[Properties.Resources.ColumnWashingName].SortMode = DataGridViewColumnSortMode.NotSortable;
            grid.Columns[Properties.Resources.ColumnWashingName].ReadOnly = true;

            grid.Columns[Properties.Resources.ColumnCouple].Visible = true;
            grid.Columns[Properties.Resources.ColumnCouple].HeaderText = Properties.Resources.ColumnCouple;
            grid.Columns[Properties.Resources.ColumnCouple].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnCouple].DisplayIndex = 2;
            grid.Columns[Properties.Resources.ColumnCouple].Width = (int)(grid.Width * 0.20);
            grid.Columns[Properties.Resources.ColumnCouple].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            grid.Columns[Properties.Resources.Columnt50the].Visible = true;
            grid.Columns[Properties.Resources.Columnt50the].HeaderText = Properties.Resources.Columnt50the;
            grid.Columns[Properties.Resources.Columnt50the].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt50the].DisplayIndex = 3;
            grid.Columns[Properties.Resources.Columnt50the].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.Columnt50the].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50the].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            grid.Columns[Properties.Resources.ColumnPthe].Visible = true;
            grid.Columns[Properties.Resources.ColumnPthe].HeaderText = Properties.Resources.ColumnPthe;
            grid.Columns[Properties.Resources.ColumnPthe].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnPthe].DisplayIndex = 4;
            grid.Columns[Properties.Resources.ColumnPthe].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnPthe].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnPthe].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            grid.Columns[Properties.Resources.Columnt50].Visible = true;
            grid.Columns[Properties.Resources.Columnt50].HeaderText = Properties.Resources.Columnt50;
            grid.Columns[Properties.Resources.Columnt50].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.Columnt50].DisplayIndex = 5;
            grid.Columns[Properties.Resources.Columnt50].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.Columnt50].ReadOnly = true;
            grid.Columns[Properties.Resources.Columnt50].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            grid.Columns[Properties.Resources.ColumnP].Visible = true;
            grid.Columns[Properties.Resources.ColumnP].HeaderText = Properties.Resources.ColumnP;
            grid.Columns[Properties.Resources.ColumnP].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnP].DisplayIndex = 6;
            grid.Columns[Properties.Resources.ColumnP].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnP].ReadOnly = true;
            grid.Columns[Properties.Resources.ColumnP].SortMode = DataGridViewColumnSortMode.NotSortable;

            grid.Columns[Properties.Resources.ColumnNextMeas].Visible = true;
            grid.Columns[Properties.Resources.ColumnNextMeas].HeaderText = Properties.Resources.ColumnNextMeas;
            grid.Columns[Properties.Resources.ColumnNextMeas].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Columns[Properties.Resources.ColumnNextMeas].DisplayIndex = 7;
            grid.Columns[Properties.Resources.ColumnNextMeas].Width = (int)(grid.Width * 0.10);
            grid.Columns[Properties.Resources.ColumnNextMeas].SortMode = DataGridViewColumnSortMode.NotSortable;
            
            grid.Columns[Properties.Resources.Columntf].Visible = false;
            grid.Columns[Properties.Resources.Columntf].HeaderText = "CoupleId";
            grid.Columns[Properties.Resources.Columntf].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            grid.Columns["isFreez"].Visible = false;
            grid.Columns["isFreez"].HeaderText = "isFreez";
            grid.Columns["isFreez"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

        }
       
        /// <summary>
        /// Restyles after a resize because every style method computes widths from grid.Width at
        /// that moment. For example, a product column at 16 percent is 160 pixels in a 1000-pixel
        /// grid and 80 after shrinking to 500. Only "process run", "processes summary" and a bound
        /// "curves params" grid are restyled. The explicit empty cases and any kind not listed keep
        /// their widths.
        /// </summary>
        protected void GridGenData_ClientSizeChanged(object sender, EventArgs e) {
            switch (gridKind) {
                case "process run":
                    styleGridProcessToRun();
                    break;
                case "processes summary":
                    styleGridSummaryProcesses();
                    break;
                case "processes param run":
                    break;
                case "curves params":
                    // The grid is unbound when no couples exist or its fill failed.
                    if (grid.DataSource != null) basicStyleCurvesParameters();
                    break;
                case "couples administration":
                    break;
            }
        }

        /// <summary>
        /// Reuses the mouse-up handling, which ignores its sender and event arguments and reads
        /// grid.CurrentRow instead. A dummy sender and a button-less MouseEventArgs are therefore
        /// enough.
        /// </summary>
        private void GridGenData_CurrentCellChanged(object sender, EventArgs e) {
            GridGenData_MouseUp(new object(), new MouseEventArgs(MouseButtons.None, 0, 1, 40, 0));
        }

        /// <summary>
        /// Finds the open MDI child that goes with the current gridKind by comparing form Name
        /// values. It returns the first match, or null when no such form is open or the kind has no
        /// mapping. Some kinds share a form: "process run" and "curves params" both look for
        /// frmProcessTemplate, and "process online" and "processes param run" both look for
        /// ProcessForm. Callers cast the result to a concrete form type, so the named form has to
        /// be of that type.
        /// </summary>
        protected virtual Form getChild() {
            Form child = null;
            bool found = false;
            foreach (Form item in parent.MdiChildren) {
                
                switch (gridKind) {
                    case "process run":
                        if (item.Name == "frmProcessTemplate") {
                            child = item;
                            found = true;
                        }
                        break;
                    case "processes summary":
                        if (item.Name == "frmProcesses") {
                            child = item;
                            found = true;
                        }
                        break;
                    case "process online":
                        if (item.Name == "ProcessForm") {
                            child = item;
                            found = true;
                        }
                        break;
                    case "processes param run":
                        if (item.Name == "ProcessForm") {
                            child = item;
                            found = true;
                        }
                        break;
                    case "processes curves":
                        if (item.Name == "frmSelectCurve") {
                            child = item;
                            found = true;
                        }
                        break;
                    case "curves params":
                        if (item.Name == "frmProcessTemplate") {
                            child = item;
                            found = true;
                        }
                        break;
                    case "users administration":
                        if (item.Name == "frmUserAdm") {
                            child = item;
                            found = true;
                        }
                        break;
                    case "couples administration":
                        if(item.Name == "frmAlmeniaQCR"){
                            child = item;
                            found = true;
                        }
                        break;
                    case "curves multiselection":
                        if(item.Name == "frmCurveMultiSelection"){
                            child = item;
                            found = true;
                        }
                        break;
                }
                // Stops at the first match. For an unmapped kind, found stays false, so the whole
                // list is scanned and null is returned.
                if (found) break;
            }
            return child;
        }

        /// <summary>
        /// Copies the current row into the owning child form for the users and couples kinds; other
        /// kinds only read the row index. Because it uses grid.CurrentRow rather than the mouse
        /// position, any caller can invoke it with any arguments. When there is no current row,
        /// reading its Index throws before selectedRow changes, and the -1 check in the catch keeps
        /// that case silent. Errors after a row was found are shown.
        /// </summary>
        protected virtual void  GridGenData_MouseUp(object sender, MouseEventArgs e) {

            int selectedRow = -1;
            try {
                selectedRow = grid.CurrentRow.Index;
                switch (gridKind) {
                    case "processes param run": break;
                    case "users administration":
                        try {
                            // Cells are read by position in the users schema: 0 Ref, 1 user, 2
                            // password, 3 admin. An admin value of exactly "Yes" selects combo
                            // entry 0, anything else entry 1. For example, Ref 7 with "No" sets
                            // refSelected to 7 and the index to 1.
                            refSelected = int.Parse(grid.Rows[selectedRow].Cells[0].Value.ToString());
                            frmUserAdm child = (frmUserAdm)getChild();
                            child.userSelected = refSelected;
                            child.btnUpdate.Enabled = true;
                            child.btnDelete.Enabled = true;
                            child.txtUser.Text = grid.Rows[selectedRow].Cells[1].Value.ToString();
                            child.userName = grid.Rows[selectedRow].Cells[1].Value.ToString();
                            // userNameOld keeps the name as it was loaded from the grid, alongside
                            // userName.
                            child.userNameOld = child.userName;
                            child.txtPassword.Text = grid.Rows[selectedRow].Cells[2].Value.ToString();
                            if (grid.Rows[selectedRow].Cells[3].Value.ToString() == "Yes") {
                                child.cmbUserK.SelectedIndex = 0;
                            } else {
                                child.cmbUserK.SelectedIndex = 1;
                            }
                        } catch (Exception exc) {
                            MessageBox.Show(exc.ToString());
                        }
                        break;
                    case "couples administration":
                        // Couples have no inner try, so a failure here reaches the outer catch,
                        // which shows it because a row index was already read. Cells 0 to 2 are
                        // Ref, couple name and QCR. Choosing a row enables update and disables
                        // add, and oldAlmenia keeps the loaded name.
                        refSelected = int.Parse(grid.Rows[selectedRow].Cells[0].Value.ToString());

                        frmAlmeniaQCR child2 = (frmAlmeniaQCR)getChild();
                        child2.refcouple = refSelected;
                        child2.btnUpdate.Enabled = true;
                        child2.btnAdd.Enabled = false;

                        child2.txtAlmenia.Text = grid.Rows[selectedRow].Cells[1].Value.ToString();
                        child2.oldAlmenia = child2.txtAlmenia.Text;
                        child2.txtMonitor.Text = grid.Rows[selectedRow].Cells[2].Value.ToString();
                        break;
                }
            } catch (Exception exc) {
                if (selectedRow != -1) {
                    MessageBox.Show(exc.ToString());
                }
            }
        }

        /// <summary>
        /// Runs when the grid shows an editing control; only combo editors are tracked. Each time
        /// one appears, one SelectedIndexChanged handler is attached and grid_CellEndEdit later
        /// detaches one. The pair keeps a single subscription as long as each edit ends through
        /// CellEndEdit. currentCell records the row the combo belongs to, which the combo handlers
        /// use after the selection changes.
        /// </summary>
        private void grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
            if (e.Control is ComboBox) {
                gridCombo = (ComboBox)e.Control;
                if (gridCombo != null) {
                    gridCombo.SelectedIndexChanged += new EventHandler(gridCombo_SelectedIndexChanged);
                }
                currentCell = grid.CurrentCell;
            }
        }

        /// <summary>
        /// Every selection change in the combo editor is handled immediately, not only when the
        /// cell is left.
        /// </summary>
        private void gridCombo_SelectedIndexChanged(object sender, EventArgs e) {
            EndEdit();
        }
        private void checkBox_CheckedChanged(object sender, EventArgs e) {
            EndEdit();
        }
        /// <summary>
        /// Sends a combo change to the handler for the current kind. It does nothing before any
        /// combo editor has been shown, or for other kinds.
        /// </summary>
        private void EndEdit() {
            if (gridCombo != null) {
                switch (gridKind) {
                    case "processes param run":
                        comboGridProcessForm();
                        break;
                    case "curves params":
                        comboGridProductTemplate();
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// Writes the chosen couple id into parent's stepTemplateList at the edited row's index.
        /// For a loaded template, fillParentParameters built that list in grid row order. Only a
        /// non-null SelectedValue is written. A value that is not an integer, or a null met along
        /// the way, is dropped by the catches, leaving the template unchanged.
        /// </summary>
        private void comboGridProductTemplate() {

            List<StepTemplate> stepTemplates = parent.getParameters.getProcessTemplate.stepTemplateList;
            

            int num = int.Parse(grid[Properties.Resources.ColumnWashingNum, currentCell.RowIndex].Value.ToString());
            try {
                if (gridCombo.SelectedValue != null) {
                    stepTemplates[currentCell.RowIndex].almeniaId = int.Parse(gridCombo.SelectedValue.ToString());
                }
            } catch (System.FormatException) {
                // Ignore error if the user selects an uncommitted new row.
            } catch (System.NullReferenceException) {
            }

        }
        /// <summary>
        /// Saves a couple choice from the run grid. It detaches its own handler first, so resetting
        /// gridCombo.SelectedValue at the end cannot re-enter it. It looks up the couple's name
        /// with Rows.Find, which needs a primary key on the combo's table, and takes the name from
        /// the found row's second field. A row whose Ref is -1 gets a new step; any other row has
        /// its couple updated. It then refreshes the statistics and reattaches the handler, also
        /// when a NullReferenceException stops it.
        /// </summary>
        private void comboGridProcessForm() {

            try {
                gridCombo.SelectedIndexChanged -= new EventHandler(gridCombo_SelectedIndexChanged);
                DataTable data = (DataTable)grid.DataSource;

                int cc = int.Parse(gridCombo.SelectedValue.ToString());
                DataRow dr = ((DataTable)gridCombo.DataSource).Rows.Find(cc);
                string name = dr[1].ToString();
                
                int val = -1;
                // Example of the new-step branch: row 2 with Ref -1, washing number 3 and couple
                // 5. If addAProcessStep returns {41, 17}, the row gets Ref 41 and CoupleId 5. Step
                // curve data entry 2 gets template 17, step 41 and the couple's name, and the
                // statistics are read for template 17. Element 0 is the step id and element 1 the
                // template id.
                if (int.Parse(data.Rows[currentCell.RowIndex][0].ToString()) == -1) {

                    int[] templates = new int[2];
                    templates = parent.getDataBase.addAProcessStep(parent.getParameters, short.Parse(data.Rows[currentCell.RowIndex][3].ToString()), cc);
                    val = templates[1];
                    parent.getParameters.getStepCurveData[currentCell.RowIndex].getSetStepTemplateId = val;
                    parent.getParameters.getStepCurveData[currentCell.RowIndex].getSetStepId = templates[0];
                    parent.getParameters.getStepCurveData[currentCell.RowIndex].getSetCoupleName = name;
                    data.Rows[currentCell.RowIndex][0] = templates[0];
                    data.Rows[currentCell.RowIndex][1] = cc;
                    
                } else {
                    // Existing rows keep their Ref. updateStepProcessCouple returns the template
                    // id, which is used for the statistics and stored in the step curve data.
                    val = parent.getDataBase.updateStepProcessCouple(parent.getParameters, int.Parse(data.Rows[currentCell.RowIndex][0].ToString()),short.Parse(data.Rows[currentCell.RowIndex][3].ToString()), cc);
                    data.Rows[currentCell.RowIndex][1] = cc;

                    parent.getParameters.getStepCurveData[currentCell.RowIndex].getSetStepTemplateId = val;
                    parent.getParameters.getStepCurveData[currentCell.RowIndex].getSetCoupleName = name;
                    
                }
                setStatistics(data,val);
                gridCombo.SelectedValue = cc;
                gridCombo.SelectedIndexChanged += new EventHandler(gridCombo_SelectedIndexChanged);
            } catch (NullReferenceException) {
                gridCombo.SelectedIndexChanged += new EventHandler(gridCombo_SelectedIndexChanged);
            }
        }
       
        /// <summary>
        /// Loads statistics for templateId and writes the first two values into columns 6 and 7 of
        /// the edited row, the Columnt50the and ColumnPthe columns of the run schema. Values pass
        /// through their text, so each must print as a number float.Parse accepts. A list with
        /// fewer than two entries throws ArgumentOutOfRangeException.
        /// </summary>
        private void setStatistics(DataTable dataTable,int templateId){
            ArrayList stats = parent.getDataBase.calculateCurveParametersStatistics(templateId);
            dataTable.Rows[currentCell.RowIndex][6] = float.Parse(stats[0].ToString());
            dataTable.Rows[currentCell.RowIndex][7] = float.Parse(stats[1].ToString());
        }
        
        /// <summary>
        /// Detaches the handlers attached while editing. Without this, the next combo edit would
        /// add a second handler to an editor the grid can reuse, and each change would be handled
        /// twice. Removing a handler that is not attached has no effect.
        /// </summary>
        protected void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            if (gridCombo != null) {
                gridCombo.SelectedIndexChanged -= new EventHandler(gridCombo_SelectedIndexChanged);
            }
            if (checkBox != null) {
                checkBox.CheckedChanged -= new EventHandler(checkBox_CheckedChanged);
            }
        }

        private void grid_CellContentClick_2(object sender, DataGridViewCellEventArgs e) {
        }

        private void grid_CellContentClick_1(object sender, DataGridViewCellEventArgs e) {
        }


        /// <summary>
        /// Keeps at most one tick in column 10, the NextMeas checkbox column put there by
        /// fillColumnNext, and only while getChild finds a frmOnlineProcesses child. The handler
        /// flips the value itself, treating null as false, and does nothing for a read-only current
        /// row. When the result is ticked, every other editable row that is ticked is cleared,
        /// while read-only rows keep their value. For example, with row 1 ticked, clicking row 3
        /// ticks row 3 and clears row 1.
        /// </summary>
        private void grid_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            frmOnlineProcesses child = (frmOnlineProcesses)getChild();
            if (child != null) {
                if (e.ColumnIndex == 10) {
                    DataGridViewCheckBoxCell cell = new DataGridViewCheckBoxCell();
                    cell = (DataGridViewCheckBoxCell)grid.Rows[grid.CurrentRow.Index].Cells[e.ColumnIndex];
                    if (cell.Value == null) {
                        cell.Value = false;
                    }
                    if(!grid.CurrentRow.ReadOnly){
                        // bool values print as "True" and "False", so this switch toggles the
                        // value.
                        switch (cell.Value.ToString()) {
                            case "True": cell.Value = false; break;
                            case "False": cell.Value = true; break;
                        }
                        if (bool.Parse(cell.Value.ToString())) {
                            foreach (DataGridViewRow item in grid.Rows) {
                                if (!item.ReadOnly && item.Index != grid.CurrentRow.Index) {
                                    DataGridViewCheckBoxCell celli = new DataGridViewCheckBoxCell();
                                    celli = (DataGridViewCheckBoxCell)item.Cells[e.ColumnIndex];

                                    // A new unbound checkbox in another row is still null.
                                    if (celli.Value != null && bool.Parse(celli.Value.ToString())) {
                                        celli.Value = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Commits a pending edit as soon as the current cell becomes dirty, so a value chosen in
        /// an editor reaches the bound row without leaving the cell. Any exception from the commit
        /// is dropped with no message.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            if (grid.IsCurrentCellDirty) {
                try {
                    grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                } catch (Exception) {
                }
            }
        }
    }
}
