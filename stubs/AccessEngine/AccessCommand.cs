// Stand-in for the Access database engine behind System.Data.OleDb: commands, positional parameters and the
// data adapter, run on SQLite (or, for an Excel source, on the sheets read through NPOI).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;

namespace AccessEngine
{
    public class AccessCommand : DbCommand
    {
        AccessConnection connection;
        AccessParameterCollection parameters;

        public AccessCommand(string commandText, AccessConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get => connection; set => connection = (AccessConnection)value; }
        /// <summary>
        /// In this stub, reading gives null and setting any non-null transaction throws
        /// NotSupportedException, whereas OleDbCommand accepts a transaction on its connection.
        /// </summary>
        protected override DbTransaction DbTransaction { get => null; set { if (value != null) throw new NotSupportedException(); } }

        /// <summary>The parameters, bound by position to the placeholders; a subclass may hand its own collection.</summary>
        public new AccessParameterCollection Parameters => parameters ?? (parameters = CreateParameters());
        protected virtual AccessParameterCollection CreateParameters() => new AccessParameterCollection();
        protected override DbParameterCollection DbParameterCollection => Parameters;
        protected override DbParameter CreateDbParameter() => new AccessParameter();

        /// <summary>
        /// Does nothing in this stub, whereas OleDbCommand.Cancel asks the provider to stop a
        /// running command.
        /// </summary>
        public override void Cancel() { }
        /// <summary>
        /// Does nothing in this stub and needs no open connection, unlike OleDbCommand.Prepare,
        /// which prepares the statement on the data source and throws when the connection is not
        /// open.
        /// </summary>
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            using (var cmd = ToSqlite("ExecuteNonQuery"))
                return Run(() => cmd.ExecuteNonQuery());
        }

        public override object ExecuteScalar()
        {
            using (var cmd = ToSqlite("ExecuteScalar"))
                return Run(() => cmd.ExecuteScalar());
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // For an Excel source this stub ignores the behavior argument, so a flag such as
            // CloseConnection has no effect, and it binds no parameters. OleDbCommand honours
            // both.
            if (connection?.Book != null) return connection.Book.Select(CommandText).CreateDataReader();
            var cmd = ToSqlite("ExecuteReader");
            return Run(() => cmd.ExecuteReader(behavior));
        }

        static T Run<T>(Func<T> f)
        {
            try { return f(); }
            catch (SQLiteException e) { throw new AccessException(e.Message, e); }
        }

        /// <summary>The statement as SQLite takes it (see AccessSql), placeholder i bound to parameter i.</summary>
        SQLiteCommand ToSqlite(string what)
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException(what + " requires an open and available Connection. The connection's current state is closed.");
            if (connection.Book != null)
                throw new AccessException("The Excel source takes only \"select * from [Sheet$]\" through a data reader.");
            string sql = AccessSql.Translate(CommandText ?? "", out int placeholders);
            if (placeholders > Parameters.Count)
                throw new AccessException("No value given for one or more required parameters.");
            var cmd = new SQLiteCommand(sql, connection.Sqlite);
            for (int i = 0; i < placeholders; i++)
                cmd.Parameters.Add(new SQLiteParameter("@p" + i, Parameters[i].BindValue()));
            return cmd;
        }
    }

    public class AccessParameter : DbParameter
    {
        DbType dbType = DbType.String;
        bool typeSet;

        public AccessParameter() { }
        public AccessParameter(string name, object value) { ParameterName = name; Value = value; }
        public AccessParameter(string name, DbType type) { ParameterName = name; DbType = type; }

        public override DbType DbType { get => dbType; set { dbType = value; typeSet = true; } }
        public override void ResetDbType() { dbType = DbType.String; typeSet = false; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        /// <summary>
        /// The value as the engine stores it: a parameter given a type converts its value to it (text for the text
        /// types, a number for Decimal, with the current culture); one without keeps the value as it is. A null
        /// value is refused, as OleDb refuses it; DBNull is NULL.
        /// </summary>
        internal object BindValue()
        {
            if (Value == null) throw new AccessException("Parameter " + ParameterName + " has no default value.");
            if (Value is DBNull || !typeSet) return Value;
            try
            {
                switch (dbType)
                {
                    case DbType.AnsiString:
                    case DbType.AnsiStringFixedLength:
                    case DbType.String:
                    case DbType.StringFixedLength:
                        return Convert.ToString(Value, CultureInfo.CurrentCulture);
                    case DbType.Decimal:
                        return Convert.ToDecimal(Value, CultureInfo.CurrentCulture);
                    default:
                        return Value;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw new AccessException("Data type mismatch in criteria expression.", e);
            }
        }
    }

    /// <summary>Parameters in the order added; names need not be unique, and are looked up without case.</summary>
    public class AccessParameterCollection : DbParameterCollection
    {
        readonly List<AccessParameter> items = new List<AccessParameter>();

        public AccessParameter Add(AccessParameter parameter) { items.Add(parameter); return parameter; }
        public new AccessParameter this[int index] => items[index];
        public new AccessParameter this[string name] => items[CheckedIndexOf(name)];

        int CheckedIndexOf(string name)
        {
            int i = IndexOf(name);
            if (i < 0) throw new IndexOutOfRangeException("An OleDbParameter with ParameterName '" + name + "' is not contained by this OleDbParameterCollection.");
            return i;
        }

        public override int Count => items.Count;
        public override object SyncRoot => ((ICollection)items).SyncRoot;
        public override int Add(object value) { items.Add((AccessParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() => items.Clear();
        public override bool Contains(object value) => items.Contains(value as AccessParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
        public override int IndexOf(object value) => items.IndexOf(value as AccessParameter);
        public override int IndexOf(string parameterName) =>
            items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => items.Insert(index, (AccessParameter)value);
        public override void Remove(object value) => items.Remove(value as AccessParameter);
        public override void RemoveAt(int index) => items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => items.RemoveAt(CheckedIndexOf(parameterName));
        protected override DbParameter GetParameter(int index) => items[index];
        protected override DbParameter GetParameter(string parameterName) => this[parameterName];
        protected override void SetParameter(int index, DbParameter value) => items[index] = (AccessParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => items[CheckedIndexOf(parameterName)] = (AccessParameter)value;
    }

    /// <summary>Fill(DataSet, name) and Fill(DataTable) come from DbDataAdapter, through AccessCommand's reader.</summary>
    public class AccessDataAdapter : DbDataAdapter
    {
        public AccessDataAdapter(string selectCommandText, AccessConnection connection)
        {
            SelectCommand = new AccessCommand(selectCommandText, connection);
        }
    }
}
