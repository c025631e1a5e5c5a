using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Measures > Process Monitoring.
    /// </summary>
    public class frmOnlineProcesses : Form
    {
        internal List<controlOfVolumePositions> positionsVancanciesControl = new List<controlOfVolumePositions>();

        public frmOnlineProcesses()
        {
            this.Name = "frmOnlineProcesses";
            this.Text = "Process Monitoring";
        }

        internal bool getSetIsTabView { get; set; }
        internal bool getSetIsTileView { get; set; }

        internal void setNewTabAndProcess(DataGridViewRow row, int rowIndex) { }
        internal void forceStart() { }
        internal void resetTriggerForm() { }
        internal void clearTabAndTileControl() { }
        internal void setTabsForActiveProcess() { }
        internal void resetTheControlOfVolumePositions(string sensorId) { }
        internal void refreshVolumeComboBox(bool isSaved, string volume) { }
        internal void updateProcessDataGridView(int row) { }
        internal void buttonTab_Click(object sender, EventArgs e) { }
        internal void buttonTile_Click(object sender, EventArgs e) { }
    }
}
