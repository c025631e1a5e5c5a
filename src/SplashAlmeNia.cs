/*
 * Shows a borderless splash form centred on screen with a zoomed logo, and brings the database
 * schema up to the layout the rest of the program reads. ddbbConnection opens a connection through
 * ddbbGestor and ends the process if that fails. It then reads the column list of t_Couples,
 * t_Steps and t_ProcessTemplate, adds each missing column with ALTER TABLE and fills nulls with
 * UPDATE. It also creates t_ProcessParameters when it is absent, and through ddbbGestorMultitub
 * makes sure a 'Processes Trash' macro row exists. Both gestor fields hold a value only while
 * ddbbConnection runs and are set to null before it returns.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
	/// <summary>
	/// Description of SplashAlmeNia.
	/// </summary>
	public class SplashAlmeNia : Form
	{
		/// <summary>
		/// Docked to fill the form; its background is the logo, and its three rows are sized by
		/// percentage of the height.
		/// </summary>
		internal TableLayoutPanel MainLayoutPanel;
		
        /// <summary>
        /// Assigned at the start of ddbbConnection and set back to null before the multitub step,
        /// so it is null outside that call.
        /// </summary>
        private ddbbGestor gestorDDBB;
        private ddbbGestorMultitub gestorDDBBMultitub;
        private System.ComponentModel.IContainer components;
        
		/// <summary>
		/// The constructor shows the form at once but does no database work; that waits until
		/// ddbbConnection is called.
		/// </summary>
		public SplashAlmeNia()
		{
			InitializeComponent();
			this.Show();
		}

        /// <summary>
        /// Del botó adhoc de la capçalera per fer proves de DDBB
        /// //La conexió amb la bbdd s'ha de fer abans de poder escriure les línies del multitub.
        /// //Això cal perquè dins la rutina multitub es comprova la darrera versió dels macros.
        /// </summary>
        public void ddbbConnection()
        {
            this.gestorDDBB = new ddbbGestor();
            // When tryAConnection returns false, the message box is shown and Environment.Exit(0)
            // ends the process, so none of the schema steps below run without a connection.
            if (gestorDDBB.tryAConnection() == false)
            {
                // L'excepció ja ha estat recollida internament i hem amagat les pantalles de Dades i Programa abans que aparegui aquest MsgBox
                // i ... no s'ha pogut establir la connexió, millor clausurem aquestes ja velles sessions que hem deixat oberteret continuació
                MessageBox.Show(AlmeNia.Properties.Resources.NoDataBase, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); // Opcions icons: Asterisk
                Environment.Exit(0);
            }

            // Aqui actualitzar el schema DDBB si cal

            DataTable schemaTable = gestorDDBB.getTableSchema("t_Couples");
            // Each row of the schema table describes one column of t_Couples, and its "ColumnName"
            // field holds that column's name; the loop below compares it as an exact,
            // case-sensitive string.
            DataColumn column = schemaTable.Columns["ColumnName"];
            bool found = false;
            foreach (DataRow dr in schemaTable.Rows)
                if (dr[column].ToString() == "autoEnd")
                {
                    found = true;
                    break;
                }
            // The rows are cleared before the variable is reused for the next table.
            schemaTable.Clear();
            column = null;
            // The UPDATE backfill runs only when alterTable reports success, so a failed ALTER
            // leaves the data untouched.
            if (found == false)
                if (gestorDDBB.alterTable("ALTER TABLE t_Couples ADD COLUMN autoEnd INTEGER DEFAULT 0 NOT NULL;"))
                {
                    gestorDDBB.executeNonQuery("UPDATE t_Couples SET autoEnd = 0 WHERE IsNull( autoEnd);");
                }
            // This t_Steps schema is read once and reused for the V0, Regression and t99 checks,
            // so it does not list columns added between those checks.
            schemaTable = gestorDDBB.getTableSchema("t_Steps");
            column = schemaTable.Columns["ColumnName"];

            found = false;
            foreach (DataRow dr in schemaTable.Rows)
                if (dr[column].ToString() == "V0")
                {
                    found = true;
                    break;
                }
            // Only V0 is looked up; when it is missing, both V0 and Vmax are added, and a table
            // that already has V0 gets no Vmax check.
            if (found == false)
            {
                if (gestorDDBB.alterTable("ALTER TABLE t_Steps ADD COLUMN V0 DOUBLE DEFAULT 0.0 NOT NULL;"))
                {
                    gestorDDBB.executeNonQuery("UPDATE t_Steps SET V0 = 0.0 WHERE IsNull( V0);");
                }
                if (gestorDDBB.alterTable("ALTER TABLE t_Steps ADD COLUMN Vmax DOUBLE DEFAULT 0.0 NOT NULL;"))
                {
                    gestorDDBB.executeNonQuery("UPDATE t_Steps SET Vmax = 0.0 WHERE IsNull( Vmax);");
                }
            }

            found = false;
            foreach (DataRow dr in schemaTable.Rows)
                if (dr[column].ToString() == "Regression")
                {
                    found = true;
                    break;
                }
            // The three ALTERs are nested: runningDataNumber is tried only if Regression was
            // added, and dataExcluded only if both were; the backfill runs only when all three
            // succeed.
            if (found == false)
                if (gestorDDBB.alterTable("ALTER TABLE t_Steps ADD COLUMN Regression DOUBLE DEFAULT 0.00 NOT NULL;"))
                    if (gestorDDBB.alterTable("ALTER TABLE t_Steps ADD COLUMN runningDataNumber INTEGER DEFAULT 0 NOT NULL;"))
                        if (gestorDDBB.alterTable("ALTER TABLE t_Steps ADD COLUMN dataExcluded INTEGER DEFAULT 0 NOT NULL;"))
                        {
                            gestorDDBB.executeNonQuery("UPDATE t_Steps SET runningDataNumber = 0, dataExcluded = 10, Regression = 0.0  WHERE IsNull(runningDataNumber)  AND IsNull(dataExcluded) AND IsNull(Regression) ;");
                        }

            found = false;
            foreach (DataRow dr in schemaTable.Rows)
                if (dr[column].ToString() == "t99")
                {
                    found = true;
                    break;
                }
            schemaTable.Clear();
            column = null;
            if (found == false)
                if (gestorDDBB.alterTable("ALTER TABLE t_Steps ADD COLUMN t99 INTEGER DEFAULT 0 NOT NULL;"))
                {
                    gestorDDBB.executeNonQuery("UPDATE t_Steps SET t99 = 0 WHERE IsNull(t99) ;");
                }



            schemaTable = gestorDDBB.getTableSchema("t_ProcessTemplate");
            column = schemaTable.Columns["ColumnName"];

            found = false;
            foreach (DataRow dr in schemaTable.Rows)
                if (dr[column].ToString() == "Description")
                {
                    found = true;
                    break;
                }
            // Description is added as Memo with no default and no backfill, so existing rows keep
            // null there, and the result of alterTable is not checked.
            if (found == false)
            {
                gestorDDBB.alterTable("ALTER TABLE t_ProcessTemplate ADD COLUMN Description Memo ;");
            }
            found = false;
            foreach (DataRow dr in schemaTable.Rows)
                if (dr[column].ToString() == "Hide")
                {
                    found = true;
                    break;
                }
            if (found == false)
                if (gestorDDBB.alterTable("ALTER TABLE t_ProcessTemplate ADD COLUMN Hide SHORT DEFAULT 0 NOT NULL ;"))
                {
                    gestorDDBB.executeNonQuery("UPDATE t_ProcessTemplate SET Hide = 0 WHERE IsNull(Hide);");
                }

            found = false;
            schemaTable.Clear();
            column = null;
            // t_Steps is fetched again here, so the triggerLevel check sees the columns added
            // above.
            schemaTable = gestorDDBB.getTableSchema("t_Steps");
            column = schemaTable.Columns["ColumnName"];

            {
                DataColumn dataTypeColumn = schemaTable.Columns["DataType"];

                foreach (DataRow dr in schemaTable.Rows)
                    if (dr[column].ToString() == "triggerLevel")
                    {
                        found = true;
                        break;
                    }
                // The two ALTER and UPDATE pairs run independently: a failure adding triggerLevel
                // does not stop the samplingRate step.
                if (found == false)
                {
                    if (gestorDDBB.alterTable("ALTER TABLE t_Steps ADD COLUMN triggerLevel INT DEFAULT 30 NOT NULL;"))
                        gestorDDBB.executeNonQuery("UPDATE t_Steps SET triggerLevel = 30 WHERE IsNull(triggerLevel)");
                    if (gestorDDBB.alterTable("ALTER TABLE t_Steps ADD COLUMN samplingRate INT DEFAULT 200 NOT NULL;"))
                        gestorDDBB.executeNonQuery("UPDATE t_Steps SET samplingRate = 100 WHERE IsNull(samplingRate)");
                }

                // This pass reads the DataType field rather than the name. If any column of
                // t_Steps reports System.Int16, column tf is altered to LONG; once no column is
                // Int16, the ALTER is skipped.
                found = false;
                foreach (DataRow dr in schemaTable.Rows)
                    if (dr[dataTypeColumn].ToString() == "System.Int16")
                    {
                        found = true;
                        break;
                    }
                if (found == true)
                {
                    gestorDDBB.alterTable("ALTER TABLE t_Steps ALTER COLUMN tf LONG");
                }
                found = false;
                schemaTable.Clear();
                column = null;
            }
            schemaTable = gestorDDBB.getTableSchema("t_ProcessParameters");
            // getTableSchema marks a missing table with the TableName "NotFound". In that case the
            // table is created and given one row with samplingRate 200 and triggerLevel 30.
            if (schemaTable.TableName == "NotFound")
            {
                gestorDDBB.executeNonQuery("CREATE TABLE t_ProcessParameters (id AUTOINCREMENT, samplingRate INT, triggerLevel INT, PRIMARY KEY(id));");
                gestorDDBB.executeNonQuery("INSERT INTO t_ProcessParameters (samplingRate, triggerLevel) VALUES (200, 30);");
            }
            else
            {
                // For an existing table, only rows whose samplingRate is exactly 100 are raised to
                // 200; any other value stays as it is.
                gestorDDBB.executeNonQuery("UPDATE t_ProcessParameters SET samplingRate = 200 WHERE samplingRate = 100");
            }


            this.gestorDDBB = null;

            // This runs after the schema steps, so the t_ProcessTemplate columns Description and
            // Hide may already have been added before the macro check and insert.
            this.gestorDDBBMultitub = new ddbbGestorMultitub();

            // A null result from selection is taken to mean no 'Processes Trash' row exists. The
            // new macro gets three values: the name, a description and 1.
            if (this.gestorDDBBMultitub.selection("SELECT TemplateId FROM t_ProcessTemplate WHERE ProductName='Processes Trash'") == null)
            {
                object[] parametres = { "Processes Trash", "You can use this macro if do you want to hide a process.", 1 };
                this.gestorDDBBMultitub.addAMacroSilently(parametres);
            }

            this.gestorDDBBMultitub = null;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is disposed only on managed disposal, and only when it is not null;
            // base.Dispose runs in every case.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.MainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.SuspendLayout();
			// 
			// MainLayoutPanel
			// 
			this.MainLayoutPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.MainLayoutPanel.BackgroundImage = global::AlmeNia.Properties.Resources.LogoR;
			this.MainLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.MainLayoutPanel.ColumnCount = 1;
			this.MainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 480F));
			this.MainLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.MainLayoutPanel.Name = "MainLayoutPanel";
			this.MainLayoutPanel.RowCount = 3;
			this.MainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.68231F));
			this.MainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 76.09384F));
			this.MainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.22384F));
			this.MainLayoutPanel.Size = new System.Drawing.Size(480, 267);
			this.MainLayoutPanel.TabIndex = 1;
			// 
			// SplashAlmeNia
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(480, 267);
			this.Controls.Add(this.MainLayoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashAlmeNia";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SplashAlmeNia";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
