using Ralvorix.EF.Toolkit;

namespace PrineMex.IDL.AssetChangeLog;

public interface IAssetChangeLogRepository
{
    bool HasOldChangeLogs(IDbContext context, DateTime cleanupDate);

    void RemoveAllLogsOlderThan(IDbContext context, DateTime cleanupDate);
}
