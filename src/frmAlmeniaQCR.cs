/*
 * Stores pairs of an AlmeNia volume name and a Monitor id. Add and Update both check that neither
 * text box is empty, then send the trimmed texts to the database through the MDI parent. Only when
 * the database call returns true is an audit line written and the grid refilled. The parent is
 * taken on Load, so the handlers expect the form to be shown as an MDI child. The methods are
 * virtual so that a derived form can replace the grid, the checks and the storage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Administration > Add/Modify Devices: the AlmeNia volume names and the Monitor (sensor) id
    /// paired with each. frmAlmeniaQCRMultitub overrides the grid, the checks and the storage.
    /// </summary>
    public class frmAlmeniaQCR : Form
    {
        protected ParentForm parent;
        private dataGrid gridFiller;
        internal int refcouple;
        internal string oldAlmenia;

        protected DataGridView GridGenData;
        private Label lblAlmenia;
        private Label lblMonitor;
        internal TextBox txtAlmenia;
        internal TextBox txtMonitor;
        internal Button btnAdd;
        internal Button btnUpdate;

        public frmAlmeniaQCR()
        {
            InitializeComponent();
            // -1 means no pair has been picked yet; btnUpdate passes refcouple to updateACouple as
            // it stands, and the Update button starts disabled.
            refcouple = -1;
            oldAlmenia = "";
        }

        private void frmAlmeniaQCR_Load(object sender, EventArgs e)
        {
            // Every handler reaches the database and the parameters through this reference; a form
            // not opened as an MDI child gets null here.
            parent = (ParentForm)this.MdiParent;
        }

        protected virtual void fillCoupleGrid()
        {
            gridFiller = new dataGrid(parent);
            gridFiller.setDataGrid("couples administration", this.GridGenData);
        }

        protected virtual bool isValidForm()
        {
            // The check runs on the raw text, before the handlers trim it.
            if (txtAlmenia.Text.Length == 0 || txtMonitor.Text.Length == 0)
            {
                MessageBox.Show(Properties.Resources.MandatoryFiels, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        protected virtual void btnAdd_Click(object sender, EventArgs e)
        {
            // Thanks to short-circuit evaluation, the database is not called when the check fails.
            if (isValidForm() && parent.getDataBase.addCouple(txtAlmenia.Text.Trim(), txtMonitor.Text.Trim()))
            {
                newAuditEntry((Button)sender);
                fillCoupleGrid();
            }
        }

        protected virtual void btnUpdate_Click(object sender, EventArgs e)
        {
            if (isValidForm() && parent.getDataBase.updateACouple(refcouple, txtAlmenia.Text.Trim(), txtMonitor.Text.Trim()))
            {
                newAuditEntry((Button)sender);
                fillCoupleGrid();
            }
        }

        protected virtual void newAuditEntry(Button sender)
        {
            // The audit line records the untrimmed texts and the parent's current user reference.
            parent.getDataBase.addAudit("[Almenia-Monitor couples]: [Almenia]=" + txtAlmenia.Text + " [Monitor]=" + txtMonitor.Text, parent.getParameters.getSetUserRef);
        }

        private void InitializeComponent()
        {
            this.GridGenData = new System.Windows.Forms.DataGridView();
            this.lblAlmenia = new System.Windows.Forms.Label();
            this.lblMonitor = new System.Windows.Forms.Label();
            this.txtAlmenia = new System.Windows.Forms.TextBox();
            this.txtMonitor = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.GridGenData)).BeginInit();
            this.SuspendLayout();
            // 
            // GridGenData
            // 
            this.GridGenData.AllowUserToAddRows = false;
            this.GridGenData.AllowUserToDeleteRows = false;
            this.GridGenData.Location = new System.Drawing.Point(12, 12);
            this.GridGenData.MultiSelect = false;
            this.GridGenData.Name = "GridGenData";
            this.GridGenData.ReadOnly = true;
            this.GridGenData.RowHeadersVisible = false;
            this.GridGenData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridGenData.Size = new System.Drawing.Size(300, 300);
            // 
            // lblAlmenia
            // 
            this.lblAlmenia.Location = new System.Drawing.Point(325, 12);
            this.lblAlmenia.Size = new System.Drawing.Size(180, 18);
            this.lblAlmenia.Text = "AlmeNia (volume)";
            // 
            // txtAlmenia
            // 
            this.txtAlmenia.Location = new System.Drawing.Point(325, 32);
            this.txtAlmenia.MaxLength = 50;
            this.txtAlmenia.Name = "txtAlmenia";
            this.txtAlmenia.Size = new System.Drawing.Size(180, 20);
            // 
            // lblMonitor
            // 
            this.lblMonitor.Location = new System.Drawing.Point(325, 62);
            this.lblMonitor.Size = new System.Drawing.Size(180, 18);
            this.lblMonitor.Text = "Monitor (sensor id)";
            // 
            // txtMonitor
            // 
            this.txtMonitor.Location = new System.Drawing.Point(325, 82);
            this.txtMonitor.MaxLength = 50;
            this.txtMonitor.Name = "txtMonitor";
            this.txtMonitor.Size = new System.Drawing.Size(180, 20);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(325, 190);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(180, 25);
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Enabled = false;
            this.btnUpdate.Location = new System.Drawing.Point(325, 222);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(180, 25);
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // frmAlmeniaQCR
            // 
            this.ClientSize = new System.Drawing.Size(520, 323);
            this.Controls.Add(this.GridGenData);
            this.Controls.Add(this.lblAlmenia);
            this.Controls.Add(this.txtAlmenia);
            this.Controls.Add(this.lblMonitor);
            this.Controls.Add(this.txtMonitor);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnUpdate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmAlmeniaQCR";
            this.Text = "Add/Modify Devices";
            this.Load += new System.EventHandler(this.frmAlmeniaQCR_Load);
            ((System.ComponentModel.ISupportInitialize)(this.GridGenData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
