/*
 * Shows the audit lines between two chosen days. Both dates become time stamps through the
 * database helper, and the text that getAuditBetweenDates returns replaces the contents of the
 * read-only box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Administration > Audit Trail: the audit lines written between two days.
    /// </summary>
    public class frmAudit : Form
    {
        private DateTimePicker dtpFrom;
        private DateTimePicker dtpTo;
        private Button btnSearch;
        internal RichTextBox txtAudit;

        public frmAudit()
        {
            InitializeComponent();
        }

        internal void btnSearch_Click(object sender, EventArgs e)
        {
            ddbbGestorMultitub ddbb = ((ParentForm)this.MdiParent).getDataBase;
            // From the start of the first day to the last second of the second one.
            int from = (int)ddbb.DateTimeToTimeStamp(dtpFrom.Value.Date);
            // Choosing the same day in both pickers gives 00:00:00 to 23:59:59 of that day, so a
            // one-day search still finds that day's lines.
            int to = (int)ddbb.DateTimeToTimeStamp(dtpTo.Value.Date.AddDays(1).AddSeconds(-1));
            txtAudit.Text = ddbb.getAuditBetweenDates(from, to);
        }

        private void InitializeComponent()
        {
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.btnSearch = new System.Windows.Forms.Button();
            this.txtAudit = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // dtpFrom
            // 
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFrom.Location = new System.Drawing.Point(12, 12);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(120, 20);
            // 
            // dtpTo
            // 
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTo.Location = new System.Drawing.Point(142, 12);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(120, 20);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(272, 10);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(90, 24);
            this.btnSearch.Text = "Show";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // txtAudit
            // 
            this.txtAudit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAudit.Location = new System.Drawing.Point(12, 44);
            this.txtAudit.Name = "txtAudit";
            this.txtAudit.ReadOnly = true;
            this.txtAudit.Size = new System.Drawing.Size(696, 400);
            this.txtAudit.WordWrap = false;
            // 
            // frmAudit
            // 
            this.ClientSize = new System.Drawing.Size(720, 456);
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.txtAudit);
            this.Name = "frmAudit";
            this.Text = "Audit Trail";
            this.ResumeLayout(false);
        }
    }
}
