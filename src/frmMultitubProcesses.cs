using System;
using System.Data;
using System.Windows.Forms;
using DATAVISUALIZATIONClass;

namespace AlmeNia
{
    /// <summary>
    /// Measures > Retrieve Data.
    /// </summary>
    public class frmMultitubProcesses : Form, IDataVisualizationActions
    {
        internal DataVisualization dataVisualizer;

        public frmMultitubProcesses()
        {
            this.Name = "frmMultitubProcesses";
            this.Text = "Retrieve Data";
        }

        internal DataTable getTableSummarySource() { return null; }
        internal void refreshMacroProcessesData(bool reload) { }

        public void btnRawData_Click(object sender, EventArgs e) { }
        public void btnNormalizeData_Click(object sender, EventArgs e) { }
        public void btnPrintData_Click(object sender, EventArgs e) { }
        public void btnExportData_Click(object sender, EventArgs e) { }
        public void btnGoToMultiselection_Click(object sender, EventArgs e) { }
        public void checkBoxReferences_CheckedChanged(object sender, EventArgs e) { }
        public void chekBoxFitting_CheckedChanged(object sender, EventArgs e) { }
    }
}
