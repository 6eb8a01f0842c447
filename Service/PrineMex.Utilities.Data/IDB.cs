using System.Data;

namespace PrineMex.Utilities.Data;

/// <summary>The service's database access (implemented by <c>PrineMex.DL.Infrastructure.DB</c>).</summary>
public interface IDB
{
    string ConnectionString { get; set; }

    bool IsSqlServer { get; set; }

    IDbConnection NewDbConnection();

    IDbConnection NewDbConnection(string connectionString, string TraceContext = null);

    void OpenConn(IDbConnection conn);

    void CloseConn(IDbConnection conn);

    object ExecuteScalar(IDbConnection conn, string sql, params IDbDataParameter[] parameters);

    int ExecuteNonQuery(IDbConnection conn, string sql, params IDbDataParameter[] parameters);

    DataTable ExecuteDataset(IDbConnection conn, string sql, params IDbDataParameter[] parameters);

    IDbDataParameter NewDBParameter(string name, object value);
}
