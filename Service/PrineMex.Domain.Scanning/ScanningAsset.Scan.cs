using System.Data;
using PrineMex.Domain.Enums;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Caching;
using PrineMex.Utilities.Credentials;
using PrineMex.Utilities.Data;

namespace PrineMex.Domain.Scanning;

/// <summary>What the Windows scan (ComputerScanner and its section scanners) reads and keeps on an asset.</summary>
public partial interface IScanningAsset
{
    string FQDN { get; set; }

    string ScanDestination { get; set; }

    bool PartOfDomain { get; set; }

    ScanMethod ScanMethod { get; set; }

    DateTime LoggedOn { get; set; }

    bool ScanSuccessful { get; set; }

    bool Is64Bit { get; }

    bool IsVistaOrLater { get; }

    bool IsWindows10OrLater { get; }

    string LoggedOnUserSID { get; set; }

    string Windir { get; set; }

    string SystemDrive { get; set; }

    string Programfiles { get; set; }

    string ProgramfilesX86 { get; set; }

    string ProgramData { get; set; }

    string AllUsersProfile { get; set; }

    WmiInfo WmiInfo { get; }

    AssetCredentials Credentials { get; }

    List<AssetError> AssetErrors { get; }

    Dictionary<string, ScannedItemInterval> TblWaitTime { get; set; }

    Dictionary<int, LastScannedField> SectionLastScannedTimes { get; set; }

    bool OkToScan(string section);

    void UpdateLastScan(string section, DateTime scanTime, IDbConnection conn, IDB db);
}

public partial class ScanningAsset
{
    private string _mac;

    /// <summary>The MAC address that was set, else the first one found.</summary>
    public string Mac
    {
        get => !string.IsNullOrWhiteSpace(_mac) ? _mac : MacAddresses.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m)) ?? string.Empty;
        set => _mac = value;
    }

    public string FQDN { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public string OldIpAddress { get; set; } = string.Empty;

    public string ScanDestination { get; set; } = string.Empty;

    public bool PartOfDomain { get; set; } = true;

    public int PingTimeoutSeconds { get; set; } = 2;

    public bool DontPing { get; set; }

    public PortScanner PortScanner { get; set; }

    public IEnumerable<string> FallBackTargets { get; set; } = new List<string>();

    public bool IsRPCUnavailable => AssetErrors.Any(e => e.Errortype == AssetErrorType.ComRpcNotAvailable);

    public string OScode { get; set; } = string.Empty;

    public string OSVersion { get; set; } = string.Empty;

    public string OSBuildNumber { get; set; } = string.Empty;

    public string WindowsServicePack { get; set; } = string.Empty;

    public WindowsVersion WindowsVersion { get; set; }

    public int WindowsProductType { get; set; }

    public bool Is64Bit { get; set; }

    /// <summary>The time zone's offset from UTC in minutes, as WMI gives it.</summary>
    public string Bias { get; set; } = string.Empty;

    /// <summary>Seconds since the last boot.</summary>
    public int Uptime { get; set; }

    public bool IsVistaOrLater => WindowsVersion >= WindowsVersion.WinVista;

    public bool IsWindows10OrLater => WindowsVersion >= WindowsVersion.Win10;

    public string UserName { get; set; } = string.Empty;

    public string UserDomain { get; set; } = string.Empty;

    public string LoggedOnUserSID { get; set; } = string.Empty;

    public string Windir { get; set; } = string.Empty;

    public string SystemRoot { get; set; } = string.Empty;

    public string SystemDrive { get; set; } = string.Empty;

    public string Programfiles { get; set; } = string.Empty;

    public string ProgramfilesX86 { get; set; } = string.Empty;

    public string ProgramData { get; set; } = string.Empty;

    public string AllUsersProfile { get; set; } = string.Empty;

    public bool FallBack { get; set; }

    public bool StopScanning { get; set; }

    public int RebootShutdownAfterScan { get; set; }

    public int ShutdownTime { get; set; }

    public bool ScanSuccessful { get; set; }

    public WmiInfo WmiInfo { get; } = new WmiInfo();

    public AssetCredentials Credentials { get; } = new AssetCredentials();

    public List<AssetError> AssetErrors { get; } = new List<AssetError>();

    /// <summary>The scan sections' intervals by lower-cased section name.</summary>
    public Dictionary<string, ScannedItemInterval> TblWaitTime { get; set; } = new();

    /// <summary>When each section (by its tsysWaittime code) was last scanned.</summary>
    public Dictionary<int, LastScannedField> SectionLastScannedTimes { get; set; } = new();

    /// <summary>
    /// Whether the section is due: a section without an interval always is; a section that is
    /// never scanned or only by push scans is not; otherwise a full scan, a forced rescan, a
    /// section scanned at every scan or one never scanned before is, else after its wait days.
    /// </summary>
    public bool OkToScan(string section)
    {
        if (!TblWaitTime.TryGetValue(section.ToLowerInvariant(), out var interval))
        {
            return true;
        }

        if (interval.Mode is ScanItemMode.Never or ScanItemMode.LSPushOnly or ScanItemMode.EveryPushScan)
        {
            return false;
        }

        if (ScanMethod == ScanMethod.fullScan || ForceFullRescan || interval.Mode == ScanItemMode.EveryScan ||
            !SectionLastScannedTimes.TryGetValue(interval.Id, out var last))
        {
            return true;
        }

        return DateTime.Now >= last.LastTime.AddDays(interval.WaitDays);
    }

    /// <summary>Records in TsysLastscan when the section was scanned and how many seconds that took.</summary>
    public void UpdateLastScan(string section, DateTime scanTime, IDbConnection conn, IDB db)
    {
        if (!TblWaitTime.TryGetValue(section.ToLowerInvariant(), out var interval) || AssetIdNumeric == 0)
        {
            return;
        }

        var now = DateTime.Now;
        var field = new LastScannedField(now, now.Subtract(scanTime).TotalSeconds);
        var exists = SectionLastScannedTimes.ContainsKey(interval.Id);
        SectionLastScannedTimes[interval.Id] = field;
        db.ExecuteNonQuery(conn,
            exists
                ? "UPDATE TsysLastscan SET Lasttime = @lasttime, Scantime = @scantime WHERE AssetID = @assetId AND CFGcode = @cfgcode"
                : "INSERT INTO TsysLastscan (AssetID, CFGcode, Lasttime, Scantime) VALUES (@assetId, @cfgcode, @lasttime, @scantime)",
            db.NewDBParameter("@assetId", AssetIdNumeric),
            db.NewDBParameter("@cfgcode", interval.Id),
            db.NewDBParameter("@lasttime", now),
            db.NewDBParameter("@scantime", field.ScanTime));
    }
}
