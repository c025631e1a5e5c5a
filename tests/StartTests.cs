using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AlmeNia.Tests
{
    public class StartTests
    {
        static bool HasColumn(string table, string column)
        {
            // True only when the table has exactly one column with that name. A missing table
            // yields no rows, so the count is 0.
            return (long)Db.Scalar("SELECT COUNT(*) FROM pragma_table_info('" + table + "') WHERE name='" + column + "'") == 1;
        }

        [Fact]
        public void Start_upgrades_a_fresh_database_once()
        {
            Db.Upgraded();
            Assert.True(HasColumn("t_Couples", "autoEnd"));
            foreach (string column in new[] { "V0", "Vmax", "Regression", "runningDataNumber", "dataExcluded", "t99", "triggerLevel", "samplingRate" })
                Assert.True(HasColumn("t_Steps", column), column);
            Assert.True(HasColumn("t_ProcessTemplate", "Hide"));
            Assert.Equal("LONG", Db.Scalar("SELECT type FROM pragma_table_info('t_Steps') WHERE name='tf'"));
            // The upgrade sets a default sampling rate of 200 and creates one trash template.
            Assert.Equal(200L, System.Convert.ToInt64(Db.Scalar("SELECT samplingRate FROM t_ProcessParameters")));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM t_ProcessTemplate WHERE ProductName='Processes Trash'"));

            // The whole schema text is captured before the splash connects a second time. An
            // identical schema afterward, with still one parameter row and one trash template,
            // shows that the upgrade does nothing on an already upgraded database.
            string before = (string)Db.Scalar("SELECT group_concat(sql, ';') FROM sqlite_master");
            using (Dialogs dialogs = new Dialogs())
            using (SplashAlmeNia splash = new SplashAlmeNia())
            {
                splash.ddbbConnection();
                Assert.Empty(dialogs.Seen);
            }
            Assert.Equal(before, Db.Scalar("SELECT group_concat(sql, ';') FROM sqlite_master"));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM t_ProcessParameters"));
            Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM t_ProcessTemplate WHERE ProductName='Processes Trash'"));
        }

        [Fact]
        public void Without_a_database_file_no_connection_is_made()
        {
            Db.Fresh();
            File.Delete(Db.Path);
            // The connection attempt fails and must not create the missing file. Login fails as
            // well, and any dialog it raises is absorbed by `Dialogs`.
            Assert.False(new ddbbGestor().tryAConnection());
            Assert.False(File.Exists(Db.Path));
            int userRef = 0;
            bool isAdm = false;
            using (new Dialogs())
                Assert.False(new ddbbGestor().verifyLogin("admin", "admin", ref userRef, ref isAdm));
        }

        [Fact]
        public void A_missing_table_is_reported_as_not_found()
        {
            Db.Fresh();
            // A missing table comes back as a schema named NotFound and not as an exception.
            Assert.Equal("NotFound", new ddbbGestor().getTableSchema("t_ProcessParameters").TableName);
            DataTable schema = new ddbbGestor().getTableSchema("t_Steps");
            Assert.Equal("System.Int16", schema.Rows[5]["DataType"].ToString());
        }

        [Fact]
        public void Seeded_administrator_logs_in_and_out()
        {
            ParentForm parent = App.Start();
            using (Dialogs dialogs = new Dialogs())
            {
                App.Login(parent, "admin", "admin");
                Assert.Empty(dialogs.Seen);
                // The seeded administrator has user ref 1 and the admin flag, and logging in turns
                // the strip item into Logout and shows the restricted menus.
                Assert.Equal(1, parent.getParameters.getSetUserRef);
                Assert.Equal("admin", parent.getParameters.getSetUserName);
                Assert.True(parent.getParameters.getSetIsUserAdm);
                Assert.Equal("Logout", parent.getStripMenuItem.Text);
                Assert.True(parent.getFileMenuItems[0].Available);
                Assert.True(parent.getOpenProcess.Available);
                Assert.True(parent.getMenuProcess[0].Available);
                Assert.True(parent.getUserAdm.Available);

                parent.getStripMenuItem.PerformClick();
                Assert.Equal("Login", parent.getStripMenuItem.Text);
                // Logging out resets the user ref to 0 and hides the menus again.
                Assert.Equal(0, parent.getParameters.getSetUserRef);
                Assert.False(parent.getFileMenuItems[0].Available);
                Assert.False(parent.getMenuProcess[0].Available);
            }
            App.Close(parent);
        }

        [Fact]
        public void Wrong_or_empty_credentials_are_refused()
        {
            ParentForm parent = App.Start();
            using (Dialogs dialogs = new Dialogs())
            {
                App.Login(parent, "admin", "wrong");
                App.Login(parent, "", "");
                // Both the wrong password and the empty fields give the same login-failed message
                // and leave the session logged out.
                Assert.Equal(new[] { Properties.Resources.LoginFailed, Properties.Resources.LoginFailed }, dialogs.Seen);
                Assert.Equal(0, parent.getParameters.getSetUserRef);
                Assert.NotEqual("Logout", parent.getStripMenuItem.Text);
                Assert.False(parent.getMenuProcess[0].Available);
                Assert.False(parent.getOpenProcess.Available);

                // Cancelling the password form and clicking the strip item again reopens the
                // login, which still works afterwards.
                App.Click(App.WaitFor<passwordForm>(parent), "btnCancel");
                parent.getStripMenuItem.PerformClick();
                App.Login(parent, "admin", "admin");
                Assert.Equal("Logout", parent.getStripMenuItem.Text);
            }
            App.Close(parent);
        }

        [Fact]
        public void Exit_copies_the_database_beside_it()
        {
            ParentForm parent = App.Start();
            // Adding a log row changes the database just before exit, so the byte comparison
            // checks that the copy carries the latest contents.
            Db.Execute("INSERT INTO t_Logs (Message, DateLog, UserId) VALUES ('before exit', 0, 1)");
            ToolStripMenuItem measures = (ToolStripMenuItem)parent.MainMenuStrip.Items[0];
            // Exit is expected to be the last item of the first main menu.
            ToolStripItem exit = measures.DropDownItems[measures.DropDownItems.Count - 1];
            Assert.Equal("E&xit", exit.Text);
            exit.PerformClick();
            Assert.Equal(File.ReadAllBytes(Db.Path), File.ReadAllBytes(Db.Copy));
            App.Close(parent);
        }
    }
}
