using System;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Shows an HTML report: a tube's raw data report, or the report of the plotted curves.
    /// </summary>
    public class frmReportRawMultitub : Form
    {
        public frmReportRawMultitub()
        {
            this.Name = "frmReportRawMultitub";
            this.Text = "Report";
        }

        public MultiTubProcess getSetRawProcessData { get; set; }
    }
}
