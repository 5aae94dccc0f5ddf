// Stand-in for the Access database engine behind System.Data.OleDb (Provider=Microsoft.ACE.OLEDB.12.0): a
// connection to a project file, which is a SQLite file here, or, with "Extended Properties='Excel ...'", to a
// workbook read through NPOI.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace AccessEngine
{
    /// <summary>The schema rowsets GetOleDbSchemaTable knows (the OLE DB DBSCHEMA_TABLES / _COLUMNS guids).</summary>
    public static class AccessSchema
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    /// <summary>What the engine throws for a failing statement, a missing file or a bad parameter.</summary>
    public class AccessException : DbException
    {
        public AccessException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class AccessConnection : DbConnection
    {
        SQLiteConnection db;
        ExcelBook book;
        string path = "";

        public AccessConnection() { }
        public AccessConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get; set; }
        public override string Database => "";
        public override string DataSource => path;
        public override string ServerVersion => "04.00.0000";
        public override ConnectionState State => db != null || book != null ? ConnectionState.Open : ConnectionState.Closed;

        internal SQLiteConnection Sqlite => db;
        internal ExcelBook Book => book;

        /// <summary>
        /// Reads "Data Source" (spaces around '=' allowed; '\' turned into '/' off Windows, since SQLite's own open
        /// does not see MONO_IOMAP) and "Extended Properties". A missing file throws, as Access does; it is never
        /// created. "Jet OLEDB:Database Password" is ignored: the SQLite project files carry none.
        /// </summary>
        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            var keys = Parse(ConnectionString ?? "");
            keys.TryGetValue("Data Source", out path);
            path = path ?? "";
            if (Path.DirectorySeparatorChar == '/') path = path.Replace('\\', '/');
            if (!File.Exists(path))
                throw new AccessException("Could not find file '" + path + "'.");
            keys.TryGetValue("Extended Properties", out string extended);
            if (extended != null && extended.IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                book = new ExcelBook(path);
                return;
            }
            var sqlite = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = path, FailIfMissing = true }.ToString());
            try { sqlite.Open(); }
            catch (SQLiteException e) { sqlite.Dispose(); throw new AccessException(e.Message, e); }
            db = sqlite;
        }

        public override void Close()
        {
            db?.Dispose();
            db = null;
            book = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            throw new NotSupportedException("The project code opens no OleDb transaction.");
        protected override DbCommand CreateDbCommand() => new AccessCommand("", this);

        /// <summary>
        /// Tables: TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, TABLE_TYPE ("TABLE" or "VIEW"; an Excel source lists its
        /// sheets as in ExcelBook.Tables). Columns (SQLite files only): TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME,
        /// COLUMN_NAME, ORDINAL_POSITION, DATA_TYPE (the OLE DB type code), IS_NULLABLE, CHARACTER_MAXIMUM_LENGTH.
        /// Restriction i (null = any) applies to column i, compared without case, as OLE DB orders them.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (State != ConnectionState.Open)
                throw new InvalidOperationException("GetOleDbSchemaTable requires an open and available Connection.");
            DataTable table;
            if (schema == AccessSchema.Tables) table = book != null ? book.Tables() : SqliteTables();
            else if (schema == AccessSchema.Columns && book == null) table = SqliteColumns();
            else throw new ArgumentException("Schema rowset " + schema + " is not supported by the Access engine stand-in.");
            for (int i = 0; restrictions != null && i < restrictions.Length && i < 4; i++)
            {
                if (restrictions[i] == null) continue;
                string wanted = restrictions[i].ToString();
                foreach (DataRow row in table.Select())
                    if (!string.Equals(row[i].ToString(), wanted, StringComparison.OrdinalIgnoreCase)) table.Rows.Remove(row);
            }
            return table;
        }

        DataTable SqliteTables()
        {
            var t = new DataTable("Tables");
            foreach (var name in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" }) t.Columns.Add(name);
            using (var cmd = new SQLiteCommand("select name, type from sqlite_master where type in ('table','view') and name not like 'sqlite\\_%' escape '\\' order by name collate nocase", db))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) t.Rows.Add(null, null, r.GetString(0), r.GetString(1).ToUpperInvariant());
            return t;
        }

        DataTable SqliteColumns()
        {
            var t = new DataTable("Columns");
            foreach (var name in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME" }) t.Columns.Add(name);
            t.Columns.Add("ORDINAL_POSITION", typeof(long));
            t.Columns.Add("DATA_TYPE", typeof(int));
            t.Columns.Add("IS_NULLABLE", typeof(bool));
            t.Columns.Add("CHARACTER_MAXIMUM_LENGTH", typeof(long));
            foreach (DataRow table in SqliteTables().Rows)
            {
                string name = table["TABLE_NAME"].ToString();
                using (var cmd = new SQLiteCommand("pragma table_info([" + name + "])", db))
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        string declared = r["type"].ToString().ToUpperInvariant();
                        int open = declared.IndexOf('('), close = declared.IndexOf(')');
                        object length = DBNull.Value;
                        if (open > 0 && close > open && long.TryParse(declared.Substring(open + 1, close - open - 1), out long n)) length = n;
                        t.Rows.Add(null, null, name, r["name"].ToString(), Convert.ToInt64(r["cid"]) + 1, OleDbTypeCode(declared),
                            Convert.ToInt64(r["notnull"]) == 0, length);
                    }
            }
            return t;
        }

        // The OLE DB type code (DBTYPE_*) for a declared SQLite column type.
        static int OleDbTypeCode(string declared)
        {
            if (declared.Contains("INT")) return 3;                               // Integer
            if (declared.Contains("BOOL") || declared.Contains("BIT")) return 11; // Boolean
            if (declared.Contains("DATE") || declared.Contains("TIME")) return 7; // Date
            if (declared.Contains("DEC") || declared.Contains("NUM") || declared.Contains("MONEY")) return 131; // Numeric
            if (declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB")) return 5;   // Double
            if (declared == "" || declared.Contains("BLOB") || declared.Contains("BINARY") || declared.Contains("IMAGE")) return 128; // Binary
            return 130;                                                           // WChar
        }

        // "k = v; k2='v;2'" → keys without case; values trimmed, quotes taken off.
        static Dictionary<string, string> Parse(string s)
        {
            var keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int i = 0;
            while (i < s.Length)
            {
                int eq = s.IndexOf('=', i);
                if (eq < 0) break;
                string key = s.Substring(i, eq - i).Trim(' ', ';', '\t');
                int j = eq + 1;
                while (j < s.Length && char.IsWhiteSpace(s[j])) j++;
                int end;
                string value;
                if (j < s.Length && (s[j] == '\'' || s[j] == '"'))
                {
                    end = s.IndexOf(s[j], j + 1);
                    if (end < 0) end = s.Length;
                    value = s.Substring(j + 1, end - j - 1);
                    end = s.IndexOf(';', Math.Min(end, s.Length));
                    if (end < 0) end = s.Length;
                }
                else
                {
                    end = s.IndexOf(';', j);
                    if (end < 0) end = s.Length;
                    value = s.Substring(j, end - j).Trim();
                }
                keys[key] = value;
                i = end + 1;
            }
            return keys;
        }
    }
}
