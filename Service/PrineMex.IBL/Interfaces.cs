using System.Data;
using PrineMex.Domain;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL;

/// <summary>The threads that the service started (scan threads, job threads).</summary>
public interface IThreadListManager
{
}

/// <summary>The queue of assets waiting for a scan.</summary>
public interface IScanProgressManager
{
    void AddComputerToQueue(ScanningAsset asset, bool highPriority);
}

public partial interface IActiveDirectory
{
    void GetCurrentDomainInformation(LogSection section);
}

public partial interface IWmiScanningManager
{
    string GetLocalOsVersion();

    string GetLocalOSandSPVersionAsString();
}

public interface IAsServerManager
{
    AsServer GetAsServerByName(string servername);

    AsServer GetAsServerByName(string servername, IDbContext context);

    IList<AsServer> GetAsServers(IDbContext context);

    void UpdateAsServer(AsServer asServer, IDbContext context);

    void UpdateMultipleConfigProperties(string servername, Dictionary<string, object> properties);
}

public interface IFirstRunManager
{
    List<Tuple<string, Exception>> Run();
}

public interface ISystemConfig
{
    int Schemaversion { get; set; }

    DateTime LastUpdateCheck { get; set; }

    bool IsExtendedDisplayScanningEnabled { get; set; }
}

public interface IInitialPushManager
{
}

public partial interface IAssetRadarManager
{
    void SyncInterfaces(IDbConnection conn, bool isNotFirstRun);
}
