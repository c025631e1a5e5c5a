/*
 * Shows the sampling rate and trigger level from the MDI parent's parameters in two spin boxes.
 * Save writes the edited values through the parent's database object, reloads the parameters, and
 * shows the reloaded values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Administration > Modify Process Parameters: the sampling rate (ms) and the trigger level
    /// kept in t_ProcessParameters, which the next measurement uses.
    /// </summary>
    public class frmProcessParameters : Form
    {
        private ParentForm parent;
        private Label lblSamplingRate;
        private Label lblTriggerLevel;
        internal NumericUpDown numSamplingRate;
        internal NumericUpDown numTriggerLevel;
        private Button btnSave;

        public frmProcessParameters()
        {
            InitializeComponent();
        }

        private void frmProcessParameters_Load(object sender, EventArgs e)
        {
            // The parent is read on Load rather than in the constructor, so the form must be shown
            // as an MDI child before btnSave_Click, which uses this field.
            parent = (ParentForm)this.MdiParent;
            numSamplingRate.Value = parent.getParameters.getSetSamplingRate;
            numTriggerLevel.Value = parent.getParameters.getSetTriggerLevel;
        }

        internal void btnSave_Click(object sender, EventArgs e)
        {
            // Casting decimal to int truncates; with the default of no decimal places the spin
            // boxes hold whole numbers anyway.
            int samplingRate = (int)numSamplingRate.Value;
            int triggerLevel = (int)numTriggerLevel.Value;
            parent.getDataBase.getUpdateProcessParametes(false, ref samplingRate, ref triggerLevel);
            parent.getProcessParameters();
            // The boxes are refilled from the reloaded parameters, not from the locals passed by
            // ref, so they show what getProcessParameters returned.
            numSamplingRate.Value = parent.getParameters.getSetSamplingRate;
            numTriggerLevel.Value = parent.getParameters.getSetTriggerLevel;
        }

        private void InitializeComponent()
        {
            this.lblSamplingRate = new System.Windows.Forms.Label();
            this.lblTriggerLevel = new System.Windows.Forms.Label();
            this.numSamplingRate = new System.Windows.Forms.NumericUpDown();
            this.numTriggerLevel = new System.Windows.Forms.NumericUpDown();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numSamplingRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTriggerLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSamplingRate
            // 
            this.lblSamplingRate.Location = new System.Drawing.Point(12, 16);
            this.lblSamplingRate.Size = new System.Drawing.Size(150, 18);
            this.lblSamplingRate.Text = "Sampling rate (ms)";
            // 
            // numSamplingRate
            // 
            this.numSamplingRate.Location = new System.Drawing.Point(170, 14);
            this.numSamplingRate.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            this.numSamplingRate.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numSamplingRate.Name = "numSamplingRate";
            this.numSamplingRate.Size = new System.Drawing.Size(100, 20);
            this.numSamplingRate.Value = new decimal(new int[] { 200, 0, 0, 0 });
            // 
            // lblTriggerLevel
            // 
            this.lblTriggerLevel.Location = new System.Drawing.Point(12, 48);
            this.lblTriggerLevel.Size = new System.Drawing.Size(150, 18);
            this.lblTriggerLevel.Text = "Trigger level";
            // 
            // numTriggerLevel
            // 
            this.numTriggerLevel.Location = new System.Drawing.Point(170, 46);
            this.numTriggerLevel.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numTriggerLevel.Name = "numTriggerLevel";
            this.numTriggerLevel.Size = new System.Drawing.Size(100, 20);
            this.numTriggerLevel.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(170, 82);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 25);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frmProcessParameters
            // 
            this.ClientSize = new System.Drawing.Size(290, 120);
            this.Controls.Add(this.lblSamplingRate);
            this.Controls.Add(this.numSamplingRate);
            this.Controls.Add(this.lblTriggerLevel);
            this.Controls.Add(this.numTriggerLevel);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmProcessParameters";
            this.Text = "Modify Process Parameters";
            this.Load += new System.EventHandler(this.frmProcessParameters_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numSamplingRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTriggerLevel)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
