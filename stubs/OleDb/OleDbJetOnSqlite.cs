// Stand-in for the Jet OLE DB provider (System.Data.OleDb with Microsoft.Jet.OLEDB.4.0), which Mono does not have.
// It holds only the OleDb members the program calls, is compiled into the exe (its types win over Mono's
// unimplemented ones) and hands the work to SQLite through Mono.Data.Sqlite: the database file named by the
// connection string's Data Source is an SQLite file, and the program's Jet SQL is turned into SQLite's where
// the two differ. Values come back with the .NET types Jet gives them.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>Jet reports its failures as E_FAIL, the code the program tests for.</summary>
    public class OleDbException : ExternalException
    {
        public const int JetError = -2147467259;

        public OleDbException(string message, Exception inner) : base(message, inner)
        {
            HResult = JetError;
        }
    }

    public class OleDbConnection : IDisposable
    {
        readonly string path;
        internal SqliteConnection inner;
        static bool lastRegistered;

        /// <summary>
        /// Only Data Source is read, and Provider and every other keyword are ignored.
        /// System.Data.OleDb, by contrast, requires a Provider keyword.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int equal = part.IndexOf('=');
                if (equal > 0 && part.Substring(0, equal).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    path = part.Substring(equal + 1).Trim().Replace('\\', '/');
            }
        }

        public string DataSource { get { return path; } }

        public void Open()
        {
            // This stub returns quietly on a connection that is already open. System.Data.OleDb
            // throws InvalidOperationException when Open is called on a connection that is not
            // closed.
            if (inner != null)
                return;
            if (!File.Exists(path))
                throw new OleDbException("Could not find file '" + path + "'.", null);
            lock (typeof(JetLast))
                if (!lastRegistered)
                {
                    SqliteFunction.RegisterFunction(typeof(JetLast));
                    lastRegistered = true;
                }
            inner = new SqliteConnection("Data Source=" + path + ";Version=3");
            OleDbCommand.Run(() => inner.Open());
        }

        public OleDbTransaction BeginTransaction()
        {
            // If the connection is not open, inner is null and this throws NullReferenceException.
            // System.Data.OleDb's BeginTransaction throws InvalidOperationException on a closed
            // connection.
            return new OleDbTransaction(OleDbCommand.Run(() => inner.BeginTransaction()));
        }

        public void Close()
        {
            if (inner != null)
                inner.Dispose();
            inner = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class OleDbTransaction
    {
        internal readonly SqliteTransaction inner;

        internal OleDbTransaction(SqliteTransaction transaction)
        {
            inner = transaction;
        }

        public void Commit() { OleDbCommand.Run(() => inner.Commit()); }
        public void Rollback() { OleDbCommand.Run(() => inner.Rollback()); }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<object> values = new List<object>();

        /// <summary>Jet binds parameters by position; the name is not used.</summary>
        public void AddWithValue(string name, object value)
        {
            // Nothing is returned here, whereas System.Data.OleDb's AddWithValue returns the
            // OleDbParameter it adds.
            values.Add(value);
        }
    }

    public class OleDbCommand : IDisposable
    {
        readonly string text;

        public OleDbCommand(string query, OleDbConnection connection)
        {
            text = query;
            Connection = connection;
            Parameters = new OleDbParameterCollection();
        }

        public OleDbConnection Connection { get; set; }
        public OleDbTransaction Transaction { get; set; }
        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            Match alter = Regex.Match(text, @"^\s*ALTER\s+TABLE\s+(\w+)\s+ALTER\s+COLUMN\s+(\w+)\s+(\w+)", RegexOptions.IgnoreCase);
            if (alter.Success)
                return Run(() => AlterColumn(alter.Groups[1].Value, alter.Groups[2].Value, alter.Groups[3].Value));
            using (SqliteCommand command = Prepare(text))
                return Run(() => command.ExecuteNonQuery());
        }

        public OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            using (SqliteCommand command = Prepare(text))
                return new OleDbDataReader(Run(() => command.ExecuteReader(behavior)));
        }

        /// <summary>
        /// This does nothing in the stub. System.Data.OleDb's Cancel tries to stop a command that
        /// is running.
        /// </summary>
        public void Cancel()
        {
        }

        public void Dispose()
        {
        }

        SqliteCommand Prepare(string query)
        {
            if (Connection == null || Connection.inner == null)
                throw new InvalidOperationException("The connection is not open.");
            SqliteCommand command = new SqliteCommand(ToSqlite(query), Connection.inner);
            if (Transaction != null)
                command.Transaction = Transaction.inner;
            foreach (object value in Parameters.values)
                command.Parameters.Add(new SqliteParameter { Value = value ?? DBNull.Value });
            return command;
        }

        /// <summary>SQLite cannot change a column's type in place, so the table is built again with the new type.</summary>
        int AlterColumn(string table, string column, string type)
        {
            string create;
            using (SqliteCommand read = new SqliteCommand("SELECT sql FROM sqlite_master WHERE type='table' AND name=?", Connection.inner))
            {
                read.Parameters.Add(new SqliteParameter { Value = table });
                create = (string)read.ExecuteScalar();
            }
            if (create == null)
                throw new SqliteException("no such table: " + table);
            string changed = Regex.Replace(create, @"(\b" + column + @"\b\s+)\w+", "${1}" + ToSqlite(type), RegexOptions.IgnoreCase);
            changed = Regex.Replace(changed, @"^(\s*CREATE\s+TABLE\s+)\w+", "${1}jet_alter_tmp", RegexOptions.IgnoreCase);
            foreach (string step in new[] { changed, "INSERT INTO jet_alter_tmp SELECT * FROM " + table,
                "DROP TABLE " + table, "ALTER TABLE jet_alter_tmp RENAME TO " + table })
                using (SqliteCommand command = new SqliteCommand(step, Connection.inner))
                    command.ExecuteNonQuery();
            return 0;
        }

        /// <summary>Turns the Jet SQL the program writes into SQLite's, leaving quoted text alone.</summary>
        internal static string ToSqlite(string jet)
        {
            StringBuilder result = new StringBuilder();
            string[] parts = jet.Split('\'');
            for (int i = 0; i < parts.Length; i++)
            {
                if (i > 0)
                    result.Append('\'');
                if (i % 2 == 1)
                {
                    result.Append(parts[i]);
                    continue;
                }
                string sql = parts[i];
                sql = Regex.Replace(sql, @"\bDELETE\s+\*\s+FROM\b", "DELETE FROM", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\bIsNull\s*\(\s*([\w.]+)\s*\)", "$1 IS NULL", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\b(true|yes)\b", "1", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\bfalse\b", "0", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\b(\w+)\s+AUTOINCREMENT\b", "$1 INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @",\s*PRIMARY\s+KEY\s*\(\s*\w+\s*\)", "", RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, @"\bMemo\b", "TEXT", RegexOptions.IgnoreCase);
                result.Append(sql);
            }
            return result.ToString();
        }

        /// <summary>SQLite's failures are raised as Jet raises its own.</summary>
        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }

        internal static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }
    }

    /// <summary>
    /// The rows are read at once and the SQLite statement closed, so an open reader holds no lock
    /// (Jet lets a reader stay open while another connection writes).
    /// </summary>
    public class OleDbDataReader : IDisposable
    {
        readonly string[] names;
        readonly string[] declaredTypes;
        readonly List<object[]> rows = new List<object[]>();
        int current = -1;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            using (reader)
            {
                names = new string[reader.FieldCount];
                declaredTypes = new string[reader.FieldCount];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = reader.GetName(i);
                    declaredTypes[i] = reader.GetDataTypeName(i) ?? "";
                }
                while (OleDbCommand.Run(() => reader.Read()))
                {
                    object[] row = new object[names.Length];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
        }

        public bool HasRows { get { return rows.Count > 0; } }
        public int FieldCount { get { return names.Length; } }

        public bool Read() { return ++current < rows.Count; }

        public string GetName(int i) { return names[i]; }

        /// <summary>The type Jet gives a column of the declared type, or null for an expression.</summary>
        public Type GetFieldType(int i)
        {
            // Any other declared type, or an expression, yields null here. System.Data.OleDb's
            // reader always returns a Type.
            switch (declaredTypes[i].ToUpperInvariant())
            {
                case "COUNTER": case "AUTOINCREMENT": case "LONG": case "INTEGER": case "INT": return typeof(int);
                case "SHORT": case "SMALLINT": return typeof(short);
                case "DOUBLE": case "FLOAT": case "REAL": return typeof(double);
                case "SINGLE": return typeof(float);
                case "YESNO": case "BIT": case "BOOLEAN": return typeof(bool);
                case "TEXT": case "MEMO": case "VARCHAR": case "CHAR": return typeof(string);
                default: return null;
            }
        }

        object Raw(int i)
        {
            if (current < 0 || current >= rows.Count)
                throw new InvalidOperationException("No data exists for the row/column.");
            return rows[current][i];
        }

        public object GetValue(int i)
        {
            object raw = Raw(i);
            if (raw == null || raw is DBNull)
                return DBNull.Value;
            Type type = GetFieldType(i);
            if (type == null)
                // An expression: a whole number is a Long Integer to Jet, as an aggregate of one is.
                return raw is long && (long)raw >= int.MinValue && (long)raw <= int.MaxValue ? (object)(int)(long)raw : raw;
            return Convert.ChangeType(raw, type);
        }

        public bool IsDBNull(int i) { return Raw(i) is DBNull; }
        public int GetInt32(int i) { return Convert.ToInt32(Raw(i)); }
        public short GetInt16(int i) { return Convert.ToInt16(Raw(i)); }
        public bool GetBoolean(int i) { return Convert.ToBoolean(Raw(i)); }
        public double GetDouble(int i) { return Convert.ToDouble(Raw(i)); }
        public float GetFloat(int i) { return Convert.ToSingle(Raw(i)); }

        public string GetString(int i)
        {
            object raw = Raw(i);
            if (raw is string)
                return (string)raw;
            throw new InvalidCastException("The column " + GetName(i) + " holds no text.");
        }

        public DataTable GetSchemaTable()
        {
            DataTable schema = new DataTable("SchemaTable");
            schema.Columns.Add("ColumnName", typeof(string));
            schema.Columns.Add("ColumnOrdinal", typeof(int));
            schema.Columns.Add("DataType", typeof(Type));
            for (int i = 0; i < names.Length; i++)
                schema.Rows.Add(names[i], i, GetFieldType(i) ?? typeof(object));
            return schema;
        }

        /// <summary>
        /// This does nothing, so Read and the getters keep working after Close. System.Data.OleDb's
        /// reader throws InvalidOperationException on them once it is closed.
        /// </summary>
        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }

    public class OleDbDataAdapter
    {
        readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            command = selectCommand;
        }

        public int Fill(DataSet dataSet, string tableName)
        {
            DataTable table = dataSet.Tables.Contains(tableName) ? dataSet.Tables[tableName] : dataSet.Tables.Add(tableName);
            int rows = 0;
            using (OleDbDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                    if (!table.Columns.Contains(reader.GetName(i)))
                        table.Columns.Add(reader.GetName(i), reader.GetFieldType(i) ?? typeof(object));
                while (reader.Read())
                {
                    DataRow row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.GetValue(i);
                    table.Rows.Add(row);
                    rows++;
                }
            }
            return rows;
        }
    }

    /// <summary>Jet's Last(): the value of the last row the query reads.</summary>
    [SqliteFunction(Name = "Last", Arguments = 1, FuncType = FunctionType.Aggregate)]
    internal class JetLast : SqliteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            contextData = args[0];
        }

        public override object Final(object contextData)
        {
            return contextData;
        }
    }
}
