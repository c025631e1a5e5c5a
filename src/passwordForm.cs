/*
 * Logs a user in. On OK, the typed name and password go to the parent's database object. On
 * success, the user's reference, name and administrator flag are stored in the parent's
 * parameters, and the file, process and (for administrators only) user-administration menus are
 * shown. On failure, the password is cleared for another try. Whenever the window closes while no
 * user reference is stored, the parent's menu item reads Login again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Login window: checks the user against the database and shows the menus the user may use.
    /// </summary>
    public class passwordForm : Form
    {
        private Label lblUser;
        private Label lblPassword;
        internal TextBox UsernameTextBox;
        internal TextBox PasswordTextBox;
        private Button btnOK;
        private Button btnCancel;

        public passwordForm()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ParentForm parent = (ParentForm)this.MdiParent;
            // A reference of 0 is what passwordForm_FormClosed reads as no login. A user whose
            // reference is 0 would therefore get the Login caption back on close, even after a
            // successful check.
            int userRef = 0;
            bool isAdm = false;

            if (parent.getDataBase.verifyLogin(UsernameTextBox.Text, PasswordTextBox.Text, ref userRef, ref isAdm))
            {
                parent.getParameters.getSetUserRef = userRef;
                parent.getParameters.getSetUserName = UsernameTextBox.Text;
                parent.getParameters.getSetIsUserAdm = isAdm;
                parent.getSetUserType = isAdm ? 1 : 0;

                // The inverse of ParentForm's logout branch.
                parent.getStripMenuItem.Text = "Logout";
                parent.getFileMenuItems[0].Visible = true;
                parent.getFileMenuItems[1].Visible = true;
                parent.getMenuProcess[0].Visible = true;
                parent.getUserAdm.Visible = isAdm;
                // Closing raises FormClosed. Its handler keeps the Logout caption as long as the
                // stored reference is not 0.
                this.Close();
            }
            else
            {
                MessageBox.Show(Properties.Resources.LoginFailed, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                PasswordTextBox.Text = "";
                UsernameTextBox.Focus();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>Closed without a login, the Login menu item opens this window again.</summary>
        private void passwordForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ParentForm parent = (ParentForm)this.MdiParent;
            if (parent != null && parent.getParameters.getSetUserRef == 0)
                parent.getStripMenuItem.Text = "Login";
        }

        private void InitializeComponent()
        {
            this.lblUser = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.UsernameTextBox = new System.Windows.Forms.TextBox();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUser
            // 
            this.lblUser.Location = new System.Drawing.Point(12, 18);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(80, 20);
            this.lblUser.Text = "User name";
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(12, 50);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(80, 20);
            this.lblPassword.Text = "Password";
            // 
            // UsernameTextBox
            // 
            this.UsernameTextBox.Location = new System.Drawing.Point(95, 15);
            this.UsernameTextBox.Name = "UsernameTextBox";
            this.UsernameTextBox.Size = new System.Drawing.Size(170, 20);
            this.UsernameTextBox.TabIndex = 0;
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Location = new System.Drawing.Point(95, 47);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new System.Drawing.Size(170, 20);
            this.PasswordTextBox.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(95, 82);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(185, 82);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // passwordForm
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(280, 120);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.UsernameTextBox);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "passwordForm";
            this.Text = "Login";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.passwordForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
