/*
 * Lets the user manage folders stored as rows of t_ProcessTemplate: a grid lists them, and the
 * name and description boxes feed add, modify, remove and enable/disable actions that go through
 * the parent form's database object. After each successful change the form writes an audit entry
 * from the current input text, rebuilds the grid with a new dataGridMultitub helper, and then
 * clears the inputs. Which folders are shown, and which buttons are active, is tracked only
 * through the texts of btnShowHideMacros and btnHideMacro, which
 * cruMacroButtonsStatesAtSelectedItem and the click handlers read back. The load handler must run
 * before any button works, since it sets parent and the trash folder id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Class <c>frmMultitubProcessMacro</c> represents a folder creation/edition form.
    /// </summary>
    public partial class frmMultitubProcessMacro : Form
    {
        /// <summary>
        /// Grid helper that is replaced on every refresh; its getMacroIdToCRU gives the selected
        /// folder id used by modify, remove, hide, the administration button and the trash check.
        /// </summary>
        private dataGridMultitub dgMultitub;          
        /// <summary>
        /// Stays null until the load handler casts MdiParent into it; every database and parameter
        /// call goes through it.
        /// </summary>
        private ParentForm parent;                                
        /// <summary>
        /// Index 0 holds the previous folder name, which validation compares against to skip the
        /// uniqueness query, and index 1 holds the previous description; both are logged by the
        /// modify audit.
        /// </summary>
        internal string[] oldMacroCRUValues;             
        /// <summary>
        /// TemplateId of the row named 'Processes Trash'; when the selected folder has this id,
        /// every input and button is locked.
        /// </summary>
        private int trashRef;
        private List<macroProcessAssChanges> listOfAssMacroProcessChanges;

        /// <summary>
        /// Stucture used to store the changes made in the Macro-Process Association administration
        /// </summary>
        public struct macroProcessAssChanges
        {
            public string action; 
            public string oldMacro;
            public string newMacro;
            public string processName;            
        }      
        /// <summary>
        /// Class <c>frmMultitubProcessMacro</c> class constructor, starts the form components.
        /// </summary>        
        public frmMultitubProcessMacro()
        {
            InitializeComponent();
            // A two-slot array is created here so that validation and the audit can index it
            // before anything fills it.
            oldMacroCRUValues = new string[2];
            listOfAssMacroProcessChanges = new List<macroProcessAssChanges>();
        }
        /// <summary>
        /// Class <c>frmMultitubProcessMacro</c> class load event handler, loads the folder list using the <c>dataGridMultitub</c> associated class.
        /// </summary>
        private void frmMultitubProcessMacro_Load(object sender, EventArgs e)
        {
            // The form keeps 70% of the MDI parent's client width and 40% of its height; for
            // example, a 1000x800 parent gives a 700x320 form. If the form is not opened as an MDI
            // child, MdiParent is null and this line throws.
            Size s = this.MdiParent.ClientSize;
            this.Size = new Size((int)(s.Width - (s.Width * .3)), (int)(s.Height - (s.Height * .6)));
            parent = (ParentForm)MdiParent;
            parent.getParameters.iniMultiprocessList();
            refreshMacroView(true);
            // selection returns an object that is unboxed straight to int, so the query must yield
            // a boxed int or the cast throws.
            getTrashMacroReference();
        }
        /// <summary>
        /// Method that obtain the process trash reference.
        /// </summary>
        private void getTrashMacroReference()
        {
            trashRef = (int)parent.getDataBase.selection("SELECT TemplateId FROM " +
                                                    "t_ProcessTemplate WHERE ProductName='Processes Trash' ");
        }
        /// <summary>
        /// Setter <c>setMacroName</c>, set the  macro name in the <c>txtBoxMacroName</c>.
        /// </summary>
        public string setMacroName
        {            
            set {this.txtBoxMacroName.Text = value;}            
        }
        /// <summary>
        /// Setter <c>setDescription</c>, set the  macro description in the <c>rtBoxMacroDescription</c>.
        /// </summary>
        public string setDescription
        {
            set { this.rtBoxMacroDescription.Text = value; }
        }
        /// <summary>
        /// Method <c>refreshMacroView</c>, refresh the grid using the dataGridMultiTub associated class. Empty the dgv and loads the info.
        /// <param name="visible">boolean value to show enabled or disabled folders.</param>
        /// </summary>          
        private void refreshMacroView(bool visible) {
			// The previous helper is disposed before a new one is bound to the same grid.
			if (dgMultitub != null) { dgMultitub.Dispose(); }
			// Existing columns are dropped only when the grid holds rows, so an empty grid keeps
			// its columns when the new helper fills it.
			if (dgvMacroList.Rows.Count > 0) {
                dgvMacroList.Columns.Clear();
            }
            dgMultitub = new dataGridMultitub((ParentForm)MdiParent);
            // The key passed to setDataGrid chooses the list: "macrosList" for enabled folders and
            // "macrosListNoVisible" for disabled ones.
            if (visible) { dgMultitub.setDataGrid("macrosList", dgvMacroList); }
            else { dgMultitub.setDataGrid("macrosListNoVisible", dgvMacroList); }
        }
        /// <summary>
        /// Clear the folder form inputs.
        /// </summary>
        private void clearCRUMacroFormFiels() {
            this.txtBoxMacroName.Text = "";
            this.rtBoxMacroDescription.Text = "";
        }
        /// <summary>
        /// Event raised when the header is clicked, previous order validation.
        /// </summary>
        private void dgvMacroList_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {                        
            // Only clicks on the last-update header are handled here. They sort by the
            // "DateTimeStamp" column instead, and the glyph is set on the column whose name equals
            // the header resource text.
            if (dgvMacroList.Columns[e.ColumnIndex].HeaderText == Properties.Resources.ColumnLastDateUpd)
            {
                // DataGridView.Sort sets the glyph on the column it sorts by, so reading
                // DateTimeStamp's glyph gives the current direction. Ascending turns into
                // descending, and None or Descending turns into ascending.
                SortOrder so = this.dgvMacroList.Columns["DateTimeStamp"].HeaderCell.SortGlyphDirection;
                if (so == SortOrder.Ascending)
                {
                    dgvMacroList.Sort(dgvMacroList.Columns["DateTimeStamp"], System.ComponentModel.ListSortDirection.Descending);
                    dgvMacroList.Columns[Properties.Resources.ColumnLastDateUpd].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    return;
                }

                dgvMacroList.Sort(dgvMacroList.Columns["DateTimeStamp"], System.ComponentModel.ListSortDirection.Ascending);                 
                dgvMacroList.Columns[Properties.Resources.ColumnLastDateUpd].HeaderCell.SortGlyphDirection = SortOrder.Ascending;                                
            }
        }
        /// <summary>
        /// Sets the CRU buttons state depending on whether a row is selected.
        /// </summary>
        internal void cruMacroButtonsStatesAtSelectedItem(bool isRowSelected)
        {
            // With a row selected, the trash row locks everything, including the view toggle. For
            // any other row, the hide button's text tells the view: MMEnableMacro means the
            // disabled-folders view, where modify and remove stay off.
            if (isRowSelected)
            {
                if (trashRef != dgMultitub.getMacroIdToCRU)
                {
                    if (this.btnHideMacro.Text == Properties.Resources.MMEnableMacro)
                    {
                        this.btnModifyMacro.Enabled = false;
                        this.btnRemoveMacro.Enabled = false;
                        this.btnAddMacro.Text = Properties.Resources.MMClearSelection;                        
                    }
                    else if (this.btnHideMacro.Text == Properties.Resources.MMDisableMacro)
                    {
                        this.btnModifyMacro.Enabled = true;
                        this.btnRemoveMacro.Enabled = true;
                    }                    
                    // In both views a selection turns the add button into a clear-selection button
                    // and makes the hide/enable button usable.
                    this.btnAddMacro.Text = Properties.Resources.MMClearSelection;
                    this.btnAddMacro.Enabled = true;
                    this.btnHideMacro.Enabled = true;
                    this.txtBoxMacroName.Enabled = true;
                    this.rtBoxMacroDescription.Enabled = true;
                    if (!btnShowHideMacros.Enabled)
                    {
                        this.btnShowHideMacros.Enabled = true;
                    }
                }
                else
                {
                    this.txtBoxMacroName.Enabled = false;
                    this.rtBoxMacroDescription.Enabled = false;
                    this.btnAddMacro.Enabled = false;
                    this.btnModifyMacro.Enabled = false;
                    this.btnRemoveMacro.Enabled = false;
                    this.btnHideMacro.Enabled = false;
                    this.btnShowHideMacros.Enabled = false;
                    return;
                }
            }
            else
            {
                // With no selection the add button goes back to adding, except in the disabled
                // view, where it keeps the clear-selection text and is disabled.
                this.btnModifyMacro.Enabled = false;
                this.btnRemoveMacro.Enabled = false;
                this.btnAddMacro.Text = Properties.Resources.MMAddButton;
                this.btnAddMacro.Enabled = true;
                if (this.btnHideMacro.Text == Properties.Resources.MMDisableMacro)
                {
                    btnHideMacro.Enabled = false;
                }
                else if (this.btnHideMacro.Text == Properties.Resources.MMEnableMacro)
                {
                    this.btnAddMacro.Text = Properties.Resources.MMClearSelection;                    
                    this.btnAddMacro.Enabled = false;
                    this.btnHideMacro.Enabled = false;                    
                }
            }
        }
        /// <summary>
        /// Disables the CRU buttons and sets their text for the disabled folders view.
        /// </summary>
        private void disableCruButtons()
        {
            // Sets up the disabled-folders view: the inputs become read-only, and the hide
            // button's text becomes MMEnableMacro, the value later checks use to detect this view.
            this.btnModifyMacro.Enabled = false;
            this.btnRemoveMacro.Enabled = false;
            this.btnAddMacro.Text = Properties.Resources.MMClearSelection;
            this.btnAddMacro.Enabled = false;
            this.btnHideMacro.Enabled = false;
            this.btnHideMacro.Text = Properties.Resources.MMEnableMacro;
            this.txtBoxMacroName.ReadOnly = true;
            this.rtBoxMacroDescription.ReadOnly = true;
        }
        /// <summary>
        /// Enables the CRU buttons and sets their text for the enabled folders view.
        /// </summary>
        private void enableCruButtons()
        {
            // Sets up the enabled-folders view. Modify, remove and hide still wait for a row
            // selection before they are enabled.
            this.btnModifyMacro.Enabled = false;
            this.btnRemoveMacro.Enabled = false;
            this.btnAddMacro.Text = Properties.Resources.MMAddButton;
            this.btnAddMacro.Enabled = true;
            this.btnHideMacro.Enabled = false;
            this.btnHideMacro.Text = Properties.Resources.MMDisableMacro;
            this.txtBoxMacroName.ReadOnly = false;
            this.rtBoxMacroDescription.ReadOnly = false;
        }
        /// <summary>
        /// Method <c>verifyFielsCRUMacro</c> validate that the required information is typed into the Text fields, else error dialog will appear asking to complete the field.
        /// </summary>
        /// <returns>false or true representing if the data is valid or not.</returns>
        private bool verifyFielsCRUMacro()
        {
            bool process = true;
            // The name is checked after Trim, so an input of "   " has length 0 and goes to the
            // mandatory-field message.
            if ((txtBoxMacroName.Text.Trim().Length > 0)&& (txtBoxMacroName.Text!="")){
                // A name equal to the stored old name skips the database check, so a modify that
                // keeps its name passes.
                if (txtBoxMacroName.Text.Trim() != oldMacroCRUValues[0])
                {
                    // Single quotes are doubled inside the SQL literal; for example, O'Neil is
                    // queried as 'O''Neil'. Any existing row with that ProductName shows the
                    // in-use message and fails validation.
                    int count = parent.getDataBase.countRows(" ProductName ", " t_ProcessTemplate WHERE" +
                                                  " ProductName='" + txtBoxMacroName.Text.Trim().Replace("'", "''") + "'");
                    if (count > 0)
                    {
                       MessageBox.Show(Properties.Resources.MMMacroFormInUse0 + txtBoxMacroName.Text +Properties.Resources.MMMacroFormInUse1, 
								Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        process = false;
                    }
                    else if (count == 0)
                    {
                        process = true;
                    }
                    
                }
                
            }

            else if ((txtBoxMacroName.Text.Trim().Length == 0)||(txtBoxMacroName.Text=="")){
                MessageBox.Show(Properties.Resources.MMMacroFormMandField, Properties.Resources.AlmeNia,
								MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                process = false;
            }                        
            // On failure, focus goes back to the name box so the user can correct it.
            if (!process) { this.txtBoxMacroName.Focus(); }
            return process;
        }
        /// <summary>
        /// Button <c>btnAddMacro_Click</c> CRU method.
        /// </summary>
        private void btnAddMacro_Click(object sender, EventArgs e)
        {
            // The add button has two roles, chosen by its current text: with MMAddButton it saves
            // a new folder, and with any other text it clears the selection.
            if (((Button)sender).Text == Properties.Resources.MMAddButton)
            { 
                if(verifyFielsCRUMacro())      // Values validation.
                {
                    // Saves the new folder in the BD.
                    object[] dataStr = new object[3];
                    // Slots 0 to 2 get the trimmed name, the description and the user reference;
                    // an insert needs only these three.
                    fillCRUDataToSave(ref dataStr, false);
                    if (parent.getDataBase.addAMacro(dataStr))
                    {
                        // The audit runs before the inputs are cleared because it reads the name
                        // and description from the text boxes.
                        newAuditEntry((Button)sender);
                        dgMultitub = null;
                        refreshMacroView(true);                        
                        clearCRUMacroFormFiels();  // Clears the form.
                    }
                }
            }
            else
            {
                // The clear-selection path only resets the grid selection, the inputs and the
                // button states; nothing is written.
                this.dgvMacroList.ClearSelection();

                clearCRUMacroFormFiels();
                cruMacroButtonsStatesAtSelectedItem(false);
            }
        }

        private void fillCRUDataToSave(ref object[] dataStr, bool isUpdate)
        {
            // Only the name is trimmed; the description is stored exactly as typed.
            dataStr[0] = this.txtBoxMacroName.Text.Trim();
            dataStr[1] = this.rtBoxMacroDescription.Text;
            dataStr[2] = parent.getParameters.getSetUserRef;
            // For an update, slot 3 receives the selected folder id, so the array passed in must
            // have four slots.
            if(isUpdate)
            { dataStr[3] = dgMultitub.getMacroIdToCRU; }            
        }
        /// <summary>
        /// Button <c>btnModifyMacro_Click</c> CRU method.
        /// </summary>
        private void btnModifyMacro_Click(object sender, EventArgs e)
        {
            if (verifyFielsCRUMacro())      // Values validation.
            {
                // Edits the existing folder in the BD.
                object[] dataStr = new object[4];
                // Same validation as add, so renaming to a name already in use is rejected.
                fillCRUDataToSave(ref dataStr, true);     
                if (parent.getDataBase.updateAMacro(dataStr))
                {
                    // The audit comes before clearing so that it can log both the new text and
                    // oldMacroCRUValues.
                    newAuditEntry((Button)sender);
                    refreshMacroView(true);
                    
                    clearCRUMacroFormFiels();  // Clears the form.
                    cruMacroButtonsStatesAtSelectedItem(false);
                }               
            }
        }         
        /// <summary>
        /// Button <c>btnRemoveMacro_Click</c> CRU method.
        /// </summary>
        private void btnRemoveMacro_Click(object sender, EventArgs e)
        {
            // The delete uses the id currently held by the helper; the audit, refresh and clearing
            // happen only when deleteAMacro returns true.
            if (parent.getDataBase.deleteAMacro(dgMultitub.getMacroIdToCRU))
            {                                
                newAuditEntry((Button)sender);
                refreshMacroView(true);
                clearCRUMacroFormFiels();  // Clears the form.
                cruMacroButtonsStatesAtSelectedItem(false);
            }
           
        }
        /// <summary>
        /// Button <c>btnMacroProcessAdm_Click</c> opens the macro-process administration form.
        /// </summary>
        private void btnMacroProcessAdm_Click(object sender, EventArgs e)
        {
            // Each click creates a new administration form and stores it on the parent. The
            // selected id is passed only when it is above -1; otherwise the new form keeps its own
            // default.
            parent.macroProcessAssociation = new frmMacroProcessAdministration();
            if (dgMultitub.getMacroIdToCRU > -1)
            {
                parent.macroProcessAssociation.macroSelectedRef = dgMultitub.getMacroIdToCRU;                
            }
            parent.openForm(parent.macroProcessAssociation);
        }
        /// <summary>
        /// Button <c>btnHideMacro_Click</c> CRU  method.
        /// </summary>
        private void btnHideMacro_Click(object sender, EventArgs e)
        {
            // In the disabled view this makes the folder visible again and reloads the disabled
            // list, so the folder leaves it. In the enabled view it hides the folder and reloads
            // the enabled list.
            if (this.btnHideMacro.Text == Properties.Resources.MMEnableMacro)
            {
                parent.getDataBase.setMacroVisibility(dgMultitub.getMacroIdToCRU, true);                               
                refreshMacroView(false);
            }
            else if (this.btnHideMacro.Text == Properties.Resources.MMDisableMacro)
            {
                parent.getDataBase.setMacroVisibility(dgMultitub.getMacroIdToCRU, false);                
                refreshMacroView(true);
            }
            // The audit here does not depend on whether setMacroVisibility succeeded, and it runs
            // before clearing so the folder name can still be logged.
            newAuditEntry((Button)sender);

            clearCRUMacroFormFiels();
            cruMacroButtonsStatesAtSelectedItem(false);
        }

        /// <summary>
        /// Button <c>btnShowHideMacros_Click</c> CRU  method.
        /// </summary>
        private void btnShowHideMacros_Click(object sender, EventArgs e)
        {
            // The button's text records the current view, and each branch swaps it.
            if (this.btnShowHideMacros.Text == Properties.Resources.MMShowDisabledMacros)
            {
                refreshMacroView(false);

                clearCRUMacroFormFiels();
                // Resetting the states with no selection runs first because it reads the hide
                // button's old text. disableCruButtons or enableCruButtons then sets the final
                // state for the new view.
                this.cruMacroButtonsStatesAtSelectedItem(false);
                this.disableCruButtons();
                btnShowHideMacros.Text = Properties.Resources.MMShowEnableMacros;
            }
            else if (this.btnShowHideMacros.Text == Properties.Resources.MMShowEnableMacros)
            {
                refreshMacroView(true);

                clearCRUMacroFormFiels();
                this.cruMacroButtonsStatesAtSelectedItem(false);
                this.enableCruButtons();
                btnShowHideMacros.Text = Properties.Resources.MMShowDisabledMacros;
            }
        }
        private void newAuditEntry(Button sender)
        {
            // The audit type comes from the button's Name. Any other button returns at default
            // without writing anything.
            string action = sender.Name;
            string comment = "";
            switch (action)
            {
                case "btnAddMacro":
                    // Descriptions are cut to their first 20 characters; for example, a
                    // 35-character description logs only its first 20.
                    comment = "[New Folder]:"
                                                + " [Folder Name]=" + txtBoxMacroName.Text +
                                                " [Description]=" + ((rtBoxMacroDescription.Text.Length > 20) ? rtBoxMacroDescription.Text.Substring(0, 20) : rtBoxMacroDescription.Text);
                                                
                    break;
                case "btnModifyMacro":
                    comment = "[Update Folder]:" 
                                            + " [Folder Name]=" + txtBoxMacroName.Text +
                                            " [Old Folder Name]=" + oldMacroCRUValues[0];
                    comment += " [Description]=" + ((rtBoxMacroDescription.Text.Length > 20) ? rtBoxMacroDescription.Text.Substring(0, 20) : rtBoxMacroDescription.Text) +
                                                 " [Old Description]=" + ((oldMacroCRUValues[1].Length > 20) ? oldMacroCRUValues[1].Substring(0, 20) : oldMacroCRUValues[1]);
                    // The old values are replaced by a fresh array of nulls, so the next
                    // validation compares against null and always runs the uniqueness query.
                    oldMacroCRUValues = new string[2];
                    break;
                case "btnRemoveMacro":
                    comment = "[Removed Folder]:" 
                                                + " [Folder Name]=" + txtBoxMacroName.Text +
                                                " [Description]=" + ((rtBoxMacroDescription.Text.Length > 20) ? rtBoxMacroDescription.Text.Substring(0, 20) : rtBoxMacroDescription.Text);
                    break;
                case "btnHideMacro":
                    // This branch compares against literal button texts rather than resources; a
                    // text matching neither leaves the comment empty, but it is still written.
                    if(sender.Text == "Enable Folder")
                    {
                        comment = "[Enabled Folder]: [Folder Name]=" + txtBoxMacroName.Text;
                    }
                    else if(sender.Text == "Disable Folder")
                    {
                        comment = "[Disable Folder]: [Folder Name]=" + txtBoxMacroName.Text;
                    }
                    break;
                default:
                    return;
            }
            // Each audit is stored with the user reference from the parent's parameters.
            parent.getDataBase.addAudit(comment, parent.getParameters.getSetUserRef);
            return;
        }

        private void tlPanelMacrosGestion_Paint(object sender, PaintEventArgs e)
        {
        }
    }
}
