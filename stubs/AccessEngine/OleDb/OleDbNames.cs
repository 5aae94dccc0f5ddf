// Stand-in for System.Data.OleDb, which Mono does not implement: the OleDb names the project uses, as thin
// subclasses of the Access engine stand-in (AccessEngine.dll). Compiled into GalneNix and into ObraVan (it wins
// over System.Data's types there, CS0436), not into AccessEngine. Types from the two assemblies meet only
// through the AccessEngine base types, which is what every member here takes.
using System.Data;
using AccessEngine;

namespace System.Data.OleDb
{
    public class OleDbConnection : AccessConnection
    {
        public OleDbConnection(string connectionString) : base(connectionString) { }
    }

    public class OleDbCommand : AccessCommand
    {
        public OleDbCommand(string cmdText, AccessConnection connection) : base(cmdText, connection) { }

        public new OleDbParameterCollection Parameters => (OleDbParameterCollection)base.Parameters;
        protected override AccessParameterCollection CreateParameters() => new OleDbParameterCollection();
    }

    public class OleDbParameter : AccessParameter
    {
        public OleDbParameter(string name, object value) : base(name, value) { }
        public OleDbParameter(string name, OleDbType dataType) : base(name, (DbType)dataType) { }
    }

    public class OleDbParameterCollection : AccessParameterCollection
    {
        public OleDbParameter Add(OleDbParameter value) { base.Add(value); return value; }
        public OleDbParameter Add(string name, OleDbType dataType) => Add(new OleDbParameter(name, dataType));
        public OleDbParameter AddWithValue(string name, object value) => Add(new OleDbParameter(name, value));
        public new OleDbParameter this[string name] => (OleDbParameter)base[name];
    }

    public class OleDbDataAdapter : AccessDataAdapter
    {
        public OleDbDataAdapter(string selectCommandText, AccessConnection connection) : base(selectCommandText, connection) { }
    }

    /// <summary>
    /// Named by the catches in DB.cs, which only read Message. The engine throws AccessException (the base), so
    /// those catches let it pass unwrapped; it still surfaces as an exception with the same message.
    /// </summary>
    public class OleDbException : AccessException
    {
        public OleDbException(string message) : base(message) { }
    }

    /// <summary>The OleDb types the code gives parameters, each standing for the DbType the engine converts to.</summary>
    public enum OleDbType
    {
        Binary = DbType.Binary,
        Decimal = DbType.Decimal,
        VarChar = DbType.AnsiString,
        WChar = DbType.StringFixedLength,
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = AccessSchema.Tables;
        public static readonly Guid Columns = AccessSchema.Columns;
    }
}
