/*
 * Wraps every read and write the program makes against one Jet database file, reached through OLE
 * DB with a connection string fixed per instance. Each operation opens its own connection through
 * one of the open helpers and keeps the connection, command, reader and transaction in shared
 * fields. It runs its statements, shows any exception in a message box instead of throwing, and
 * closes in a finally block. Reads fill a caller's DataTable by column position, return a scalar,
 * or push values into ProcessParameters and its StepCurveData list. Writes run in a transaction
 * that is committed directly or only after the user confirms a dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Keeps no data of its own beyond the last connection objects. Results come back through
    /// return values, ref parameters or objects passed in. Failures are reported by message box and
    /// a false, zero, null, empty or partly filled result rather than by exceptions, so callers
    /// must check those values.
    /// </summary>
    public class ddbbGestor
    {
        /// <summary>
        /// Connection string for the Jet 4.0 OLE DB provider. The data source is a fixed file under
        /// the machine's common documents folder, so every instance talks to the same file.
        /// </summary>
        protected string txtdbConnection = @"Provider=Microsoft.Jet.OLEDB.4.0;"
                        + @"Jet OLEDB:Database Password=<DB_PASSWORD> ;"
                        + @"Data Source=" + System.Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) 
                        + @"\Almenia\MONITOR\AlmeniaMonitorDDBBv2.mdb";
        
        /// <summary>
        /// Shared by every method. Each open helper replaces this connection, the command and the
        /// reader, so opening a second statement before closing the first leaves the earlier
        /// connection unreachable. Calls on one instance must follow open, use, close in strict
        /// sequence and never overlap.
        /// </summary>
        protected OleDbConnection myConnection;
        protected OleDbCommand myCommand;
        protected OleDbDataReader myDataReader;
        /// <summary>
        /// Set only by openDDBB_NQ. Users of it must Commit or Rollback before closeDDBB_NQ,
        /// because closing a connection rolls back a transaction that is still pending.
        /// </summary>
        protected OleDbTransaction myTrans;
        /// <summary>
        /// File path reported by the connection's DataSource. It stays empty until tryAConnection
        /// or a reader open has built a connection, and createDataBaseBackUp refuses to copy while
        /// it is empty.
        /// </summary>
        protected string dataBase;
        protected OleDbDataAdapter myDataAdapter;
        /// <summary>
        /// step and couple carry the criteria for the findStepTemplate predicate, because
        /// List.FindIndex passes it only the element. They must be set just before each FindIndex
        /// call. couple starts at -1.
        /// </summary>
        private short step;
        private int couple = -1;

        public ddbbGestor()
        {
            dataBase = "";
        }


        /// <summary>
        /// Returns true when the file opens with the configured string and false on any exception.
        /// The connection is closed again in every case.
        /// </summary>
        public bool tryAConnection()
        {
            try
            {
                myConnection = new OleDbConnection(txtdbConnection);
                // Filled before Open, so dataBase holds the path even when opening then fails.
                dataBase = myConnection.DataSource;
                myConnection.Open();
            }
            catch (System.Exception )
            {
                return false;
            }
            finally
            {
                myConnection.Close();
            }
            return true;
        }
        
        /// <summary>
        /// Runs the query text exactly as given, without parameters, and leaves the reader before
        /// its first row in myDataReader. The caller reads from it and must then call
        /// closeDDBB_Reader, which is why every caller does so in a finally block.
        /// </summary>
        public void openDDBB_Reader(string query)
        {
            myConnection = new OleDbConnection(txtdbConnection);
            dataBase = myConnection.DataSource;
            this.myCommand = new OleDbCommand(query, this.myConnection);
            myCommand.Connection.Open();
            myDataReader = this.myCommand.ExecuteReader();
        }

        /// <summary>
        /// OLE DB binds '?' markers by position, so values must come in the order their markers
        /// appear in the query; a null value is sent as an empty string. For example, verifyLogin
        /// passes username and then password for 'UserName = ?' followed by 'PassW = ?'.
        /// </summary>
        private void openDDBB_Reader(string query, params object[] values)
        {
            myConnection = new OleDbConnection(txtdbConnection);
            dataBase = myConnection.DataSource;
            this.myCommand = new OleDbCommand(query, this.myConnection);
            foreach (object value in values)
                this.myCommand.Parameters.AddWithValue("?", value ?? "");
            myCommand.Connection.Open();
            myDataReader = this.myCommand.ExecuteReader();
        }

        /// <summary>
        /// Opens a connection and starts a transaction. The caller adds parameters, executes, and
        /// must Commit or Rollback before calling closeDDBB_NQ.
        /// </summary>
        public void openDDBB_NQ(string noQuery)
        {
            this.myConnection = new OleDbConnection(txtdbConnection);
            this.myCommand = new OleDbCommand(noQuery, this.myConnection);
            this.myCommand.Connection.Open();
            this.myTrans = this.myConnection.BeginTransaction();
            // ADO.NET refuses to execute a command on a connection with a pending local
            // transaction unless the command is enlisted in it, so this assignment is required
            // before execution.
            this.myCommand.Transaction = this.myTrans;

        }
        /// <summary>
        /// Like openDDBB_NQ but without a transaction, so a statement takes effect as soon as it
        /// runs. Pair it with closeDDBB_NQ_W.
        /// </summary>
        public void openDDBB_NQ_W(string noQuery)
        {
            this.myConnection = new OleDbConnection(txtdbConnection);
            this.myCommand = new OleDbCommand(noQuery, this.myConnection);
            this.myCommand.Connection.Open();
        }

        /// <summary>
        /// Closes the connection and then the reader. myDataReader still refers to the reader of
        /// the last open after it is closed, so the null check only matters before any reader has
        /// been created.
        /// </summary>
        public void closeDDBB_Reader()
        {
            myConnection.Close();
            myCommand.Connection.Close(); 
            if (myDataReader != null) myDataReader.Close();
        }


        /// <summary>
        /// A transaction still pending when this runs is discarded by the close, so Commit must
        /// come first for a change to persist. Closing an already closed connection again has no
        /// effect.
        /// </summary>
        public void closeDDBB_NQ()
        {
            this.myConnection.Close();
            this.myCommand.Connection.Close();
            
        }
        public void closeDDBB_NQ_W()
        {
            this.myConnection.Close();
            this.myCommand.Connection.Close();
        }

        /***************************************************
         *      DATABASE ACCESS OPERATIONS & functions
         ***************************************************/
        #region Database_Access_Operation
        #region Methods
        #region UTILITIES
        internal string timeStampToDate(long timestamp)
        {
            // Converts seconds since the Unix epoch to a short date in the current culture. No
            // time zone is applied, so the stored value is shown as written; for example, 86400
            // adds one day to the epoch.
            DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Add the timestamp (in seconds) to the Epoch(Jan 1, 1970) to get the local time
            dateTime = dateTime.AddSeconds(timestamp);
            return dateTime.ToShortDateString();
        }

        /// <summary>
        /// Same conversion, but with a two-digit year and a 24-hour clock. For example, 90061
        /// seconds is one day, one hour and one minute after the epoch and prints with 01:01 as the
        /// time.
        /// </summary>
        internal string timeStampToDateTime(long timestamp)
        {
            DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Add the timestamp (in seconds) to the Epoch(Jan 1, 1970) to get the local time
            time = time.AddSeconds(timestamp);
            return time.ToString("dd/MM/yy HH:mm");
        }

        /// <summary>
        /// Inverse of the two converters above: it returns the whole seconds between ptime and the
        /// epoch, and the cast drops the fraction, so a span of 90.9 seconds gives 90. ptime is not
        /// converted to another zone, so DateTime.Now round-trips through timeStampToDateTime
        /// unchanged to the minute.
        /// </summary>
        internal long DateTimeToTimeStamp(DateTime ptime)
        {
            TimeSpan span = ptime - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (long)span.TotalSeconds;

        }

        /// <summary>
        /// Create a DDBB copy for re-use or analysis
        /// </summary>
        private void createDataBaseBackUp()
        {
            if (this.dataBase != "")
            {
                string ori = this.dataBase;
                // Fixed destination, overwritten on every call because Copy is given overwrite
                // true. Copy errors are swallowed, so the caller gets no sign of failure.
                string des = @"c:\AlmeniaMonitorDDBB_copyXXX.mdb";
                try
                {
                    File.Copy(ori, des, true);
                }
                catch
                {
                }
            }
            else
                MessageBox.Show("no path");

        }

        #endregion
        /*****************************************
         *          EXECUTE NON QUERY
         *****************************************/
        #region ExecuteNonQuery
        //INSERT, DELETE, UPDATE. (MODIFY DDBB)
        internal bool executeNonQuery(string query)
        {
            // Runs one statement text inside its own transaction. It returns false only when an
            // exception occurs, and true even when no row was affected.
            bool result = true;
            try
            {
                openDDBB_NQ(query);
                this.myCommand.ExecuteNonQuery();
                this.myTrans.Commit();
                closeDDBB_NQ();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                result = false;
            }
            finally
            {
                closeDDBB_NQ();
            }
            return result;
        }

        /// <summary>
        /// Returns column metadata without reading data: SchemaOnly makes the reader fetch only the
        /// result shape, and GetSchemaTable gives one row per column. The table name is placed into
        /// the statement text.
        /// </summary>
        internal DataTable getTableSchema(string tableName)
        {
            DataTable table = null;
            try
            {
                this.myConnection = new OleDbConnection(txtdbConnection);
                this.myCommand = new OleDbCommand("SELECT * FROM " + tableName, this.myConnection);
                this.myCommand.Connection.Open();

                this.myDataReader = this.myCommand.ExecuteReader(CommandBehavior.SchemaOnly);
                table = this.myDataReader.GetSchemaTable();

            }
            catch (OleDbException e)
            {
                // An OleDbException with this one error code becomes an empty DataTable named
                // NotFound, so callers can tell that case by TableName. Any other OleDbException
                // returns null without a message; other exceptions show a message and also return
                // null.
                if (e.ErrorCode.ToString().Equals("-2147467259"))
                {
                    table = new DataTable("NotFound");
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.myConnection.Close();
                this.myCommand.Connection.Close();
            }
            return table;
        }

        /// <summary>
        /// Runs a statement, such as a schema change, without a transaction. It returns false and
        /// shows the error text if the statement throws.
        /// </summary>
        internal bool alterTable(string todo)
        {
            bool alterSucceffully = true;
            try
            {
                this.myConnection = new OleDbConnection(txtdbConnection);
                this.myCommand = new OleDbCommand(todo, this.myConnection);
                this.myCommand.Connection.Open();

                this.myCommand.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                alterSucceffully = false;
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.myConnection.Close();
                this.myCommand.Connection.Close();
            }
            return alterSucceffully;
        }


        #endregion ExecuteNonQuery

        /*******************************       
         *          SELECTIONS
         * *****************************/
        #region Selections
        public bool verifyLogin(string username, string password, ref int userRef, ref bool isAdm)
        {
            // Looks up an active user whose name and password both match; both values are bound as
            // parameters. On a match it fills userRef and isAdm and returns true; with no match
            // the ref arguments keep the values the caller passed.
            string query = null;
            bool logged = false;
            try
            {
                query = "SELECT * FROM t_User " +
                        "WHERE UserName = ? " +
                        "AND PassW = ? " +
                        " AND Active=1 ; ";
                openDDBB_Reader(query, username, password);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        // SELECT * makes these reads positional: column 0 is taken as the user
                        // reference and column 3 as the admin flag, so t_User's column order must
                        // keep those positions. If several rows match, the last one read wins.
                        userRef = this.myDataReader.GetInt32(0);
                        isAdm = this.myDataReader.GetBoolean(3);
                    }

                // HasRows still reports whether any row matched after the loop has consumed them,
                // so the login result is independent of the loop.
                logged = myDataReader.HasRows;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show(ex.StackTrace);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return logged;
        }

        #region Filling Lists
        /// <summary>
        /// Uses a data adapter to add the full result of the query to the DataSet table named by
        /// table, creating that table if it is absent. Errors show a message with the application
        /// title; the connection is closed in every case.
        /// </summary>
        internal void populateList(string query, string table, ref DataSet dataSet)
        {
            try
            {
                this.myConnection = new OleDbConnection(txtdbConnection);
                this.myConnection.Open();
                this.myCommand = new OleDbCommand(query, this.myConnection);
                this.myDataAdapter = new OleDbDataAdapter(this.myCommand);
                this.myDataAdapter.Fill(dataSet, table);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.myCommand.Cancel();
                this.myConnection.Close();
            }
        }

        /// <summary>
        /// Expects a query whose columns are an integer id, a text name and an integer epoch
        /// timestamp, and adds one row per record to dataTable. dataTable must already have two
        /// leading columns able to take an integer and a string.
        /// </summary>
        internal void populateLotsList(string query, ref DataTable dataTable)
        {
            DataRow row = null;
            try
            {
                openDDBB_Reader(query);
                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        row = dataTable.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        // The label joins the name and the short date, for example 'L-07, '
                        // followed by the date for timestamp column value 86400 after the epoch.
                        row[1] = myDataReader.GetString(1) + ", " + timeStampToDate(myDataReader.GetInt32(2));
                        dataTable.Rows.Add(row);
                    }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                MessageBox.Show(ex.StackTrace);
            }
            finally
            {
                this.myCommand.Cancel();
                this.myConnection.Close();
            }
        }

        /// <summary>
        /// Expects the columns integer id, text name, 16-bit step number and a second text value.
        /// </summary>
        internal void populateStepsList(string query, ref DataTable dataTable)
        {
            DataRow row = null;
            try
            {
                openDDBB_Reader(query);
                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        row = dataTable.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        // A record with step number 2, name Wash and fourth column X becomes 'Step
                        // 2: Wash, X'.
                        row[1] = "Step "+myDataReader.GetInt16(2).ToString()+": "+myDataReader.GetString(1) + ", " + myDataReader.GetString(3);
                        dataTable.Rows.Add(row);
                    }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                MessageBox.Show(ex.StackTrace);
            }
            finally
            {
                this.myCommand.Cancel();
                this.myConnection.Close();
            }
        }
        #endregion

        /// <summary>
        /// Appends one row per active user to t: column 0 UserRef, 1 UserName, 2 PassW and 3 the
        /// word Yes or No from IsAdm. With no active users it shows a no-matches message and
        /// returns t unchanged.
        /// </summary>
        public DataTable getUsers(DataTable t)
        {

            string query = null;
            DataRow row = null;
            try
            {
                query = "SELECT UserName, PassW, IsAdm, UserRef FROM t_User WHERE Active=1";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        row = t.NewRow();
                        row[1] = myDataReader.GetString(0);
                        row[2] = myDataReader.GetString(1);
                        if (myDataReader.GetBoolean(2) == true) row[3] = "Yes";
                        else row[3] = "No";
                        row[0] = myDataReader.GetInt32(3);
                        t.Rows.Add(row);
                    }
                else MessageBox.Show(AlmeNia.Properties.Resources.NoCoincidencesFound, 
                    AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // This return still passes through the finally, so the reader is closed on both
                // exits.
                return t;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                MessageBox.Show(ex.StackTrace);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return t;
        }
       
        /// <summary>
        /// DataTableVersion1
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public DataTable getProcessesV1(DataTable t)
        {
            string query = null;
            DataRow row = null;
            try
            {
                query = "SELECT t_Process.ProcessId, t_ProcessTemplate.ProductName, t_Process.Lot, t_ProcessTemplate.Steps, t_User.UserName, t_Process.ProcessStart, t_Process.ProcessEnd " +
                        " FROM t_Process, t_ProcessTemplate, t_User " +
                        " WHERE t_Process.isProcessEnd=true AND t_Process.TemplateId = t_ProcessTemplate.TemplateId AND t_Process.UserRef = t_User.UserRef;";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        row = t.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetString(1);
                        row[2] = myDataReader.GetString(2);
                        row[3] = myDataReader.GetInt16(3);
                        row[4] = myDataReader.GetString(4);
                        row[5] = this.timeStampToDateTime(myDataReader.GetInt32(5));
                        row[6] = this.timeStampToDateTime(myDataReader.GetInt32(6));
                        t.Rows.Add(row);
                    }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                MessageBox.Show(ex.StackTrace);

            }
            finally
            {
                closeDDBB_Reader();
            }
            
            return t;
        }


        /// <summary>
        /// DataTableVersion1
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public DataTable getProcessesForANewOne(DataTable t)
        {
            string query = null;
            DataRow row = null;
            try
            {
                query = "SELECT t_ProcessTemplate.TemplateId, t_ProcessTemplate.ProductName,  t_ProcessTemplate.Steps,  t_User.UserName, t_ProcessTemplate.LastDateMod, t_ProcessTemplate.LastUserMod FROM t_User, t_ProcessTemplate WHERE t_User.UserRef= t_ProcessTemplate.LastUserMod ORDER BY ProductName";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        row = t.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetString(1);
                        row[2] = myDataReader.GetInt16(2);
                        row[3] = myDataReader.GetString(3);
                        try
                        {
                            // GetInt32 throws InvalidCastException when LastDateMod is not an
                            // integer, for example when it is null. The row then shows the current
                            // local date and time in the culture's short formats, and the rest of
                            // the list still loads.
                            row[4] = this.timeStampToDateTime(myDataReader.GetInt32(4));
                        }
                        catch (System.InvalidCastException)
                        {
                            row[4] = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                        }
                        row[5] = myDataReader.GetInt32(5);
                        t.Rows.Add(row);
                    }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                MessageBox.Show(ex.StackTrace);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return t;
        }


        /// <summary>
        /// Returns a new two-column table of the unfinished processes of the template held in
        /// param, ordered by lot name, to serve as a selection list.
        /// </summary>
        public DataTable getActiveLots(ProcessParameters pp)
        {

            DataTable t = new DataTable();
            t.Columns.Add("ProcessId", Type.GetType("System.Int32"));
            t.Columns.Add("lotName", Type.GetType("System.String"));

            DataRow row = null;

            string query = "";
            try
            {
                // The template id is written into the statement text rather than bound.
                query = "SELECT ProcessId, Lot FROM t_Process WHERE TemplateId ="+pp.getProcessTemplate.templateId+" AND isProcessEnd=false ORDER BY Lot";
                
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                {
                    //first empty element
                    row = t.NewRow();
                    // The placeholder row (-1, empty name) is added only when at least one lot
                    // exists. An empty result is therefore a table without rows, and when lots
                    // exist the first real lot sits at index 1.
                    row[0] = -1;
                    row[1] = "";
                    t.Rows.Add(row);

                    while (myDataReader.Read())
                    {
                        row = t.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetString(1);
                        t.Rows.Add(row);
                    }
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }


            return t;

        }

        /// <summary>
        /// To count different elements
        /// </summary>
        /// <param name="c_name"> column name </param>
        /// <param name="t_name"> table name </param>
        /// <returns> Integer with the number of </returns>
        public int countRows(string c_name, string t_name)
        {
            string query = null;
            int count = 0;
            try
            {
                query = "SELECT " + c_name + " FROM " + t_name;
                openDDBB_Reader(query);
                while (myDataReader.Read())
                    count++;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();

            }
            return count;
        }

        /// <summary>
        /// Counts rows of t_name whose c_name equals the text user. The value is bound as a
        /// parameter, while the table and column names are placed into the text.
        /// </summary>
        public int countRows(string c_name, string t_name, string user)
        {

            string query = null;
            int count = 0;
            try
            {
                query = "SELECT * FROM " + t_name + " WHERE " + c_name + " = ? ;";
                openDDBB_Reader(query, user);
                while (myDataReader.Read())
                    count++;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return count;
        }

        /// <summary>
        /// Integer variant: the value is written into the statement text. The early return and the
        /// final return give the same count, and the finally closes the reader either way.
        /// </summary>
        public int countRows(int user, string c_name, string t_name)
        {
            string query = null;
            int count = 0;
            try
            {
                query = "SELECT * FROM " + t_name + " WHERE " + c_name + " = " + user + " ;";
                openDDBB_Reader(query);
                while (myDataReader.Read())
                    count++;
                return count;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return count;
        }


        /// <summary>
        /// Returns the first column of the first row as an object, or null when the query has no
        /// rows or fails. A database null comes back as DBNull.Value rather than null.
        /// </summary>
        public object selection(string query)
        {
            object result = null;
            try
            {
                openDDBB_Reader(query);

                if (this.myDataReader.HasRows)
                {
                    myDataReader.Read();
                    result = myDataReader.GetValue(0);
                }
                else
                    return null;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return result;
        }

        /// <summary>
        /// Selects one value of col from table where condition matches resInt or resStr. A non-zero
        /// resInt wins and yields a boxed integer; otherwise a non-empty resStr yields a string; if
        /// neither applies, the empty string is returned.
        /// </summary>
        public object selection(string table, string col, string condition, int resInt, string resStr)
        {
            string query = "";
            string result = "";
            try
            {
                if (resInt != 0)
                {
                    // The descending sort makes the first row the largest value. For example,
                    // table t_Process, col RegID, condition UserRef and resInt 5 return the
                    // highest RegID among rows with UserRef 5, or 0 when there are none.
                    // addAProcess relies on this to fetch the id it just inserted.
                    query = "SELECT " + col + " FROM " + table + " WHERE " + condition + " = " + resInt + " ORDER BY " + col + " DESC";
                    openDDBB_Reader(query);
                    if (this.myDataReader.HasRows)
                    {
                        this.myDataReader.Read();
                        return myDataReader.GetInt32(0);
                    }
                    else
                        return 0;
                }
                else if (resStr != "")
                {
                    // A null resStr also reaches this branch, since null differs from the empty
                    // string, and the parameter helper sends it as an empty string. When no row
                    // matches, the empty result is returned after the finally.
                    query = "SELECT " + col + " FROM " + table + " WHERE " + condition + " = ?";
                    openDDBB_Reader(query, resStr);
                    if (this.myDataReader.HasRows)
                    {
                        this.myDataReader.Read();
                        result = myDataReader.GetString(0);
                        return result;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return result;
        }


        /// <summary>
        /// Builds a plain-text report of log entries whose DateLog lies between the two epoch
        /// values, with both ends included by BETWEEN, in LogId order. Each line holds date and
        /// time, user name and message separated by tabs and ends with a newline. With no entries
        /// the result is one sentence naming the range; on error it is empty.
        /// </summary>
        public string getAuditBetweenDates(int datei, int datee)
        {
            string query = "";
            string result = "";
            try
            {
                query = "SELECT t_Logs.DateLog, t_Logs.Message, t_Logs.LogId, t_User.UserName"
                    + " FROM t_Logs, t_User"
                    + " WHERE DateLog BETWEEN "
                    + datei + " AND "
                    + datee + " AND "
                    + "t_Logs.UserId = t_User.UserRef" + " ORDER BY t_Logs.LogId";
                openDDBB_Reader(query);

                if (this.myDataReader.HasRows)
                {
                    while (this.myDataReader.Read())
                    {
                        // Column 0 is the epoch date and column 3 the user name; the message in
                        // column 1 comes last on the line.
                        result = result + this.timeStampToDateTime(myDataReader.GetInt32(0)) + "\t";
                        result = result + myDataReader.GetString(3) + "\t";
                        result = result + myDataReader.GetString(1) + "\n";
                    }
                }
                else result = "No entries found between " + this.timeStampToDateTime(datei) + " and " + this.timeStampToDateTime(datee);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return result;
        }

        /// <summary>
        /// Loads the stored steps of the process whose id is in param, in step-number order, into
        /// dt. In parallel it appends a new StepCurveData per step to param's list. It then fills
        /// the mean t50 and P of the standard curves into columns 5 and 6, and finally loads each
        /// step's curve points.
        /// </summary>
        public DataTable getStepSummaryProcess(ProcessParameters param, DataTable dt)
        {

            List<StepCurveData> stepCurveData = param.getStepCurveData;

            DataRow row = null;
            string query = "";
            try
            {
                // The couple name reaches column 4 through t_StepTemplate.CoupleId. A step whose
                // template step or couple has no row in the other tables drops out of the join.
                query = "SELECT t_Steps.StepId, t_StepTemplate.CoupleId, t_StepTemplate.StepNumber, t_StepTemplate.StepName, t_Steps.t50, t_Steps.P, t_StepTemplate.tf, t_Steps.TemplateStepId, t_Couples.AlmeNia "
                    + "FROM t_Steps, t_StepTemplate, t_Process, t_Couples "
                    + "WHERE t_Process.ProcessId=" + param.getSetIdAlmeNiaProcess + " AND t_StepTemplate.TemplateId="
                    + "t_Process.TemplateId  AND t_Steps.TemplateStepId=t_StepTemplate.TemplateStepId AND t_Steps.ProcessId = " + param.getSetIdAlmeNiaProcess + " AND t_StepTemplate.CoupleId=t_Couples.coupleId ORDER BY StepNumber";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        StepCurveData s = new StepCurveData();
                        row = dt.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        s.getSetStepId = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetInt32(1);
                        row[2] = myDataReader.GetInt16(2);
                        row[3] = myDataReader.GetString(3);
                        // getSetWash receives the step number here, whereas the curve loaders
                        // further down store a StepId in the same property.
                        s.getSetWash = myDataReader.GetInt16(2);
                        row[4] = myDataReader.GetString(8);
                        row[5] = 0;
                        row[6] = 0;
                        // Column 7 keeps Math.Round's double while column 8 is cast to float. t50
                        // is rounded to one decimal and P to two; for example, 12.347 becomes 12.3
                        // and 0.6789 becomes 0.68.
                        row[7] = Math.Round(myDataReader.GetDouble(4), 1);
                        s.getSett50 = (float)Math.Round(myDataReader.GetDouble(4), 1);
                        row[8] = (float)Math.Round(myDataReader.GetDouble(5), 2);
                        s.getSetP = (float)Math.Round(myDataReader.GetDouble(5), 2);
                        s.getSettf = myDataReader.GetInt32(6);
                        s.getSetStepTemplateId = myDataReader.GetInt32(7);

                        dt.Rows.Add(row);
                        stepCurveData.Add(s);
                    }


            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

            // dt.Rows[i] is paired with stepCurveData[i], so dt and param's list must both be
            // empty on entry for the indexes to line up. The statistics run only after the reader
            // is closed, because each call opens its own reader through the same shared fields.
            for (int i = 0; i < stepCurveData.Count; i++)
            {
                ArrayList st = this.calculateCurveParametersStatistics(stepCurveData[i].getSetStepTemplateId);
                dt.Rows[i][5] = float.Parse(st[0].ToString());
                dt.Rows[i][6] = float.Parse(st[1].ToString());
            }


            for (int i = 0; i < stepCurveData.Count; i++)
            {
                StepCurveData s = stepCurveData[i];
                try
                {
                    // Each step opens and closes its own reader, so a failure on one step is
                    // reported and the remaining steps still load. Points are appended in DataId
                    // order.
                    query = "SELECT xValue, yValue, DataId FROM t_Value WHERE StepId=" + s.getSetStepId + " ORDER BY DataId";
                    openDDBB_Reader(query);

                    if (myDataReader.HasRows)
                        while (myDataReader.Read())
                            s.getCurveValues.Add(new PointF((float)myDataReader.GetDouble(0), (float)myDataReader.GetDouble(1)));
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    closeDDBB_Reader();
                }
            }
            return dt;
        }


        /// <summary>
        /// Like getStepSummaryProcess, but it returns one row per template step even when the
        /// process has not stored them all. Stored steps come first in step-number order;
        /// placeholder rows with id -1 cover the rest. Columns 2 and 5 start as false and -1, and
        /// columns 6 and 7 receive the mean t50 and P of the standard curves.
        /// </summary>
        public DataTable getAProcess(ProcessParameters param, DataTable dt)
        {
            List<StepCurveData> stepCurveData = param.getStepCurveData;
            DataTable stepsNames = new DataTable();
            stepsNames.Columns.Add("stepNumber", Type.GetType("System.Int16"));
            stepsNames.Columns.Add("stepName", Type.GetType("System.String"));

            DataRow row = null;
            string query = "";
            int numSteps = 0;
            try
            {
                // The template id comes from param rather than from the join with t_Process.
                query = "SELECT t_Steps.StepId, t_StepTemplate.CoupleId, t_StepTemplate.StepNumber, t_StepTemplate.StepName, t_Steps.t50, t_Steps.P, t_StepTemplate.tf, t_StepTemplate.isFreez, t_Steps.TemplateStepId, t_Steps.isEnd "
                        + "FROM t_Steps, t_StepTemplate, t_Process WHERE t_Process.ProcessId=" + param.getSetIdAlmeNiaProcess + " AND t_StepTemplate.TemplateId="
                        + param.getProcessTemplate.templateId + " AND t_Steps.TemplateStepId=t_StepTemplate.TemplateStepId AND t_Steps.ProcessId = " + param.getSetIdAlmeNiaProcess + " ORDER BY StepNumber";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {

                        StepCurveData s = new StepCurveData();
                        row = dt.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        s.getSetStepId = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetInt32(1);
                        row[2] = false; //STD setting disabled by defect
                        row[3] = myDataReader.GetInt16(2);
                        s.getSetWash = myDataReader.GetInt16(2);
                        row[4] = myDataReader.GetString(3);

                        //probe selection set to unknow probe per defect
                        row[5] = -1;

                        row[6] = 0;
                        row[7] = 0;

                        row[8] = Math.Round(myDataReader.GetDouble(4), 1);
                        s.getSett50 = (float)Math.Round(myDataReader.GetDouble(4), 1);
                        row[9] = Math.Round(myDataReader.GetDouble(5), 2);
                        s.getSetP = (float)Math.Round(myDataReader.GetDouble(5), 2);
                        row[11] = myDataReader.GetInt32(6);
                        // Column 12 carries the template step's freeze flag and column 11 its tf
                        // as stored.
                        row[12] = myDataReader.GetBoolean(7); //isFreeze
                        s.getSetStepTemplateId = myDataReader.GetInt32(8);
                        s.getSetIsEnd = myDataReader.GetBoolean(9);
                        dt.Rows.Add(row);
                        stepCurveData.Add(s);

                        numSteps++;
                    }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

            // The loop runs over dt.Rows.Count while indexing stepCurveData, so dt must be empty
            // on entry and param's list must hold no entries from an earlier call.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ArrayList st = this.calculateCurveParametersStatistics(stepCurveData[i].getSetStepTemplateId);
                dt.Rows[i][6] = float.Parse(st[0].ToString());
                dt.Rows[i][7] = float.Parse(st[1].ToString());
            }

            //template steps name
            try
            {
                // Reads the template's step numbers and names, one row per distinct pair, to label
                // the placeholder rows below.
                query = "SELECT DISTINCT StepNumber, StepName FROM t_StepTemplate WHERE TemplateId= "
                        + param.getProcessTemplate.templateId + " ORDER BY StepNumber";
                openDDBB_Reader(query);
                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        row = stepsNames.NewRow();
                        row[0] = myDataReader.GetInt16(0);
                        row[1] = myDataReader.GetString(1);
                        stepsNames.Rows.Add(row);
                    }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

            // With no stored steps, one placeholder is added per template step, each with a
            // StepCurveData whose StepId is -1 and whose t50 and P are zero. stepsNames must hold
            // at least getProcessTemplate.steps rows, or indexing it throws.
            if (numSteps == 0)
            {
                for (int i = 0; i < param.getProcessTemplate.steps; i++)
                {
                    StepCurveData s = new StepCurveData();
                    row = dt.NewRow();
                    row[0] = -1;
                    s.getSetStepId = -1; 
                    row[1] = -1;
                    row[2] = false;
                    row[3] = stepsNames.Rows[i]["stepNumber"];
                    s.getSetWash = int.Parse(stepsNames.Rows[i]["stepNumber"].ToString());
                    row[4] = stepsNames.Rows[i]["stepName"];

                    //probe selection set to unknow probe per defect
                    row[5] = -1;

                    row[6] = 0;
                    row[7] = 0;

                    row[8] = 0;
                    s.getSett50 = 0;
                    row[9] = 0;
                    s.getSetP = 0;
                    row[11] = 0;
                    row[12] = false; 
                    dt.Rows.Add(row);
                    stepCurveData.Add(s);
                }
            }
            else if (numSteps < param.getProcessTemplate.steps)
            {
                // With some steps stored, placeholders fill positions numSteps up to the
                // template's step count, taking the stored ones as the first template steps in
                // order. For example, a 5-step template with 3 stored steps adds rows for
                // stepsNames[3] and stepsNames[4].
                for (int i = numSteps; i < param.getProcessTemplate.steps; i++)
                {
                    row = dt.NewRow();
                    row[0] = -1;
                    row[1] = -1;
                    row[2] = false;
                    row[3] = stepsNames.Rows[i]["stepNumber"];
                    row[4] = stepsNames.Rows[i]["stepName"];

                    //probe selection set to unknow probe per defect
                    row[5] = -1;

                    row[6] = 0;
                    row[7] = 0;

                    row[8] = 0;
                    row[9] = 0;
                    row[11] = 0;
                    row[12] = false; 
                    dt.Rows.Add(row);
                    StepCurveData s = new StepCurveData();
                    s.getSetStepId = -1; 
                    s.getSetWash = int.Parse(stepsNames.Rows[i]["stepNumber"].ToString());
                    s.getSett50 = 0;
                    s.getSetP = 0;
                    stepCurveData.Add(s);
                }
            }
            return dt;
        }

        /// <summary>
        /// Finds the couples whose QCR equals devId, optionally restricted to couple
        /// coupleRequiredRef. Through the ref arguments it returns the id of the last matching
        /// couple and a label made of all matching names plus devId.
        /// </summary>
        public void getQCRIdAndName(string devId, int coupleRequiredRef, ref int coupleId, ref string coupleName)
        {

            string query = "";
            try
            {
                // -1 means no particular couple is required, so any couple with this QCR matches.
                if (coupleRequiredRef == -1)
                {
                    query = "SELECT coupleId, AlmeNia, QCR FROM t_Couples WHERE QCR=?";
                }
                else
                {
                    query = "SELECT coupleId, AlmeNia, QCR FROM t_Couples WHERE QCR=? AND coupleId=" + coupleRequiredRef;
                }
                openDDBB_Reader(query, devId);

                if (myDataReader.HasRows)
                {
                    // coupleName restarts from null, and each match adds a space and its AlmeNia
                    // name. With matches A and B and devId Q1 the result is ' A B Q1', with a
                    // leading space.
                    coupleName = null;
                    while (myDataReader.Read())
                    {
                        coupleId = myDataReader.GetInt32(0);
                        coupleName += " " + myDataReader.GetString(1);
                    }
                    coupleName += " " + devId;
                }
                else
                {
                    // With no match, coupleId becomes -1 and the name becomes the unknown-model
                    // resource text.
                    coupleId = -1;coupleName = AlmeNia.Properties.Resources.txtQCRModelUn;
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
        }

        /// <summary>
        /// Lists every stored step, across all processes of template templRef, that belongs to step
        /// number stepNum with couple coupleRef and has positive t50 and P, ordered by isTemplate.
        /// Each row also carries the process id, lot and formatted start time.
        /// </summary>
        public DataTable getCurvesFromSelectedTemplate(int templRef, short stepNum, int coupleRef, DataTable dt)
        {

            DataRow row = null;
            string query = "";
            try
            {
                query = "SELECT t_Steps.StepId, t_Process.ProcessId, t_Steps.isTemplate, t_Process.Lot,  "
                    + "t_Process.ProcessStart, t_Steps.t50, t_Steps.P, t_Steps.tf, t_StepTemplate.isFreez, t_StepTemplate.TemplateStepId"
                    + " FROM t_Process, t_Steps, t_StepTemplate WHERE "
                    + " t_StepTemplate.TemplateId=" + templRef
                    + " AND t_StepTemplate.StepNumber=" + stepNum
                    + " AND t_StepTemplate.CoupleId=" + coupleRef
                    + " AND t_Steps.TemplateStepId=t_StepTemplate.TemplateStepId"
                    + " AND t_Steps.ProcessId=t_Process.ProcessId AND t_Process.TemplateId=t_StepTemplate.TemplateId AND t_Steps.t50>0 AND t_Steps.P > 0 ORDER BY t_Steps.isTemplate";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        row = dt.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetInt32(1); 
                        row[2] = myDataReader.GetBoolean(2);
                        row[3] = myDataReader.GetString(3);
                        row[4] = this.timeStampToDateTime(myDataReader.GetInt32(4));
                        row[5] = Math.Round(myDataReader.GetDouble(5), 1);
                        row[6] = Math.Round(myDataReader.GetDouble(6), 2);
                        // tf is stored at ten times its shown value and is scaled by 0.1 here, so
                        // a stored 125 shows as 12.5. The writers below multiply by 10 for the
                        // same reason.
                        row[7] = myDataReader.GetInt16(7) * 0.1;
                        row[8] = myDataReader.GetBoolean(8);
                        row[9] = myDataReader.GetInt32(9);
                        dt.Rows.Add(row);
                    }


            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return dt;
        }


        /// <summary>
        /// Developed for ADM 
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        internal virtual DataTable getCouplesAlmeniaADM(DataTable dt)
        {
            DataRow row = null;
            string query = "";
            try
            {
                query = "SELECT * FROM t_Couples;";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        row = dt.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetString(1);
                        row[2] = myDataReader.GetString(2);
                        dt.Rows.Add(row);
                    }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return dt;
        }


        /// <summary>
        /// Returns the couples attached to step number step of the template in param, as an id and
        /// name table.
        /// </summary>
        internal DataTable getCouplesAlmeniaQCRForStep(ProcessParameters param, short step)
        {

            DataTable t = new DataTable();
            t.Columns.Add("coupleId", Type.GetType("System.Int32"));
            t.Columns.Add("coupleName", Type.GetType("System.String"));

            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = t.Columns["coupleId"];
            // coupleId is the primary key, so a couple returned twice by the join would make
            // Rows.Add throw ConstraintException. The catch reports it, and rows already added
            // stay in the table.
            t.PrimaryKey = PrimaryKeyColumns;

            DataRow row = null;

            string query = "";
            try
            {
                query = "SELECT t_Couples.coupleId, t_Couples.AlmeNia FROM t_StepTemplate, t_Couples WHERE t_StepTemplate.TemplateId="
                        + param.getProcessTemplate.templateId + " AND t_StepTemplate.StepNumber=" + step + " AND t_StepTemplate.CoupleId = t_Couples.coupleId";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                {

                    while (myDataReader.Read())
                    {
                        row = t.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetString(1);
                        t.Rows.Add(row);
                    }
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return t;
        }

        /// <summary>
        /// Returns all couples with their id and the name read from column 1 of SELECT *. A blank
        /// -1 entry comes first only when at least one couple exists.
        /// </summary>
        internal DataTable getCouplesAlmeniaQCR()
        {

            DataTable t = new DataTable();
            t.Columns.Add("coupleId", Type.GetType("System.Int32"));
            t.Columns.Add("coupleName", Type.GetType("System.String"));

            DataRow row = null;
            string query = "";
            try
            {
                query = "SELECT * FROM t_Couples;";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                {
                    //first empty element
                    row = t.NewRow();
                    row[0] = -1;
                    row[1] = "";
                    t.Rows.Add(row);

                    while (myDataReader.Read())
                    {
                        row = t.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetString(1);
                        t.Rows.Add(row);
                    }
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return t;
        }

        /// <summary>
        /// Averages t50, P and tf over the standard (isTemplate) steps of one template step and
        /// returns them as a three-item ArrayList: t50 rounded to one decimal, P to two, and tf as
        /// an integer. Rows with a zero t50 or P are skipped. Every returning path adds exactly
        /// three items, so callers index 0 to 2.
        /// </summary>
        internal ArrayList calculateCurveParametersStatistics(int templateStepId)
        {
            ArrayList result = new ArrayList();
            string query = "";
            try
            {
                //t50 calculation
                float t50Time = 0;
                float meanP = 0;
                int tfTime = 0;
                int t = 0;
                query = "SELECT t_Steps.t50, t_Steps.P, t_Steps.tf " +
                        "FROM t_Steps " +
                        "WHERE t_Steps.TemplateStepId =" + templateStepId + " AND t_Steps.isTemplate =true";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                {
                    while (myDataReader.Read())
                    {
                        if (myDataReader.GetDouble(0) != 0 && myDataReader.GetDouble(1) != 0)
                        {
                            t50Time += (float)myDataReader.GetDouble(0);
                            meanP += (float)myDataReader.GetDouble(1);
                            // t_Steps.tf is read as a 16-bit value and summed into an int, still
                            // at the stored ten-times scale.
                            tfTime += myDataReader.GetInt16(2);
                            t++;
                        }
                    }
                    // Example: rows (10.0, 0.5, 100), (12.0, 0.7, 105) and (0, 0.9, 110) skip the
                    // third and give t = 2, t50 11.0, P 0.6, and tf 205 / 2 = 102 by integer
                    // division. If every row was skipped, t stays 0 and zeros are returned.
                    if (t > 0) { t50Time = t50Time / t; meanP = meanP / t; tfTime = tfTime / t; }
                    // Math.Round widens the float to double, so items 0 and 1 are doubles while
                    // the no-row and error paths add integer zeros. Callers go through ToString
                    // and Parse, which accept either.
                    result.Add(Math.Round(t50Time, 1));
                    result.Add(Math.Round(meanP, 2));
                    result.Add(tfTime);
                }
                else
                {
                    result.Add(0);
                    result.Add(0);
                    result.Add(0);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                result.Add(0);
                result.Add(0);
                result.Add(0);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return result;
        }

        /// <summary>
        /// Replaces the step templates in param's template with the t_StepTemplate rows for its
        /// templateId, in step-number order. stepId receives TemplateStepId and almeniaId receives
        /// CoupleId. The list is cleared before the query, so a failed read leaves it empty.
        /// </summary>
        internal void getStepTemplateFromASelectedTemplate(ProcessParameters param)
        {
            try
            {
                List<StepTemplate> steps = param.getProcessTemplate.stepTemplateList;
                if (steps.Count > 0) { steps.Clear(); }

                string query = "";
                query = "SELECT TemplateStepId, StepNumber, CoupleId, StepName, tf, isFreez FROM t_StepTemplate "
                       + " WHERE TemplateId=" + param.getProcessTemplate.templateId + " ORDER BY StepNumber;";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        StepTemplate tS = new StepTemplate();
                        tS.stepId = myDataReader.GetInt32(0);
                        tS.almeniaId = myDataReader.GetInt32(2);
                        tS.stepNumber = myDataReader.GetInt16(1);
                        tS.stepName = myDataReader.GetString(3);
                        // t_StepTemplate.tf is read as a 32-bit value, unlike t_Steps.tf, which is
                        // read as 16-bit elsewhere.
                        tS.tf = myDataReader.GetInt32(4);
                        tS.isFreez = myDataReader.GetBoolean(5);
                        steps.Add(tS);
                    }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

        }


        public DataTable getAllFromASelectedProcessTemplate(int @ref, DataTable t)
        {
            try
            {
                DataRow row = null;
                string query = "";
                query = "SELECT TemplateStepId, StepNumber, CoupleId, StepName, tf"
                       + " FROM t_StepTemplate "
                       + " WHERE TemplateId=" + @ref + " ORDER BY StepNumber;";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                {
                    float meanT50 = 0; float meanP = 0;
                    while (myDataReader.Read())
                    {
                        row = t.NewRow();
                        row[0] = myDataReader.GetInt32(0); //TemplateStepId
                        row[1] = myDataReader.GetInt32(2); //CoupleId
                        row[2] = myDataReader.GetInt16(1); //StepNumber
                        row[3] = myDataReader.GetString(3); //StepName
                        // meanT50 and meanP stay 0 here; the loop after the reader is closed
                        // overwrites these columns.
                        row[4] = meanT50;
                        row[5] = meanP;
                        row[6] = (int)(myDataReader.GetInt32(4) * 0.1);
                        row[7] = (int)(myDataReader.GetInt32(4) * 0.1);
                        t.Rows.Add(row);
                    }
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

            // This loop runs only after closeDDBB_Reader, because each statistics call opens its
            // own reader through the shared fields.
            for (int i = 0; i < t.Rows.Count; i++)
            {
                ArrayList st = this.calculateCurveParametersStatistics((int.Parse(t.Rows[i][0].ToString())));
                t.Rows[i][4] = float.Parse(st[0].ToString());
                t.Rows[i][5] = float.Parse(st[1].ToString());
                // Column 7 keeps the template's own tf; when that is 0, column 6 takes the mean tf
                // of the standard curves instead. Template tf 0 with mean 102 gives column 6 the
                // value 10, while a template tf of 125 leaves 12 in both columns.
                if (int.Parse(t.Rows[i][7].ToString()) == 0)
                {
                    t.Rows[i][6] = (int)(Int32.Parse(st[2].ToString()) * 0.1);
                }
            }
            return t;
        }

        /// <summary>
        /// Returns the StepIds of finished standard steps for one template step in ascending order,
        /// then drops the ones that have no stored points in t_Value.
        /// </summary>
        internal List<int> getStepsIdentificationsFromTemplateStepId(int templateIdentification)
        {
            string query = "";
            List<int> stepList = new List<int>();
            try
            {
                query = "SELECT StepId FROM t_Steps WHERE TemplateStepId=" + templateIdentification +
                        " AND isEnd=true AND isTemplate=true ORDER BY StepId ";
                openDDBB_Reader(query);
                if (myDataReader.HasRows)
                {
                    while (myDataReader.Read())
                    {
                        stepList.Add(myDataReader.GetInt32(0));
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            try
            {
                //Searching stepCurve which has t50-P-tf but has not any yData stored (this is caused because
                //an error storing from the machine's software
                int i = 0;
                // i advances only when a step is kept. After RemoveAt, the next id slides into
                // position i and is checked without advancing. Each check opens and closes its own
                // reader.
                while (i < stepList.Count)
                {
                    query = "SELECT Count(*) AS TotalRows FROM t_Value WHERE StepId =" + stepList[i];
                    openDDBB_Reader(query);
                    if (myDataReader.HasRows && myDataReader.Read())
                    {
                        if (myDataReader.GetInt32(0) == 0)
                        {
                            stepList.RemoveAt(i);
                        }
                        else i++;
                    }
                    closeDDBB_Reader();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

            return stepList;


            
        }


        internal bool getCurveFromStepId(ProcessParameters param)
        {
            string query = "";
            // Taken before the try, so an empty list throws ArgumentOutOfRangeException to the
            // caller. All values below are written into this last entry.
            StepCurveData stCurveD = param.getStepCurveData[(param.getStepCurveData.Count - 1)];
            try
            {
                query = "SELECT t_Steps.t50, t_Steps.P,t_Steps.tf, t_Process.ProcessStart FROM t_Steps, t_Process " +
                        "WHERE t_Steps.StepId=" + stCurveD.getSetStepId + " AND t_Process.ProcessId=" + param.getSetIdAlmeNiaProcess +
                        " AND t_Process.ProcessId = t_Steps.ProcessId";
                openDDBB_Reader(query);

                if (myDataReader.HasRows)
                {
                    myDataReader.Read();
                    stCurveD.getSett50 = (float)myDataReader.GetDouble(0);
                    stCurveD.getSetP = (float)myDataReader.GetDouble(1);
                    stCurveD.getSettf = myDataReader.GetInt16(2);
                    // Besides the step values, the process start time is stored in param.
                    param.getSetIniProcess = myDataReader.GetInt32(3);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

            // Points are appended to whatever the entry already holds, in DataId order. The method
            // returns true even if a query failed.
            try
            {
                query = "SELECT xValue, yValue, DataId FROM t_Value WHERE StepId=" + stCurveD.getSetStepId + " ORDER BY DataId";
                openDDBB_Reader(query);
                if (myDataReader.HasRows)
                    while (myDataReader.Read())
                    {
                        PointF aux = new PointF();
                        aux.X = (float)myDataReader.GetDouble(0);
                        aux.Y = (float)myDataReader.GetDouble(1);
                        stCurveD.getCurveValues.Add(aux);
                    }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return true;
        }



        /// <summary>
        /// Rebuilds param's StepCurveData list from the given StepIds, one entry per id that
        /// exists, with its t50, P, tf and standard flag, then the curve points of each. Ids with
        /// no row are skipped, so the list can be shorter than references and positions need not
        /// match. Always returns true.
        /// </summary>
        public bool getCurvesFromTemplateStepAndCoupleSelectedWithoutConditions(int[] references, ProcessParameters param)
        {
            //calculate t50, P and tf
            string query = "";
            List<StepCurveData> stCurveDataList = param.getStepCurveData;
            if (stCurveDataList.Count > 0) { stCurveDataList.Clear(); }
            for (int i = 0; i < references.Length; i++)
            {
                try
                {
                    query = "SELECT t50, P, tf, isTemplate FROM t_Steps WHERE StepId="+references[i];
                    openDDBB_Reader(query);

                    if (myDataReader.HasRows)
                    {
                        myDataReader.Read();
                        StepCurveData stCurveData = new StepCurveData();
                        stCurveData.getSett50 = (float)myDataReader.GetDouble(0);
                        stCurveData.getSetP = (float)myDataReader.GetDouble(1);
                        stCurveData.getSettf = myDataReader.GetInt16(2);
                        stCurveData.getSetIsSTD = myDataReader.GetBoolean(3);
                        // getSetWash holds the StepId in these entries; the point query below
                        // reads it back to find each step's values.
                        stCurveData.getSetWash = references[i];
                        stCurveDataList.Add(stCurveData);
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    closeDDBB_Reader();
                }
            }

            for (int i = 0; i < stCurveDataList.Count; i++)
            {
                try
                {
                    query = "SELECT xValue, yValue, DataId FROM t_Value WHERE StepId=" + stCurveDataList[i].getSetWash
                            + " ORDER BY DataId";
                    openDDBB_Reader(query);
                    if (myDataReader.HasRows)
                        while (myDataReader.Read())
                        {
                            PointF aux = new PointF();
                            aux.X = (float)myDataReader.GetDouble(0);
                            aux.Y = (float)myDataReader.GetDouble(1);
                            stCurveDataList[i].getCurveValues.Add(aux);
                        }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    closeDDBB_Reader();
                }
            }

            return true;
        }

        /// <summary>
        /// Same as the method above, except that steps whose t50 or P is zero or less are left out
        /// of the list.
        /// </summary>
        public bool getCurvesFromTemplateStepAndCoupleSelected(int[] references, ProcessParameters param)
        {
            //calculate t50, P and tf
            string query = "";
            List<StepCurveData> stCurveDataList = param.getStepCurveData;
            if (stCurveDataList.Count > 0) { stCurveDataList.Clear(); }
            for (int i = 0; i < references.Length; i++)
            {
                try
                {
                    query = "SELECT t50, P, tf, isTemplate FROM t_Steps WHERE StepId="+references[i]+" AND t50 > 0 AND P > 0";
                    openDDBB_Reader(query);

                    if (myDataReader.HasRows)
                    {
                        myDataReader.Read();
                        StepCurveData stCurveData = new StepCurveData();
                        stCurveData.getSett50 = (float)myDataReader.GetDouble(0);
                        stCurveData.getSetP = (float)myDataReader.GetDouble(1);
                        stCurveData.getSettf = myDataReader.GetInt16(2);
                        stCurveData.getSetIsSTD = myDataReader.GetBoolean(3);
                        stCurveData.getSetWash = references[i];
                        stCurveDataList.Add(stCurveData);
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    closeDDBB_Reader();
                }
            }

            for (int i = 0; i < stCurveDataList.Count; i++)
            {
                try
                {
                    query = "SELECT xValue, yValue, DataId FROM t_Value WHERE StepId=" + stCurveDataList[i].getSetWash
                            + " ORDER BY DataId";
                    openDDBB_Reader(query);
                    if (myDataReader.HasRows)
                        while (myDataReader.Read())
                        {
                            PointF aux = new PointF();
                            aux.X = (float)myDataReader.GetDouble(0);
                            aux.Y = (float)myDataReader.GetDouble(1);
                            stCurveDataList[i].getCurveValues.Add(aux);
                        }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    closeDDBB_Reader();
                }
            }

            return true;
        }

        /// <summary>
        /// Binds cmb to the couples used by step nWash of template tempRef, sorted by name, with a
        /// leading '-' entry of value -1. When no couple is found, cmb is returned untouched.
        /// </summary>
        public ComboBox getTemplateCouplesUsed(int tempRef, int nWash, ComboBox cmb)
        {
            string query = "";
            DataTable t = new DataTable();
            t.Columns.Add("coupleId", Type.GetType("System.Int32"));
            t.Columns.Add("coupleName", Type.GetType("System.String"));
            DataRow row = null;
            try
            {
                query = "SELECT t_Couples.coupleId, t_Couples.AlmeNia FROM t_Couples, t_StepTemplate "
                        + "WHERE t_StepTemplate.TemplateId=" + tempRef + " AND t_StepTemplate.StepNumber=" + nWash
                        + " AND t_StepTemplate.CoupleId= t_Couples.coupleId ORDER BY t_Couples.AlmeNia";
                openDDBB_Reader(query);
                if (myDataReader.HasRows)
                {
                    row = t.NewRow();
                    row[0] = -1;
                    row[1] = "-";
                    t.Rows.Add(row);
                    while (myDataReader.Read())
                    {
                        row = t.NewRow();
                        row[0] = myDataReader.GetInt32(0);
                        row[1] = myDataReader.GetString(1);
                        t.Rows.Add(row);
                    }

                    // DataSource is set before DisplayMember and ValueMember, and index 0 then
                    // makes the '-' entry the current choice.
                    cmb.DataSource = t;
                    cmb.DisplayMember = "coupleName";
                    cmb.ValueMember = "coupleId";
                    cmb.SelectedIndex = 0;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return cmb;

        }
        #endregion Selections

        #region UpdateData
        public void finalizeLotSteps(int @ref)
        {
            string query = null;
            try
            {
                query = "UPDATE t_Process SET isProcessEnd=true, ProcessEnd="+DateTimeToTimeStamp(System.DateTime.Now)
                    + " WHERE ProcessId =" + @ref ;
                this.openDDBB_NQ(query);
                myCommand.ExecuteNonQuery();
                this.myTrans.Commit();

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                closeDDBB_NQ();
            }

        }

        /// <summary>
        /// Writes a step's final t50, P and tf, sets its standard flag and marks it ended. The
        /// names given to AddWithValue are only labels: OLE DB binds by position, so parameters
        /// must be added in the order of the '?' markers.
        /// </summary>
        public void finalizeStepCurve(StepCurveData stepCurveData, bool inSTD)
        {
            string query = null;
            try
            {
                query = "UPDATE t_Steps SET isTemplate= ?,  t50= ?, P= ?, tf= ?, isEnd=true WHERE StepId = ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("isTemplate", inSTD);
                // t50 and P are widened from float to double before binding.
                this.myCommand.Parameters.AddWithValue("t50", (double)stepCurveData.getSett50);
                this.myCommand.Parameters.AddWithValue("P", (double)stepCurveData.getSetP);
                this.myCommand.Parameters.AddWithValue("tf", stepCurveData.getSettf);
                this.myCommand.Parameters.AddWithValue("StepId", stepCurveData.getSetStepId);
                this.myCommand.ExecuteNonQuery();

                this.myTrans.Commit();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                closeDDBB_NQ();
            }
        }

        /// <summary>
        /// For each row of dt, writes the standard flag, t50, P and tf back to its step and the
        /// freeze flag to its template step, each in its own transaction. Std, Ref, Freez and
        /// StepTempId are fixed column names, while t50, P and tf are looked up through resource
        /// text, so dt's columns must use those names.
        /// </summary>
        public void resetStdStepsCurves(DataTable dt)
        {
            string query = null;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                bool isStd = bool.Parse(dt.Rows[i]["Std"].ToString());
                int stepId = int.Parse(dt.Rows[i]["Ref"].ToString());
                bool isFreez = bool.Parse(dt.Rows[i]["Freez"].ToString());
                int stepTempId = int.Parse(dt.Rows[i]["StepTempId"].ToString());
                

                // Parsing happens outside the try, so a value that does not parse throws out of
                // the method. Later rows stay unprocessed, while rows already handled stay
                // committed.
                float t50 = float.Parse(dt.Rows[i][AlmeNia.Properties.Resources.Columnt50].ToString());
                float p = float.Parse(dt.Rows[i][AlmeNia.Properties.Resources.ColumnP].ToString());
                int tf = int.Parse(dt.Rows[i][AlmeNia.Properties.Resources.Columntf].ToString());

                try
                {
                    query = "UPDATE t_Steps SET isTemplate= ?, t50=?, P=?, tf=? WHERE StepId = ?";
                    this.openDDBB_NQ(query);
                    this.myCommand.Parameters.AddWithValue("isTemplate", isStd);

                    this.myCommand.Parameters.AddWithValue("t50", t50);
                    this.myCommand.Parameters.AddWithValue("P", p);
                    // tf in dt is the shown value and is stored at ten times scale, so a shown 12
                    // is written as 120.
                    this.myCommand.Parameters.AddWithValue("tf", tf*10);

                    this.myCommand.Parameters.AddWithValue("StepId", stepId);
                    this.myCommand.ExecuteNonQuery();

                    this.myTrans.Commit();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    this.closeDDBB_NQ();
                }
                // This update runs even if the step update failed, so the freeze flag can change
                // without the step values.
                try
                {
                    query = "UPDATE t_StepTemplate SET isFreez = ? WHERE TemplateStepId = ?";
                    this.openDDBB_NQ(query);
                    this.myCommand.Parameters.AddWithValue("isFreez", isFreez);
                    this.myCommand.Parameters.AddWithValue("TemplateStepId", stepTempId);
                    this.myCommand.ExecuteNonQuery();

                    this.myTrans.Commit();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    closeDDBB_NQ();
                }
            }

        }

        /// <summary>
        /// Writes the freeze flag of template step stepTemplRef, taken from the matching entry of
        /// param's template list or false if none matches. It asks the user and commits only on OK;
        /// the dialog is shown while the transaction is open. Always returns true.
        /// </summary>
        public bool updateStepsCurves(ProcessParameters param, int stepTemplRef)
        {
            string query = null;
            DialogResult result = DialogResult.None;
            bool isFreez = false;
            
            List<StepTemplate> stepTList = param.getProcessTemplate.stepTemplateList;
            foreach (StepTemplate sTemp in stepTList)
            {
                if (sTemp.stepId == stepTemplRef)
                {

                    isFreez = sTemp.isFreez;
                    break;
                }
            }

            try
            {
                query = "UPDATE t_StepTemplate SET isFreez = ? WHERE TemplateStepId = ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("isFreez", isFreez);
                this.myCommand.Parameters.AddWithValue("TemplateStepId", stepTemplRef);
                this.myCommand.ExecuteNonQuery();

                result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionUpdateStdCurves,
                                            AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    this.myTrans.Commit();
                }
                else if (result == DialogResult.Cancel)
                {
                    this.myTrans.Rollback();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                closeDDBB_NQ();
            }
            return true;
        }

        /// <summary>
        /// Saves an edited template in four stages, each run only while isDone is true: the header
        /// row after user confirmation, the tf of existing step templates, new step templates, and
        /// the t50, P and tf of every curve in param. isDone becomes true only when the header
        /// update was confirmed and touched a row.
        /// </summary>
        public bool updateATemplate(ProcessParameters param)
        {
            string query = null;
            DialogResult result = DialogResult.None;
            int rows_Affected = 0;
            bool isDone = false;
            try
            {
                query = "UPDATE t_ProcessTemplate SET ProductName = ?, LastUserMod = ?, LastDateMod = ?, Steps = ? "
                        +"WHERE TemplateId = ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("ProductName", param.getProcessTemplate.productName);
                this.myCommand.Parameters.AddWithValue("LastUserMod", param.getProcessTemplate.lastUserModId);
                this.myCommand.Parameters.AddWithValue("LastDateMod", param.getProcessTemplate.lastDataMod);
                this.myCommand.Parameters.AddWithValue("Steps", param.getProcessTemplate.steps);

                this.myCommand.Parameters.AddWithValue("TemplateId", param.getProcessTemplate.templateId);
                rows_Affected = this.myCommand.ExecuteNonQuery();

                result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionTemplateModification, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    this.myTrans.Commit();
                    if (rows_Affected == 0) { isDone = false; }
                    else if (rows_Affected > 0) { isDone = true; }
                }
                else if (result == DialogResult.Cancel)
                {
                    this.myTrans.Rollback();
                    isDone = false;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                closeDDBB_NQ();
            }
            if (isDone)
            {
                try
                {
                    List<StepTemplate> stepTList = param.getProcessTemplate.stepTemplateList;
                    query = "UPDATE t_StepTemplate SET tf = ? WHERE TemplateStepId = ?";
                    foreach (StepTemplate sTemp in stepTList)
                    {
                        // The statistics call opens and closes its own reader before openDDBB_NQ
                        // replaces the shared connection. Its tf is at ten times scale: a mean of
                        // 120 compares as 12, and when sTemp.tf is 15 the template is rewritten to
                        // 150.
                        ArrayList stat = calculateCurveParametersStatistics(sTemp.stepId);
                        if (Int32.Parse(stat[2].ToString()) * 0.1 != sTemp.tf)
                        {
                            this.openDDBB_NQ(query);
                            this.myCommand.Parameters.AddWithValue("tf", sTemp.tf * 10);
                            this.myCommand.Parameters.AddWithValue("TemplateStepId", sTemp.stepId);
                            this.myCommand.ExecuteNonQuery();
                            this.myTrans.Commit();
                            this.closeDDBB_NQ();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    closeDDBB_NQ();
                }
            }

            if (isDone)
            {
                try
                {
                    List<StepTemplate> stepTList = param.getProcessTemplate.stepTemplateList;
                    foreach (StepTemplate sTemp in stepTList)
                    {
                        // A stepId of 0 marks a step template without a database row yet; it is
                        // inserted with tf 0.
                        if (sTemp.stepId == 0)
                        {
                            query = "INSERT INTO t_StepTemplate (TemplateId, CoupleId, StepName, StepNumber, tf) VALUES ( ?,?,?,?,?)";
                            this.openDDBB_NQ(query);
                            this.myCommand.Parameters.AddWithValue("TemplateId", param.getProcessTemplate.templateId);
                            this.myCommand.Parameters.AddWithValue("CoupleId", sTemp.almeniaId);
                            this.myCommand.Parameters.AddWithValue("StepName", sTemp.stepName);
                            this.myCommand.Parameters.AddWithValue("StepNumber", sTemp.stepNumber);
                            this.myCommand.Parameters.AddWithValue("tf", 0);

                            rows_Affected = this.myCommand.ExecuteNonQuery();
                            this.myTrans.Commit();
                            if (rows_Affected == 0) { isDone = false; }
                            else if (rows_Affected > 0) { isDone = true; }
                            if (isDone == false) {this.myTrans.Rollback();}
                            this.closeDDBB_NQ();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    closeDDBB_NQ();
                }
            }

            if (isDone)
            {
                try
                {
                    // getSetWash is bound as the StepId, matching the loaders that store a StepId
                    // in that property.
                    query = "UPDATE t_Steps SET t50 = ? , P = ?, tf = ? WHERE StepId = ?";
                    foreach (StepCurveData stCurveD in param.getStepCurveData)
                    {
                        this.openDDBB_NQ(query);
                        this.myCommand.Parameters.AddWithValue("t50", stCurveD.getSett50);
                        this.myCommand.Parameters.AddWithValue("P", stCurveD.getSetP);
                        this.myCommand.Parameters.AddWithValue("tf", stCurveD.getSettf);
                        this.myCommand.Parameters.AddWithValue("StepId", stCurveD.getSetWash);
                        this.myCommand.ExecuteNonQuery();
                        this.myTrans.Commit();
                        this.closeDDBB_NQ();

                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    closeDDBB_NQ();
                }

            }
            return isDone;
        }

        /// <summary>
        /// Writes one curve's t50, P and tf to the step whose StepId is held in getSetWash. It
        /// returns false only when an exception was raised.
        /// </summary>
        public bool updateT50AndPAndTfValues(StepCurveData stepData)
        {
            string query = null;
            bool isDone = true;
            try
            {

                query = "UPDATE t_Steps SET t50 = ? , P = ?, tf = ? WHERE StepId = ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("t50", stepData.getSett50);
                this.myCommand.Parameters.AddWithValue("P", stepData.getSetP);
                this.myCommand.Parameters.AddWithValue("tf", stepData.getSettf);
                this.myCommand.Parameters.AddWithValue("StepId", stepData.getSetWash);
                this.myCommand.ExecuteNonQuery();
                this.myTrans.Commit();
                this.closeDDBB_NQ();

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                isDone = false;
            }
            finally
            {
                closeDDBB_NQ();
            }
            return isDone;
        }
        /// <summary>
        /// Sets a user's name, password and admin flag after checking that no other active user has
        /// the name and that the user confirms. It returns true only when the change was committed
        /// and a row changed. If the name is taken, userExits has already warned and nothing is
        /// written.
        /// </summary>
        public bool updateAUser(int @ref, string usern, string passw, bool adm)
        {
            string query = null;
            DialogResult result = DialogResult.None;
            int rows_Affected = 0;
            bool isDone = false;
            try
            {
                if (userExits(usern, @ref) == false)
                {

                    query = "UPDATE t_User SET UserName = ?, PassW = ?, IsAdm = ? WHERE UserRef = ?";
                    this.openDDBB_NQ(query);
                    this.myCommand.Parameters.AddWithValue("UserName", usern);
                    this.myCommand.Parameters.AddWithValue("PassW", passw);
                    this.myCommand.Parameters.AddWithValue("IsAdm", adm);
                    this.myCommand.Parameters.AddWithValue("UserRef", @ref);
                    rows_Affected = this.myCommand.ExecuteNonQuery();
                    result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionUserBeModified + "(" + usern + ")", AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.OK)
                    {
                        this.myTrans.Commit();
                        if (rows_Affected == 0) { isDone = false; }
                        else if (rows_Affected > 0) { isDone = true; }
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        this.myTrans.Rollback();
                        isDone = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                closeDDBB_NQ();
            }
            return isDone;
        }
        public bool updateACouple(int @ref, string almenia, string qcr)
        {

            string query = null;
            DialogResult result = DialogResult.None;
            int rows_Affected = 0;
            bool isDone = false;
            try
            {
                if (coupleExits(almenia, qcr) == false)
                {
                    query = "UPDATE t_Couples SET AlmeNia = ?, QCR = ? WHERE coupleId = ?";
                    this.openDDBB_NQ(query);
                    this.myCommand.Parameters.AddWithValue("AlmeNia", almenia);
                    this.myCommand.Parameters.AddWithValue("QCR", qcr);
                    this.myCommand.Parameters.AddWithValue("coupleId", @ref);
                    rows_Affected = this.myCommand.ExecuteNonQuery();
                    result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionUpdateCouple + "(" + almenia + "-" + qcr + ")", AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.OK)
                    {
                        this.myTrans.Commit();
                        if (rows_Affected == 0) { isDone = false; }
                        else if (rows_Affected > 0) { isDone = true; }
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        this.myTrans.Rollback();
                        isDone = false;
                    }
                }
                else
                {
                    isDone = false;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.closeDDBB_NQ();
            }
            return isDone;
        }

        public int updateStepProcessCouple(ProcessParameters param, int @ref, short step, int couple)
        {
            // These fields must be set before FindIndex, which calls findStepTemplate with them as
            // its criteria.
            this.step = step;
            this.couple = couple;
            List<StepTemplate> p = param.getProcessTemplate.stepTemplateList;
            int itemStep = p.FindIndex(this.findStepTemplate);

            string query = null;

            try
            {
                query = "UPDATE t_Steps SET TemplateStepId = ? WHERE StepId = ?";

                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("TemplateStepId", p[itemStep].stepId);
                this.myCommand.Parameters.AddWithValue("StepId", @ref);
                this.myCommand.ExecuteNonQuery();
                this.myTrans.Commit();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.closeDDBB_NQ();
            }

            return p[itemStep].stepId;
        }

        /// <summary>
        /// Sets or clears the standard flag of one step. It returns true even if the update failed,
        /// with the error shown as a message.
        /// </summary>
        public bool updateCurveStepSTD(int @ref, bool isStd)
        {
            string query = null;
            bool result = true;
            try
            {
                query = "UPDATE t_Steps SET isTemplate = ? WHERE StepId = ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("isTemplate", isStd);
                this.myCommand.Parameters.AddWithValue("StepId", @ref);
                this.myCommand.ExecuteNonQuery();
                this.myTrans.Commit();

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                closeDDBB_NQ();
            }
            return result;
        }

        #endregion UpdateData
        #region Insert New Data

        /// <summary>
        /// Returns true, after warning the user, when an active user other than userRef already has
        /// the name usern. Passing -1 as userRef, as addUser does, checks against all active users.
        /// A query failure returns false.
        /// </summary>
        private bool userExits(string usern, int userRef)
        {
            string query = null;
            bool exits = false;
            try
            {
                query = "SELECT * FROM t_User WHERE UserName =? AND UserRef <>? AND Active=1";
                openDDBB_Reader(query, usern, userRef);

                if (myDataReader.HasRows)
                {
                    MessageBox.Show(AlmeNia.Properties.Resources.WarrnningUserExits,AlmeNia.Properties.Resources.AlmeNia,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    exits = true;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

            return exits;
        }

        /// <summary>
        /// Set new audit entry in the ddbb
        /// </summary>
        /// <param name="message"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool addAudit(string message, int userId)
        {
            string query = "";
            try
            {
                query = "INSERT INTO t_Logs (Message, DateLog, UserId ) VALUES (?, ?, ?)";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("Message", message);
                this.myCommand.Parameters.AddWithValue("DateLog", DateTimeToTimeStamp(System.DateTime.Now));
                this.myCommand.Parameters.AddWithValue("UserId", userId);
                this.myCommand.ExecuteNonQuery();
                this.myTrans.Commit();
                return true;
                    
            }
            catch(System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_NQ();
            }
            return true;
        }
        /// <summary>
        /// Inserts a user after the name check and a confirmation dialog. The insert runs first and
        /// is rolled back if the user cancels, so isDone is true only after OK with a row inserted.
        /// </summary>
        public bool addUser(string usern, string passw, bool adm)
        {
            string query = null;
            int rows_Affected = 0;
            DialogResult result = DialogResult.None;
            bool isDone = false;
            if (userExits(usern, -1) == false)
            {
                try
                {
                    query = "INSERT INTO t_User (UserName, PassW, IsAdm ) VALUES (?, ?, ?)";
                    this.openDDBB_NQ(query);
                    this.myCommand.Parameters.AddWithValue("UserName", usern);
                    this.myCommand.Parameters.AddWithValue("PassW", passw);
                    this.myCommand.Parameters.AddWithValue("IsAdm", adm);
                    rows_Affected = this.myCommand.ExecuteNonQuery();
                    result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionUserBeRegister + "(" + usern + ")",
                                AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.OK)
                    {
                        this.myTrans.Commit();
                        if (rows_Affected == 0) { isDone = false; }
                        else if (rows_Affected > 0) { isDone = true; }
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        this.myTrans.Rollback();
                        isDone = false;
                    }

                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    closeDDBB_NQ();
                }
            }
            return isDone;
        }

        /// <summary>
        /// Returns true, with a warning, when a couple with exactly this AlmeNia and QCR pair
        /// already exists. It is virtual, so a subclass can replace the check.
        /// </summary>
        public virtual bool coupleExits(string almenia, string qcr)
        {
            string query = null;
            bool exits = false;
            try
            {
                query = "SELECT * FROM t_Couples WHERE AlmeNia =? AND QCR =?";
                openDDBB_Reader(query, almenia, qcr);

                if (myDataReader.HasRows)
                {
                    MessageBox.Show(AlmeNia.Properties.Resources.WarningCoupleExits, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    exits = true;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }

            return exits;
        }

        /// <summary>
        /// Inserts a couple when the pair is new and the user confirms. A Cancel rolls the insert
        /// back and returns false.
        /// </summary>
        public bool addCouple(string almenia, string qcr)
        {
            string query = null;
            int rows_Affected = 0;
            DialogResult result = DialogResult.None;
            bool isDone = false;
            if (coupleExits(almenia, qcr) == false)
            {
                try
                {
                    query = "INSERT INTO t_Couples (AlmeNia, QCR ) VALUES (?, ?)";
                    this.openDDBB_NQ(query);
                    this.myCommand.Parameters.AddWithValue("AlmeNia", almenia);
                    this.myCommand.Parameters.AddWithValue("QCR", qcr);
                    rows_Affected = this.myCommand.ExecuteNonQuery();
                    result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionAddCouple + "(" + almenia + "-" + qcr + ")"
                            , AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.OK)
                    {
                        this.myTrans.Commit();
                        if (rows_Affected == 0) { isDone = false; }
                        else if (rows_Affected > 0) { isDone = true; }
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        this.myTrans.Rollback();
                        isDone = false;
                    }



                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    closeDDBB_NQ();
                }
            }
            return isDone;
        }

        /// <summary>
        /// Creates a template in three stages: the header row after confirmation, reading back its
        /// new id into param's templateId, and one step template per entry of param's list with tf
        /// 0. Each stage runs only if the one before left isDone true.
        /// </summary>
        public bool addATemplate(ProcessParameters param)
        {
            string query = null;
            int rows_Affected = 0;
            int ref_ = 0;
            DialogResult result = DialogResult.None;
            bool isDone = false;
            try
            {
                query = "INSERT INTO t_ProcessTemplate (ProductName, LastUserMod, LastDateMod, Steps ) VALUES (?, ?, ?, ?)";
                this.openDDBB_NQ(query);
                myCommand.Parameters.AddWithValue("ProductName", param.getProcessTemplate.productName);
                myCommand.Parameters.AddWithValue("LastUserMod", param.getSetUserRef);
                myCommand.Parameters.AddWithValue("LastDateMod", this.DateTimeToTimeStamp(DateTime.Now));
                // Steps is narrowed to short to match the 16-bit step count read back elsewhere.
                myCommand.Parameters.AddWithValue("Steps", (short)param.getProcessTemplate.steps);
                rows_Affected = this.myCommand.ExecuteNonQuery();
                result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionTemplateBeRegister, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    this.myTrans.Commit();
                    if (rows_Affected == 0) { isDone = false; }
                    else if (rows_Affected > 0) { isDone = true; }
                }
                else if (result == DialogResult.Cancel)
                {
                    this.myTrans.Rollback();
                    isDone = false;
                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.closeDDBB_NQ();
            }

            if (isDone)
            {
                try
                {
                    // Last() takes the TemplateId of the last record, which is used here as the id
                    // of the row inserted above.
                    query = "SELECT Last(TemplateId) as darrer FROM t_ProcessTemplate";
                    openDDBB_Reader(query);

                    if (myDataReader.HasRows)
                    {
                        this.myDataReader.Read();
                        ref_ = this.myDataReader.GetInt32(0);

                    }
                    param.getProcessTemplate.templateId = ref_;
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    isDone = false;
                }
                finally
                {
                    this.closeDDBB_Reader();
                }

            }

            if (isDone)
            {
                try
                {
                    query = "INSERT INTO t_StepTemplate (TemplateId, CoupleId, StepName, StepNumber, tf) VALUES ( ?,?,?,?,?)";
                    List<StepTemplate> sT = param.getProcessTemplate.stepTemplateList;

                    foreach (StepTemplate sTe in sT)
                    {

                        this.openDDBB_NQ(query);
                        myCommand.Parameters.AddWithValue("TemplateId", ref_);
                        myCommand.Parameters.AddWithValue("CoupleId", sTe.almeniaId);
                        myCommand.Parameters.AddWithValue("StepName", sTe.stepName);
                        myCommand.Parameters.AddWithValue("StepNumber", sTe.stepNumber);
                        myCommand.Parameters.AddWithValue("tf", 0);
                        rows_Affected = this.myCommand.ExecuteNonQuery();
                        // isDone follows the rows affected by each insert, so the value returned
                        // reflects the last step template written.
                        this.myTrans.Commit();

                        if (rows_Affected == 0) { isDone = false; }
                        else if (rows_Affected > 0) { isDone = true; }
                        if (isDone == false) this.myTrans.Rollback();
                        this.closeDDBB_NQ();
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    isDone = false;
                }
                finally
                {
                    this.closeDDBB_NQ();
                }
            }
            return isDone;
        }

        /// <summary>
        /// Inserts a bare process row for userRef and returns its RegID, or 0 when nothing was
        /// inserted or an error occurred.
        /// </summary>
        public int addAProcess(int userRef)
        {
            string query = null;
            int rows_Affected = 0;
            int ref_ = 0;
            try
            {
                query = "INSERT INTO t_Process ( UserRef) VALUES ( ?)";
                this.openDDBB_NQ(query);
                myCommand.Parameters.AddWithValue("UserRef", userRef);
                rows_Affected = this.myCommand.ExecuteNonQuery();
                if (rows_Affected == 0)
                { this.myTrans.Rollback(); }
                else if (rows_Affected > 0)
                { this.myTrans.Commit(); }
                this.closeDDBB_NQ();
                if (rows_Affected > 0)
                {
                    // Reads back the newest RegID of this user through the descending sort in
                    // selection. The result is cast to int, so it must come from the integer
                    // branch, which requires userRef to be non-zero.
                    ref_ = (int) this.selection("t_Process", "RegID", "UserRef", userRef, null);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.closeDDBB_NQ();
            }
            return ref_;
        }

        /// <summary>
        /// Stores one point, the last one in pStepData's curve list, against the given process and
        /// step, and commits only when a row was inserted.
        /// </summary>
        public void addAProcessData(int processId, StepCurveData pStepData)
        {
            string query = null;
            int rows_Affected = 0;
            // Computed outside the try. For an empty curve list it is -1, and the indexing below
            // throws inside the try, where the error is reported.
            int ultimoPunto = pStepData.getCurveValues.Count - 1;
            try
            {
                query = "INSERT INTO t_Value ( ProcessId, StepId, xValue, yValue) VALUES ( ?,?,?,?)";

                this.openDDBB_NQ(query);
                myCommand.Parameters.AddWithValue("ProcessId", processId);
                myCommand.Parameters.AddWithValue("StepId", pStepData.getSetStepId);
                myCommand.Parameters.AddWithValue("xValue", pStepData.getCurveValues[ultimoPunto].X);
                myCommand.Parameters.AddWithValue("yValue", pStepData.getCurveValues[ultimoPunto].Y);
                rows_Affected = this.myCommand.ExecuteNonQuery();
                if (rows_Affected == 0)
                { this.myTrans.Rollback(); }
                else if (rows_Affected > 0)
                { this.myTrans.Commit(); }
                this.closeDDBB_NQ();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.closeDDBB_NQ();
            }
        }

        /// <summary>
        /// Returns true when t_Process has a row with this product and batch name pair; both values
        /// are bound as parameters.
        /// </summary>
        public bool existsProductBatch(string product, string batch)
        {
            string query = null;
            bool found = false;
            try
            {
                query = "SELECT * FROM t_Process  WHERE ProductName=? AND BatchName= ?";
                openDDBB_Reader(query, product, batch);

                found = myDataReader.HasRows;

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return found;
        }

        /// <summary>
        /// Returns the RegID of the first process with this product and batch name, or 0 when none
        /// matches or the query fails.
        /// </summary>
        public int getNumberProces(string product, string batch)
        {
            string query = null;
            int found = 0;
            try
            {
                query = "SELECT RegID FROM t_Process  WHERE ProductName=? AND BatchName= ?";
                openDDBB_Reader(query, product, batch);

                if (myDataReader.HasRows)
                {
                    myDataReader.Read();
                    found = myDataReader.GetInt32(0);
                }


            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return found;
        }

        /// <summary>
        /// Returns true when template idTemplate already has a process with this lot name. Any
        /// failure shows the lot-in-use warning and returns false.
        /// </summary>
        public bool existsTemplateLot(int idTemplate, string lot)
        {
            string query = null;
            bool found = false;
            try
            {
                query = "SELECT * FROM t_Process  WHERE TemplateId=" + idTemplate + " AND Lot=?";
                openDDBB_Reader(query, lot);

                found = myDataReader.HasRows;

            }
            catch (System.Exception)
            {
                MessageBox.Show(AlmeNia.Properties.Resources.WarningLotNameInUse, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                closeDDBB_Reader();
            }
            return found;
        }

        /// <summary>
        /// Creates a process for a new lot of param's template and refuses a lot name the template
        /// already uses. Start and end are both set to now, and the new ProcessId is read back into
        /// param. It returns true only when the insert and the read-back both succeeded.
        /// </summary>
        public bool addALot(ProcessParameters param)
        {            
            string query = null;
            int rows_Affected = 0;
            bool isDone = false;
            ProcessTemplate pT = param.getProcessTemplate;

            try
            {

                // The negated test is true exactly when existsTemplateLot returned false.
                if (!this.existsTemplateLot(pT.templateId, param.getSetBatchName) == true)
                {
                    query = "INSERT INTO t_Process ( UserRef, ProcessStart, ProcessEnd, Lot, TemplateId) VALUES (?, ?, ?, ?, ?)";

                    this.openDDBB_NQ(query);
                    myCommand.Parameters.AddWithValue("UserRef", param.getSetUserRef);
                    myCommand.Parameters.AddWithValue("ProcessStart", DateTimeToTimeStamp(DateTime.Now));
                    myCommand.Parameters.AddWithValue("ProcessEnd", DateTimeToTimeStamp(DateTime.Now));
                    myCommand.Parameters.AddWithValue("Lot", param.getSetBatchName);
                    myCommand.Parameters.AddWithValue("TemplateId", pT.templateId);
                    rows_Affected = this.myCommand.ExecuteNonQuery();
                    if (rows_Affected == 0)
                    {
                        this.myTrans.Rollback();
                        isDone = false;
                    }
                    else if (rows_Affected > 0)
                    {
                        this.myTrans.Commit();
                        isDone = true;
                    }
                    this.closeDDBB_NQ();
                    if (rows_Affected > 0)
                    {
                        try
                        {

                            // Last() supplies the ProcessId of the last record, used as the id of
                            // the process just inserted.
                            query = "SELECT Last(ProcessId) as darrer FROM t_Process";
                            openDDBB_Reader(query);

                            if (myDataReader.HasRows)
                            {
                                this.myDataReader.Read();
                                param.getSetIdAlmeNiaProcess = this.myDataReader.GetInt32(0);

                            }

                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            isDone = false;
                        }
                        finally
                        {
                            this.closeDDBB_Reader();

                        }

                    }

                }
                else
                {
                    isDone = false;
                    MessageBox.Show(AlmeNia.Properties.Resources.InformationDuplicateProductBatch, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                isDone = false;
            }
            finally
            {
                this.closeDDBB_NQ();
            }


            return isDone;
        }

        /// <summary>
        /// Predicate for List.FindIndex that matches the template step whose number equals step and
        /// whose couple equals couple. The non-short-circuit &amp; evaluates both comparisons but
        /// gives the same result as &amp;&amp;.
        /// </summary>
        private bool findStepTemplate(StepTemplate stemplate)
        {
            if ((stemplate.stepNumber == this.step) & (stemplate.almeniaId == this.couple))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Inserts a step for param's current process, linked to the template step matching step
        /// and couple. It returns the new StepId and that TemplateStepId; {0, 0} means nothing was
        /// inserted or read back. As in updateStepProcessCouple, a matching entry must exist in the
        /// template list.
        /// </summary>
        public int[] addAProcessStep(ProcessParameters param, short step, int couple)
        {
            this.step = step; this.couple = couple;
            string query = null;
            int rows_Affected = 0;
            int[] ref_ = { 0, 0 };

            List<StepTemplate> p = param.getProcessTemplate.stepTemplateList;
            int itemStep = p.FindIndex(this.findStepTemplate);
            try
            {
                query = "INSERT INTO t_Steps (ProcessId, TemplateStepId) VALUES (?, ?)";

                this.openDDBB_NQ(query);

                this.myCommand.Parameters.AddWithValue("ProcessId", param.getSetIdAlmeNiaProcess);
                this.myCommand.Parameters.AddWithValue("TemplateStepId", p[itemStep].stepId);

                rows_Affected = this.myCommand.ExecuteNonQuery();
                if (rows_Affected == 0)
                { this.myTrans.Rollback(); }
                else if (rows_Affected > 0)
                { this.myTrans.Commit(); }
                this.closeDDBB_NQ();
                if (rows_Affected > 0)
                {

                    // Last() supplies the StepId of the last record, which is returned as the id
                    // of the inserted step.
                    query = "SELECT Last(StepId) as darrer FROM t_Steps";
                    openDDBB_Reader(query);

                    if (myDataReader.HasRows)
                    {
                        this.myDataReader.Read();
                        ref_[0] = this.myDataReader.GetInt32(0);
                        ref_[1] = p[itemStep].stepId;

                    }

                }

            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.closeDDBB_NQ();
            }
            return ref_;
        }
        #endregion Insert New Data

        #region DELETE
        /// <summary>
        /// Removes every point of one step of one process. The error code checked below gets a
        /// specific warning, while other OleDb errors are caught without a message.
        /// </summary>
        public void deleteAProcessData(int processId, int stepId)
        {
            string query = null;
            try
            {
                query = "DELETE * FROM t_Value WHERE ProcessId = ? AND StepId= ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("ProcessId", processId);
                this.myCommand.Parameters.AddWithValue("StepId", stepId);
                this.myCommand.ExecuteNonQuery();
                this.myTrans.Commit();


            }
            catch (OleDbException e)
            {
                if (e.ErrorCode.ToString().Equals("-2147467259"))
                    MessageBox.Show(AlmeNia.Properties.Resources.UserWithProcesses, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.closeDDBB_NQ();
            }
        }

        /// <summary>
        /// Deactivates rather than deletes: Active is set to 0, which hides the user from
        /// verifyLogin, getUsers and the name checks. The change is committed only after
        /// confirmation.
        /// </summary>
        public bool deleteUser(int user, string userN)
        {
            string query = null;
            int rows_Affected = 0;
            DialogResult result = DialogResult.None;
            bool isDone = false;
            try
            {
                query = "UPDATE t_User SET Active = 0 WHERE UserRef = ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("UserRef", user);
                rows_Affected = this.myCommand.ExecuteNonQuery();
                result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionUserBeRemove + "(" + userN + ")",
                            AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    this.myTrans.Commit();
                    if (rows_Affected == 0) { isDone = false; }
                    else if (rows_Affected > 0) { isDone = true; }
                }
                else if (result == DialogResult.Cancel)
                {
                    this.myTrans.Rollback();
                    isDone = false;
                }
            }
            catch (OleDbException e)
            {
                if (e.ErrorCode.ToString().Equals("-2147467259"))
                {
                    MessageBox.Show(AlmeNia.Properties.Resources.UserWithProcesses, 
                        AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    isDone = false;
                }
            }

            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.closeDDBB_NQ();
            }
            return isDone;
        }

        /// <summary>
        /// Removes a process in two steps: its points in t_Value with user confirmation, then its
        /// t_Process row matched by RegID without a second question. Cancelling rolls back the
        /// first step and returns false before the second runs. If the first step throws, result
        /// stays None and the second step still runs.
        /// </summary>
        public bool deleteProces(int @ref)
        {
            string query = null;
            int rows_Affected = 0;
            DialogResult result = DialogResult.None;
            bool isDone = false;

            try
            {
                query = "DELETE * FROM t_Value WHERE ProcessID = ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("ProcessID", @ref);
                rows_Affected = this.myCommand.ExecuteNonQuery();
                result = MessageBox.Show(AlmeNia.Properties.Resources.QuestionProvessRemov, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    this.myTrans.Commit();
                }
                else if (result == DialogResult.Cancel)
                {
                    this.myTrans.Rollback();
                    isDone = false;
                }
            }
            catch (OleDbException e)
            {
                if (e.ErrorCode.ToString().Equals("-2147467259"))
                {
                    MessageBox.Show(AlmeNia.Properties.Resources.UserWithProcesses, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    isDone = false;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.closeDDBB_NQ();
            }
            // Only an explicit Cancel stops here; an OK or an exception in the first step both
            // lead on to the t_Process delete.
            if (result == DialogResult.Cancel) return isDone;
            try
            {
                query = "DELETE * FROM t_Process WHERE RegID = ?";
                this.openDDBB_NQ(query);
                this.myCommand.Parameters.AddWithValue("RegID", @ref);
                rows_Affected = this.myCommand.ExecuteNonQuery();
                this.myTrans.Commit();
                // isDone reports only whether the t_Process delete affected a row.
                if (rows_Affected == 0) { isDone = false; }
                else if (rows_Affected > 0) { isDone = true; }
            }
            catch (OleDbException e)
            {
                if (e.ErrorCode.ToString().Equals("-2147467259"))
                {
                    isDone = false;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                this.closeDDBB_NQ();
            }

            return isDone;
        }
        #endregion DELETE
        #endregion Methods
        #endregion Database_Access_Operation
    }
}
