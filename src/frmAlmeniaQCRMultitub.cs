/*
 * Provides a window for adding and editing pairs of an Almenia value and a Monitor value, built on
 * frmAlmeniaQCR and stored through the parent MDI form's database object. On load, and after each
 * successful add or update, a fresh dataGridMultitub rebuilds the pair grid. Add and update both
 * validate the two trimmed text boxes and write through the database. They then record an audit
 * entry chosen by the button's name, clear the inputs and reset the button states.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace AlmeNia
{
    public class frmAlmeniaQCRMultitub : frmAlmeniaQCR
    {
        private dataGridMultitub gridFillerMultitub;
        internal string oldMonitor;
        private System.ComponentModel.IContainer components;
        public frmAlmeniaQCRMultitub()
        {
            InitializeComponent();
            oldMonitor = "";
        }

        private void frmAlmeniaQCRMultitub_Load(object sender, EventArgs e)
        {
            fillCoupleGrid();
        }

        /// <summary>
        /// The previous grid filler is disposed before a new one is created, so each refresh leaves
        /// one filler bound to GridGenData. The MdiParent cast requires the form to be shown as an
        /// MDI child of ParentForm.
        /// </summary>
        protected override void fillCoupleGrid()
        {
            if (gridFillerMultitub != null)
                gridFillerMultitub.Dispose();

            gridFillerMultitub = new dataGridMultitub((AlmeNia.ParentForm)this.MdiParent);
            gridFillerMultitub.setDataGrid("couples administration", this.GridGenData);
        }

        protected override bool isValidForm()
        {
            bool result = true;

            // Both fields are required. Length is checked after trimming, so an entry of only
            // spaces is refused.
            if (txtAlmenia.Text.Trim().Length == 0 || txtMonitor.Text.Trim().Length == 0) {
                result = false;
                MessageBox.Show(Properties.Resources.MandatoryFiels,AlmeNia.Properties.Resources.AlmeNia,
                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return result;
            }

            return result;
        }

        protected override void btnAdd_Click(object sender, EventArgs e)
        {
            try {
                // A new pair is added only when qcrExits reports the trimmed Monitor value as
                // unknown; otherwise the click does nothing and shows no message.
                if (isValidForm() && !this.parent.getDataBase.qcrExits(txtMonitor.Text.Trim()))
                    if (this.parent.getDataBase.addMonitorCouple(txtAlmenia.Text.Trim(), txtMonitor.Text.Trim())) {
                        newAuditEntry((Button)sender);
                        this.fillCoupleGrid();
                        btnAdd.Enabled = true;
                        btnUpdate.Enabled = false;
                        txtAlmenia.Text = "";
                        txtMonitor.Text = "";
                    }

            } catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
        }

        protected override void btnUpdate_Click(object sender, EventArgs e)
        {
            // The selected row index is read before the grid is rebuilt, so the same position can
            // be reselected afterwards.
            int row = this.GridGenData.CurrentRow.Index;
            try {
                if (isValidForm())
                    if (this.parent.getDataBase.updateAMonitorCouple(refcouple, txtAlmenia.Text.Trim(), txtMonitor.Text.Trim())) {
                        newAuditEntry((Button)sender);
                        this.fillCoupleGrid();
                        this.GridGenData.Rows[row].Selected = true;
                        btnUpdate.Enabled = false;
                        btnAdd.Enabled = true;
                        txtAlmenia.Text = "";
                        txtMonitor.Text = "";
                    }

            } catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
        }

        protected override void newAuditEntry(Button sender)
        {
            // The audit text is chosen by the button's Name, so only controls named btnAdd or
            // btnUpdate produce an entry; any other sender writes nothing.
            string type = sender.Name;
            string info = "";

            switch (type) {
                case "btnAdd":
                    info = "[Almenia-Monitor couples new]: " + "[Almenia]=" + txtAlmenia.Text + " [Monitor]=" + txtMonitor.Text;
                    this.parent.getDataBase.addAudit(info, this.parent.getParameters.getSetUserRef);
                    break;
                case "btnUpdate":
                    // The old values come from oldAlmenia and oldMonitor; the constructor starts
                    // oldMonitor as empty.
                    info = "[Almenia-Monitor couples update]: " + "[Almenia]=" + txtAlmenia.Text + " [Old Almenia]=" + oldAlmenia + " [Monitor]=" + txtMonitor.Text + " [Old Monitor]=" + oldMonitor;
                    this.parent.getDataBase.addAudit(info, this.parent.getParameters.getSetUserRef);
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmAlmeniaQCRMultitub
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 323);
            this.Name = "frmAlmeniaQCRMultitub";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add/Modify Devices";
            this.Load += new System.EventHandler(this.frmAlmeniaQCRMultitub_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
