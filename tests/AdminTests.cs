/*
 * Drives the application's forms end to end under xUnit. Each test starts a ParentForm with
 * App.Start and logs in with App.Login. It then opens a child form through App.Menu and
 * App.WaitFor, sets its controls and clicks its buttons by name. Finally it checks grids, form
 * state and database values read with Db.Scalar. The texts gathered in order in the Seen list of a
 * live Dialogs object are compared with the program's resource strings, and the parent form is
 * closed with App.Close only after that Dialogs scope has ended.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace AlmeNia.Tests
{
    public class AdminTests
    {
        [Fact]
        public void Administrator_adds_updates_and_deletes_a_user_who_then_logs_in_or_not()
        {
            ParentForm parent = App.Start();
            using (Dialogs dialogs = new Dialogs())
            {
                App.Login(parent, "admin", "admin");
                App.Menu(parent, "Administration", "Add/Modify Users");
                frmUserAdm users = App.WaitFor<frmUserAdm>(parent);
                DataGridView grid = App.Find<DataGridView>(users, "GridGenData");

                users.txtUser.Text = "bob";
                users.txtPassword.Text = "pw";
                users.cmbUserK.SelectedIndex = 0;
                App.Click(users, "btnAdd");
                // The starting database holds one user, admin, as the refusal test's count of 1
                // shows, so two rows mean admin plus bob.
                Assert.Equal(2, grid.Rows.Count);

                // Row 1 is bob's, after admin's; clicking it loads its fields into the text boxes
                // and enables Update.
                App.ClickRow(grid, 1);
                Assert.Equal("bob", users.txtUser.Text);
                Assert.True(users.btnUpdate.Enabled);
                users.txtPassword.Text = "pw2";
                App.Click(users, "btnUpdate");
                // The second update starts with another row click, so the form again holds bob's
                // fields before cmbUserK is changed.
                Assert.Equal("pw2", Db.Scalar("SELECT PassW FROM t_User WHERE UserName='bob'"));
                App.ClickRow(grid, 1);
                users.cmbUserK.SelectedIndex = 1;
                App.Click(users, "btnUpdate");
                // Index 1 of cmbUserK stores IsAdm as false, which the later login as bob relies
                // on when the administration menu is checked.
                Assert.Equal(false, Db.Scalar("SELECT IsAdm FROM t_User WHERE UserName='bob'"));
                // One confirmation is expected for the add and one for each of the two updates,
                // each followed by the user name in parentheses.
                Assert.Equal(new[] { Properties.Resources.QuestionUserBeRegister + "(bob)", Properties.Resources.QuestionUserBeModified + "(bob)",
                    Properties.Resources.QuestionUserBeModified + "(bob)" }, dialogs.Seen);

                // The menu item is clicked twice before each change of user; once someone is
                // logged in it reads Logout, as checked below.
                parent.getStripMenuItem.PerformClick();
                parent.getStripMenuItem.PerformClick();
                App.Login(parent, "bob", "pw2");
                Assert.Equal("Logout", parent.getStripMenuItem.Text);
                Assert.False(parent.getParameters.getSetIsUserAdm);
                Assert.False(parent.getUserAdm.Available);
                App.Menu(parent, "Administration", "Add/Modify Users");
                // For a user who is not an administrator, the Add/Modify Users item is unavailable
                // and following that menu path opens no frmUserAdm.
                Assert.DoesNotContain(parent.MdiChildren, f => f is frmUserAdm);

                parent.getStripMenuItem.PerformClick();
                parent.getStripMenuItem.PerformClick();
                App.Login(parent, "admin", "admin");
                App.Menu(parent, "Administration", "Add/Modify Users");
                // The form and its grid are looked up again after the change of user rather than
                // reusing the earlier references.
                users = App.WaitFor<frmUserAdm>(parent);
                grid = App.Find<DataGridView>(users, "GridGenData");
                App.ClickRow(grid, 1);
                App.Click(users, "btnDelete");
                Assert.Equal(1, grid.Rows.Count);

                parent.getStripMenuItem.PerformClick();
                parent.getStripMenuItem.PerformClick();
                // Cleared so that only the message from the refused login of the deleted user is
                // compared.
                dialogs.Seen.Clear();
                App.Login(parent, "bob", "pw2");
                Assert.Equal(new[] { Properties.Resources.LoginFailed }, dialogs.Seen);
            }
            App.Close(parent);
        }

        /// <summary>
        /// An empty name gives MandatoryFiels and the existing name admin gives WarrnningUserExits;
        /// the count must be the long 1, since a boxed int would not equal it.
        /// </summary>
        [Fact]
        public void A_user_without_name_or_already_there_is_refused()
        {
            ParentForm parent = App.Start();
            using (Dialogs dialogs = new Dialogs())
            {
                App.Login(parent, "admin", "admin");
                App.Menu(parent, "Administration", "Add/Modify Users");
                frmUserAdm users = App.WaitFor<frmUserAdm>(parent);
                users.txtUser.Text = "";
                users.txtPassword.Text = "pw";
                App.Click(users, "btnAdd");
                users.txtUser.Text = "admin";
                users.txtPassword.Text = "admin";
                App.Click(users, "btnAdd");
                Assert.Equal(new[] { Properties.Resources.MandatoryFiels, Properties.Resources.WarrnningUserExits }, dialogs.Seen);
                Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM t_User"));
            }
            App.Close(parent);
        }

        [Fact]
        public void Devices_are_added_and_updated_with_their_audit_lines_and_refusals()
        {
            ParentForm parent = App.Start();
            using (Dialogs dialogs = new Dialogs())
            {
                App.Login(parent, "admin", "admin");
                App.Menu(parent, "Administration", "Add/Modify Devices");
                frmAlmeniaQCRMultitub devices = App.WaitFor<frmAlmeniaQCRMultitub>(parent);
                DataGridView grid = App.Find<DataGridView>(devices, "GridGenData");

                // A successful add empties txtMonitor, so the next add of V2 has no monitor and is
                // refused as a missing field.
                devices.txtAlmenia.Text = "V1";
                devices.txtMonitor.Text = "S1";
                App.Click(devices, "btnAdd");
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("", devices.txtMonitor.Text);

                devices.txtAlmenia.Text = "V2";
                App.Click(devices, "btnAdd");
                // V2 with S1 is refused with MMAlmeNiaQCRFormOnlyQCR because S1 is already coupled
                // with V1, so the grid keeps one row.
                devices.txtMonitor.Text = "S1";
                App.Click(devices, "btnAdd");
                Assert.Equal(1, grid.Rows.Count);

                // Selecting a row disables Add; the update then replaces the monitor S1 with S9
                // for V1.
                App.ClickRow(grid, 0);
                Assert.False(devices.btnAdd.Enabled);
                devices.txtMonitor.Text = "S9";
                App.Click(devices, "btnUpdate");
                Assert.Equal("S9", Db.Scalar("SELECT QCR FROM t_Couples WHERE AlmeNia='V1'"));
                Assert.Equal(new[] { Properties.Resources.QuestionAddCouple + "(V1-S1)", Properties.Resources.MandatoryFiels,
                    Properties.Resources.MMAlmeNiaQCRFormOnlyQCR, Properties.Resources.QuestionUpdateCouple + "(V1-S9)" }, dialogs.Seen);

                App.Menu(parent, "Administration", "Audit Trail");
                frmAudit audit = App.WaitFor<frmAudit>(parent);
                App.Click(audit, "btnSearch");
                // Each audit line ends with the user, a tab and the message; the update line names
                // both the new and the old values.
                string[] lines = audit.txtAudit.Text.Trim().Split('\n');
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("admin\t[Almenia-Monitor couples new]: [Almenia]=V1 [Monitor]=S1", lines[0]);
                Assert.EndsWith("admin\t[Almenia-Monitor couples update]: [Almenia]=V1 [Old Almenia]=V1 [Monitor]=S9 [Old Monitor]=S1", lines[1]);

                // A range from three to two days back holds none of today's entries, so the search
                // reports that nothing was found.
                App.Find<DateTimePicker>(audit, "dtpFrom").Value = DateTime.Today.AddDays(-3);
                App.Find<DateTimePicker>(audit, "dtpTo").Value = DateTime.Today.AddDays(-2);
                App.Click(audit, "btnSearch");
                Assert.StartsWith("No entries found between", audit.txtAudit.Text);
            }
            App.Close(parent);
        }

        [Fact]
        public void Process_parameters_are_saved_and_reloaded_for_the_next_measurement()
        {
            ParentForm parent = App.Start();
            using (Dialogs dialogs = new Dialogs())
            {
                App.Login(parent, "admin", "admin");
                App.Menu(parent, "Administration", "Modify Process Parameters");
                frmProcessParameters form = App.WaitFor<frmProcessParameters>(parent);
                // Sampling rate starts at 200; saving copies both values into parent.getParameters
                // and t_ProcessParameters without any dialog, and Convert.ToInt64 keeps the check
                // independent of the stored type.
                Assert.Equal(200, form.numSamplingRate.Value);
                form.numSamplingRate.Value = 1000;
                form.numTriggerLevel.Value = 45;
                App.Click(form, "btnSave");
                Assert.Empty(dialogs.Seen);
                Assert.Equal(1000, parent.getParameters.getSetSamplingRate);
                Assert.Equal(45, parent.getParameters.getSetTriggerLevel);
                Assert.Equal(45L, Convert.ToInt64(Db.Scalar("SELECT triggerLevel FROM t_ProcessParameters")));
            }
            App.Close(parent);
        }
    }
}
