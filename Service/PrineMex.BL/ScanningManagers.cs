using System.Collections.Concurrent;
using System.Data;
using System.Management;
using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Scanning;
using PrineMex.Domain.Softwares;
using PrineMex.IBL;
using PrineMex.IBL.Credentials;
using PrineMex.IBL.Softwares;
using PrineMex.IDL.Features;
using PrineMex.Interfaces;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Data;
using Ralvorix.EF.Toolkit;
using Ralvorix.IScanning.MsStore;

namespace PrineMex.BL;

/// <summary>A section that failed is logged and recorded as a scan error of the asset.</summary>
public class ScanningBase : IScanningBase
{
    public void HandleConnectionError(Exception ex, IScanningAsset asset, string section, IDbConnection conn)
    {
        Logger.LogSection(LogSection.SCANNING, LogLevel.Error, asset, ex, section + " could not be scanned");
        DbLogging.LogAssetError(AssetErrorType.Normal, asset.AssetIdNumeric, section + ": " + ex.Message, conn);
    }
}

/// <summary>The errors and warnings of the asset's event logs since the last event-log scan (tblntlog).</summary>
public partial class EventLogScanner : IEventLogScanning
{
    private readonly INtlogMessageManager _ntlogMessageManager;

    public EventLogScanner(INtlogMessageManager ntlogMessageManager)
    {
        _ntlogMessageManager = ntlogMessageManager;
    }

    public void LsEventLog(ScanningAsset asset, string section, IDbConnection conn)
    {
        if (!asset.OkToScan(section))
        {
            return;
        }

        var scanTime = DateTime.Now;
        try
        {
            var last = DB.Instance.ExecuteScalar(conn, "SELECT MAX(TimeGenerated) FROM tblntlog WHERE AssetID = @assetId",
                DB.Instance.NewDBParameter("@assetId", asset.AssetIdNumeric));
            var since = last == null || last == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(last);
            using var disposer = new ManagementObjectDisposer();
            foreach (var ev in disposer.Get("Select Logfile, EventCode, EventType, SourceName, Message, TimeGenerated from Win32_NTLogEvent Where EventType <= 2", asset.WmiInfo.OmsWMI))
            {
                var generated = WmiUtils.WmiDateToDate(ev["TimeGenerated"].ToString());
                if (generated <= since)
                {
                    continue;
                }

                var message = _ntlogMessageManager.GetOrCreateNtLogMessage(Convert.ToString(ev["Message"]));
                DB.Instance.ExecuteNonQuery(conn,
                    "INSERT INTO tblntlog (AssetID, MessageID, LogfileID, Eventcode, Eventtype, SourcenameID, TimeGenerated) VALUES (@assetId, @message, @logfile, @code, @type, @source, @generated)",
                    DB.Instance.NewDBParameter("@assetId", asset.AssetIdNumeric),
                    DB.Instance.NewDBParameter("@message", message.MessageID),
                    DB.Instance.NewDBParameter("@logfile", DB.Instance.GetUniqueKey(conn, "SELECT LogfileID FROM tblntlogfile WHERE Logfile = @Logfile",
                        "INSERT INTO tblntlogfile (Logfile) VALUES (@Logfile)", DB.Instance.NewDBParameter("@Logfile", Convert.ToString(ev["Logfile"]).ToLowerInvariant()))),
                    DB.Instance.NewDBParameter("@code", Convert.ToInt32(ev["EventCode"])),
                    DB.Instance.NewDBParameter("@type", Convert.ToInt32(ev["EventType"])),
                    DB.Instance.NewDBParameter("@source", DB.Instance.GetUniqueKey(conn, "SELECT SourcenameID FROM tblntlogsource WHERE Sourcename = @SourceName",
                        "INSERT INTO tblntlogsource (Sourcename) VALUES (@SourceName)", DB.Instance.NewDBParameter("@SourceName", Convert.ToString(ev["SourceName"]).ToLowerInvariant()))),
                    DB.Instance.NewDBParameter("@generated", generated));
            }

            asset.UpdateLastScan(section, scanTime, conn, DB.Instance);
        }
        catch (Exception ex)
        {
            Logger.DBG(asset, ex, "Error scanning the event log");
        }
    }
}

/// <summary>Hyper-V hosts are scanned by the Hyper-V scanner, which is not part of this build.</summary>
public partial class HypervScanning : IHypervScanning
{
    public bool ScanHyperV(ScanningAsset asset, IDbConnection conn) => false;
}

public class ProcessTableManager : IProcessTableManager
{
    public object LockProcessTable { get; } = new object();

    public Dictionary<string, string> ProcessTable { get; } = new Dictionary<string, string>();
}

public class LsFallBackListManager : ILsFallBackListManager
{
    public object LockLsFallBackList { get; } = new object();

    public Dictionary<string, FallBackClass> LsFallBackProcessList { get; } = new Dictionary<string, FallBackClass>();
}

public partial class AssetManager
{
    public Asset GetAssetAsNoTracking(int assetId, DatabaseContext context) =>
        AssetRepository.Read(context.Connection, $"SELECT {AssetRepository.Columns} FROM tblAssets WHERE AssetID = @id",
            DB.Instance.NewDBParameter("@id", assetId)).FirstOrDefault();

    public Dictionary<int, LastScannedField> GetLastScannedTimes(int assetId, IDbContext context)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection, "SELECT CFGcode, Lasttime, Scantime FROM TsysLastscan WHERE AssetID = @id",
            DB.Instance.NewDBParameter("@id", assetId));
        return table.Rows.Cast<DataRow>().ToDictionary(r => Utils.FixDbNull<int>(r["CFGcode"]),
            r => new LastScannedField(Utils.FixDbNull<DateTime>(r["Lasttime"]), Utils.FixDbNull<double>(r["Scantime"])));
    }

    /// <summary>True when the section (by the mode's wait days) was never scanned or its wait days have passed.</summary>
    public bool IsScanNow(int assetId, int waitDays, ScanItemMode mode, LogSection section, DatabaseContext context)
    {
        var last = DB.Instance.ExecuteScalar(context.Connection, "SELECT MAX(Lasttime) FROM TsysLastscan WHERE AssetID = @id AND CFGcode = @code",
            DB.Instance.NewDBParameter("@id", assetId), DB.Instance.NewDBParameter("@code", (int)sTSysWaitTimes.HyperV));
        return last == null || last == DBNull.Value || Convert.ToDateTime(last).AddDays(waitDays) <= DateTime.Now;
    }
}

public partial class AssetCustomManager
{
    public AssetCustom GetAssetCustomByAssetIdAsNoTracking(int assetId, DatabaseContext context) =>
        new AssetCustomRepository().GetByAssetId(assetId, context);
}

/// <summary>The user logged on to the asset: name, domain and SID (Win32_ComputerSystem, Win32_UserAccount).</summary>
public partial class LogonManager : ILogonManager
{
    public void GetLastLogon(ScanningAsset asset, IDbConnection conn, Utilities.Data.IDB db)
    {
        try
        {
            using var disposer = new ManagementObjectDisposer();
            var user = disposer.Get("Select UserName from Win32_ComputerSystem", asset.WmiInfo.OmsWMI).FirstOrDefault()?["UserName"] as string;
            if (string.IsNullOrWhiteSpace(user))
            {
                return;
            }

            var parts = user.Split('\\', 2);
            asset.UserDomain = parts.Length == 2 ? parts[0] : string.Empty;
            asset.UserName = parts[^1];
            asset.LoggedOnUserSID = disposer.Get($"Select SID from Win32_UserAccount Where Name = '{asset.UserName.Replace("'", "\\'")}'", asset.WmiInfo.OmsWMI)
                .FirstOrDefault()?["SID"] as string ?? string.Empty;
            db.ExecuteNonQuery(conn, "UPDATE tblAssets SET Username = @user, Userdomain = @domain WHERE AssetID = @assetId",
                db.NewDBParameter("@user", asset.UserName), db.NewDBParameter("@domain", asset.UserDomain), db.NewDBParameter("@assetId", asset.AssetIdNumeric));
        }
        catch (Exception ex)
        {
            Logger.DBG(asset, ex, "Error reading the logged-on user");
        }
    }
}

/// <summary>The installed software of Windows assets (tblSoftware, names in tblSoftwareUni).</summary>
public partial class SoftwareManager
{
    public IEnumerable<Software> GetWindowsSoftwareByAssetId(int assetId, IDbContext context)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection,
            @"SELECT s.SoftwareID, s.AssetID, s.softID, s.softwareVersion, s.Installdate, s.InstallLocation, s.MSI, s.MsStore, s.CurrentUser, s.Is32Bit, s.Lastchanged,
                     u.softwareName, u.SoftwarePublisher, u.OSType
              FROM tblSoftware s JOIN tblSoftwareUni u ON u.SoftID = s.softID WHERE s.AssetID = @assetId",
            DB.Instance.NewDBParameter("@assetId", assetId));
        return table.Rows.Cast<DataRow>().Select(r => new Software
        {
            Id = Utils.FixDbNull<int>(r["SoftwareID"]),
            AssetId = assetId,
            SoftwareUniId = Utils.FixDbNull<int>(r["softID"]),
            SoftwareVersion = Utils.FixDbNull<string>(r["softwareVersion"]),
            InstallDate = Utils.FixDbNull<DateTime?>(r["Installdate"]),
            InstallLocation = Utils.FixDbNull<string>(r["InstallLocation"]),
            MSI = Utils.FixDbNull<bool>(r["MSI"]),
            MsStore = Utils.FixDbNull<bool>(r["MsStore"]),
            CurrentUser = Utils.FixDbNull<bool?>(r["CurrentUser"]),
            Is32Bit = Utils.FixDbNull<bool?>(r["Is32Bit"]),
            LastChanged = Utils.FixDbNull<DateTime>(r["Lastchanged"]),
            SoftwareUni = new SoftwareUni
            {
                Id = Utils.FixDbNull<int>(r["softID"]),
                SoftwareName = Utils.FixDbNull<string>(r["softwareName"]),
                SoftwarePublisher = Utils.FixDbNull<string>(r["SoftwarePublisher"]),
                OSType = Utils.FixDbNull<int>(r["OSType"]),
            },
        }).ToList();
    }

    public void BulkDeleteAndSaveWindowsSoftware(List<Software> software, IDbContext context)
    {
        foreach (var item in software)
        {
            DB.Instance.ExecuteNonQuery(context.Connection, "DELETE FROM tblSoftware WHERE SoftwareID = @id", DB.Instance.NewDBParameter("@id", item.Id));
        }
    }

    public void BulkInsertAndSaveWindowsSoftware(List<Software> software, IDbContext context)
    {
        foreach (var item in software)
        {
            DB.Instance.ExecuteNonQuery(context.Connection,
                @"INSERT INTO tblSoftware (AssetID, softID, softwareVersion, Installdate, InstallLocation, MSI, MsStore, CurrentUser, Is32Bit, Lastchanged)
                  VALUES (@assetId, @softId, @version, @installDate, @location, @msi, @msStore, @currentUser, @is32Bit, @lastChanged)",
                Parameters(item));
        }
    }

    public void BulkUpdateAndSaveWindowsSoftware(List<Software> software, IDbContext context)
    {
        foreach (var item in software)
        {
            DB.Instance.ExecuteNonQuery(context.Connection,
                @"UPDATE tblSoftware SET softID = @softId, softwareVersion = @version, Installdate = @installDate, InstallLocation = @location, MSI = @msi,
                  MsStore = @msStore, CurrentUser = @currentUser, Is32Bit = @is32Bit, Lastchanged = @lastChanged WHERE SoftwareID = @id",
                Parameters(item).Append(DB.Instance.NewDBParameter("@id", item.Id)).ToArray());
        }
    }

    public Software MapMsStoreScanResultToSoftware(MsStoreApp app, int assetId, IDbContext context) => new Software
    {
        AssetId = assetId,
        SoftwareVersion = app.Version,
        InstallLocation = app.InstallLocation,
        MsStore = true,
        CurrentUser = true,
        SoftwareUni = new SoftwareUni { SoftwareName = app.Name, SoftwarePublisher = app.Publisher, OSType = 1, Added = DateTime.Now },
    };

    private static IDbDataParameter[] Parameters(Software item) => new[]
    {
        DB.Instance.NewDBParameter("@assetId", item.AssetId),
        DB.Instance.NewDBParameter("@softId", item.SoftwareUniId),
        DB.Instance.NewDBParameter("@version", item.SoftwareVersion),
        DB.Instance.NewDBParameter("@installDate", item.InstallDate),
        DB.Instance.NewDBParameter("@location", item.InstallLocation),
        DB.Instance.NewDBParameter("@msi", item.MSI),
        DB.Instance.NewDBParameter("@msStore", item.MsStore),
        DB.Instance.NewDBParameter("@currentUser", item.CurrentUser),
        DB.Instance.NewDBParameter("@is32Bit", item.Is32Bit),
        DB.Instance.NewDBParameter("@lastChanged", item.LastChanged),
    };
}

public class SoftwareUniManager : ISoftwareUniManager
{
    public void SetSoftwareUniId(Software software, IDbContext context)
    {
        var uni = software.SoftwareUni;
        var id = DB.Instance.ExecuteScalar(context.Connection, "SELECT SoftID FROM tblSoftwareUni WHERE softwareName = @name AND SoftwarePublisher = @publisher",
            DB.Instance.NewDBParameter("@name", uni.SoftwareName), DB.Instance.NewDBParameter("@publisher", uni.SoftwarePublisher ?? string.Empty));
        if (id == null || id == DBNull.Value)
        {
            DB.Instance.ExecuteNonQuery(context.Connection,
                "INSERT INTO tblSoftwareUni (softwareName, SoftwarePublisher, OSType, Added, Approved) VALUES (@name, @publisher, @osType, @added, @approved)",
                DB.Instance.NewDBParameter("@name", uni.SoftwareName), DB.Instance.NewDBParameter("@publisher", uni.SoftwarePublisher ?? string.Empty),
                DB.Instance.NewDBParameter("@osType", uni.OSType), DB.Instance.NewDBParameter("@added", DateTime.Now), DB.Instance.NewDBParameter("@approved", uni.Approved));
            id = DB.Instance.ExecuteScalar(context.Connection, "SELECT last_insert_rowid()");
        }

        uni.Id = software.SoftwareUniId = Convert.ToInt32(id);
    }
}

/// <summary>The Windows features of an asset (tblFeature with tblFeatureUni).</summary>
public class FeatureRepository : IFeatureRepository
{
    public IEnumerable<Feature> GetByAssetIdAndFeatureName(int assetId, string featureName, IDbContext context)
    {
        using var table = DB.Instance.ExecuteDataset(context.Connection,
            "SELECT f.AssetID, u.featureName FROM tblFeature f JOIN tblFeatureUni u ON u.featureUniID = f.featureUniID WHERE f.AssetID = @assetId AND u.featureName = @name",
            DB.Instance.NewDBParameter("@assetId", assetId), DB.Instance.NewDBParameter("@name", featureName));
        return table.Rows.Cast<DataRow>().Select(r => new Feature { AssetId = assetId, FeatureName = featureName }).ToList();
    }
}

/// <summary>The Microsoft Store apps of the logged-on user (Win32_InstalledStoreProgram).</summary>
public class MsStoreScanningManager : IMsStoreScanningManager
{
    public IReadOnlyCollection<MsStoreApp> ScanMsStoreApps(ManagementScope scope, ConnectionOptions options, string userSid, Action<string> log)
    {
        if (string.IsNullOrEmpty(userSid))
        {
            log("No logged-on user: no MS Store apps");
            return Array.Empty<MsStoreApp>();
        }

        using var disposer = new ManagementObjectDisposer();
        return disposer.Get("Select Name, Vendor, Version from Win32_InstalledStoreProgram", scope)
            .Select(p => new MsStoreApp { Name = p["Name"] as string, Publisher = p["Vendor"] as string, Version = p["Version"] as string })
            .ToList();
    }
}

// Parts of the Windows scan whose scanners are not part of this build: injected, never called.
public class PerformanceCountersManager : IBL.PerformanceCounters.IPerformanceCountersManager { }
public class ExchangeManager : IExchangeManager { }
public class ScanHistory : IScanHistory { }
public class AssetMerger : IBL.DuplicateMerging.IAssetMerger { }
public class AssetErrorManager : IAssetErrorManager { }
public class AssetNetworkManager : IAssetNetworkManager { }
