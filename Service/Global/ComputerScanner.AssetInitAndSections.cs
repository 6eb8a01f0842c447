using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Credentials;
using PrineMex.Interfaces;
using LogLevel = PrineMex.Logging.LogLevel;

/// <summary>
/// The piece of ComputerScanner with the members that the three first-commit pieces call and
/// none of them holds. The scrambled names are kept where their callers show no meaning; those
/// whose callers and fields show no work are empty (README).
/// </summary>
internal sealed partial class ComputerScanner : IComputerScanning
{
    /// <summary>Nothing in this build ends a scan before its credentials are loaded.</summary>
    private bool CredentialsLiveCyclePhase(ScanningAsset asset) => false;

    /// <summary>An event-log-only scan: the event log of an asset that was scanned before.</summary>
    private void DoEventLogOnlyLiveCycle(ScanningAsset asset, IDbConnection connection)
    {
        if (CheckWMI("root\\default", asset, connection, CheckWMIInitialAccessOK))
            EventLogScanner.LsEventLog(asset, "EVENTLOG", connection);
    }

    /// <summary>vCenter servers are scanned by the vCenter scanner, which is not part of this build.</summary>
    private void DoVcenterLiveCycle(ScanningAsset asset, IDbConnection connection) =>
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "vCenter scanning is not part of this build");

    /// <summary>Finds the asset's row by AssetUnique, or adds it, sets AssetID and writes the scan's name, address, last seen, scanned-by flags and OS code (a push scan's).</summary>
    public ScanningAsset InitAsset(ScanningAsset asset, IDbConnection connection)
    {
        var id = Database.ExecuteScalar(connection, "SELECT AssetID FROM tblAssets WHERE AssetUnique = @AssetUnique",
            Database.NewDBParameter("@AssetUnique", asset.AssetUnique));
        if (id == null || id == DBNull.Value)
        {
            Database.ExecuteNonQuery(connection,
                "INSERT INTO tblAssets (AssetUnique, AssetName, Domain, IPAddress, Assettype, Description, Firstseen, Lastchanged, Scanserver, ScannedBy) VALUES (@AssetUnique, @AssetName, @Domain, @IPAddress, @Assettype, @Description, @now, @now, @Scanserver, 0)",
                Database.NewDBParameter("@AssetUnique", asset.AssetUnique),
                Database.NewDBParameter("@AssetName", asset.AssetName),
                Database.NewDBParameter("@Domain", asset.Domain),
                Database.NewDBParameter("@IPAddress", asset.IpAddress),
                Database.NewDBParameter("@Assettype", (int)asset.AssetType),
                Database.NewDBParameter("@Description", asset.Description),
                Database.NewDBParameter("@now", asset.LoggedOn),
                Database.NewDBParameter("@Scanserver", scanConfig.ThisServer));
            id = Database.ExecuteScalar(connection, "SELECT AssetID FROM tblAssets WHERE AssetUnique = @AssetUnique",
                Database.NewDBParameter("@AssetUnique", asset.AssetUnique));
        }

        asset.AssetID = Convert.ToString(id);
        using var assetTable = Database.ExecuteDataset(connection,
            "SELECT AssetName, Domain, IPAddress, Lastseen, ScannedBy, LastAssetRadarScan FROM tblAssets WHERE AssetID = @AssetID",
            Database.NewDBParameter("@AssetID", asset.AssetIdNumeric));
        foreach (DataColumn column in assetTable.Columns)
            column.ReadOnly = false;
        var assetRow = assetTable.Rows[0];
        ApplyScannedBy(asset, assetRow);
        Database.ExecuteNonQuery(connection,
            "UPDATE tblAssets SET AssetName = @AssetName, Domain = @Domain, IPAddress = @IPAddress, Lastseen = @Lastseen, ScannedBy = @ScannedBy, LastAssetRadarScan = @LastAssetRadarScan, OScode = COALESCE(NULLIF(@OScode, ''), OScode) WHERE AssetID = @AssetID",
            assetTable.Columns.Cast<DataColumn>().Select(c => Database.NewDBParameter("@" + c.ColumnName, assetRow[c]))
                .Append(Database.NewDBParameter("@AssetID", asset.AssetIdNumeric)).Append(Database.NewDBParameter("@OScode", asset.OScode ?? string.Empty)).ToArray());
        if (asset.ScanMethod is ScanMethod.LSAgentScan or ScanMethod.LSPush)
            ScanningAssetWriter.WriteAgentVersions(asset, connection, asset.LoggedOn);
        return asset;
    }

    /// <summary>Sets AssetID when an asset with this AssetUnique is stored (adds none).</summary>
    public void GetAssetIDFromAssetUnique(ScanningAsset asset, IDbConnection connection)
    {
        var id = Database.ExecuteScalar(connection, "SELECT AssetID FROM tblAssets WHERE AssetUnique = @AssetUnique",
            Database.NewDBParameter("@AssetUnique", asset.AssetUnique));
        if (id != null && id != DBNull.Value)
            asset.AssetID = Convert.ToString(id);
    }

    /// <summary>True when the stored asset was seen after <paramref name="scanDate"/>: a newer scan is already saved.</summary>
    public bool CheckNewerScan(ScanningAsset asset, DateTime scanDate, IDbConnection connection, LogSection section)
    {
        var lastSeen = Database.ExecuteScalar(connection, "SELECT Lastseen FROM tblAssets WHERE AssetUnique = @AssetUnique",
            Database.NewDBParameter("@AssetUnique", asset.AssetUnique));
        if (lastSeen == null || lastSeen == DBNull.Value || Convert.ToDateTime(lastSeen) <= scanDate)
            return false;
        Logger.LogSection(section, LogLevel.DEBUG, asset, "A newer scan is already saved (" + lastSeen + ")");
        return true;
    }

    /// <summary>The errors of earlier scans make way for this scan's.</summary>
    public void DeleteOldScanErrors(ScanningAsset asset, IDbConnection connection) =>
        Database.ExecuteNonQuery(connection, "DELETE FROM tblAssetScanErrors WHERE AssetID = @AssetID",
            Database.NewDBParameter("@AssetID", asset.AssetIdNumeric));

    public void MakeAssetActive(ScanningAsset asset, IDbConnection connection) =>
        Database.ExecuteNonQuery(connection, "UPDATE tblAssetCustom SET State = 1 WHERE AssetID = @AssetID AND State <> 1",
            Database.NewDBParameter("@AssetID", asset.AssetIdNumeric));

    /// <summary>An unknown device found earlier at the same MAC address is this computer: its row goes.</summary>
    private void DeleteUnknownDevice(ScanningAsset asset, IDbConnection connection) =>
        Database.ExecuteNonQuery(connection, "DELETE FROM tblAssets WHERE Mac = @mac AND Assettype = @unknown AND AssetID <> @AssetID",
            Database.NewDBParameter("@mac", asset.Mac),
            Database.NewDBParameter("@unknown", (int)AssetTypes.Unknown),
            Database.NewDBParameter("@AssetID", asset.AssetIdNumeric));

    // Renamed computers and the Hyper-V guests, Azure, Entra ID and AWS assets that a Windows asset merges with
    // come from scanners that are not part of this build: there is nothing to merge with.
    public void CheckRenamedComputer(ScanningAsset asset, IDbConnection connection)
    {
    }

    public void CheckAndMergeHyperVGuestVmIntoWindowsAsset(ScanningAsset asset, IDbConnection connection)
    {
    }

    public void CheckAndMergeAzureAssetIntoWindowsAsset(ScanningAsset asset, IDbConnection connection)
    {
    }

    public void AwsAssetCheckAndMerge(ScanningAsset asset, IDbConnection connection)
    {
    }

    public void CheckAndMergeAzureAdAssetIntoWindowsAsset(ScanningAsset asset, IDbConnection connection)
    {
    }

    /// <summary>
    /// Tries the asset's Windows credentials on the WMI namespace until one connects, then hands the
    /// asset to <paramref name="onAccess"/>. When none connects, the errors are written to the asset.
    /// </summary>
    private bool CheckWMI(string nameSpace, ScanningAsset asset, IDbConnection connection, Func<IScanningAsset, bool> onAccess)
    {
        var windowsCreds = asset.Credentials.Get(CredentialFamily.Windows);
        if (windowsCreds.Count <= 0)
        {
            DbLogging.LogToDB(ScanningErrorType.CredentialsError, "No windows Credentials defined for " + asset.AssetUnique, scanConfig.ThisServer);
            return false;
        }

        var target = string.IsNullOrWhiteSpace(asset.IpAddress) ? asset.AssetName : asset.IpAddress;
        var excludedCreds = new List<ICredential>();
        var thisWmiLoginFailed = false;
        var credNum = 0;
        while (credNum < windowsCreds.Count && !thisWmiLoginFailed)
        {
            asset.WmiInfo.Options = new ConnectionOptions
            {
                Timeout = new TimeSpan(0, 1, 0),
                Username = windowsCreds[credNum].Username,
                SecurePassword = windowsCreds[credNum].Password,
            };
            if (TestWmiConnection(asset, target, nameSpace, out thisWmiLoginFailed, out _, connection))
                return onAccess(asset);

            if (!thisWmiLoginFailed)
                excludedCreds.Add(windowsCreds[credNum]);
            credNum = HandleAfterSingleCred(asset, credNum, windowsCreds, thisWmiLoginFailed, excludedCreds);
        }

        foreach (var error in asset.AssetErrors)
            DbLogging.LogAssetError(error.Errortype, asset.AssetIdNumeric, error.ErrorText, connection);
        return false;
    }

    /// <summary>The registry (StdRegProv on the connected root\default) and the cimv2 scope of the asset.</summary>
    private bool CheckWMIInitialAccessOK(IScanningAsset asset)
    {
        var info = asset.WmiInfo;
        info.OmsRegistry = info.OmsWMI;
        info.Objregistry = new ManagementClass(info.OmsRegistry, new ManagementPath("StdRegProv"), null);
        info.MboParamsString = info.Objregistry.GetMethodParameters("GetStringValue");
        info.MboParamsEnumKey = info.Objregistry.GetMethodParameters("EnumKey");
        info.MboParamsEnumValues = info.Objregistry.GetMethodParameters("EnumValues");
        info.MboParamsDword = info.Objregistry.GetMethodParameters("GetDWORDValue");
        info.MboParamsQword = info.Objregistry.GetMethodParameters("GetQWORDValue");
        info.MboParamsMulti = info.Objregistry.GetMethodParameters("GetMultiStringValue");
        info.MboParamsExpanded = info.Objregistry.GetMethodParameters("GetExpandedStringValue");
        info.MboParamsBIN = info.Objregistry.GetMethodParameters("GetBinaryValue");
        info.OmsWMI = new ManagementScope("\\\\" + asset.ScanDestination + "\\root\\cimv2", info.Options);
        info.OmsWMI.Connect();
        asset.AssetType = AssetTypes.Windows;
        Database.ExecuteNonQuery("UPDATE tblAssets SET Assettype = @type WHERE AssetID = @AssetID",
            Database.NewDBParameter("@type", (int)AssetTypes.Windows), Database.NewDBParameter("@AssetID", asset.AssetIdNumeric));
        return true;
    }

    private void UpdateAssetRow(ScanningAsset scanningAsset, DataRow assetRow)
    {
        assetRow["AssetName"] = scanningAsset.AssetName;
        assetRow["Domain"] = scanningAsset.Domain;
        assetRow["IPAddress"] = scanningAsset.IpAddress;
        assetRow["Lastseen"] = scanningAsset.LoggedOn;
    }

    /// <summary>The MAC addresses of the asset's IP-enabled network adapters.</summary>
    private void FillMacAddresses(ScanningAsset asset, IDbConnection connection)
    {
        try
        {
            using var disposer = new ManagementObjectDisposer();
            foreach (var adapter in disposer.Get("Select MACAddress, IPAddress from Win32_NetworkAdapterConfiguration Where IPEnabled = True", asset.WmiInfo.OmsWMI))
            {
                var mac = LocalIpResolver.FormatMac(adapter["MACAddress"]?.ToString());
                if (mac != string.Empty && !asset.MacAddresses.Contains(mac))
                    asset.MacAddresses.AddLast(mac);
                if (string.IsNullOrEmpty(asset.IpAddress) && adapter["IPAddress"] is string[] { Length: > 0 } addresses)
                    asset.IpAddress = addresses[0];
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(asset, ex, "Error getting MAC addresses");
        }
    }

    /// <summary>The configured registry values and the installed software.</summary>
    private void ScanRegistryAndSoftware(ScanningAsset asset, IDbConnection connection)
    {
        RegistryScanner.LSRegistry(asset, "REGISTRY", connection);
        SerialNumberScanner.ScanSoftware(asset, "SOFTWARE", connection);
    }

    /// <summary>The versions of the configured files.</summary>
    private void ScanFileVersions(ScanningAsset asset, IDbConnection connection) => fileScanning.ScanFileVersions(asset, "FILEVERSIONS", connection);

    private void ScanIEActiveX(ScanningAsset asset, IDbConnection connection) => RegistryScanner.LSIEActiveX(asset, "IEACTIVEX", connection);

    private void ScanIEExtensions(ScanningAsset asset, IDbConnection connection) => RegistryScanner.LSIEExtensions(asset, "IEEXTENSIONS", connection);

    private void ScanIEBars(ScanningAsset asset, IDbConnection connection) => RegistryScanner.LSIEBars(asset, "IEBARS", connection);

    private void ScanIEBho(ScanningAsset asset, IDbConnection connection) => RegistryScanner.LSIEBHO(asset, "IEBHO", connection);

    /// <summary>The program folders of the asset, which the file and software scans expand.</summary>
    private void FillProgramFolders(ScanningAsset asset)
    {
        const string currentVersion = @"SOFTWARE\Microsoft\Windows\CurrentVersion";
        const string profileList = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
        asset.Programfiles = RegistryScanner.GetRemoteVariable(asset, RegHive.HKEY_LOCAL_MACHINE, currentVersion, "ProgramFilesDir");
        asset.ProgramfilesX86 = RegistryScanner.GetRemoteVariable(asset, RegHive.HKEY_LOCAL_MACHINE, currentVersion, "ProgramFilesDir (x86)");
        asset.ProgramData = RegistryScanner.GetRemoteVariable(asset, RegHive.HKEY_LOCAL_MACHINE, profileList, "ProgramData");
        asset.AllUsersProfile = RegistryScanner.GetRemoteVariable(asset, RegHive.HKEY_LOCAL_MACHINE, profileList, "AllUsersProfile");
    }

    // Their callers and the fields around them show no work for these (README).
    private void fft(ScanningAsset asset, IDbConnection connection) { }
    private void ScanWindowsClusterLog(ScanningAsset asset, string section, IDbConnection connection) { }
    private void ScanHyperVLog(ScanningAsset asset, string section, IDbConnection connection) { }
    private void fem(ScanningAsset asset, IDbConnection connection) { }
    private void ffs(ScanningAsset asset, IDbConnection connection) { }
    private void fdv(ScanningAsset asset, IDbConnection connection) { }
    private void fdl(ScanningAsset asset) { }
    private void fdo(ScanningAsset asset, IDbConnection connection) { }
    private void fdn(ScanningAsset asset, IDbConnection connection) { }
    private void fdm(ScanningAsset asset, IDbConnection connection) { }
    private void fea(ScanningAsset asset, IDbConnection connection) { }
    private void fer(ScanningAsset asset, IDbConnection connection) { }
    private void fdx(ScanningAsset asset, IDbConnection connection) { }
    private void fdw(ScanningAsset asset) { }
}
