/*
 * Runs the Windows scan of one queued asset per call. ScanOneComputer checks the asset limit,
 * reachability and the credential phase, then reloads the asset's credentials. It then picks the
 * event-log, vCenter or normal scan path from ScanMethod and applies recognition fields. Once the
 * try block is entered, ReleaseScan always runs in the finally block, whether the scan finished,
 * returned early or threw. ReleaseScan updates the processed counter, removes the asset from the
 * shared process table under its lock, sends the asset to recognition, drops its scan progress and
 * disposes its WMI and LAPS resources. HandleCredentialError sorts a failed credential attempt
 * into an access-denied list or a recorded asset error.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Principal;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.Xsl;

using PrineMex;
using PrineMex.Drivers;
using PrineMex.Interfaces;
using PrineMex.Recognition;
using PrineMex.Threading;

using Ralvorix.EF.Toolkit;
using Ralvorix.Scanning;
using Ralvorix.Scanning.Exceptions;
using Ralvorix.Scanning.Windows.AzureAd;
using PrineMex.BL;
using PrineMex.Domain.HWProScan;
using PrineMex.Domain.Macs;
using PrineMex.Domain.Scanning;
using PrineMex.Domain.Wmi;
using PrineMex.Domain.Wmi.Certificates;
using PrineMex.Domain.Wmi.Configuration;
using PrineMex.IBL;
using PrineMex.IBL.AssetChangeLog;
using PrineMex.IBL.CertificateScanning;
using PrineMex.IBL.Credentials;
using PrineMex.IBL.DatabaseCache;
using PrineMex.IBL.DriverScanning;
using PrineMex.IBL.DuplicateMerging;
using PrineMex.IBL.HyperV;
using PrineMex.IBL.PerformanceCounters;
using PrineMex.IBL.Recognition;
using PrineMex.IBL.WindowsCluster;
using PrineMex.Logging;
using PrineMex.Syncer.BL;
using PrineMex.Syncer.BL.Snmp.Snmp.Definitions;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Credentials;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.Shares;
using PrineMex.Utilities.Tools;
using PrineMex.WindowsHello.Definitions;
using Ralvorix.WarrantyScanning;

using Microsoft.Win32;

using QueryManagement;

using SnmpSharpNet;

using SyncData;

/// <summary>
/// ComputerScanner
/// </summary>
[SupportedOSPlatform("windows")]
internal sealed partial class ComputerScanner: IComputerScanning
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="scanConfig">IScanConfig</param>
    /// <param name="db">IDB</param>
    /// <param name="wmiScanningManager">IWmiScanningManager</param>
    /// <param name="monitorScanning">MonitorScanning</param>
    /// <param name="registryScanning">IRegistryScanning</param>
    /// <param name="softwareScanning">SoftwareScanning</param>
    /// <param name="warrantyScanning">IWarrantyScanning</param>
    /// <param name="fileScanning">FileScanning</param>
    /// <param name="eventLogScanning">IEventLogScanning</param>
    /// <param name="activeDirectory">IActiveDirectory</param>
    /// <param name="logonManager">ILogonManager</param>
    /// <param name="performanceCountersManager">IPerformanceCountersManager</param>
    /// <param name="exchangeManager">IExchangeManager</param>
    /// <param name="scanProgress">IScanProgress</param>
    /// <param name="windowsClusterNodeManager">IWindowsClusterNodeManager</param>
    /// <param name="scannedAssetRecognitionManager">IScannedAssetRecognitionManager</param>
    /// <param name="windowsClusterLogManager">IWindowsClusterLogManager</param>
    /// <param name="hyperVLogManager">HyperVLogManager</param>
    /// <param name="assetManager">IAssetManager</param>
    /// <param name="assetCustomManager">IAssetCustomManager</param>
    /// <param name="hypervGuestManager">HypervGuestManager</param>
    /// <param name="scanHistory">IScanHistory</param>
    /// <param name="processTableManager">IProcessTableManager</param>
    /// <param name="lsFallBackListManager">ILsFallBackListManager</param>
    /// <param name="hypervScanning">HypervScanning</param>
    /// <param name="dateTimeService">IDateTimeService</param>
    /// <param name="assetFactory">IAssetFactory</param>
    /// <param name="assetChangeTracker">IAssetChangeTracker</param>
    /// <param name="driverScanningManager">IDriverScanningManager</param>
    /// <param name="scannedCredentialsManager">IScannedCredentialsManager</param>
    /// <param name="certificateScanningManager">ICertificateScanningManager</param>
    /// <param name="recognitionManager">IRecognitionManager</param>
    /// <param name="assetMerger">IAssetMerger</param>
    /// <param name="azureAdScanning">IAzureAdScanning</param>
    /// <param name="assetErrorManager">IAssetErrorManager</param>
    /// <param name="memoryHelper">MemoryHelper</param>
    /// <param name="cleanup">Cleanup</param>
    public ComputerScanner(IScanConfig scanConfig, IDB db, IWmiScanningManager wmiScanningManager, MonitorScanning monitorScanning
        , IRegistryScanning registryScanning, SoftwareScanning softwareScanning, IWarrantyScanning warrantyScanning
        , FileScanning fileScanning, IEventLogScanning eventLogScanning, IActiveDirectory activeDirectory
        , IPerformanceCountersManager performanceCountersManager
        , IExchangeManager exchangeManager, IScanProgress scanProgress
        , IWindowsClusterNodeManager windowsClusterNodeManager, IScannedAssetRecognitionManager scannedAssetRecognitionManager
        , IWindowsClusterLogManager windowsClusterLogManager, IHyperVLogManager hyperVLogManager, IAssetManager assetManager, IAssetCustomManager assetCustomManager
        , IHyperVGuestManager hypervGuestManager, IScanHistory scanHistory, IProcessTableManager processTableManager
        , ILsFallBackListManager lsFallBackListManager, IHypervScanning hypervScanning, IDateTimeService dateTimeService, IAssetFactory assetFactory
        , IAssetChangeTracker assetChangeTracker, IDriverScanningManager driverScanningManager, IScannedCredentialsManager scannedCredentialsManager
        , ICertificateScanningManager certificateScanningManager, IRecognitionManager recognitionManager
        , IAssetMerger assetMerger, ILogonManager logonManager, IAzureAdScanning azureAdScanning, IAssetErrorManager assetErrorManager
        , IMemoryHelper memoryHelper, ICleanup cleanup)
    {
        // Every dependency is required: any null argument throws ArgumentNullException, so the
        // object is never constructed with a missing collaborator and later members can use these
        // fields without null checks.
        this.scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        Database = db ?? throw new ArgumentNullException(nameof(db));
        WmiScanner = wmiScanningManager ?? throw new ArgumentNullException(nameof(wmiScanningManager));
        MonitorScanner = monitorScanning ?? throw new ArgumentNullException(nameof(monitorScanning));
        RegistryScanner = registryScanning ?? throw new ArgumentNullException(nameof(registryScanning));
        SerialNumberScanner = softwareScanning ?? throw new ArgumentNullException(nameof(softwareScanning));
        WarrantyScanner = warrantyScanning ?? throw new ArgumentNullException(nameof(warrantyScanning));
        this.fileScanning = fileScanning ?? throw new ArgumentNullException(nameof(fileScanning));
        EventLogScanner = eventLogScanning ?? throw new ArgumentNullException(nameof(eventLogScanning));
        ActiveDirectoryService = activeDirectory ?? throw new ArgumentNullException(nameof(activeDirectory));
        this.performanceCountersManager = performanceCountersManager ?? throw new ArgumentNullException(nameof(performanceCountersManager));
        this.exchangeManager = exchangeManager ?? throw new ArgumentNullException(nameof(exchangeManager));
        this.scanProgress = scanProgress ?? throw new ArgumentNullException(nameof(scanProgress));
        this.windowsClusterNodeManager = windowsClusterNodeManager ?? throw new ArgumentNullException(nameof(windowsClusterNodeManager));
        AssetRecognition = scannedAssetRecognitionManager ?? throw new ArgumentNullException(nameof(scannedAssetRecognitionManager));
        this.windowsClusterLogManager = windowsClusterLogManager ?? throw new ArgumentNullException(nameof(windowsClusterLogManager));
        this.hyperVLogManager = hyperVLogManager ?? throw new ArgumentNullException(nameof(hyperVLogManager));
        AssetManager = assetManager ?? throw new ArgumentNullException(nameof(assetManager));
        AssetCustomManager = assetCustomManager ?? throw new ArgumentNullException(nameof(assetCustomManager));
        this.hypervGuestManager = hypervGuestManager ?? throw new ArgumentNullException(nameof(hypervGuestManager));
        this.scanHistory = scanHistory ?? throw new ArgumentNullException(nameof(scanHistory));
        this.processTableManager = processTableManager ?? throw new ArgumentNullException(nameof(processTableManager));
        fallBackListManager = lsFallBackListManager ?? throw new ArgumentNullException(nameof(lsFallBackListManager));
        HyperVScanner = hypervScanning ?? throw new ArgumentNullException(nameof(hypervScanning));
        this.dateTimeService = dateTimeService ?? throw new ArgumentNullException(nameof(dateTimeService));
        this.assetFactory = assetFactory ?? throw new ArgumentNullException(nameof(assetFactory));
        AssetChangeTracker = assetChangeTracker ?? throw new ArgumentNullException(nameof(assetChangeTracker));
        this.driverScanningManager = driverScanningManager ?? throw new ArgumentNullException(nameof(driverScanningManager));
        ScannedCredentialsManager = scannedCredentialsManager ?? throw new ArgumentNullException(nameof(scannedCredentialsManager));
        this.certificateScanningManager = certificateScanningManager ?? throw new ArgumentNullException(nameof(certificateScanningManager));
        this.recognitionManager = recognitionManager ?? throw new ArgumentNullException(nameof(recognitionManager));
        this.assetMerger = assetMerger ?? throw new ArgumentNullException(nameof(assetMerger));
        LogonManager = logonManager ?? throw new ArgumentNullException(nameof(logonManager));
        this.azureAdScanning = azureAdScanning ?? throw new ArgumentNullException(nameof(azureAdScanning));
        this.assetErrorManager = assetErrorManager ?? throw new ArgumentNullException(nameof(assetErrorManager));
        this.memoryHelper = memoryHelper ?? throw new ArgumentNullException(nameof(memoryHelper));
        this.cleanup = cleanup ?? throw new ArgumentNullException(nameof(cleanup));
    }
    private readonly PrineMex.BL.IScanConfig scanConfig;
    private readonly PrineMex.Utilities.Data.IDB Database;
    private readonly IWmiScanningManager WmiScanner;
    private readonly MonitorScanning MonitorScanner;
    private readonly SoftwareScanning SerialNumberScanner;
    private readonly IRegistryScanning RegistryScanner;
    private readonly IScanHistory scanHistory;
    private readonly IProcessTableManager processTableManager;
    private readonly ILsFallBackListManager fallBackListManager;
    private readonly PrineMex.IBL.IWarrantyScanning WarrantyScanner;
    private readonly FileScanning fileScanning;
    private readonly IEventLogScanning EventLogScanner;
    private readonly IHypervScanning HyperVScanner;
    private readonly IActiveDirectory ActiveDirectoryService;
    private readonly IPerformanceCountersManager performanceCountersManager;
    private readonly IWindowsClusterNodeManager windowsClusterNodeManager;
    private readonly IExchangeManager exchangeManager;
    private readonly IScanProgress scanProgress;
    private readonly IScannedAssetRecognitionManager AssetRecognition;
    private readonly IWindowsClusterLogManager windowsClusterLogManager;
    private readonly IHyperVLogManager hyperVLogManager;
    private readonly IAssetManager AssetManager;
    private readonly IAssetCustomManager AssetCustomManager;
    private readonly IHyperVGuestManager hypervGuestManager;
    private readonly IDateTimeService dateTimeService;
    private readonly IAssetFactory assetFactory;
    private readonly IAssetChangeTracker AssetChangeTracker;
    private readonly IDriverScanningManager driverScanningManager;
    private readonly IScannedCredentialsManager ScannedCredentialsManager;
    private readonly ICertificateScanningManager certificateScanningManager;
    private readonly IRecognitionManager recognitionManager;
    private readonly IAssetMerger assetMerger;
    private readonly ILogonManager LogonManager;
    private readonly IAzureAdScanning azureAdScanning;
    private readonly IAssetErrorManager assetErrorManager;
    private readonly IMemoryHelper memoryHelper;
    private readonly ICleanup cleanup;
    /// <summary>
    /// Both static fields are resolved from DiContainer once, when the type is first initialized,
    /// and are shared by every instance and scan thread. The container therefore has to be
    /// configured before this class is first touched.
    /// </summary>
    private static readonly IDbContextFactory dbContextFactory = DiContainer.GetInstance<IDbContextFactory>();
    private static readonly IAssetNetworkManager assetNetworkManager = DiContainer.GetInstance<IAssetNetworkManager>();


    // https://learn.microsoft.com/en-us/previous-versions//bb408795(v=technet.10)
    [DllImport("Iphlpapi", EntryPoint = "GetBestRoute", SetLastError = true)]
    internal static extern int GetBestRoute(uint dwDestAddr, uint dwSourceAddr, IntPtr pBestRoute);
    /// <summary>
    /// This overload matches the IntPtr declaration above but lets the marshaller fill a
    /// NativeRouteRow directly. The IntPtr form leaves buffer allocation to the caller. Both return
    /// the native result code, and SetLastError keeps the Win32 error available through
    /// Marshal.GetLastWin32Error.
    /// </summary>
    [DllImport("Iphlpapi", EntryPoint = "GetBestRoute", SetLastError = true)]
    internal static extern int GetBestRoute(uint dwDestAddr, uint dwSourceAddr, out NativeRouteRow pBestRoute);

    /// <summary>
    /// ScanOneComputer
    /// </summary>
    /// <param name="threadInfo">ThreadInfo</param>
    public void ScanOneComputer(ThreadInfo threadInfo)
    {
        // Scans run on worker threads, so the culture is fixed per thread. This also makes the
        // parameterless ToLower() calls on AssetUnique in ReleaseScan culture-independent, so
        // process-table keys match however the machine's culture is set.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        var asset = threadInfo.ScanningAsset;
        if (null == asset)
            return;
        using (var conn = Database.NewDbConnection())
        {
            Database.OpenConn(conn);
            if (scanConfig.IsOverAssetLimit(conn))
            {
                scanProgress.DeleteScan(asset.AssetUnique);
                return;
            }
        }
        var info = asset.WmiInfo;
        // Every WMI connection made for this asset uses a one-minute timeout, since TimeSpan(0, 1,
        // 0) is 60 seconds.
        var op = new ConnectionOptions { Timeout = new TimeSpan(0, 1, 0) };
        info.Options = op;

        try
        {
            // The scan stops only when the IP is non-blank, the asset is unreachable and DontPing
            // is false. For example, an asset with IP set and DontPing true makes IsAssetReachable
            // return false, but !asset.DontPing is false, so the scan continues. A blank IP skips
            // the check entirely. A return here is inside try, so ReleaseScan still runs.
            if (!string.IsNullOrWhiteSpace(asset.IpAddress) && !IsAssetReachable(asset) && !asset.DontPing)
                return;

            // The type is reset before any scanning, so it starts from Unknown on every run and
            // any value from an earlier run does not carry over.
            asset.AssetType = AssetTypes.Unknown;
            Logger.LogSection(LogSection.ScanOneComputer, LogLevel.Calltrace, asset, "Starting Windows scan");
            Logger.LogSection(LogSection.ConnectionManager, LogLevel.Calltrace, asset, "Starting Windows scan");

            // The wait times are keyed by the TableType name. ToDictionary throws on a duplicate
            // key, and that exception is handled by the general catch below.
            asset.TblWaitTime = scanConfig.TsysWaitTime.GetData().ToDictionary(x => x.TableType.ToString(), x => x);

            // When CredentialsLiveCyclePhase returns true, the scan ends here without loading
            // credentials; the finally block still releases the asset.
            if (CredentialsLiveCyclePhase(asset))
                return;

            Logger.LogSection(LogSection.ConnectionManager, LogLevel.Calltrace, asset, "Loading credentials");
            // The order matters here. Held LAPS credentials are disposed before the collection is
            // cleared, so they are released rather than just dropped. Only after that is the set
            // reloaded for the current asset and its old IP address.
            asset.Credentials.DisposeLapsCredentials();
            asset.Credentials.ClearAll();
            asset.Credentials.AddAll(scanConfig.CredentialManager.GetAllCredentialsForAsset(asset, asset.OldIpAddress, false));
            Logger.LogSection(LogSection.ConnectionManager, LogLevel.Calltrace, asset, "Loaded credentials: " + string.Join(", ", asset.Credentials.Get(CredentialFamily.Windows)));

            using (var conn = Database.NewDbConnection())
            {
                Database.OpenConn(conn);
                // An event-log-only request that fails validation for this asset falls back to
                // ScanMethod.Domain. The switch below then takes the default path and runs a
                // normal scan.
                if (asset.ScanMethod == ScanMethod.Eventlog && !IsAssetValidForEventLogOnly(asset, conn))
                    asset.ScanMethod = ScanMethod.Domain;
                switch (asset.ScanMethod)
                {
                    case ScanMethod.Eventlog:
                        DoEventLogOnlyLiveCycle(asset, conn);
                        break;
                    case ScanMethod.VCenter:
                        DoVcenterLiveCycle(asset, conn);
                        break;
                    default:
                        if (!RunNormalScan(asset, conn))
                            return;
                        break;
                }

                // This runs only after a scan path finishes without returning early, and it uses
                // the same open connection before it is disposed.
                AssetRecognition.ReplaceFieldsFromRecognition(asset, null);
            }
        }
#pragma warning disable CA1031 // Do not catch general exception types
        catch (Exception e)
        {
            // Every exception from the scan lands here and is logged rather than rethrown, so one
            // failing asset does not end the calling thread's work.
            HandleScanError(e, asset);
        }
#pragma warning restore CA1031 // Do not catch general exception types
        finally
        {
            // Running in finally makes cleanup independent of how the try block ended: a normal
            // finish, an early return or an exception.
            ReleaseScan(asset);
        }
    }

    /// <summary>
    /// ReleaseScan
    /// </summary>
    /// <param name="asset">ScanningAsset</param>
    private void ReleaseScan(ScanningAsset asset)
    {
        // ReleaseScan is called from ScanOneComputer's finally block. Its steps sit inside their
        // own try so a logging, table or recognition failure cannot escape the finally block. The
        // disposal and garbage-collection steps after that try still run.
        Logger.LogSection(LogSection.ScanOneComputer, LogLevel.Calltrace, asset, "Ending Windows scan");
        try
        {
            scanConfig.IncrementTotalProcessed();
            // Only non-fallback assets are removed from the process table here.
            if (!asset.FallBack)
            {
                Logger.LogSection(LogSection.ScanOneComputer, LogLevel.Calltrace, asset, "Ending Windows scan: No Fallback block - Start");
                // The lock on processTableManager.LockProcessTable covers both the ContainsKey and
                // the Remove, so no other thread can change the shared table between the check and
                // the removal.
                lock (processTableManager.LockProcessTable)
                {
                    try
                    {
                        // Keys are compared in lower case, so removal finds the asset whatever the
                        // case of AssetUnique. vCenter scans are skipped and keep their entry in
                        // the table.
                        if (asset.ScanMethod != ScanMethod.VCenter && processTableManager.ProcessTable.ContainsKey(asset.AssetUnique.ToLower()))
                        {
                            processTableManager.ProcessTable.Remove(asset.AssetUnique.ToLower());
                        }
                        Logger.LogSection(LogSection.ScanOneComputer, LogLevel.Calltrace, asset, "Ending Windows scan: No Fallback block - End");
                    }
                    catch (Exception e)
                    {
                        // A failure to remove the entry is logged only, and the remaining release
                        // steps still run.
                        Logger.DBG(e, "removing asset " + asset.AssetUnique + " from process table during scan one computer");
                    }
                }
            }
            Logger.LogSection(LogSection.ScanOneComputer, LogLevel.Calltrace, asset, "Ending Windows scan: Close WMI connections - Start");

            // The null-conditional check skips connections that are absent or not connected; only
            // live WMI and registry connections get their username replaced with ".".
            if (asset.WmiInfo.OmsWMI?.IsConnected == true)
            {
                asset.WmiInfo.OmsWMI.Options.Username = ".";
            }
            if (asset.WmiInfo.OmsRegistry?.IsConnected == true)
            {
                asset.WmiInfo.OmsRegistry.Options.Username = ".";
            }

            Logger.LogSection(LogSection.ScanOneComputer, LogLevel.Calltrace, asset, "Ending Windows scan: Close WMI connections - End");
            // Recognition is sent before DeleteScan, so the asset's scan progress remains until
            // recognition has been handed the asset.
            AssetRecognition.SendToRecognition(asset);
            scanProgress.DeleteScan(asset.AssetUnique);
        }
#pragma warning disable CA1031 // Do not catch general exception types
        catch (Exception ex)
        {
            // Any failure above skips the rest of this block, for example sending to recognition.
            // It is logged at debug level and not rethrown.
            Logger.DBG(ex, "Error while ending thread");
        }
#pragma warning restore CA1031 // Do not catch general exception types

        // These disposals sit outside the try above, so they run even when the earlier steps
        // failed.
        asset.WmiInfo.Dispose();
        asset.Credentials.DisposeLapsCredentials();
        // The forced collection after each asset can be switched off through
        // scanConfig.NoGCCollect.
        if (!scanConfig.NoGCCollect)
        {
            Logger.LogSection(LogSection.ScanOneComputer, LogLevel.Calltrace, asset, "Ending Windows scan: Force Garbage collector");
            memoryHelper.ForceGarbageCollector();
        }
        Logger.LogSection(LogSection.ScanOneComputer, LogLevel.Calltrace, asset, "Ended Windows scan");
    }

    private static void HandleScanError(Exception e, ScanningAsset asset)
    {
        // A ThreadAbortException is returned from silently and not logged.
        if (e is ThreadAbortException)
        {
            return;
        }
        if (null == asset)
        {
            // The message adds the inner exception's message when there is one, otherwise an empty
            // string. A null asset is logged without asset context.
            Logger.Info(e, "Uncaught error " + (e.InnerException != null ? e.InnerException.Message : "") + " ");
        }
        else
            Logger.Info(asset, e, "Scan one computer - Uncaught error " + (e.InnerException != null ? e.InnerException.Message : "") + " ");
    }

    /// <summary>
    /// HandleCredentialError sorts one failed credential attempt. An access-denied failure means
    /// the credential at index count is added to lstAdminNotMatch, and count must be a valid index
    /// into lstCredentials. Any other failure is recorded on the asset as a normal error.
    /// </summary>
    private static bool HandleCredentialError(IScanningAsset asset, Exception ex, List<ICredential> lstAdminNotMatch, List<ICredential> lstCredentials, int count, bool addError)
    {
        var errorMsg = ex.Message;
        // The message is matched case-insensitively against "0x80070005" and "access denied". The
        // type test is exact, so subclasses of UnauthorizedAccessException do not match unless
        // their message does.
        if (errorMsg.ToLower().Contains("0x80070005") || errorMsg.ToLower().Contains("access denied") || ex.GetType() == typeof(UnauthorizedAccessException))
        {
            // The Contains check keeps lstAdminNotMatch free of duplicates when the same
            // credential fails more than once.
            if (!lstAdminNotMatch.Contains(lstCredentials[count]))
                lstAdminNotMatch.Add(lstCredentials[count]);
        }
        else
        {
            asset.AssetErrors.Add(new AssetError { Errortype = AssetErrorType.Normal, ErrorText = errorMsg });
            addError = true;
        }

        // The flag is only ever set to true, never cleared. For example, addError false plus an
        // "Access Denied" message returns false and lists the credential, while a timeout message
        // returns true and adds an AssetError.
        return addError;
    }
    private bool IsAssetReachable(ScanningAsset asset)
    {
        // The exclusion list is matched by exact IP string. An excluded asset is always reported
        // unreachable, and so is an asset with DontPing set.
        if (scanConfig.TsysIPExclude.GetData().Any(row => row.IP == asset.IpAddress) || asset.DontPing)
            return false;
        // ICMP ping is tried first, with the asset's own timeout, before falling back to a port
        // check.
        if (LocalIpResolver.IsPingableUsingIcmp(asset.IpAddress, asset.PingTimeoutSeconds, out _))
            return true;
        // The asset counts as reachable when CheckPort returns a non-empty string. An IP string
        // that IPAddress.Parse cannot read throws FormatException, which reaches the general catch
        // in ScanOneComputer.
        return !string.IsNullOrEmpty(LocalIpResolver.CheckPort(IPAddress.Parse(asset.IpAddress), out _, 2, false));
    }
}
