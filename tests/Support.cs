using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlmeNia.Tests
{
    /// <summary>The database file at the path ddbbGestor computes, made from the shipped schema.</summary>
    static class Db
    {
        // CommonDocuments is "" on Mono, so the program's "\Almenia\MONITOR\..." lands here.
        internal const string Path = "/Almenia/MONITOR/AlmeniaMonitorDDBBv2.mdb";
        internal const string Copy = "/Almenia/MONITOR/AlmeniaMonitorDDBBv2_lastCopy.mdb";
        internal static readonly string Folder = System.IO.Path.GetDirectoryName(typeof(Db).Assembly.Location);

        /// <summary>The base schema and seed rows, as the README's command creates them.</summary>
        internal static void Fresh()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            File.Delete(Path);
            File.Delete(Copy);
            string script = File.ReadAllText(System.IO.Path.Combine(Folder, "AlmeniaMonitorDDBBv2.sql"));
            Execute(script);
        }

        /// <summary>A fresh database after the program's own start-up upgrade.</summary>
        internal static void Upgraded()
        {
            Fresh();
            using (Dialogs dialogs = new Dialogs())
            using (SplashAlmeNia splash = new SplashAlmeNia())
            {
                splash.ddbbConnection();
                Assert.Empty(dialogs.Seen);
            }
        }

        /// <summary>The devices V1 (Monitor S1) and V2 (S2), and the folder F1 (TemplateId 3).</summary>
        internal static void Devices()
        {
            Execute("INSERT INTO t_Couples (AlmeNia, QCR) VALUES ('V1', 'S1'), ('V2', 'S2'); " +
                "INSERT INTO t_ProcessTemplate (ProductName, LastUserMod, LastDateMod, Steps, Description) VALUES ('F1', 1, 0, 0, 'first')");
        }

        /// <summary>The devices and folder, and the processes P1 (on V1) and P2 (on V2) under noLinked.</summary>
        internal static void TwoProcesses()
        {
            Devices();
            StoreProcess("P1", "V1", "S1", 6, 3);
            StoreProcess("P2", "V2", "S2", 10, 2);
        }

        /// <summary>A measured and fitted process, stored as Process Monitoring stores it (under noLinked).</summary>
        internal static int StoreProcess(string name, string volume, string sensor, float t50, float p)
        {
            ddbbGestorMultitub ddbb = new ddbbGestorMultitub();
            long now = ddbb.DateTimeToTimeStamp(DateTime.Now);
            int[] ids = ddbb.addAMultitubProcess(new object[] { 1, name, false, sensor, now, volume });
            MultiTubProcess process = new MultiTubProcess(volume);
            process.getSetProcessId = ids[0];
            process.getSetStepId = ids[1];
            process.getSetT50 = t50;
            process.getSetP = p;
            process.getSetV0 = 300;
            process.getSetVmax = 900;
            process.getSetRegression = 0.999f;
            process.getSetTimeToStop = 40;
            process.getSetTime99 = 30;
            for (float x = 0; x < 40; x += 0.4f)
                ddbb.addAProcessData(ids[0], ids[1], new System.Drawing.PointF(x, (float)(300 + 600 / (1 + Math.Pow(x / t50, p)))));
            ddbb.saveStepAndProcess(process, 400, 30);
            return ids[1];
        }

        internal static void Execute(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path + ";Version=3"))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                    command.ExecuteNonQuery();
            }
        }

        internal static object Scalar(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path + ";Version=3"))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// Answers the message boxes (and other modal windows) the program opens on this thread, and
    /// keeps their texts. By default each box gets its first button's answer (OK or Yes).
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 50 };
        internal readonly List<string> Seen = new List<string>();
        internal Func<string, DialogResult> Answer = text => DialogResult.OK;
        /// <summary>The file name typed into a save dialog, which is then saved.</summary>
        internal string SaveAs;

        internal Dialogs()
        {
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(EnumerateForms()))
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        string text = (string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                        MessageBoxButtons buttons = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                        Seen.Add(text);
                        DialogResult answer = Answer(text);
                        if (buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel)
                            answer = answer == DialogResult.OK ? DialogResult.Yes : answer == DialogResult.Cancel ? DialogResult.No : answer;
                        form.DialogResult = answer;
                    }
                    else if (form.GetType().Name == "DialogForm" && SaveAs != null)
                    {
                        foreach (Control control in form.Controls)
                            if (control is ComboBox && ((ComboBox)control).DropDownStyle != ComboBoxStyle.DropDownList)
                                control.Text = SaveAs;
                        foreach (Control control in form.Controls)
                            if (control is Button && control.Text == "Save")
                                ((Button)control).PerformClick();
                    }
                    else if (form is frmInfo && form.Visible && form.DialogResult == DialogResult.None)
                        form.DialogResult = Answer(((frmInfo)form).getInfoTextBox.Text);
                }
            };
            timer.Start();
        }

        static IEnumerable<Form> EnumerateForms()
        {
            foreach (Form form in Application.OpenForms)
                yield return form;
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }

    /// <summary>The device stand-in (stubs/Device) on the port of the program's settings, with given readings.</summary>
    sealed class Device : IDisposable
    {
        readonly System.Diagnostics.Process process;

        internal Device(string readings)
        {
            string file = System.IO.Path.Combine(Db.Folder, "test-readings.txt");
            File.WriteAllText(file, readings);
            process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono",
                "\"" + System.IO.Path.Combine(Db.Folder, "DeviceStandIn.exe") + "\" \"" + file + "\" " + Properties.Settings.Default.DevicePort)
            { UseShellExecute = false, RedirectStandardOutput = true });
            process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>The program's main window as Program.CS starts it, after the splash's upgrade.</summary>
    static class App
    {
        /// <summary>prepare adds the test's own rows to the upgraded database before the start.</summary>
        internal static ParentForm Start(Action prepare = null)
        {
            // Each start leaves its device worker on a pool thread for the rest of the run; more
            // pool threads keep the fits' parallel work from waiting for one.
            System.Threading.ThreadPool.SetMinThreads(64, 64);
            Db.Upgraded();
            if (prepare != null)
                prepare();
            ParentForm parent = new ParentForm();
            parent.Show();
            return parent;
        }

        /// <summary>
        /// Logs in through the login window that is open, or that ParentForm's timer opens 2.5 s
        /// after the start, as the user does.
        /// </summary>
        internal static passwordForm Login(ParentForm parent, string user, string password)
        {
            passwordForm login = WaitFor<passwordForm>(parent);
            login.UsernameTextBox.Text = user;
            login.PasswordTextBox.Text = password;
            Click(login, "btnOK");
            return login;
        }

        internal static T WaitFor<T>(ParentForm parent) where T : Form
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 10000)
            {
                foreach (Form child in parent.MdiChildren)
                    if (child is T && !child.IsDisposed)
                        return (T)child;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            throw new System.TimeoutException(typeof(T).Name + " did not open");
        }

        /// <summary>Opens a window from the menu bar, as the user does: menu text, then item text.</summary>
        internal static void Menu(ParentForm parent, params string[] path)
        {
            ToolStripItemCollection items = parent.MainMenuStrip.Items;
            foreach (string text in path)
                foreach (ToolStripItem item in items)
                    if (item.Text.Replace("&", "") == text)
                    {
                        if (text == path[path.Length - 1])
                            item.PerformClick();
                        else
                            items = ((ToolStripMenuItem)item).DropDownItems;
                        break;
                    }
        }

        /// <summary>A click on a grid row: the grid's MouseUp handler reads the current row.</summary>
        internal static void ClickRow(DataGridView grid, int row)
        {
            foreach (DataGridViewCell cell in grid.Rows[row].Cells)
                if (cell.Visible)
                {
                    grid.CurrentCell = cell;
                    break;
                }
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        /// <summary>Lets the program run (its timers, workers and windows) for a while.</summary>
        internal static void Pump(int milliseconds, Func<bool> until = null)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds && (until == null || !until()))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>A click on a grid cell, as the grid raises it.</summary>
        internal static void CellClick(DataGridView grid, int column, int row, string handler = "OnCellClick")
        {
            typeof(DataGridView).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        internal static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        internal static void Click(Control form, string buttonName)
        {
            ((Button)form.Controls.Find(buttonName, true)[0]).PerformClick();
        }

        /// <summary>Closes the program's windows, the tubes' panels and whatever dialog is left.</summary>
        internal static void Close(ParentForm parent)
        {
            foreach (Form child in parent.MdiChildren)
                child.Dispose();
            foreach (MultiTubProcess process in parent.getParameters.getSetUserProcessesList)
                process.getSetProcessGui.Dispose();
            if (parent.frmInfo != null)
                parent.frmInfo.Dispose();
            parent.Dispose();
        }
    }
}
