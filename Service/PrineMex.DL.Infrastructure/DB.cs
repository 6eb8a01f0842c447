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

    public IDbConnection NewDbConnection(string connectionString, int commandTimeout, string TraceContext) =>
        CreateConnection(connectionString);

    public IDbConnection NewDbConnection(string connectionString, string TraceContext = null) =>
        CreateConnection(connectionString);

    private static DbConnection CreateConnection(string connectionString) =>
        new SqlServerStandIn.SqlServerConnection(connectionString);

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

    public DbParameter NewDBParameter(string name, object value) =>
        SqlServerStandIn.SqlServerConnection.NewParameter(name, value ?? DBNull.Value);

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

    /// <summary>Runs the query on a connection of its own.</summary>
    public object ExecuteScalar(string sql, params IDbDataParameter[] parameters)
    {
        using var conn = NewDbConnection();
        return ExecuteScalar(conn, sql, parameters);
    }

    /// <summary>The key that <paramref name="selectSql"/> finds, after <paramref name="insertSql"/> added the row when it found none.</summary>
    public int GetUniqueKey(IDbConnection conn, string selectSql, string insertSql, params IDbDataParameter[] parameters)
    {
        IDbDataParameter[] Copy() => parameters.Select(p => (IDbDataParameter)NewDBParameter(p.ParameterName, p.Value)).ToArray();
        var key = ExecuteScalar(conn, selectSql, Copy());
        if (key == null || key == DBNull.Value)
        {
            ExecuteNonQuery(conn, insertSql, Copy());
            key = ExecuteScalar(conn, selectSql, Copy());
        }

        return key == null || key == DBNull.Value ? 0 : Convert.ToInt32(key);
    }

    public DataTable ExecuteDataset(IDbConnection conn, string sql, params IDbDataParameter[] parameters)
    {
        using var cmd = NewCommand(conn, sql, parameters);
        using var reader = cmd.ExecuteReader();
        var table = new DataTable();
        table.Load(reader);
        return table;
    }

    /// <summary>
    /// Deletes the rows of <paramref name="table"/> that match <paramref name="where"/>, which may name
    /// the columns of the joined tables (each joined on JoinTable.OtherColumn = table's JoinTable.Column).
    /// </summary>
    public int ExecuteDelete(string table, string keyColumn, string where, IDbConnection conn, params JoinTable[] joinTables)
    {
        if (joinTables == null || joinTables.Length == 0)
        {
            return ExecuteNonQuery(conn, $"DELETE FROM {table} WHERE {where}");
        }

        // A row goes when its row of the first joined table (and of the others, if any) meets the filter;
        // unqualified columns of the filter are looked up in the joined tables first.
        var first = joinTables[0];
        var joins = string.Concat(joinTables.Skip(1).Select(j => $" LEFT OUTER JOIN {j.Table} ON {j.Table}.{j.OtherColumn} = {table}.{j.Column}"));
        return ExecuteNonQuery(conn,
            $"DELETE FROM {table} WHERE EXISTS (SELECT 1 FROM {first.Table}{joins} WHERE {first.Table}.{first.OtherColumn} = {table}.{first.Column} AND ({where}))");
    }

    public DbDataAdapter NewDbDataAdapter() => new SqlServerStandIn.SqlServerDataAdapter();

    public DbCommand NewDbCommand(string sql, IDbConnection conn, params IDbDataParameter[] parameters) =>
        (DbCommand)NewCommand(conn, sql, parameters);

    public void AddParameterWithValue(DbCommand command, string name, object value) =>
        command.Parameters.Add(NewDBParameter(name, value));
}
