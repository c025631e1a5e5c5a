/*
 * Exercises folder management under xUnit: adding, renaming, hiding, showing and removing folders,
 * then moving processes between folders and plotting, printing and exporting them. Each test
 * starts the program with App.Start, sometimes with a setup action that seeds or alters the
 * database through Db. It then opens one of the two folder forms as admin and drives it by control
 * names. Results are checked in grids, chart series, exported files and audit messages read back
 * through Db. Texts collected by Dialogs.Seen must match the expected resource strings in order,
 * and dialogs.SaveAs supplies the export file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Steema.TeeChart;
using Xunit;

namespace AlmeNia.Tests
{
    public class FolderTests
    {
        /// <summary>
        /// Logs in as admin and follows Add New Folder, returning the frmMultitubProcessMacro that
        /// the menu opens.
        /// </summary>
        static frmMultitubProcessMacro OpenFolders(ParentForm parent)
        {
            App.Login(parent, "admin", "admin");
            App.Menu(parent, "Administration", "Add/Manage Folders", "Add New Folder");
            return App.WaitFor<frmMultitubProcessMacro>(parent);
        }

        /// <summary>
        /// Logs in as admin and follows Manage Folders/Files, returning the
        /// frmMacroProcessAdministration that the menu opens.
        /// </summary>
        static frmMacroProcessAdministration OpenManageFolders(ParentForm parent)
        {
            App.Login(parent, "admin", "admin");
            App.Menu(parent, "Administration", "Add/Manage Folders", "Manage Folders/Files");
            return App.WaitFor<frmMacroProcessAdministration>(parent);
        }

        /// <summary>
        /// Folder names are read from column 1 of dgvMacroList in row order, so the comparisons
        /// below also check the listed order.
        /// </summary>
        static string[] Folders(frmMultitubProcessMacro form)
        {
            return App.Find<DataGridView>(form, "dgvMacroList").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
        }

        /// <summary>
        /// Clicks the first row whose column 1 equals the name; First throws
        /// InvalidOperationException when no row matches.
        /// </summary>
        static void SelectFolder(frmMultitubProcessMacro form, string name)
        {
            DataGridView grid = App.Find<DataGridView>(form, "dgvMacroList");
            App.ClickRow(grid, grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == name).Index);
        }

        /// <summary>
        /// The query is wrapped so that group_concat joins all its Message values with '|' into one
        /// scalar. No rows gives null, and with ?? this becomes one empty string after Split. For
        /// example, messages a and b come back as "a|b" and become { "a", "b" }.
        /// </summary>
        static string[] Lines(string sql)
        {
            return ((string)Db.Scalar("SELECT group_concat(Message, '|') FROM (" + sql + ")") ?? "").Split('|');
        }

        [Fact]
        public void A_folder_is_added_updated_disabled_enabled_and_deleted_with_its_audit_lines()
        {
            ParentForm parent = App.Start();
            using (Dialogs dialogs = new Dialogs())
            {
                frmMultitubProcessMacro form = OpenFolders(parent);
                form.setMacroName = "F1";
                form.setDescription = "A folder for the tests";
                App.Click(form, "btnAddMacro");
                // The starting data already holds a Processes Trash folder, which is listed after
                // F1.
                Assert.Equal(new[] { "F1", "Processes Trash" }, Folders(form));

                SelectFolder(form, "F1");
                Assert.Equal("F1", App.Find<TextBox>(form, "txtBoxMacroName").Text);
                form.setMacroName = "F2";
                form.setDescription = "December runs";
                App.Click(form, "btnModifyMacro");
                Assert.Equal(new[] { "F2", "Processes Trash" }, Folders(form));

                SelectFolder(form, "F2");
                // Hiding takes F2 out of the list; btnShowHideMacros then switches to showing only
                // hidden folders. Hiding F2 there enables it again, and switching back lists both
                // folders.
                App.Click(form, "btnHideMacro");
                Assert.Equal(new[] { "Processes Trash" }, Folders(form));
                App.Click(form, "btnShowHideMacros");
                Assert.Equal(new[] { "F2" }, Folders(form));
                SelectFolder(form, "F2");
                App.Click(form, "btnHideMacro");
                App.Click(form, "btnShowHideMacros");
                Assert.Equal(new[] { "F2", "Processes Trash" }, Folders(form));

                SelectFolder(form, "F2");
                App.Click(form, "btnRemoveMacro");
                Assert.Equal(new[] { "Processes Trash" }, Folders(form));
                // Descriptions in the log are cut to 20 characters, so the 22-character "A folder
                // for the tests" becomes "A folder for the tes" while "December runs" (13) stays
                // whole. The removal line carries the current description.
                Assert.Equal(new[] { "[New Folder]: [Folder Name]=F1 [Description]=A folder for the tes", "[Update Folder]: [Folder Name]=F2 [Old Folder Name]=F1 [Description]=December runs [Old Description]=A folder for the tes",
                    "[Disable Folder]: [Folder Name]=F2", "[Enabled Folder]: [Folder Name]=F2", "[Removed Folder]: [Folder Name]=F2 [Description]=December runs" },
                    Lines("SELECT Message FROM t_Logs ORDER BY LogId"));
            }
            App.Close(parent);
        }

        [Fact]
        public void A_folder_without_name_with_a_name_in_use_or_holding_processes_is_refused()
        {
            ParentForm parent = App.Start(Db.TwoProcesses);
            // P1 is moved into template 3, the folder F1 of the starting data, so that removing F1
            // is refused because it holds a process.
            Db.Execute("UPDATE t_Process SET TemplateId = 3 WHERE Lot = 'P1'; UPDATE t_ProcessTemplate SET LastDateMod = NULL WHERE ProductName = 'Processes Trash'");
            using (Dialogs dialogs = new Dialogs())
            {
                frmMultitubProcessMacro form = OpenFolders(parent);
                form.setMacroName = "";
                App.Click(form, "btnAddMacro");
                form.setMacroName = "F1";
                // F1 already exists, so this add is refused with the name placed between the two
                // MMMacroFormInUse parts, and no second F1 appears.
                App.Click(form, "btnAddMacro");
                SelectFolder(form, "F1");
                App.Click(form, "btnRemoveMacro");
                Assert.Equal(new[] { Properties.Resources.MMMacroFormMandField, Properties.Resources.MMMacroFormInUse0 + "F1" + Properties.Resources.MMMacroFormInUse1,
                    Properties.Resources.MMDBWarningInUse }, dialogs.Seen);
                Assert.Equal(new[] { "F1", "Processes Trash" }, Folders(form));
            }
            App.Close(parent);
        }

        [Fact]
        public void Processes_move_into_a_folder_get_a_reference_and_are_plotted_printed_and_exported()
        {
            // An earlier step template, so that step and step template keys differ.
            ParentForm parent = App.Start(() => { Db.Execute("INSERT INTO t_StepTemplate (TemplateId, CoupleId) VALUES (1, 1)"); Db.TwoProcesses(); });
            string export = Path.Combine(Db.Folder, "folder-export.xls");
            // File.Delete does not throw for a missing file; deleting first keeps an export left
            // by an earlier run from being read.
            File.Delete(export);
            using (Dialogs dialogs = new Dialogs())
            {
                frmMacroProcessAdministration form = OpenManageFolders(parent);
                CheckedListBox folders = App.Find<CheckedListBox>(form, "listBoxProcesses");
                DataGridView inFolder = App.Find<DataGridView>(form, "dgvProcessMacroAss");
                DataGridView unlinked = App.Find<DataGridView>(form, "dgvAllProcess");
                TChart chart = App.Field<TChart>(form, "tChart");
                // The first folder shown holds both processes; the four series include fit curves,
                // as hiding the fit below empties series 1.
                Assert.Equal(2, inFolder.Rows.Count);
                Assert.Equal(4, chart.Series.Count);

                // Index 2 of listBoxProcesses is F1, which starts empty; both processes then
                // appear as unlinked.
                folders.SelectedIndex = 2;
                Assert.Equal(0, inFolder.Rows.Count);
                Assert.Equal(2, unlinked.Rows.Count);
                unlinked.Rows[0].Selected = true;
                unlinked.Rows[1].Selected = true;
                App.Click(form, "btnAddAss");
                Assert.Equal(2, inFolder.Rows.Count);
                Assert.Equal(0, unlinked.Rows.Count);
                inFolder.ClearSelection();
                inFolder.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "P2").Selected = true;
                App.Click(form, "btnRemoveAss");
                Assert.Equal(new object[] { "P2" }, unlinked.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value).ToArray());
                Assert.Equal(new object[] { "P1" }, inFolder.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value).ToArray());
                // Clicking column 2 of P1's row makes P1 the folder's reference, logged as the
                // Macro Process Reference line.
                App.CellClick(inFolder, 2, 0);
                App.Click(form, "btnSave");
                // After saving, P1 is in template 3 and P2 goes back to template 1, the notLinked
                // key. The step templates read "1,3,1" because the row inserted at setup comes
                // first, and P1's step is marked as a template.
                Assert.Equal(3L, Db.Scalar("SELECT TemplateId FROM t_Process WHERE Lot = 'P1'"));
                Assert.Equal(1L, Db.Scalar("SELECT TemplateId FROM t_Process WHERE Lot = 'P2'"));
                Assert.Equal("1,3,1", Db.Scalar("SELECT group_concat(TemplateId) FROM t_StepTemplate"));
                Assert.Equal(true, Db.Scalar("SELECT isTemplate FROM t_Steps, t_Process WHERE t_Steps.ProcessId = t_Process.ProcessId AND Lot = 'P1'"));
                // The removal is logged before the addition, and both association lines end with a
                // newline.
                Assert.Equal(new[] { "[Update Macro-Process association]: [Action]=Remove [Old Macro]=F1 [New Macro]=notLinked [Process]=P2\n",
                    "[Update Macro-Process association]: [Action]=Add [Old Macro]=notLinked [New Macro]=F1 [Process]=P1\n",
                    "[Macro Process Reference]: [Old Reference]=no reference assigned [New Reference]=P1" }, Lines("SELECT Message FROM t_Logs ORDER BY LogId"));

                // Normalizing switches the left axis title and scales series 0 so that its
                // readings run from about 0 to about 100.
                App.Click(form.dataVisualizer, "btnNormalize");
                Assert.Equal(Properties.Resources.labelYaxis_s, chart.Axes.Left.Title.Caption);
                Assert.InRange(chart.Series[0].Points().Max(p => p.Y), 95, 101);
                Assert.InRange(chart.Series[0].Points().Min(p => p.Y), 0, 5);
                Assert.NotEmpty(chart.Series[1].Points());
                form.dataVisualizer.chBoxHideFit.Checked = true;
                Assert.Empty(chart.Series[1].Points());

                // Printing writes an HTML report, whose row holds lot, folder, device and monitor,
                // plus a JPEG of the plot beside the executable.
                App.Click(form.dataVisualizer, "btnPrint");
                frmReportRawMultitub report = App.WaitFor<frmReportRawMultitub>(parent);
                string html = File.ReadAllText(report.reportPath);
                Assert.Contains("<td>P1</td><td>F1</td><td>V1</td><td>S1</td><td>6</td><td>3</td>", html);
                Assert.True(File.Exists(Application.StartupPath + "/reportPlotMultiTub.jpeg"));
                report.Dispose();

                dialogs.SaveAs = export;
                App.Click(form.dataVisualizer, "btnExport");
                string[] lines = File.ReadAllLines(export);
                Assert.StartsWith("Date: \t" + parent.getDataBase.timeStampToDateTime((long)Db.Scalar("SELECT ProcessStart FROM t_Process WHERE Lot = 'P1'")), lines[0]);
                Assert.StartsWith("Name: \tP1", lines[1]);
                // The export is expected to have exactly 100 + 12 lines, its first two giving the
                // date and name of P1.
                Assert.Equal(100 + 12, lines.Length);
                // Only confirmations beginning with Add the, Remove the or Save the may appear;
                // anything else fails the test.
                Assert.Empty(dialogs.Seen.Where(text => !text.StartsWith("Add the") && !text.StartsWith("Remove the") && !text.StartsWith("Save the")));
            }
            App.Close(parent);
        }

        [Fact]
        public void A_folder_export_puts_each_percentage_beside_its_smoothed_value_and_leaves_out_a_process_without_readings()
        {
            // P1 is smoothed over 5 readings (half-width 2); P2's readings were never stored.
            ParentForm parent = App.Start(() => { Db.TwoProcesses(); Db.Execute("UPDATE t_Steps SET runningDataNumber = 2 WHERE StepId = 1; DELETE FROM t_Value WHERE StepId = 2"); });
            string export = Path.Combine(Db.Folder, "folder-export.xls");
            File.Delete(export);
            using (Dialogs dialogs = new Dialogs())
            {
                frmMacroProcessAdministration form = OpenManageFolders(parent);
                dialogs.SaveAs = export;
                App.Click(form.dataVisualizer, "btnExport");
                string[] lines = File.ReadAllLines(export);
                // Only P1 is exported, since P2's readings were deleted; the trailing
                // tab-separated blanks fill the remaining columns.
                Assert.Equal("Name: \tP1\t \t \t", lines[1]);
                string[] row = lines[20].Split('\t');
                // A data row has as many cells as the column header line.
                Assert.Equal(lines[11].Split('\t').Length, row.Length);
                double v0 = double.Parse(lines[6].Split('\t')[1]), vmax = double.Parse(lines[7].Split('\t')[1]);
                // Column 3 is the smoothed value of column 2 as a percentage between v0 and vmax,
                // to 2 decimals. For example, v0 = 10, vmax = 30 and a value of 20 give 50.
                // double.Parse uses the current culture.
                Assert.Equal((double.Parse(row[2]) - v0) / (vmax - v0) * 100, double.Parse(row[3]), 2);
                Assert.Empty(dialogs.Seen);
            }
            App.Close(parent);
        }

        [Fact]
        public void The_curve_window_refits_saves_prints_and_exports_one_curve()
        {
            ParentForm parent = App.Start(Db.TwoProcesses);
            // Marking step 2 as a template makes P2 the reference, so the curve window opened from
            // column 7 of P1's row has refStep 1 and curveReference 2.
            Db.Execute("UPDATE t_Steps SET isTemplate = 1 WHERE StepId = 2");
            string export = Path.Combine(Db.Folder, "curve-export.xls");
            File.Delete(export);
            using (Dialogs dialogs = new Dialogs())
            {
                string date = parent.getDataBase.timeStampToDateTime((long)Db.Scalar("SELECT ProcessStart FROM t_Process WHERE Lot = 'P1'"));
                frmMacroProcessAdministration folders = OpenManageFolders(parent);
                App.CellClick(App.Find<DataGridView>(folders, "dgvProcessMacroAss"), 7, 0);
                frmSelectCurve form = App.WaitFor<frmSelectCurve>(parent);
                Assert.Equal(1, form.refStep);
                Assert.Equal(2, form.curveReference);
                Assert.Equal(2, form.dgvCurve.Rows.Count);
                Assert.Equal("P1", form.dgvCurve.Rows[0].Cells[1].Value);
                Assert.Equal("", form.lblWarning.Text);
                TChart chart = App.Field<TChart>(form, "tChart");
                Assert.Equal(4, chart.Series.Count);
                form.dataVisualizer.chBoxViewReferences.Checked = true;
                // Showing only the references leaves two of the four series.
                Assert.Equal(2, chart.Series.Count);

                form.numRunningAv.Value = 2;
                form.numExcluded.Value = 3;
                form.numTf.Value = 20;
                App.Click(form, "btnRefit");
                // After the refit the fitted value in column 5 lies between 5.5 and 6.5, and tf =
                // 20 triggers the t99 warning.
                Assert.InRange((float)form.dgvCurve.Rows[0].Cells[5].Value, 5.5f, 6.5f);
                Assert.StartsWith("Warning: tf (20) is lower than t99", form.lblWarning.Text);
                App.Click(form, "btnSave");
                // Saving writes tf, the running average and the excluded count into step 1 and
                // adds a Curve modification log line.
                Assert.Equal(20L, Db.Scalar("SELECT tf FROM t_Steps WHERE StepId = 1"));
                Assert.Equal(2L, Db.Scalar("SELECT runningDataNumber FROM t_Steps WHERE StepId = 1"));
                Assert.Equal(3L, Db.Scalar("SELECT dataExcluded FROM t_Steps WHERE StepId = 1"));
                Assert.StartsWith("[Curve modification]: [Process]=P1", (string)Db.Scalar("SELECT Message FROM t_Logs"));

                App.Click(form.dataVisualizer, "btnPrint");
                frmReportRawMultitub report = App.WaitFor<frmReportRawMultitub>(parent);
                Assert.Contains("<h2>Curve report</h2>", File.ReadAllText(report.reportPath));
                Assert.Contains("<td>" + date + "</td><td>P1</td><td>V1</td><td>S1</td>", File.ReadAllText(report.reportPath));
                report.Dispose();

                dialogs.SaveAs = export;
                App.Click(form.dataVisualizer, "btnExport");
                string[] lines = File.ReadAllLines(export);
                Assert.Equal("Date: \t" + date + "\t \t \t", lines[0]);
                Assert.Equal("Name: \tP1\t \t \t", lines[1]);
                Assert.Equal("tf: \t20\t \t \t", lines[6]);
                // A stored running average of 2 is exported as 5 readings, 2 × 2 + 1, the same
                // half-width rule used for the folder export.
                Assert.Equal("Running average: \t5\t \t \t", lines[12]);
                Assert.StartsWith(Properties.Resources.labelXaxis + "\t " + Properties.Resources.labelYaxis, lines[13]);
                // The curve export has 14 lines before its 100 reading rows, the last of them the
                // axis label header.
                Assert.Equal(14 + 100, lines.Length);
                Assert.Empty(dialogs.Seen);
            }
            App.Close(parent);
        }
    }
}
