using PrineMex.Domain;
using PrineMex.Domain.SQL_Server;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL;

/// <summary>The SQL Server instances of a scanned computer (tblSqlServers).</summary>
public interface ISqlServerManager
{
    void SaveSqlServers(List<SqlServer> sqlServers, int assetId, bool saveSqlServerDetails, IDbContext ef);
}

/// <summary>Event messages, kept once per text (tblNtlogMessage).</summary>
public interface INtlogMessageManager
{
    NtlogMessage GetOrCreateNtLogMessage(string message);
}

public interface ISystemInfoHelper
{
    bool IsEnoughMemoryAvailable(Action<string> log);
}
