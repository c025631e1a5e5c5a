/*
 * Declares the seven handlers a data visualization form must provide: five button clicks and two
 * checkbox changes, each with the standard Windows Forms sender and EventArgs signature.
 */
using System;
using System.Windows.Forms;

namespace DATAVISUALIZATIONClass
{
    /// <summary>
    /// With no access modifier, the interface is internal to its assembly.
    /// </summary>
    interface IDataVisualizationActions
    {
        void btnRawData_Click(object sender, EventArgs e);
        void btnNormalizeData_Click(object sender, EventArgs e);
        void btnPrintData_Click(object sender, EventArgs e);
        void btnExportData_Click(object sender, EventArgs e);
        void btnGoToMultiselection_Click(object sender, EventArgs e);
        
        void checkBoxReferences_CheckedChanged(object sender, EventArgs e);        
        void chekBoxFitting_CheckedChanged(object sender, EventArgs e);
    }
}
