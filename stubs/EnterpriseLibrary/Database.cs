// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data: DatabaseFactory.CreateDatabase(connectionString,
// providerName) and the Database members the project calls (CreateConnection, ExecuteScalar).
using System;
using System.Data;
using System.Data.Common;
using AccessEngine;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>
        /// "System.Data.OleDb" is the Access engine stand-in (there is no OleDb under Mono); any other name is the
        /// ADO.NET provider registered under it, e.g. "System.Data.SQLite" from the app's config.
        /// </summary>
        public static Database CreateDatabase(string connectionString, string providerName)
        {
            if (providerName == "System.Data.OleDb")
                return new Database(connectionString, () => new AccessConnection());
            DbProviderFactory factory = DbProviderFactories.GetFactory(providerName);
            return new Database(connectionString, factory.CreateConnection);
        }
    }

    public class Database
    {
        readonly Func<DbConnection> newConnection;

        public Database(string connectionString, Func<DbConnection> newConnection)
        {
            ConnectionString = connectionString;
            this.newConnection = newConnection;
        }

        public string ConnectionString { get; }

        /// <summary>A new, closed connection on the database.</summary>
        public DbConnection CreateConnection()
        {
            DbConnection connection = newConnection();
            connection.ConnectionString = ConnectionString;
            return connection;
        }

        /// <summary>Runs the command on a connection of its own, opened and closed here.</summary>
        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandType = commandType;
                    command.CommandText = commandText;
                    return command.ExecuteScalar();
                }
            }
        }
    }
}
