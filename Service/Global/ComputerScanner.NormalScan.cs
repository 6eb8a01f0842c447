/*
 * Runs the normal scan of one asset and returns false only when the computer name for an lsTrigger
 * scan or the asset initialisation fails. RunNormalScan first prepares the stored record: FQDN,
 * initialisation, last-tried time, old scan errors, active state and the custom row. It then takes
 * untracked copies of the asset and its custom row. WMI access is decided from an existing
 * connection or a fresh root\default check; with access, ScanWindowsSystem runs the section
 * scanners in a fixed order, otherwise IP and MAC are resolved by other means and a fallback scan
 * may run. The ScanningAsset object is the shared state each step reads and fills, and a
 * service-stop check sits between most steps.
 */
using System;
using System.Data;
using System.Management;
using System.Net;
using Ralvorix.Scanning.Extensions;
using PrineMex.DL;
using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Registry;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Caching;
using PrineMex.Utilities.IpScanning;
using PrineMex.Interfaces;
using PrineMex.Nbtstat;
using PrineMex.VproAmt;

internal sealed partial class ComputerScanner : IComputerScanning
{
    /// <summary>
    /// does normal scanning on asset
    /// </summary>
    private bool RunNormalScan(ScanningAsset asset, IDbConnection connection)
    {
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Starting normal scan");
        // An lsTrigger scan must first obtain its computer name; if that fails the scan ends here,
        // before anything is written for the asset.
        if (asset.ScanMethod == ScanMethod.lsTrigger && !GetComputernameForLsTrigger(asset, connection))
            return false;

        PrineMexLifetime.ThrowIfServiceIsStopping();
        FillFqdn(asset);

        PrineMexLifetime.ThrowIfServiceIsStopping();

        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Init asset");
        // InitAsset is expected to fill AssetID; the check below treats an empty or whitespace ID
        // as a failed init and stops the scan.
        InitAsset(asset, connection);
        if (!IsAssetInitialized(asset))
            return false;

        WriteLastTried(asset, connection);
        DeleteOldScanErrors(asset, connection);
        MakeAssetActiveIfNeeded(asset, connection);

        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Insert custom");
        InsertCompCustomTable(asset, connection);

        // Declared outside the using block so the copies outlive the context; they hold the state
        // from before this scan so the change tracker at the end can compare against it.
        Asset assetAsNoTracking = null;
        AssetCustom assetCustomAsNoTracking = null;

        PrineMexLifetime.ThrowIfServiceIsStopping();

        using (var context = new DatabaseContext(connection))
        {
            assetAsNoTracking = AssetManager.GetAssetAsNoTracking(asset.AssetIdNumeric, context);
            assetCustomAsNoTracking = AssetCustomManager.GetAssetCustomByAssetIdAsNoTracking(asset.AssetIdNumeric, context);
        }

        PrineMexLifetime.ThrowIfServiceIsStopping();

        // True only when the asset already has a connected WMI session; CheckWmiAccess then
        // returns true at once and skips its own probe.
        var flag = ScanWindowsVersion(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        flag = CheckWmiAccess(asset, connection, flag);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fft(asset, connection);

        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Lookup AD async");
        ActiveDirectoryService.ComputerLookupAsync(asset);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        WriteLastTriedForLsTrigger(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanWindowsClusterLog(asset, "WINDOWSCLUSTERLOG", connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        // Full Windows scanning only runs with working WMI; otherwise just network identity (IP,
        // MAC, manufacturer) is gathered, plus an optional fallback scan.
        if (flag)
        {
            ScanWindowsSystem(asset, connection);
        }
        else
        {
            Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "WMI access not ok");
            ResolveIpAddress(asset);
            ResolveMacAddress(asset, connection);
		    
            //Do fallback scanning
            if (scanConfig.TsysAsServersCache.ThisServer.DoFallbackScanning &&
                asset.IsRPCUnavailable)
            {
                // Targets are tried in order and the loop stops at the first one with TCP 135 (RPC
                // endpoint mapper) open, so at most one fallback scan runs; if none answer, no
                // fallback happens.
                foreach (var fallBackTarget in asset.FallBackTargets)
                {
			        // Each attempt replaces asset.PortScanner, so after the loop it refers to the
			        // last target that was checked.
			        asset.PortScanner = new PortScanner(fallBackTarget, 2);
                    if (asset.PortScanner.CheckOpenPortTcp(135))
                    {
                        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Starting fallback");
                        ScanWithFallback(asset, fallBackTarget);
                        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Fallback done");
                        break;
                    }
                }
            }
        }

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fem(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ffs(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        WarrantyScanner.AddAssetIfNeeded(asset, connection);
        ScannedCredentialsManager.SaveScannedCredentials(asset, connection);
        // Uses the copies loaded before scanning, so the change log reflects what this scan
        // altered.
        AssetChangeTracker.AddChangeLogForChangedAsset(assetAsNoTracking, assetCustomAsNoTracking);
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Normal scan done");

        PrineMexLifetime.ThrowIfServiceIsStopping();

        return true;
    }        

    private void ResolveMacAddress(ScanningAsset asset, IDbConnection connection)
    {
        // Without an IP no lookup is possible, so neither the MAC, the manufacturer nor the
        // network info is updated.
        if (asset.IpAddress == string.Empty)
            return;
        // The local resolver is tried first; the NetBIOS probe below runs only if Mac is still
        // blank after it.
        if (string.IsNullOrWhiteSpace(asset.Mac))
        {
            var s = LocalIpResolver.GetMacAddress(IPAddress.Parse(asset.IpAddress), out _, 3, false);
            asset.MacAddresses.AddFirst(s);
        }
        if (string.IsNullOrWhiteSpace(asset.Mac))
        {
            // TryParse means an unparsable address just skips the NetBIOS probe instead of
            // throwing.
            if (IPAddress.TryParse(asset.IpAddress, out var address))
            {
                var netbiosProbeResult = NbtstatProbe.NetbiosProbe(address);
                if (netbiosProbeResult != null)
                    asset.MacAddresses.AddFirst(netbiosProbeResult.MacAddress);
            }
        }
        if (!string.IsNullOrWhiteSpace(asset.Mac))
        {
            // The manufacturer is derived from the MAC; an empty result writes nothing.
            asset.Manufacturer = LocalIpResolver.GetManufacturer(asset.Mac, scanConfig);
            // The SQL only fills a manufacturer that is empty and not locked, so an existing or
            // locked value is never overwritten.
            if (asset.Manufacturer != string.Empty)
                Database.ExecuteNonQuery(connection,
                    @"UPDATE tblAssetCustom SET Manufacturer = @Manufacturer, Lastchanged = GETDATE() WHERE assetID = @AssetId AND
                                (ManufacturerLock = 0 OR ManufacturerLock IS NULL) AND (Manufacturer = '' OR Manufacturer IS NULL)",
                    Database.NewDBParameter("@Manufacturer", asset.Manufacturer), Database.NewDBParameter("@AssetId", asset.AssetID));
        }
        
        // Runs whenever an IP is known, even if no MAC was found.
        AssetNetworkUpdater.UpdateNetworkInfo(asset, connection, scanConfig);
    }
	
    /// <summary>
    /// Does nothing when an IP is already set.
    /// </summary>
    private static void ResolveIpAddress(ScanningAsset asset)
    {
        if (asset.IpAddress != string.Empty)
            return;
        try
        {
            // The first DNS address is used; a host with no addresses makes [0] throw, which falls
            // into the catch like a failed lookup.
            var ipAddress = Dns.GetHostAddresses(asset.AssetName)[0];
            asset.IpAddress = ipAddress.ToString();
        }
        catch
        {
            try
            {
                // Retries with the FQDN's first label only, e.g. "pc01.corp.local" becomes "pc01";
                // if this also fails the exception is swallowed and IpAddress stays empty.
                if (!string.IsNullOrEmpty(asset.FQDN) && asset.FQDN.Contains('.'))
                {
                    var ipAddress = Dns.GetHostAddresses(asset.FQDN.Substring(0, asset.FQDN.IndexOf(".")))[0];
                    asset.IpAddress = ipAddress.ToString();
                }
            }
            catch
            {
            }
        }
    }

    private void ScanWindowsSystem(ScanningAsset asset, IDbConnection connection)
    {
        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanHyperVIfSupported(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        FillLastScannedTimes(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Getting MAC");
        // MACs are gathered before UpdateAssetMac, which writes nothing when none are found.
        FillMacAddresses(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        UpdateAssetMac(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Scanning Sytem info");
        // System info is read before CheckRenamedComputer and the merge checks that follow.
        ScanCompSysProd(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanCompSystem(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        Logger.LogSection(LogSection.AssetManagement, LogLevel.DEBUG, asset, "Checking renamed");
        CheckRenamedComputer(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
	    Logger.LogSection(LogSection.AssetManagement, LogLevel.DEBUG, asset, "Checking existing hyperv guest in db");
	    CheckAndMergeHyperVGuestVmIntoWindowsAsset(asset, connection);
	
	    PrineMexLifetime.ThrowIfServiceIsStopping();
	    Logger.LogSection(LogSection.AssetManagement, LogLevel.DEBUG, "Checking existing Azure device in db");
	    CheckAndMergeAzureAssetIntoWindowsAsset(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fdv(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        MakeAssetActiveIfEnabled(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        asset.Windir = RegistryScanner.GetRemoteVariable(asset, RegistryValues.WinDir.RegHive, RegistryValues.WinDir.Key, RegistryValues.WinDir.Value);
        asset.SystemRoot = RegistryScanner.GetRemoteVariable(asset, RegistryValues.SystemRoot.RegHive, RegistryValues.SystemRoot.Key, RegistryValues.SystemRoot.Value);
        // The drive letter is the first character of SystemRoot, e.g. "C:\Windows" gives "C".
        asset.SystemDrive = asset.SystemRoot.Substring(0, 1);
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Scanning registry and software");

        ScanRegistryAndSoftware(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fdl(asset);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanFileVersions(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanIEActiveX(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanIEExtensions(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanIEBars(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanIEBho(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fdo(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fdn(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fdm(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanMonitorsAndSerialNumber(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanMappedDrives(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        // Last-seen and scanned-by are written only on this path, that is, only when WMI access
        // succeeded.
        WriteLastSeen(asset, connection);
        WriteScannedBy(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fea(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        fer(asset, connection);
        fdx(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
	    AwsAssetCheckAndMerge(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Scanning eventlog");
        ScanEventLog(asset, connection);

        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Scanning uptime");
        ScanUptime(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        ScanVproAmt(asset, connection);

        PrineMexLifetime.ThrowIfServiceIsStopping();
        // Any exception from fdw or the shutdown/reboot call is logged at debug level and
        // swallowed, so RunNormalScan still goes on to its final steps.
        try
        {
            fdw(asset);

            PrineMexLifetime.ThrowIfServiceIsStopping();
            // 0 means no action; 1 builds a shutdown (-s) command and any other value a reboot
            // (-r), both forced (-f), delayed by ShutdownTime seconds (-t) and carrying a comment
            // (-c).
            if (asset.RebootShutdownAfterScan == 0)
                return;
            Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Rebooting/shutting down");

            var commandLine = asset.RebootShutdownAfterScan == 1
	            ? $@"shutdown -s -f -t {asset.ShutdownTime} -c ""Remote Shutdown"""
	            : $@"shutdown -r -f -t {asset.ShutdownTime} -c ""Remote Reboot""";
            // Remote targets get impersonation and enabled privileges on the WMI options; the
            // local server gets a scope without options, since WMI does not accept credentials for
            // local connections.
            if (!string.Equals(asset.AssetName, scanConfig.ThisServer, StringComparison.CurrentCultureIgnoreCase))
            {
                asset.WmiInfo.Options.Impersonation = ImpersonationLevel.Impersonate;
                asset.WmiInfo.Options.Authentication = AuthenticationLevel.Default;
                asset.WmiInfo.Options.EnablePrivileges = true;
            }

            var managementScopeDisposer = string.Equals(asset.AssetName, scanConfig.ThisServer, StringComparison.CurrentCultureIgnoreCase)
	            ? new ManagementScopeDisposer($"\\\\{asset.AssetName}\\ROOT\\CIMV2")
	            : new ManagementScopeDisposer($"\\\\{asset.AssetName}\\ROOT\\CIMV2", asset.WmiInfo.Options);
            using (managementScopeDisposer)
            {
	            var managementPath = new ManagementPath("Win32_Process");
	            using var managementClass = new ManagementClass(managementScopeDisposer.Scope, managementPath, null);
	            using var managementClass1 = new ManagementClass("Win32_ProcessStartup");
	            // The scope is connected before the startup class is attached to it so both
	            // classes share the live connection.
	            managementScopeDisposer.Scope.Connect();
	            managementClass1.Scope = managementScopeDisposer.Scope;
                managementClass1["CreateFlags"] = 0x01000000;
	            using var methodParameters = managementClass.GetMethodParameters("Create");
                methodParameters["CommandLine"] = commandLine;
                methodParameters["ProcessStartupInformation"] = managementClass1;
                // Win32_Process.Create launches the shutdown command on the target; its return
                // value is not read, so only exceptions reach the log.
                managementClass.InvokeMethod("Create", methodParameters, null);
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(asset, ex, "Error getting process startup via wmi during do normal scan");
        }
    }

    /// <summary>
    /// Returns the incoming flag when it is already true or when the root\default probe fails,
    /// which leaves it false.
    /// </summary>
    private bool CheckWmiAccess(ScanningAsset asset, IDbConnection connection, bool flag)
    {
        if (flag)
            return flag;
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Checking WMI");
        if (!CheckWMI("root\\default", asset, connection, CheckWMIInitialAccessOK))
            return flag;

        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "WMI check OK");
        // On success it fills the same version, last-logon and program-folder data as
        // ScanWindowsVersion, so both paths leave the asset equally prepared.
        flag = true;
        WmiScanner.GetWindowsVersion(asset, connection, false);
        FillLastLogon(asset, connection);
        FillProgramFolders(asset);

        return flag;
    }

    private bool ScanWindowsVersion(ScanningAsset asset, IDbConnection connection)
    {
        // The != true test treats a missing WMI object or an unknown connection state as not
        // connected.
        if (asset.WmiInfo.OmsWMI?.IsConnected != true)
            return false;

        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Scanning Windows version");
        WmiScanner.GetWindowsVersion(asset, connection, false);
        FillLastLogon(asset, connection);
        FillProgramFolders(asset);
        return true;
    }

    private void ScanMappedDrives(ScanningAsset asset, IDbConnection connection)
    {
        // Mapped drives are only read when a logged-on user's SID is known, and not once scanning
        // has been stopped.
        if (asset.LoggedOnUserSID != string.Empty && !asset.StopScanning)
        {
            RegistryScanner.LSMappeddrives(asset, "MAPPEDDRIVES", connection);
        }
    }

    private void ScanHyperVIfSupported(ScanningAsset asset, IDbConnection connection)
    {
        // && binds tighter than ||: passes for Vista or later with product type other than 1
        // (workstation in WMI), or for Win8 and later of any type. E.g. a Windows 7 workstation is
        // skipped, Server 2008 passes, a Windows 10 workstation passes by the second clause.
        if (asset.IsVistaOrLater && asset.WindowsProductType != 1 || asset.WindowsVersion >= WindowsVersion.Win8)
        {
            var data = scanConfig.TsysWaitTime.GetData((int) sTSysWaitTimes.HyperV);
            // Only the Always and USER modes allow Hyper-V scanning; any other mode returns
            // silently.
            if (data.Mode != ScanItemMode.Always && data.Mode != ScanItemMode.USER)
                return;
            using var context = new DatabaseContext(connection);
            ScanHyperVWhenDue(asset, connection, data, context);
            return;
        }
        Logger.LogSection(LogSection.HyperV, LogLevel.DEBUG, asset, "Windows version cannot be a HyperV: " + asset.WindowsVersion + ", Type: " + asset.WindowsProductType);
    }

    private void FillLastLogon(ScanningAsset asset, IDbConnection connection)
    {
        // The last logon is looked up only when no user name is known yet, and never for
        // EOLEnforcer scans.
        if (asset.UserName == string.Empty && asset.ScanMethod != ScanMethod.EOLEnforcer)
            LogonManager.GetLastLogon(asset, connection, Database);
    }

    private void MakeAssetActiveIfNeeded(ScanningAsset asset, IDbConnection connection)
    {
        // Returns unless MAKEACTIVE is set and the scan method is one of the three not-responding
        // kinds; MakeAssetActiveIfEnabled covers every other method, so for a given scan method at
        // most one of the two applies.
        if (!scanConfig.TsysAsServersCache.ThisServer.MAKEACTIVE || asset.ScanMethod != ScanMethod.IPNotResponding && asset.ScanMethod != ScanMethod.IPNotInRange && asset.ScanMethod != ScanMethod.IPRangeNotResponding)
            return;
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Making active");
        MakeAssetActive(asset, connection);
    }

    private static bool IsAssetInitialized(ScanningAsset asset)
    {
        // Any non-blank AssetID counts as initialised.
        if (!string.IsNullOrWhiteSpace(asset.AssetID))
            return true;
        Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Init failed");
        return false;
    }

    private void FillFqdn(ScanningAsset asset)
    {
        // The directory is only queried for domain members without a stored FQDN.
        if (asset.FQDN == string.Empty && asset.PartOfDomain)
            asset.FQDN = ActiveDirectoryService.GetComputerFqdn(asset, LogSection.ScanningAsset);
    }

    private void ScanHyperVWhenDue(ScanningAsset asset, IDbConnection connection, ScannedItemInterval data, DatabaseContext context)
    {
        // A full scan ignores the wait interval; otherwise IsScanNow decides from the wait days
        // and mode.
        if (asset.ScanMethod == ScanMethod.fullScan ||
            AssetManager.IsScanNow(asset.AssetIdNumeric,data.WaitDays, data.Mode,LogSection.HyperV,context))
        {
            Logger.LogSection(LogSection.HyperV, LogLevel.DEBUG, asset, "Scanning HyperV");
            // The Hyper-V log is only scanned when the Hyper-V scan itself reports success.
            if (HyperVScanner.ScanHyperV(asset, connection))
                ScanHyperVLog(asset, "HYPERVLOG", connection);
        }
        else
            Logger.LogSection(LogSection.HyperV, LogLevel.DEBUG, asset, "No scanning to be done (no wait time exceeded).");
    }

    private void FillLastScannedTimes(ScanningAsset asset, IDbConnection connection)
    {
        // A failure is logged at info level and the scan carries on with whatever
        // SectionLastScannedTimes already held.
        try
        {
            Logger.LogSection(LogSection.ScanningAsset, LogLevel.DEBUG, asset, "Filling last scanned");
            using var context = new DatabaseContext(connection);
            asset.SectionLastScannedTimes = AssetManager.GetLastScannedTimes(asset.AssetIdNumeric, context);
        }
        catch (Exception ex)
        {
            Logger.Info(asset, ex, "Error during do normal scan");
        }         
    }

    private void UpdateAssetMac(ScanningAsset asset, IDbConnection connection)
    {
        // With a known MAC the unknown-device entry is removed, the asset is sent to recognition
        // and the MAC is stored on the asset row.
        if (string.IsNullOrWhiteSpace(asset.Mac))
            return;
        DeleteUnknownDevice(asset, connection);
        AssetRecognition.SendToRecognition(asset);
        Database.ExecuteNonQuery("UPDATE tblAssets SET Mac=@mac WHERE AssetID=@assetId", Database.NewDBParameter("@mac", asset.Mac), Database.NewDBParameter("@assetId", asset.AssetIdNumeric));
    }

    private void ScanCompSysProd(ScanningAsset asset, IDbConnection connection)
    {
        if (!asset.StopScanning)
            WmiScanner.LSCompsysprod(asset, "COMPSYSPROD", connection);
    }

    private void ScanCompSystem(ScanningAsset asset, IDbConnection connection)
    {
        if (!asset.StopScanning)
            WmiScanner.LSCompSystem(asset, "COMPSYSTEM", connection);
    }

    private void MakeAssetActiveIfEnabled(ScanningAsset asset, IDbConnection connection)
    {
        // Covers the scan methods that MakeAssetActiveIfNeeded leaves out, so each asset with
        // MAKEACTIVE set can be activated by one path or the other.
        if (scanConfig.TsysAsServersCache.ThisServer.MAKEACTIVE && asset.ScanMethod != ScanMethod.IPNotResponding && asset.ScanMethod != ScanMethod.IPNotInRange && asset.ScanMethod != ScanMethod.IPRangeNotResponding)
            MakeAssetActive(asset, connection);
    }

    private static void ScanVproAmt(ScanningAsset asset, IDbConnection connection)
    {
        if (!asset.StopScanning)
            VproAmt.GetVproAMT(asset, connection);
    }

    private void ScanUptime(ScanningAsset asset, IDbConnection connection)
    {
        // Uptime additionally requires OkToScan("UPTIME") to allow the section.
        if (!asset.StopScanning && asset.OkToScan("UPTIME"))
            WmiScanner.LSUptime(asset, connection);
    }

    private void ScanEventLog(ScanningAsset asset, IDbConnection connection)
    {
        if (!asset.StopScanning)
            EventLogScanner.LsEventLog(asset, "EVENTLOG", connection);
    }

    private void ScanMonitorsAndSerialNumber(ScanningAsset asset, IDbConnection connection)
    {
        // Each scanner re-checks StopScanning, so a stop set by the monitor scan also skips the
        // license key scan.
        if (!asset.StopScanning)
            MonitorScanner.ScanMonitors(asset, "MONITOR", connection);
        if (!asset.StopScanning)
            SerialNumberScanner.ScanLicenseKeys(asset, "SERIALNUMBER", connection);
    }
}
