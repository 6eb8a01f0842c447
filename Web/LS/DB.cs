using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using SqlServerStandIn;

namespace LS
{
    /// <summary>
    /// Database access of the web console: connections to the database that the scanning service
    /// writes, through the connection string "PrineMex" in web.config (or the file named by
    /// PRINEMEX_DB, which start-web.sh passes on, e.g. for a test's own database).
    /// </summary>
    public static class DB
    {
        /// <summary>False on the SQL Server stand-in (SQLite), so SQL-Server-only branches are skipped.</summary>
        public static bool IsSqlServer => false;

        public static DbConnection GetConnection()
        {
            string file = Environment.GetEnvironmentVariable("PRINEMEX_DB");
            var connection = new SqlServerConnection(string.IsNullOrEmpty(file) ? ConfigurationManager.ConnectionStrings["PrineMex"].ConnectionString : "Data Source=" + file);
            connection.Open();
            return connection;
        }

        public static DbParameter NewDBParameter(string name, object value)
        {
            return SqlServerConnection.NewParameter(name, value);
        }

        public static DataTable ExecuteDataset(string sql)
        {
            return ExecuteDataset(sql, false);
        }

        public static DataTable ExecuteDataset(string sql, bool parameterized, params DbParameter[] parameters)
        {
            using (var connection = (SqlServerConnection)GetConnection())
            using (var command = NewCommand(connection, sql, parameters))
            {
                var table = new DataTable();
                connection.CreateDataAdapter(command).Fill(table);
                return table;
            }
        }

        public static object ExecuteScalar(string sql, params DbParameter[] parameters)
        {
            using (var connection = GetConnection())
            using (var command = NewCommand(connection, sql, parameters))
            {
                return command.ExecuteScalar();
            }
        }

        public static int ExecuteNonQuery(string sql, params DbParameter[] parameters)
        {
            using (var connection = GetConnection())
            using (var command = NewCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        internal static DbCommand NewCommand(DbConnection connection, string sql, DbParameter[] parameters)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            if (parameters != null)
            {
                command.Parameters.AddRange(parameters);
            }
            return command;
        }
    }
}
