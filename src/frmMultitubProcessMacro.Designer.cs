namespace AlmeNia {

    public partial class frmMultitubProcessMacro : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose; the finalizer path
            // skips them but still reaches the base call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Modify, Remove and Disable Folder start disabled; the code-behind enables them only once
        /// a row is selected.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMultitubProcessMacro));
            this.tlpanelExtern = new System.Windows.Forms.TableLayoutPanel();
            this.tlPanelMacrosGestion = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblMacroName = new System.Windows.Forms.Label();
            this.txtBoxMacroName = new System.Windows.Forms.TextBox();
            this.rtBoxMacroDescription = new System.Windows.Forms.RichTextBox();
            this.lblMacroDescription = new System.Windows.Forms.Label();
            this.lblMacroList = new System.Windows.Forms.Label();
            this.dgvMacroList = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnMacroProcessAdm = new System.Windows.Forms.Button();
            this.btnShowHideMacros = new System.Windows.Forms.Button();
            this.btnHideMacro = new System.Windows.Forms.Button();
            this.btnAddMacro = new System.Windows.Forms.Button();
            this.btnModifyMacro = new System.Windows.Forms.Button();
            this.btnRemoveMacro = new System.Windows.Forms.Button();
            this.tlpanelExtern.SuspendLayout();
            this.tlPanelMacrosGestion.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMacroList)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpanelExtern
            // 
            this.tlpanelExtern.ColumnCount = 1;
            this.tlpanelExtern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpanelExtern.Controls.Add(this.tlPanelMacrosGestion, 0, 0);
            this.tlpanelExtern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpanelExtern.Location = new System.Drawing.Point(0, 0);
            this.tlpanelExtern.Name = "tlpanelExtern";
            this.tlpanelExtern.RowCount = 1;
            this.tlpanelExtern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpanelExtern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpanelExtern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpanelExtern.Size = new System.Drawing.Size(1001, 382);
            this.tlpanelExtern.TabIndex = 0;
            // 
            // tlPanelMacrosGestion
            // 
            this.tlPanelMacrosGestion.ColumnCount = 3;
            this.tlPanelMacrosGestion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55.51217F));
            this.tlPanelMacrosGestion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.82593F));
            this.tlPanelMacrosGestion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.66191F));
            this.tlPanelMacrosGestion.Controls.Add(this.tableLayoutPanel2, 1, 1);
            this.tlPanelMacrosGestion.Controls.Add(this.lblMacroList, 0, 0);
            this.tlPanelMacrosGestion.Controls.Add(this.dgvMacroList, 0, 1);
            this.tlPanelMacrosGestion.Controls.Add(this.tableLayoutPanel1, 2, 1);
            this.tlPanelMacrosGestion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlPanelMacrosGestion.Location = new System.Drawing.Point(3, 3);
            this.tlPanelMacrosGestion.Name = "tlPanelMacrosGestion";
            this.tlPanelMacrosGestion.RowCount = 2;
            this.tlPanelMacrosGestion.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tlPanelMacrosGestion.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 95F));
            this.tlPanelMacrosGestion.Size = new System.Drawing.Size(995, 376);
            this.tlPanelMacrosGestion.TabIndex = 0;
            this.tlPanelMacrosGestion.Paint += new System.Windows.Forms.PaintEventHandler(this.tlPanelMacrosGestion_Paint);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.lblMacroName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtBoxMacroName, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.rtBoxMacroDescription, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.lblMacroDescription, 0, 3);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(555, 21);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 6;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(290, 352);
            this.tableLayoutPanel2.TabIndex = 5;
            // 
            // lblMacroName
            // 
            this.lblMacroName.AutoSize = true;
            this.lblMacroName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMacroName.Location = new System.Drawing.Point(3, 0);
            this.lblMacroName.Name = "lblMacroName";
            this.lblMacroName.Size = new System.Drawing.Size(284, 17);
            this.lblMacroName.TabIndex = 1;
            this.lblMacroName.Text = "Folder Name";
            this.lblMacroName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtBoxMacroName
            // 
            this.txtBoxMacroName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBoxMacroName.Location = new System.Drawing.Point(3, 20);
            this.txtBoxMacroName.MaxLength = 30;
            this.txtBoxMacroName.Name = "txtBoxMacroName";
            this.txtBoxMacroName.Size = new System.Drawing.Size(284, 20);
            this.txtBoxMacroName.TabIndex = 3;
            // 
            // rtBoxMacroDescription
            // 
            this.rtBoxMacroDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtBoxMacroDescription.Location = new System.Drawing.Point(3, 71);
            this.rtBoxMacroDescription.MaxLength = 500;
            this.rtBoxMacroDescription.Name = "rtBoxMacroDescription";
            this.rtBoxMacroDescription.Size = new System.Drawing.Size(284, 134);
            this.rtBoxMacroDescription.TabIndex = 5;
            this.rtBoxMacroDescription.Text = "";
            // 
            // lblMacroDescription
            // 
            this.lblMacroDescription.AutoSize = true;
            this.lblMacroDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMacroDescription.Location = new System.Drawing.Point(3, 51);
            this.lblMacroDescription.Name = "lblMacroDescription";
            this.lblMacroDescription.Size = new System.Drawing.Size(284, 17);
            this.lblMacroDescription.TabIndex = 6;
            this.lblMacroDescription.Text = "Folder Description";
            this.lblMacroDescription.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMacroList
            // 
            this.lblMacroList.AutoSize = true;
            this.lblMacroList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMacroList.Location = new System.Drawing.Point(3, 0);
            this.lblMacroList.Name = "lblMacroList";
            this.lblMacroList.Size = new System.Drawing.Size(546, 18);
            this.lblMacroList.TabIndex = 0;
            this.lblMacroList.Text = "Folder List";
            this.lblMacroList.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgvMacroList
            // 
            this.dgvMacroList.AllowUserToAddRows = false;
            this.dgvMacroList.AllowUserToDeleteRows = false;
            this.dgvMacroList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMacroList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMacroList.Location = new System.Drawing.Point(3, 21);
            this.dgvMacroList.MultiSelect = false;
            this.dgvMacroList.Name = "dgvMacroList";
            this.dgvMacroList.ReadOnly = true;
            this.dgvMacroList.Size = new System.Drawing.Size(546, 352);
            this.dgvMacroList.TabIndex = 3;
            this.dgvMacroList.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvMacroList_ColumnHeaderMouseClick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.btnMacroProcessAdm, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.btnShowHideMacros, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnHideMacro, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnAddMacro, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnModifyMacro, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnRemoveMacro, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(851, 21);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(141, 352);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // btnMacroProcessAdm
            // 
            this.btnMacroProcessAdm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnMacroProcessAdm.Location = new System.Drawing.Point(3, 297);
            this.btnMacroProcessAdm.Name = "btnMacroProcessAdm";
            this.btnMacroProcessAdm.Size = new System.Drawing.Size(135, 52);
            this.btnMacroProcessAdm.TabIndex = 5;
            this.btnMacroProcessAdm.Text = "Process Folder Administration";
            this.btnMacroProcessAdm.UseVisualStyleBackColor = true;
            this.btnMacroProcessAdm.Click += new System.EventHandler(this.btnMacroProcessAdm_Click);
            // 
            // btnShowHideMacros
            // 
            this.btnShowHideMacros.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnShowHideMacros.Location = new System.Drawing.Point(3, 228);
            this.btnShowHideMacros.Name = "btnShowHideMacros";
            this.btnShowHideMacros.Size = new System.Drawing.Size(135, 46);
            this.btnShowHideMacros.TabIndex = 4;
            this.btnShowHideMacros.Text = "Show Disabled Folders";
            this.btnShowHideMacros.UseVisualStyleBackColor = true;
            this.btnShowHideMacros.Click += new System.EventHandler(this.btnShowHideMacros_Click);
            // 
            // btnHideMacro
            // 
            this.btnHideMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnHideMacro.Enabled = false;
            this.btnHideMacro.Location = new System.Drawing.Point(3, 176);
            this.btnHideMacro.Name = "btnHideMacro";
            this.btnHideMacro.Size = new System.Drawing.Size(135, 46);
            this.btnHideMacro.TabIndex = 3;
            this.btnHideMacro.Text = "Disable Folder";
            this.btnHideMacro.UseVisualStyleBackColor = true;
            this.btnHideMacro.Click += new System.EventHandler(this.btnHideMacro_Click);
            // 
            // btnAddMacro
            // 
            this.btnAddMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAddMacro.Location = new System.Drawing.Point(3, 3);
            this.btnAddMacro.Name = "btnAddMacro";
            this.btnAddMacro.Size = new System.Drawing.Size(135, 46);
            this.btnAddMacro.TabIndex = 0;
            this.btnAddMacro.Text = "Add";
            this.btnAddMacro.UseVisualStyleBackColor = true;
            this.btnAddMacro.Click += new System.EventHandler(this.btnAddMacro_Click);
            // 
            // btnModifyMacro
            // 
            this.btnModifyMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnModifyMacro.Enabled = false;
            this.btnModifyMacro.Location = new System.Drawing.Point(3, 55);
            this.btnModifyMacro.Name = "btnModifyMacro";
            this.btnModifyMacro.Size = new System.Drawing.Size(135, 46);
            this.btnModifyMacro.TabIndex = 1;
            this.btnModifyMacro.Text = "Modify";
            this.btnModifyMacro.UseVisualStyleBackColor = true;
            this.btnModifyMacro.Click += new System.EventHandler(this.btnModifyMacro_Click);
            // 
            // btnRemoveMacro
            // 
            this.btnRemoveMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRemoveMacro.Enabled = false;
            this.btnRemoveMacro.Location = new System.Drawing.Point(3, 107);
            this.btnRemoveMacro.Name = "btnRemoveMacro";
            this.btnRemoveMacro.Size = new System.Drawing.Size(135, 46);
            this.btnRemoveMacro.TabIndex = 2;
            this.btnRemoveMacro.Text = "Remove";
            this.btnRemoveMacro.UseVisualStyleBackColor = true;
            this.btnRemoveMacro.Click += new System.EventHandler(this.btnRemoveMacro_Click);
            // 
            // frmMultitubProcessMacro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1001, 382);
            this.Controls.Add(this.tlpanelExtern);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmMultitubProcessMacro";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add  New Folder";
            this.Load += new System.EventHandler(this.frmMultitubProcessMacro_Load);
            this.tlpanelExtern.ResumeLayout(false);
            this.tlPanelMacrosGestion.ResumeLayout(false);
            this.tlPanelMacrosGestion.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMacroList)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tlpanelExtern;
        private System.Windows.Forms.TableLayoutPanel tlPanelMacrosGestion;
        private System.Windows.Forms.Label lblMacroList;
        private System.Windows.Forms.Label lblMacroName;
        private System.Windows.Forms.DataGridView dgvMacroList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnModifyMacro;
        private System.Windows.Forms.Button btnAddMacro;
        private System.Windows.Forms.Button btnRemoveMacro;
        private System.Windows.Forms.TextBox txtBoxMacroName;
        private System.Windows.Forms.RichTextBox rtBoxMacroDescription;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lblMacroDescription;
        /// <summary>
        /// The audit entry compares this button's text with the literals "Enable Folder" and
        /// "Disable Folder", so any other text leaves the audit comment empty.
        /// </summary>
        private System.Windows.Forms.Button btnHideMacro;
        private System.Windows.Forms.Button btnMacroProcessAdm;
        private System.Windows.Forms.Button btnShowHideMacros;
    }
}
