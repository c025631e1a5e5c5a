using System;
using System.Data;
using System.Windows.Forms;
using DATAVISUALIZATIONClass;

namespace AlmeNia
{
    /// <summary>
    /// One curve of Manage Folders/Files with its values.
    /// </summary>
    public class frmSelectCurve : Form, IDataVisualizationActions
    {
        internal Form caller;
        internal int refStep;
        internal int curveReference;

        public frmSelectCurve()
        {
            this.Name = "frmSelectCurve";
            this.Text = "Curve";
        }

        internal void setWarningt99Low() { }
        internal DataTable getTableSummarySource() { return null; }

        public void btnRawData_Click(object sender, EventArgs e) { }
        public void btnNormalizeData_Click(object sender, EventArgs e) { }
        public void btnPrintData_Click(object sender, EventArgs e) { }
        public void btnExportData_Click(object sender, EventArgs e) { }
        public void btnGoToMultiselection_Click(object sender, EventArgs e) { }
        public void checkBoxReferences_CheckedChanged(object sender, EventArgs e) { }
        public void chekBoxFitting_CheckedChanged(object sender, EventArgs e) { }
    }
}
