using System.Data;
using System.Data.Common;
using PrineMex.Utilities.Data;

namespace PrineMex.DL.Infrastructure;

/// <summary>
/// The service's database access. Connections come from the SQL Server stand-in through the
/// connection string of the config (one SQLite file shared with the web console).
/// </summary>
public class DB : IDB
{
    public static DB Instance { get; } = new DB();

    public string ConnectionString { get; set; }

    public bool IsSqlServer { get; set; }

    public bool IsLocalDb { get; set; }

    public IDbConnection NewDbConnection() => NewDbConnection(ConnectionString);

    public IDbConnection NewDbConnection(string connectionString) => CreateConnection(connectionString);

    public IDbConnection NewDbConnection(string connectionString, string TraceContext = null) =>
        CreateConnection(connectionString);

    private static DbConnection CreateConnection(string connectionString) =>
        new Microsoft.Data.Sqlite.SqliteConnection(connectionString);

    public void OpenConn(IDbConnection conn)
    {
        if (conn.State != ConnectionState.Open)
        {
            conn.Open();
        }
    }

    public void CloseConn(IDbConnection conn)
    {
        if (conn != null && conn.State != ConnectionState.Closed)
        {
            conn.Close();
        }
    }

    public IDbDataParameter NewDBParameter(string name, object value) =>
        new Microsoft.Data.Sqlite.SqliteParameter(name, value ?? DBNull.Value);

    private IDbCommand NewCommand(IDbConnection conn, string sql, IDbDataParameter[] parameters)
    {
        OpenConn(conn);
        var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        foreach (var parameter in parameters ?? Array.Empty<IDbDataParameter>())
        {
            cmd.Parameters.Add(parameter);
        }

        return cmd;
    }

    public object ExecuteScalar(IDbConnection conn, string sql, params IDbDataParameter[] parameters)
    {
        using var cmd = NewCommand(conn, sql, parameters);
        return cmd.ExecuteScalar();
    }

    public int ExecuteNonQuery(IDbConnection conn, string sql, params IDbDataParameter[] parameters)
    {
        using var cmd = NewCommand(conn, sql, parameters);
        return cmd.ExecuteNonQuery();
    }

    /// <summary>Runs the statement on a connection of its own.</summary>
    public int ExecuteNonQuery(string sql, params IDbDataParameter[] parameters)
    {
        using var conn = NewDbConnection();
        return ExecuteNonQuery(conn, sql, parameters);
    }

    public DataTable ExecuteDataset(IDbConnection conn, string sql, params IDbDataParameter[] parameters)
    {
        using var cmd = NewCommand(conn, sql, parameters);
        using var reader = cmd.ExecuteReader();
        var table = new DataTable();
        table.Load(reader);
        return table;
    }

    /// <summary>Deletes the rows of <paramref name="table"/> that match <paramref name="where"/>.</summary>
    public int ExecuteDelete(string table, string keyColumn, string where, IDbConnection conn) =>
        ExecuteNonQuery(conn, $"DELETE FROM {table} WHERE {where}");
}
