/*
 * Lets an administrator add, update and delete users. The grid on the left lists the users, and
 * the controls on the right edit one of them. On load the form takes its ParentForm from MdiParent
 * and has a dataGrid fill the grid. Each button calls the parent's database object. Only when that
 * call returns true are the fields cleared and the grid rebuilt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Administration > Add/Modify Users. The grid is filled by the base dataGrid's
    /// "users administration" mode, whose row click fills the fields of this form.
    /// </summary>
    public class frmUserAdm : Form
    {
        private ParentForm parent;
        private dataGrid gridFiller;
        /// <summary>
        /// Index of the chosen user, passed to updateAUser and deleteUser. A value of -1 means no
        /// user is chosen, and it goes with Update and Delete being disabled.
        /// </summary>
        internal int userSelected;
        internal int nUsers;
        internal string userName;
        internal string userNameOld;

        private DataGridView GridGenData;
        private Label lblUser;
        private Label lblPassword;
        private Label lblKind;
        internal TextBox txtUser;
        internal TextBox txtPassword;
        internal ComboBox cmbUserK;
        internal Button btnAdd;
        internal Button btnUpdate;
        internal Button btnDelete;

        public frmUserAdm()
        {
            InitializeComponent();
            userSelected = -1;
            userName = "";
            userNameOld = "";
        }

        private void frmUserAdm_Load(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException unless the form is shown as the MDI child of a
            // ParentForm.
            parent = (ParentForm)this.MdiParent;
            fillUserGrid();
        }

        private void fillUserGrid()
        {
            gridFiller = new dataGrid(parent);
            gridFiller.setDataGrid("users administration", this.GridGenData);
        }

        private bool isValidForm()
        {
            // The check trims the text, so a name or password made only of spaces counts as empty.
            // The same trimmed text is what the buttons send to the database.
            if (txtUser.Text.Trim().Length == 0 || txtPassword.Text.Trim().Length == 0)
            {
                MessageBox.Show(Properties.Resources.MandatoryFiels, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        private void clearFields()
        {
            txtUser.Text = "";
            txtPassword.Text = "";
            // Index 1 is "User", so a cleared form defaults to a user who is not an administrator.
            // Only index 0, "Administrator", makes the buttons pass true.
            cmbUserK.SelectedIndex = 1;
            userSelected = -1;
            btnUpdate.Enabled = false;
            btnDelete.Enabled = false;
            fillUserGrid();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (isValidForm() && parent.getDataBase.addUser(txtUser.Text.Trim(), txtPassword.Text.Trim(), cmbUserK.SelectedIndex == 0))
                clearFields();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (isValidForm() && parent.getDataBase.updateAUser(userSelected, txtUser.Text.Trim(), txtPassword.Text.Trim(), cmbUserK.SelectedIndex == 0))
                clearFields();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (parent.getDataBase.deleteUser(userSelected, userName))
                clearFields();
        }

        private void InitializeComponent()
        {
            this.GridGenData = new System.Windows.Forms.DataGridView();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblKind = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.cmbUserK = new System.Windows.Forms.ComboBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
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
            // lblUser
            // 
            this.lblUser.Location = new System.Drawing.Point(325, 12);
            this.lblUser.Size = new System.Drawing.Size(180, 18);
            this.lblUser.Text = "User name";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(325, 32);
            this.txtUser.MaxLength = 50;
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(180, 20);
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(325, 62);
            this.lblPassword.Size = new System.Drawing.Size(180, 18);
            this.lblPassword.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(325, 82);
            this.txtPassword.MaxLength = 50;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(180, 20);
            // 
            // lblKind
            // 
            this.lblKind.Location = new System.Drawing.Point(325, 112);
            this.lblKind.Size = new System.Drawing.Size(180, 18);
            this.lblKind.Text = "User kind";
            // 
            // cmbUserK
            // 
            this.cmbUserK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUserK.Items.AddRange(new object[] { "Administrator", "User" });
            this.cmbUserK.Location = new System.Drawing.Point(325, 132);
            this.cmbUserK.Name = "cmbUserK";
            this.cmbUserK.SelectedIndex = 1;
            this.cmbUserK.Size = new System.Drawing.Size(180, 21);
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
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(325, 254);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(180, 25);
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // frmUserAdm
            // 
            this.ClientSize = new System.Drawing.Size(520, 323);
            this.Controls.Add(this.GridGenData);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblKind);
            this.Controls.Add(this.cmbUserK);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnDelete);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmUserAdm";
            this.Text = "Add/Modify Users";
            this.Load += new System.EventHandler(this.frmUserAdm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.GridGenData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
