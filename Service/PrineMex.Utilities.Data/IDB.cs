using System.Data;
using System.Data.Common;

namespace PrineMex.Utilities.Data;

/// <summary>The service's database access (implemented by <c>PrineMex.DL.Infrastructure.DB</c>).</summary>
public interface IDB
{
    string ConnectionString { get; set; }

    bool IsSqlServer { get; set; }

    IDbConnection NewDbConnection();

    IDbConnection NewDbConnection(string connectionString, string TraceContext = null);

    /// <summary>A connection whose command timeout (seconds) and trace context are given (the stand-in ignores both).</summary>
    IDbConnection NewDbConnection(string connectionString, int commandTimeout, string TraceContext);

    void OpenConn(IDbConnection conn);

    void CloseConn(IDbConnection conn);

    object ExecuteScalar(IDbConnection conn, string sql, params IDbDataParameter[] parameters);

    int ExecuteNonQuery(IDbConnection conn, string sql, params IDbDataParameter[] parameters);

    DataTable ExecuteDataset(IDbConnection conn, string sql, params IDbDataParameter[] parameters);

    DbParameter NewDBParameter(string name, object value);

    int ExecuteNonQuery(string sql, params IDbDataParameter[] parameters);

    object ExecuteScalar(string sql, params IDbDataParameter[] parameters);

    int GetUniqueKey(IDbConnection conn, string selectSql, string insertSql, params IDbDataParameter[] parameters);

    int ExecuteDelete(string table, string keyColumn, string where, IDbConnection conn, params JoinTable[] joinTables);

    DbDataAdapter NewDbDataAdapter();

    DbCommand NewDbCommand(string sql, IDbConnection conn, params IDbDataParameter[] parameters);

    void AddParameterWithValue(DbCommand command, string name, object value);
}
