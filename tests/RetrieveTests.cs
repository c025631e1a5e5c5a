/*
 * Exercises the Retrieve Data window on a database holding two processes in one folder and a third
 * outside it. Rows are chosen by name with `Choose`, then added to the plot list, which feeds a
 * TeeChart where each process gets a curve series followed by a fit series. The tests go through
 * the data-visualizer controls (references, normalising, hiding fits, printing and exporting) and
 * check the chart series, the HTML report, the exported text file and the dialogs raised. The
 * other tests cover the login gate on opening the window and the refusal to normalise a curve that
 * has no fit.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Steema.TeeChart;
using Xunit;

namespace AlmeNia.Tests
{
    public class RetrieveTests
    {
        /// <summary>P1 and P2 in folder F1 (TemplateId 3), P2 its reference; P3 under noLinked.</summary>
        static ParentForm StartWithFolder()
        {
            return App.Start(() =>
            {
                Db.TwoProcesses();
                Db.StoreProcess("P3", "V1", "S1", 8, 2);
                // The two updates move P1, P2 and template steps 1 and 2 into folder 3. Marking
                // step 2 as a template makes P2 the folder's reference curve.
                Db.Execute("UPDATE t_Process SET TemplateId = 3 WHERE Lot IN ('P1', 'P2'); UPDATE t_StepTemplate SET TemplateId = 3 WHERE TemplateStepId IN (1, 2); " +
                    "UPDATE t_Steps SET isTemplate = 1 WHERE StepId = 2");
            });
        }

        static frmMultitubProcesses Open(ParentForm parent)
        {
            App.Login(parent, "admin", "admin");
            App.Menu(parent, "Measures", "Retrieve Data");
            return App.WaitFor<frmMultitubProcesses>(parent);
        }

        static void Choose(DataGridView grid, params string[] names)
        {
            // Every row is set to selected or not selected, so earlier selections never carry
            // over; names that match no row select nothing.
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
                row.Selected = names.Contains((string)row.Cells[1].Value);
        }

        [Fact]
        public void Curves_of_a_folder_are_plotted_with_references_normalised_printed_and_exported()
        {
            ParentForm parent = StartWithFolder();
            string export = Path.Combine(Db.Folder, "retrieve-export.xls");
            File.Delete(export);
            using (Dialogs dialogs = new Dialogs())
            {
                frmMultitubProcesses form = Open(parent);
                TChart chart = App.Field<TChart>(form, "tChart");
                // With no folder chosen, all three processes are listed. Picking folder 3 leaves
                // only P1 and P2.
                Assert.Equal(3, form.dgvProcesses.Rows.Count);
                form.cmbFolders.SelectedValue = 3;
                Assert.Equal(new[] { "P1", "P2" }, form.dgvProcesses.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).OrderBy(n => n));

                Choose(form.dgvProcesses, "P1");
                App.Click(form, "btnAddToPlot");
                // Adding the same process twice keeps one plot row. Its two series are the
                // measured curve and its fit, and the curve peaks near its starting 900.
                App.Click(form, "btnAddToPlot");
                Assert.Equal(1, form.dgvProcessesToPlot.Rows.Count);
                Assert.Equal(2, chart.Series.Count);
                Assert.InRange(chart.Series[0].Points().Max(p => p.Y), 880, 900);

                form.dataVisualizer.chBoxViewReferences.Checked = true;
                // Showing references adds P2 as a row and two more series, with the reference
                // curve drawn in red 225, 0, 0.
                Assert.Equal(new[] { "P1", "P2" }, form.dgvProcessesToPlot.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));
                Assert.Equal(4, chart.Series.Count);
                Assert.Equal(System.Drawing.Color.FromArgb(225, 0, 0), chart.Series[2].Color);

                App.Click(form.dataVisualizer, "btnNormalize");
                Assert.Equal(Properties.Resources.labelYaxis_s, chart.Axes.Left.Title.Caption);
                // After normalising, the left axis caption switches to the normalised label. The
                // reference curve then peaks near 100, and its fit reaches into 0 to 10.
                Assert.InRange(chart.Series[2].Points().Max(p => p.Y), 99, 101);
                Assert.InRange(chart.Series[3].Points().Min(p => p.Y), 0, 10);
                form.dataVisualizer.chBoxHideFit.Checked = true;
                // Hiding fits empties the odd-indexed series, which are the fit of each process.
                Assert.Empty(chart.Series[1].Points());
                Assert.Empty(chart.Series[3].Points());

                App.Click(form.dataVisualizer, "btnPrint");
                frmReportRawMultitub report = App.WaitFor<frmReportRawMultitub>(parent);
                string html = File.ReadAllText(report.reportPath);
                // The report row lists name, folder, volume, sensor and the fit values of P1, and
                // the reference carries its red colour as a cell background.
                Assert.Contains("<td>P1</td><td>F1</td><td>V1</td><td>S1</td><td>6</td><td>3</td><td>300</td><td>900</td>", html);
                Assert.Contains("<td style=\"background-color:rgb(225, 0, 0)\">", html);
                report.Dispose();

                dialogs.SaveAs = export;
                App.Click(form.dataVisualizer, "btnExport");
                string[] lines = File.ReadAllLines(export);
                Assert.Equal("Name: \tP1\t \t \tName: \tP2\t \t \t", lines[1]);
                Assert.Equal("t50: \t6\t \t \tt50: \t10\t \t \t", lines[4]);
                Assert.Equal(12 + 100, lines.Length);
                string[] row = lines[12 + 15].Split('\t');
                Assert.Equal(row[1], row[2]);
                Assert.InRange(double.Parse(row[3]), 49, 51);
                Assert.Empty(dialogs.Seen);

                form.dataVisualizer.chBoxViewReferences.Checked = false;
                // Turning references off removes the P2 row again.
                Assert.Equal(1, form.dgvProcessesToPlot.Rows.Count);
            }
            App.Close(parent);
        }

        [Fact]
        public void Retrieve_data_needs_a_login_and_closes_the_other_work_windows()
        {
            ParentForm parent = StartWithFolder();
            using (Dialogs dialogs = new Dialogs())
            {
                App.WaitFor<passwordForm>(parent);
                // Before any login, the open-process item only shows the not-logged-in message and
                // opens no retrieve window.
                parent.getOpenProcess.PerformClick();
                Assert.Equal(new[] { Properties.Resources.InfomationLogged }, dialogs.Seen);
                Assert.DoesNotContain(parent.MdiChildren, f => f is frmMultitubProcesses);

                App.Login(parent, "admin", "admin");
                App.Menu(parent, "Administration", "Add/Manage Folders", "Add New Folder");
                App.WaitFor<frmMultitubProcessMacro>(parent);
                App.Menu(parent, "Measures", "Retrieve Data");
                App.WaitFor<frmMultitubProcesses>(parent);
                // Opening Retrieve Data disposes the folder window opened just before it.
                Assert.DoesNotContain(parent.MdiChildren, f => f is frmMultitubProcessMacro && !f.IsDisposed);
            }
            App.Close(parent);
        }

        [Fact]
        public void A_curve_without_a_fit_cannot_be_normalised_and_a_reference_row_keeps_its_plot()
        {
            ParentForm parent = StartWithFolder();
            // Setting V0 to 0 on step 3 removes the usable fit of P3.
            Db.Execute("UPDATE t_Steps SET V0 = 0 WHERE StepId = 3");
            using (Dialogs dialogs = new Dialogs())
            {
                frmMultitubProcesses form = Open(parent);
                Choose(form.dgvProcesses, "P3");
                App.Click(form, "btnAddToPlot");
                App.Click(form.dataVisualizer, "btnNormalize");
                // Normalising P3 is refused with the fitting-wrong message, and the axis keeps its
                // raw label.
                Assert.Equal(new[] { Properties.Resources.MMAllProcessFittingWrong }, dialogs.Seen);
                Assert.Equal(Properties.Resources.labelYaxis, App.Field<TChart>(form, "tChart").Axes.Left.Title.Caption);

                Choose(form.dgvProcesses, "P1");
                App.Click(form, "btnAddToPlot");
                form.dataVisualizer.chBoxViewReferences.Checked = true;
                DataGridViewRow reference = form.dgvProcessesToPlot.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "P2");
                App.CellClick(form.dgvProcessesToPlot, 8, reference.Index, "OnCellContentClick");
                // Column 8 can be ticked on the reference row, but a click on P1's row leaves its
                // cell false. The user-process list keeps exactly the two plotted processes.
                Assert.True((bool)reference.Cells[8].Value);
                App.CellClick(form.dgvProcessesToPlot, 8, 0, "OnCellContentClick");
                Assert.False((bool)form.dgvProcessesToPlot.Rows[0].Cells[8].Value);
                Assert.Equal(2, parent.getParameters.getSetUserProcessesList.Count);
            }
            App.Close(parent);
        }
    }
}
