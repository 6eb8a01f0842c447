using System.Data;
using System.Management;
using PrineMex.BL;
using PrineMex.Domain.Scanning;
using PrineMex.Utilities;
using PrineMex.Utilities.Caching;

namespace PrineMex.Interfaces;

/// <summary>Reads the registry of a scanned computer (implemented by RegistryScanner).</summary>
public interface IRegistryScanning
{
    string GetRemoteVariable(ScanningAsset scanningAsset, RegHive hive, string path, string valuename);

    void LSRegistry(ScanningAsset scanningAsset, string section, IDbConnection sqlcon);

    void LSMappeddrives(ScanningAsset scanningAsset, string section, IDbConnection sqlcon);

    void LSIEActiveX(ScanningAsset scanningAsset, string section, IDbConnection sqlcon);

    void LSIEExtensions(ScanningAsset scanningAsset, string section, IDbConnection sqlcon);

    void LSIEBars(ScanningAsset scanningAsset, string section, IDbConnection sqlcon);

    void LSIEBHO(ScanningAsset scanningAsset, string section, IDbConnection sqlcon);
}

/// <summary>What the section scanners share: the handling of a failed section.</summary>
public interface IScanningBase
{
    void HandleConnectionError(Exception ex, IScanningAsset asset, string section, IDbConnection conn);
}

public interface IEventLogScanning
{
    void LsEventLog(ScanningAsset asset, string section, IDbConnection conn);

    DateTime EventLogToDateTime(string timeGenerated, bool isVistaOrLater, string bias);

    bool IgnoreEvent(int eventCode, string sourceName);

    void CheckAlertEvent(ScanningAsset asset, EventLogScanning.EvAlert alert);
}

public interface IHypervScanning
{
    bool ScanHyperV(ScanningAsset asset, IDbConnection conn);

    void UpdateAsset(ScanningAsset asset, IDbConnection conn, List<Domain.HyperV.HyperVVmInfo> guests, DateTime? scanTime);
}

/// <summary>The scans in progress (tsysCurrentScans).</summary>
public interface IScanProgress
{
    void DeleteScan(string assetUnique);
}

/// <summary>The assets that a scan thread of this server is working on, by lower-cased AssetUnique.</summary>
public interface IProcessTableManager
{
    object LockProcessTable { get; }

    Dictionary<string, string> ProcessTable { get; }
}

/// <summary>The assets waiting for the push client that a fallback scan started.</summary>
public interface ILsFallBackListManager
{
    object LockLsFallBackList { get; }

    Dictionary<string, FallBackClass> LsFallBackProcessList { get; }
}

