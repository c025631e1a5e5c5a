using System;
using System.IO;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Shows an HTML report: the raw data report of the tube in getSetRawProcessData, or, when it
    /// holds none, the report of the curves plotted in the open folder or retrieve window.
    /// </summary>
    public class frmReportRawMultitub : Form
    {
        private MultiTubProcess rawProcessData;
        internal string reportPath;
        private WebBrowser webReport;

        public frmReportRawMultitub()
        {
            InitializeComponent();
            reportPath = "";
        }

        public MultiTubProcess getSetRawProcessData
        {
            get { return this.rawProcessData; }
            set { this.rawProcessData = value; }
        }

        /// <summary>The reports look for the open windows, so they are made once this one is an MDI child.</summary>
        private void frmReportRawMultitub_Load(object sender, EventArgs e)
        {
            ParentForm parent = (ParentForm)this.MdiParent;
            this.Size = new System.Drawing.Size((int)(parent.ClientSize.Width * 0.7), (int)(parent.ClientSize.Height * 0.9));
            if (rawProcessData != null)
            {
                conceppgReportOnlineMultitub report = new conceppgReportOnlineMultitub(rawProcessData);
                report.setOwner(parent);
                report.createHTMLDocument();
                reportPath = report.getHtmlFullPath;
            }
            else
            {
                multitubProcessesReport report = new multitubProcessesReport();
                report.setOwner(parent);
                report.createHTMLDocument();
                reportPath = report.getHtmlFullPath;
            }
            if (reportPath != "" && File.Exists(reportPath))
            {
                this.Text = "Report - " + reportPath;
                webReport.Navigate(new Uri(Path.GetFullPath(reportPath.Replace('\\', Path.DirectorySeparatorChar))));
            }
        }

        private void InitializeComponent()
        {
            this.webReport = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webReport
            // 
            this.webReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webReport.Name = "webReport";
            // 
            // frmReportRawMultitub
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.webReport);
            this.Name = "frmReportRawMultitub";
            this.Text = "Report";
            this.Load += new System.EventHandler(this.frmReportRawMultitub_Load);
            this.ResumeLayout(false);
        }
    }
}
