using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using PrineMex.Logging;
using PrineMex.Utilities;

namespace PrineMex.UpgradeActions;

/// <summary>A step that runs once after the service was upgraded, with the version it was upgraded from.</summary>
public interface IUpgradeAction
{
    void Execute(string version);
}

public interface ICheckNegotiatedTerms
{
}

public interface ICreateAssetChangeLog
{
}

public interface IPerformUnlinkCloudInstallationWithoutDataDeletion
{
}

/// <summary>
/// When the service's version differs from the one the database last ran with (tsysConfig.ServiceVersion),
/// runs each upgrade action once with that previous version, then records the new version.
/// A new database has no previous version: nothing runs, the version is recorded.
/// </summary>
public class UpgradeActionManager
{
    private readonly ScanConfiguration _scanConfig;
    private readonly IEnumerable<IUpgradeAction> _upgradeActions;

    public UpgradeActionManager(ScanConfiguration scanConfig, IEnumerable<IUpgradeAction> upgradeActions)
    {
        _scanConfig = scanConfig;
        _upgradeActions = upgradeActions;
    }

    public void HandleUpgrade()
    {
        using var conn = DB.Instance.NewDbConnection();
        var previousVersion = Utils.FixDbNull<string>(DB.Instance.ExecuteScalar(conn, "SELECT ServiceVersion FROM tsysConfig"));
        var version = _scanConfig.ServiceVersion;
        if (previousVersion == version)
        {
            return;
        }

        if (!string.IsNullOrEmpty(previousVersion))
        {
            Logger.LogSection(LogSection.App, LogLevel.Info, $"Upgraded from version {previousVersion} to {version}: running the upgrade actions");
            foreach (var action in _upgradeActions)
            {
                try
                {
                    action.Execute(previousVersion);
                }
                catch (Exception ex)
                {
                    Logger.LogSection(LogSection.App, LogLevel.Error, ex, $"Upgrade action {action.GetType().Name} failed");
                }
            }
        }

        DB.Instance.ExecuteNonQuery(conn, "UPDATE tsysConfig SET ServiceVersion = @version",
            DB.Instance.NewDBParameter("@version", version));
    }
}
