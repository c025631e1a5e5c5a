/*
 * Drives the process-monitoring window end to end: tests open it through the login and menu path,
 * add named processes bound to a volume, press a row's start button and then pump the message loop
 * until the tube state changes. The small helpers share one pattern: the form is reached through
 * `Open`, and each tube is looked up in the parent's user-process list by its volume.
 * `StartWithDevices` must run before `Open`, since it seeds the devices and sampling rate the
 * monitor reads. Simulated readings come from `SigmoidReadings`, and the last test checks the
 * trigger rule directly.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace AlmeNia.Tests
{
    public class MonitoringTests
    {
        /// <summary>Two seconds flat, then each sensor falls along a sigmoid; one row per second.</summary>
        static string SigmoidReadings()
        {
            // The header names the two sensor columns, and each following line holds one integer
            // per sensor.
            StringBuilder text = new StringBuilder("S1 S2\n");
            for (int t = 0; t <= 40; t++)
            {
                // The first three rows give x = 0, so S1 reads 300 + 600 = 900 and S2 reads 250 +
                // 600 = 850. From t = 3 the value falls: at t = 8, x = 6 and S1 = 300 + 600 / 2 =
                // 600; at t = 10, x = 8 and S2 = 250 + 300 = 550.
                double x = Math.Max(t - 2, 0);
                text.AppendFormat("{0} {1}\n", (int)(300 + 600 / (1 + Math.Pow(x / 6, 3))), (int)(250 + 600 / (1 + Math.Pow(x / 8, 2.5))));
            }
            return text.ToString();
        }

        static frmOnlineProcesses Open(ParentForm parent)
        {
            App.Login(parent, "admin", "admin");
            App.Menu(parent, "Measures", "Process Monitoring");
            return App.WaitFor<frmOnlineProcesses>(parent);
        }

        static void AddProcess(frmOnlineProcesses form, string name, string volume)
        {
            form.txtProcessName.Text = name;
            form.cmbVolume.SelectedItem = volume;
            App.Click(form, "btnAddProcess");
        }

        /// <summary>The start button of a grid row, as the user clicks it.</summary>
        static void StartRow(frmOnlineProcesses form, int row)
        {
            // Column 3 holds the start button, and the click goes through `OnCellContentClick` so
            // the form's own handler runs.
            App.CellClick(form.dgvProcesses, 3, row, "OnCellContentClick");
        }

        static MultiTubProcess Tube(ParentForm parent, string volume)
        {
            // `Find` returns the first process whose volume matches, or null if none does, so
            // tests only call this after that volume has been added.
            return parent.getParameters.getSetUserProcessesList.Find(x => x.getSetProcessVolume == volume);
        }

        static ParentForm StartWithDevices()
        {
            return App.Start(() =>
            {
                Db.Devices();
                Db.Execute("UPDATE t_ProcessParameters SET samplingRate = 100");
            });
        }

        [Fact]
        public void Two_tubes_trigger_measure_and_are_saved_with_their_fit()
        {
            using (Device device = new Device(SigmoidReadings()))
            {
                ParentForm parent = StartWithDevices();
                using (Dialogs dialogs = new Dialogs())
                {
                    frmOnlineProcesses form = Open(parent);
                    AddProcess(form, "P1", "V1");
                    AddProcess(form, "P2", "V2");
                    // Each volume can hold only one process, so adding P1 on V1 and P2 on V2
                    // empties the volume list.
                    Assert.Equal(0, form.cmbVolume.Items.Count);
                    StartRow(form, 0);
                    StartRow(form, 1);
                    // Right after start, a tube is both started and marked as ended. It stays that
                    // way while it waits for the trigger, as the no-device test shows.
                    Assert.True(Tube(parent, "V1").getSetIsStart && Tube(parent, "V1").getSetIsEnd);
                    Assert.Equal(2, form.tabProcesses.TabPages.Count);

                    // Waits up to 15 s for both tubes to clear `getSetIsEnd`. That happens once
                    // each sensor falls from its basal reading by the trigger level, which the
                    // sigmoid does soon after its two flat seconds.
                    App.Pump(15000, () => !Tube(parent, "V1").getSetIsEnd && !Tube(parent, "V2").getSetIsEnd);
                    Assert.False(Tube(parent, "V1").getSetIsEnd, "V1 did not trigger");
                    Assert.False(Tube(parent, "V2").getSetIsEnd, "V2 did not trigger");
                    // This gathers enough points before the report and the fit are checked; the
                    // database later needs more than 150 stored readings per process.
                    App.Pump(20000, () => Tube(parent, "V2").getSetProcessData.Count > 160);

                    form.tabProcesses.SelectedIndex = 0;
                    App.Click(form, "btnReport");
                    frmReportRawMultitub report = App.WaitFor<frmReportRawMultitub>(parent);
                    Assert.Contains("Process Name: P1 Volume: V1 Almenia id: S1", System.IO.File.ReadAllText(report.reportPath));
                    Assert.True(System.IO.File.Exists(Application.StartupPath + "/reportOnLinePlot.jpeg"));
                    report.Dispose();

                    foreach (string volume in new[] { "V1", "V2" })
                    {
                        App.Click(Tube(parent, volume).getSetProcessGui, "btnForceEnd");
                        // An empty process name marks the tube as fully closed down, so the loop
                        // waits for it before forcing the next tube to end.
                        App.Pump(15000, () => Tube(parent, volume).getSetProcessName == "");
                    }
                    Assert.False(parent.getParameters.getIsProcessRunning);
                    Assert.Empty(dialogs.Seen);
                    // Ending both processes gives V1 and V2 back to the volume list.
                    Assert.Equal(2, form.cmbVolume.Items.Count);
                }
                // Both processes ended normally and were saved under template 1.
                Assert.Equal(2L, Db.Scalar("SELECT COUNT(*) FROM t_Process WHERE isProcessEnd = 1 AND TemplateId = 1"));
                foreach (string name in new[] { "P1", "P2" })
                {
                    string step = " FROM t_Steps, t_Process WHERE t_Steps.ProcessId = t_Process.ProcessId AND Lot = '" + name + "'";
                    // The fit must find the midpoint after the two flat seconds, a close fit, and
                    // a drop of more than 300. The generated curves span 600 units.
                    Assert.True((double)Db.Scalar("SELECT t50" + step) > 2, name + " t50");
                    Assert.True((double)Db.Scalar("SELECT Regression" + step) > 0.95, name + " r2");
                    Assert.True((double)Db.Scalar("SELECT Vmax" + step) > (double)Db.Scalar("SELECT V0" + step) + 300, name + " Vmax");
                    Assert.True((long)Db.Scalar("SELECT COUNT(*) FROM t_Value, t_Process WHERE t_Value.ProcessId = t_Process.ProcessId AND Lot = '" + name + "'") > 150, name + " readings");
                }
                App.Close(parent);
            }
        }

        [Fact]
        public void Without_the_device_a_forced_start_measures_and_abort_discards()
        {
            ParentForm parent = StartWithDevices();
            using (Dialogs dialogs = new Dialogs())
            {
                frmOnlineProcesses form = Open(parent);
                // The `Device` is not created here, so no hardware is attached and the tube can
                // never trigger on its own.
                Assert.False(parent.getIsDeviceAttached);
                AddProcess(form, "P1", "V1");
                StartRow(form, 0);
                App.Pump(1000);
                Assert.True(Tube(parent, "V1").getSetIsEnd, "started without trigger");

                App.Click(Tube(parent, "V1").getSetProcessGui, "btnForceStart");
                Assert.False(Tube(parent, "V1").getSetIsEnd);
                // A forced start writes the process row straight away; the abort below has to
                // remove it again.
                Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM t_Process WHERE Lot = 'P1'"));
                App.Pump(1000);
                Assert.True(Tube(parent, "V1").getSetProcessData.Count > 3);

                App.Click(Tube(parent, "V1").getSetProcessGui, "btnAbortStep");
                App.Pump(5000, () => Tube(parent, "V1").getSetProcessName == "");
                // The abort asks a single confirmation question. After it, every process, step and
                // step-template row is gone and the start button of row 0 is enabled again.
                Assert.Equal(new[] { Properties.Resources.QuestionAbortStep }, dialogs.Seen);
                Assert.False(parent.getParameters.getIsProcessRunning);
                Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM t_Process"));
                Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM t_Steps"));
                Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM t_StepTemplate"));
                Assert.True(((DataGridViewDisableButtonCell)form.dgvProcesses.Rows[0].Cells[3]).Enabled);
            }
            App.Close(parent);
        }

        [Fact]
        public void A_finished_tube_that_is_not_saved_is_discarded()
        {
            using (Device device = new Device(SigmoidReadings()))
            {
                ParentForm parent = StartWithDevices();
                using (Dialogs dialogs = new Dialogs())
                {
                    // Only the save question is answered with Cancel, and every other prompt is
                    // accepted. This lets the test check what happens when a finished measurement
                    // is declined.
                    dialogs.Answer = text => text.Contains(Properties.Resources.MMGuiQuestSave) ? DialogResult.Cancel : DialogResult.OK;
                    frmOnlineProcesses form = Open(parent);
                    AddProcess(form, "P1", "V1");
                    StartRow(form, 0);
                    App.Click(Tube(parent, "V1").getSetProcessGui, "btnForceStart");
                    App.Pump(10000, () => Tube(parent, "V1").getSetProcessData.Count > 40);
                    App.Click(Tube(parent, "V1").getSetProcessGui, "btnForceEnd");
                    App.Pump(10000, () => Tube(parent, "V1").getSetProcessName == "");
                    Assert.Single(dialogs.Seen);
                    // The one prompt shown carries the confirm-save text, and declining it leaves
                    // no process or value rows behind.
                    Assert.Contains(Properties.Resources.MMGuiQuestSaveSure, dialogs.Seen[0]);
                }
                Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM t_Process"));
                Assert.Equal(0L, Db.Scalar("SELECT COUNT(*) FROM t_Value"));
                App.Close(parent);
            }
        }

        [Fact]
        public void A_process_without_name_or_with_a_name_in_use_is_refused()
        {
            ParentForm parent = StartWithDevices();
            // A stored process named Old makes that name unavailable for a new process.
            Db.Execute("INSERT INTO t_Process (UserRef, Lot, TemplateId) VALUES (1, 'Old', 1)");
            using (Dialogs dialogs = new Dialogs())
            {
                frmOnlineProcesses form = Open(parent);
                AddProcess(form, "", "V1");
                AddProcess(form, "Old", "V1");
                AddProcess(form, "P1", "V1");
                AddProcess(form, "P1", "V2");
                // Rejections come in order. The empty name fails as a mandatory field, Old is in
                // use in the database, and the second P1 is in use on the grid, so only P1 on V1
                // is added and V2 stays free.
                Assert.Equal(new[] { Properties.Resources.MandatoryFiels, Properties.Resources.WarningLotNameInUse, Properties.Resources.WarningLotNameInUse }, dialogs.Seen);
                Assert.Equal(1, form.dgvProcesses.Rows.Count);
                Assert.Equal(new object[] { "V2" }, form.cmbVolume.Items.Cast<object>().ToArray());
            }
            App.Close(parent);
        }

        [Fact]
        public void The_trigger_is_a_fall_from_the_basal_reading_by_the_trigger_level()
        {
            // A trigger needs a fall from the basal 900 of at least the level 30. 870 is exactly
            // 30 below, 871 is only 29 below, and a rise to 950 never triggers.
            Assert.True(frmOnlineProcesses.isTriggered(900, 870, 30));
            Assert.False(frmOnlineProcesses.isTriggered(900, 871, 30));
            Assert.False(frmOnlineProcesses.isTriggered(900, 950, 30));
        }
    }
}
