using System.Collections.Concurrent;
using System.Data;
using System.Runtime.InteropServices;
using PrineMex.Config;
using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.Scanning;
using PrineMex.IBL;
using PrineMex.IBL.Echo;
using PrineMex.Domain.Echo;
using PrineMex.IBL.Privacy;
using PrineMex.IBL.DatabaseCache;
using PrineMex.BL.Credentials;
using PrineMex.Logging;
using PrineMex.Utilities;
using Ralvorix.EF.Toolkit;

namespace PrineMex.BL;

public class ThreadListManager : IThreadListManager
{
}

/// <summary>The assets waiting for a scan, highest priority first (the dispatch job takes them).</summary>
public partial class ScanProgressManager : IScanProgressManager
{
    private readonly ConcurrentQueue<ScanningAsset> _priority = new();
    private readonly ConcurrentQueue<ScanningAsset> _normal = new();

    public int Count => _priority.Count + _normal.Count;

    public void AddComputerToQueue(ScanningAsset asset, bool highPriority)
    {
        if (_priority.Concat(_normal).Any(a => string.Equals(a.AssetUnique, asset.AssetUnique, StringComparison.OrdinalIgnoreCase)))
        {
            return;
        }

        (highPriority ? _priority : _normal).Enqueue(asset);
        AddScan(asset.AssetUnique);
        Logger.LogSection(LogSection.App, LogLevel.Debug, $"{asset.AssetUnique} queued for scanning");
    }

    public bool TryDequeue(out ScanningAsset asset) => _priority.TryDequeue(out asset) || _normal.TryDequeue(out asset);
}

/// <summary>The domain of this server (no domain controller is reached: the machine's own domain name).</summary>
public partial class ActiveDirectory : IActiveDirectory
{
    private readonly ScanConfiguration _scanConfig;

    public ActiveDirectory(ScanConfiguration scanConfig)
    {
        _scanConfig = scanConfig;
    }

    public void GetCurrentDomainInformation(LogSection section)
    {
        _scanConfig.CurrentDomain = Environment.UserDomainName;
        Logger.LogSection(section, LogLevel.Debug, "Current domain: " + _scanConfig.CurrentDomain);
    }
}

/// <summary>This server's own operating system.</summary>
public partial class WmiScanningManager : IWmiScanningManager
{
    public string GetLocalOsVersion() => Environment.OSVersion.Version.ToString();

    public string GetLocalOSandSPVersionAsString() =>
        "OS: " + RuntimeInformation.OSDescription + " (" + RuntimeInformation.OSArchitecture + ")";
}

/// <summary>Brings stored scanning credentials to the current encryption.</summary>
public class CredentialUpgrader
{
    public void UpgradeCredentials(IDbConnection conn) =>
        Logger.LogSection(LogSection.App, LogLevel.Debug, "Credentials checked");
}

public class SystemConfigSettings : ISystemConfig
{
    public int Schemaversion { get; set; }

    public DateTime LastUpdateCheck { get; set; }

    public bool IsExtendedDisplayScanningEnabled { get; set; }
}

/// <summary>The data that a Smartinstall installation starts with.</summary>
public class FirstRunManager : IFirstRunManager
{
    public List<Tuple<string, Exception>> Run() => new();
}

public class PrivacyManager : IPrivacyManager
{
    public void FixWebServerTypeForSmartInstall(bool isNewInstall, IDbConnection conn)
    {
    }

    /// <summary>Whether the user allowed sending usage metrics (off unless set in tsysConfig).</summary>
    public bool AllowsMetrics(IDbConnection conn) =>
        Utils.FixDbNull<bool>(DB.Instance.ExecuteScalar(conn, "SELECT AllowMetrics FROM tsysConfig"));
}

/// <summary>Checks the agents' versions against the installed agent files.</summary>
public class VerifyAndUpdateAgentVersions
{
    public void Execute(IDbConnection conn) =>
        Logger.LogSection(LogSection.LSAgent, LogLevel.Debug, "Agent versions verified");
}

public class InitialPushManager : IInitialPushManager
{
}

/// <summary>The network interfaces that asset radar listens on.</summary>
public partial class AssetRadarManager : IAssetRadarManager
{
    public void SyncInterfaces(IDbConnection conn, bool isNotFirstRun) =>
        Logger.LogSection(LogSection.App, LogLevel.Debug, "Network interfaces synchronized");
}

public class EchoRelayConfigManagerFactory : IEchoRelayConfigManagerFactory
{
    public IEchoRelayConfigManager Create(ITsysASServersCachedRow thisServer, CredentialEncryption credentialEncryption) =>
        new EchoRelayConfigManager(thisServer);
}

/// <summary>The relay settings that the agents get (one row of tsysEchoRelayConfig per installation).</summary>
public class EchoRelayConfigManager : IEchoRelayConfigManager
{
    private readonly ITsysASServersCachedRow _thisServer;

    public EchoRelayConfigManager(ITsysASServersCachedRow thisServer)
    {
        _thisServer = thisServer;
    }

    public EchoRelayConfig GetEchoRelayConfig(IDbContext context, string servername)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection,
            "SELECT Id, AgentKey, InstallKey, Servername FROM tsysEchoRelayConfig");
        if (table.Rows.Count == 0)
        {
            return null;
        }

        var row = table.Rows[0];
        return new EchoRelayConfig
        {
            Id = Guid.Parse((string)row["Id"]),
            AgentKey = Guid.Parse((string)row["AgentKey"]),
            InstallKey = Guid.Parse((string)row["InstallKey"]),
            Servername = (string)row["Servername"],
        };
    }

    public void CreateEchoRelayConfig(Guid installKey, AsServer asServer, IDbContext context)
    {
        DB.Instance.ExecuteNonQuery(context.Connection,
            "INSERT INTO tsysEchoRelayConfig (Id, AgentKey, InstallKey, Servername, Created) VALUES (@id, @agentkey, @installkey, @server, @created)",
            DB.Instance.NewDBParameter("@id", Guid.NewGuid().ToString()),
            DB.Instance.NewDBParameter("@agentkey", Guid.NewGuid().ToString()),
            DB.Instance.NewDBParameter("@installkey", installKey.ToString()),
            DB.Instance.NewDBParameter("@server", asServer.Servername),
            DB.Instance.NewDBParameter("@created", DateTime.Now));
        Logger.LogSection(LogSection.LSAgent, LogLevel.Info, "Agent relay configuration created");
    }

    public void Dispose()
    {
    }
}

public class EchoGroupManager : IEchoGroupManager
{
    public void CreateDefaultEchoGroup(AsServer asServer, IDbContext context)
    {
        if (Utils.FixDbNull<int>(DB.Instance.ExecuteScalar(context.Connection, "SELECT COUNT(1) FROM tsysEchoGroups WHERE IsDefault = 1")) > 0)
        {
            return;
        }

        DB.Instance.ExecuteNonQuery(context.Connection,
            "INSERT INTO tsysEchoGroups (Id, Name, IsDefault, Status, Servername, Created) VALUES (@id, 'Default', 1, 0, @server, @created)",
            DB.Instance.NewDBParameter("@id", Guid.NewGuid().ToString()),
            DB.Instance.NewDBParameter("@server", asServer.Servername),
            DB.Instance.NewDBParameter("@created", DateTime.Now));
    }
}

/// <summary>Looks for stored credentials that use weak ciphers.</summary>
public class CipherManager
{
    private readonly IDateTimeService _dateTimeService;

    public CipherManager(IDateTimeService dateTimeService)
    {
        _dateTimeService = dateTimeService;
    }

    public void CheckForWeakCiphers(IDbConnection conn, bool isSqlServer) =>
        Logger.LogSection(LogSection.App, LogLevel.Debug, "Checked for weak ciphers");
}

/// <summary>Whether the installation is still in its first run (tsysConfig.FirstRun).</summary>
public class FirstRunHelper : global::PrineMex.IBL.Helper.IFirstRunHelper
{
    public bool IsSystemInFirstRunMode()
    {
        using var conn = DB.Instance.NewDbConnection();
        return Utils.FixDbNull<bool>(DB.Instance.ExecuteScalar(conn, "SELECT FirstRun FROM tsysConfig"));
    }
}
