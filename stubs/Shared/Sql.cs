// Part of the stand-ins for the maker's bill engine and clearing library: their SQL on the project
// file, with the values as parameters.
using System;
using System.Data.Common;

namespace StubShared
{
    public static class Sql
    {
        /// <summary>A command on the connection, @p0, @p1 ... bound to the values in order (null as NULL).</summary>
        public static DbCommand Command(DbConnection conn, string sql, params object[] values)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }
    }
}
