using Ralvorix.EF.Toolkit;
using Ralvorix.FeatureToggles;
using Ralvorix.PassiveScanning.Domain;
using Ralvorix.Scanning.Extensions;
using PrineMex.BL;
using PrineMex.BL.CertificateScanning;
using PrineMex.BL.DatabaseCache;
using PrineMex.BL.DriverScanning;
using PrineMex.BL.Echo;
using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.CertificateScanning;
using PrineMex.Domain.DriverScanning;
using PrineMex.Domain.Echo;
using PrineMex.Domain.Enums;
using PrineMex.Domain.HyperV;
using PrineMex.Domain.Recognition;
using PrineMex.Domain.Scanning;
using PrineMex.Domain.SQL_Server;
using PrineMex.Domain.WindowsCluster;
using PrineMex.IBL;
using PrineMex.IBL.CertificateScanning;
using PrineMex.IBL.Credentials;
using PrineMex.IBL.DatabaseCache;
using PrineMex.IBL.DriverScanning;
using PrineMex.IBL.Helper;
using PrineMex.IBL.HyperV;
using PrineMex.IBL.Recognition;
using PrineMex.IBL.WindowsCluster;
using PrineMex.IDL.Echo;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Caching;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.Hashing;
using PrineMex.Utilities.SerialNumbers;
using PrineMex.Utilities.Sql;
using PrineMex.Utilities.Strings;
using PrineMex.Utilities.Wmi;
using PrineMex.Utilities.Xml;
using PrineMex;
using PrineMex.BaseClasses.PushScanning;
using PrineMex.EventLogScanning;
using PrineMex.Interfaces;
using PrineMex.Recognition;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Domain = PrineMex.Domain;
using Monitor = PrineMex.Utilities.BaseClasses.Monitor;


/// <summary>
/// One instance holds the two throttle timestamps below, so the once-a-minute limits in PushIt and
/// GetScanFallBackFile apply per instance. All other shared state lives in the injected managers,
/// and each of them is guarded by its own lock object.
/// </summary>
internal sealed class PushScanner : IPushScanning
{
    private readonly IScanConfig _scanConfig;
    private readonly IDB _db;
    private readonly IComputerScanning _computerScanning;
    private readonly MonitorScanning _monitorScanning;
    private readonly IWarrantyScanning _warrantyScanning;
    private readonly IActiveDirectory _activeDirectory;
    private readonly IEventLogScanning _eventLogScanning;
    private readonly IWmiScanningManager _wmiScanningManager;
    private readonly ISqlServerManager _sqlServerManager;
    private readonly IWindowsClusterNodeManager _windowsClusterNodeManager;
    private readonly IWindowsClusterLogManager _windowsClusterLogManager;
    private readonly IHyperVLogManager _hyperVLogManager;
    private readonly INtlogMessageManager _ntLogMessageManager;
    private readonly IProcessTableManager _processTableManager;
    private readonly IPushWaitQueueManager _pushWaitQueueManager;
    private readonly IEchoManager _echoManager;
    private readonly ILsFallBackListManager _lsFallBackListManager;
    private readonly IHypervScanning _hypervScanning;
    private readonly IDbContextFactory _dbContextFactory;
    private readonly IDateTimeService _dateTimeService;
    private readonly Ralvorix.Scanning.IAssetFactory _assetFactory;
    private readonly IAssetManager _assetManager;
    private readonly IDriverScanningManager _driverScanningManager;
    private readonly ICertificateScanningManager _certificateScanningManager;
    private readonly ISystemInfoHelper _systemInfoHelper;
    private readonly ILocalInstallationNotificationManager _localInstallationNotificationManager;
    private readonly ILogonManager _logonManager;
    private readonly IScannedCredentialsManager _scannedCredentialsManager;
    private readonly IScannedAssetRecognitionManager _scannedAssetRecognitionManager;
    private readonly IRecognitionManager _recognitionManager;
    /// <summary>
    /// Database time of the last import-folder sweep. PushIt sweeps again only once this is more
    /// than a minute older than the current database time.
    /// </summary>
    private DateTime _lastScanTime;
    /// <summary>
    /// Database time of the last fallback file check. GetScanFallBackFile uses it the same way, as
    /// a one-minute throttle kept apart from the import sweep.
    /// </summary>
    private DateTime _lastFallBackTime;
    /// <summary>
    /// Concrete software saver, used only for the SOFTWARE section in SaveDataFromTheExtractedXml.
    /// Pushed software skips the generic DataTable merge.
    /// </summary>
    private readonly SoftwareScanning _softwareScanning;

    /// <summary>
    /// Every dependency is required. A null argument throws ArgumentNullException with that
    /// parameter's name, so a half-built instance can never exist.
    /// </summary>
    public PushScanner(IScanConfig scanConfig, IDB db, IComputerScanning computerScanning, MonitorScanning monitorScanning,
        IWarrantyScanning warrantyScanning, IActiveDirectory activeDirectory, IEventLogScanning eventLogScanning,
        IWmiScanningManager wmiScanningManager, ISqlServerManager sqlServerManager,
        IWindowsClusterNodeManager windowsClusterNodeManager, IWindowsClusterLogManager windowsClusterLogManager,
        IHyperVLogManager hyperVLogManager, INtlogMessageManager ntlogMessageManager,
        IProcessTableManager processTableManager, IPushWaitQueueManager pushWaitQueueManager, IEchoManager echoManager,
        ILsFallBackListManager lsFallBackListManager, IHypervScanning hypervScanning,
        IDbContextFactory dbContextFactory, IDateTimeService dateTimeService,
        Ralvorix.Scanning.IAssetFactory assetFactory, IAssetManager assetManager,
        IDriverScanningManager driverScanningManager, ICertificateScanningManager certificateScanningManager,
        ISystemInfoHelper systemInfoHelper, ILocalInstallationNotificationManager localInstallationNotificationManager,
        ILogonManager logonManager, IScannedCredentialsManager scannedCredentialsManager,
        IScannedAssetRecognitionManager scannedAssetRecognitionManager, IRecognitionManager recognitionManager,
        SoftwareScanning softwareScanning)
    {
        _scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _computerScanning = computerScanning ?? throw new ArgumentNullException(nameof(computerScanning));
        _monitorScanning = monitorScanning ?? throw new ArgumentNullException(nameof(monitorScanning));
        _warrantyScanning = warrantyScanning ?? throw new ArgumentNullException(nameof(warrantyScanning));
        _activeDirectory = activeDirectory ?? throw new ArgumentNullException(nameof(activeDirectory));
        _eventLogScanning = eventLogScanning ?? throw new ArgumentNullException(nameof(eventLogScanning));
        _wmiScanningManager = wmiScanningManager ?? throw new ArgumentNullException(nameof(wmiScanningManager));
        _sqlServerManager = sqlServerManager ?? throw new ArgumentNullException(nameof(sqlServerManager));
        _windowsClusterNodeManager = windowsClusterNodeManager ?? throw new ArgumentNullException(nameof(windowsClusterNodeManager));
        _windowsClusterLogManager = windowsClusterLogManager ?? throw new ArgumentNullException(nameof(windowsClusterLogManager));
        _hyperVLogManager = hyperVLogManager ?? throw new ArgumentNullException(nameof(hyperVLogManager));
        _ntLogMessageManager = ntlogMessageManager ?? throw new ArgumentNullException(nameof(ntlogMessageManager));
        _processTableManager = processTableManager ?? throw new ArgumentNullException(nameof(processTableManager));
        _pushWaitQueueManager = pushWaitQueueManager ?? throw new ArgumentNullException(nameof(pushWaitQueueManager));
        _echoManager = echoManager ?? throw new ArgumentNullException(nameof(echoManager));
        _lsFallBackListManager = lsFallBackListManager ?? throw new ArgumentNullException(nameof(lsFallBackListManager));
        _hypervScanning = hypervScanning ?? throw new ArgumentNullException(nameof(hypervScanning));
        _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
        _dateTimeService = dateTimeService ?? throw new ArgumentNullException(nameof(dateTimeService));
        _assetFactory = assetFactory ?? throw new ArgumentNullException(nameof(assetFactory));
        _assetManager = assetManager ?? throw new ArgumentNullException(nameof(assetManager));
        _driverScanningManager = driverScanningManager ?? throw new ArgumentNullException(nameof(driverScanningManager));
        _certificateScanningManager = certificateScanningManager ?? throw new ArgumentNullException(nameof(certificateScanningManager));
        _systemInfoHelper = systemInfoHelper ?? throw new ArgumentNullException(nameof(systemInfoHelper));
        _localInstallationNotificationManager = localInstallationNotificationManager ?? throw new ArgumentNullException(nameof(localInstallationNotificationManager));
        _logonManager = logonManager ?? throw new ArgumentNullException(nameof(logonManager));
        _scannedCredentialsManager = scannedCredentialsManager ?? throw new ArgumentNullException(nameof(scannedCredentialsManager));
        _scannedAssetRecognitionManager = scannedAssetRecognitionManager ?? throw new ArgumentNullException(nameof(scannedAssetRecognitionManager));
        _recognitionManager = recognitionManager ?? throw new ArgumentNullException(nameof(recognitionManager));
        _softwareScanning = softwareScanning ?? throw new ArgumentNullException(nameof(softwareScanning));

        // Both throttles start one minute in the past, so the first call is due as soon as
        // database time moves on. For example, constructing at 10:00:00 stores 09:59:00, and a
        // call at 10:00:05 compares 09:59:00 < 09:59:05, which is true, so the call runs.
        _lastScanTime = _dateTimeService.GetDatabaseDateTime().AddMinutes(-1);
        // The fallback throttle starts at the same moment, so the first fallback check also
        // becomes due right away.
        _lastFallBackTime = _lastScanTime;
    }

    /// <summary>
    /// Static and shared by all instances. The parameterless UnicodeEncoding and UTF32Encoding
    /// constructors give little-endian UTF-16 and UTF-32. The array order is the probing order that
    /// ReadCompressedFile uses.
    /// </summary>
    private static readonly Encoding[] Encodings = new Encoding[] { new UnicodeEncoding(), new UTF8Encoding(), new UTF32Encoding(), new ASCIIEncoding() };

    /// <summary>
    /// Each call does at most one unit of work: it processes one dequeued scan, or, only when the
    /// queue was empty, it sweeps the import folder. No exception leaves this method; everything is
    /// logged at error level.
    /// </summary>
    public void PushIt()
    {
        // Sets the calling thread's culture to invariant for the rest of that thread's life.
        // Parsing later in the chain that relies on the current culture, such as Convert.ToDecimal
        // on WinSAT scores, then reads '.' as the decimal point whatever the server locale.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        try
        {
            bool timeIsDue = false;

            LsScanInfo LsScanInfo = null;

            // Without a license nothing is dequeued. Queued scans stay in the queue until a later
            // call finds a license.
            if (!_scanConfig.LicenseCache.HasLicense)
            {
                return;
            }

            // The lock covers only the dequeue and the throttle decision. The long import work
            // runs after the lock is released, so producers adding to the queue are not blocked
            // while a scan is saved.
            lock (_pushWaitQueueManager.LockPushWaitQueue)
            {
                if (_pushWaitQueueManager.PushWaitQueue.Count > 0)
                {
                    // Only one item is taken per call, so a backlog of N scans needs N calls to
                    // PushIt.
                    LsScanInfo = _pushWaitQueueManager.PushWaitQueue.Dequeue();
                    WriteStatusMsg(LsScanInfo, "Scanfile dequeued", LogLevel.Debug);
                    WriteStatusMsg(LsScanInfo,
                        $"{_pushWaitQueueManager.PushWaitQueue.Count} files left in the queue",
                        LogLevel.Debug);
                }
                else
                {
                    // The folder sweep is considered only when the queue is empty, so a steady
                    // queue delays file imports. Because the timestamp is updated inside the same
                    // lock, two concurrent callers cannot both decide to sweep in the same minute.
                    if (_lastScanTime < _dateTimeService.GetDatabaseDateTime().AddMinutes(-1))
                    {
                        timeIsDue = true;
                        // Database time is read again here rather than reused from the comparison,
                        // so the stored value is the moment the sweep was granted.
                        _lastScanTime = _dateTimeService.GetDatabaseDateTime();
                    }
                }
            }

            if (LsScanInfo != null)
            {
              // ProcessPushInfo catches and logs its own failures, so a broken scan cannot stop
              // the folder sweep from being considered on later calls.
              ProcessPushInfo(LsScanInfo);
            }

            if (timeIsDue)
            {
                // The sweep runs outside the lock. Files found in the folder are processed within
                // this call, one after another.
                ImportAllFiles();
            }
        }
        catch (Exception ex)
        {
            // The error is logged and swallowed, so whatever scheduler calls PushIt keeps calling
            // it.
            Logger.Error("Error during push it", ex);
        }
    }

    /// <summary>
    /// Feeds the already decompressed payload of a queued scan into ProcessScanXml with an empty
    /// method description. Because the description is empty, ImportScanXml stamps LoggedOn with the
    /// current database time instead of parsing it from the XML.
    /// </summary>
    private void ProcessPushInfo(LsScanInfo pushInfo)
    {
        try
        {
            WriteStatusMsg(LsScanInfo: pushInfo, sMsg: "Saving Windows scan");
            ProcessScanXml(pushInfo.DecompressedData, pushInfo);
            WriteStatusMsg(LsScanInfo: pushInfo, sMsg: "Saving Windows scan finished");
        }
        catch (Exception ex)
        {
            // The log label depends only on the scan's source flag, which tells agent failures and
            // push failures apart in the error log.
            bool FromLsAgentscanning = pushInfo.FromLsAgent;
            Logger.Error("ProcessPushInfo " + (FromLsAgentscanning ? "LsAgentscanning": "Pushscanning"), ex);
        }
    }

    /// <summary>
    /// Runs at most once per minute of database time. For each fallback entry that
    /// IsOlderThanScanTimeThreshold accepts, it lists the *.ls.txt files in the LSDeployment folder
    /// on the asset's C$ admin share and moves them into the local import folder. It then marks the
    /// entry Import, so the next folder sweep in PushIt picks the files up as ordinary push files.
    /// </summary>
    public void GetScanFallBackFile()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        
        try
        {
            if (!_scanConfig.LicenseCache.HasLicense)
            {
                return;
            }

            bool checkDone = false;

            // The throttle is checked and advanced without a lock. The fallback list itself is
            // locked further down.
            if (_lastFallBackTime < _dateTimeService.GetDatabaseDateTime().AddMinutes(-1))
            {
                checkDone = true;
                _lastFallBackTime = _dateTimeService.GetDatabaseDateTime();
            }

            if (!checkDone)
            {
                return;
            }

            // The fallback list stays locked for all the network file operations below. Other code
            // that adds to or removes from the list waits until every entry has been tried.
            lock (_lsFallBackListManager.LockLsFallBackList)
            {
                foreach (FallBackClass fallBackClass in _lsFallBackListManager.LsFallBackProcessList.Select(e => e.Value)
                             .Where(IsOlderThanScanTimeThreshold))
                {
                    try
                    {
                        // The UNC path is built from the asset's IP address and the fixed
                        // deployment folder. Only names matching *.ls.txt are taken.
                        string[] files =
                            Directory.GetFiles(@"\\" + fallBackClass.MyScanningAsset.IpAddress + @"\C$\Windows\LSDeployment\", "*.ls.txt");

                        foreach (var file in files)
                        {
                            // File.Move does not overwrite. If a file of the same name is already
                            // in the import folder, the move throws, the catch below logs it, and
                            // Import stays false, so the entry is tried again on a later call.
                            System.IO.File.Move(file, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", Path.GetFileName(file)));
                            System.IO.File.Delete(file);
                        }

                        // Set only after every file in the folder has been moved. One failure
                        // leaves the whole entry unmarked, but the files already moved are gone
                        // from the share and will not be moved twice.
                        fallBackClass.Import = true;
                    }
                    catch (Exception ex)
                    {
                        // Per-entry failures, such as an unreachable share or access denied, are
                        // logged at debug level and the loop goes on to the next entry.
                        Logger.LogSection(LogSection.PushFallback, LogLevel.Debug, fallBackClass.MyScanningAsset,
                            "Failure when transferring pushfile. " + ex, LoggingType.Info);
                    }


                }
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Error during get scan fall back file");
        }
    }

    /// <summary>
    /// Gives up on fallback entries that have waited more than twenty minutes. Each such asset is
    /// removed from the fallback list and from the process table. First-scan assets are also given
    /// an IP address, MAC address, manufacturer and network info, so they are not left empty.
    /// </summary>
    public void ScanFallBack()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        // The connection is created before the license check. The using declaration disposes it on
        // every path, including the early return, and the finally block also closes it.
        using var myConnection = _db.NewDbConnection();
        try
        {
            if (!_scanConfig.LicenseCache.HasLicense)
            {
                return;
            }

            // Takes a snapshot of the expired assets under the lock and processes them outside it,
            // so DNS and MAC lookups never hold the fallback list.
            List<IScanningAsset> assetsToScanLater = new();
            lock (_lsFallBackListManager.LockLsFallBackList)
            {
                // Entries qualify when their Date is more than twenty minutes before the current
                // database time. For example, an entry dated 10:00 is first picked up by a call
                // after 10:20.
                foreach (IScanningAsset asset in _lsFallBackListManager.LsFallBackProcessList
                             .Where(e => e.Value.Date < _dateTimeService.GetDatabaseDateTime().AddMinutes(-20))
                             .Select(e => e.Value.MyScanningAsset))
                {
                    assetsToScanLater.Add(asset);
                }
            }

            _db.OpenConn(myConnection);

            foreach (IScanningAsset tmpAsset in assetsToScanLater)
            {
                // Checked again under the lock, because between the snapshot and now another path,
                // such as the finally block of GetData, may already have removed the same key.
                // Keys are the lower-cased AssetUnique.
                lock (_lsFallBackListManager.LockLsFallBackList)
                {
                    if (_lsFallBackListManager.LsFallBackProcessList.ContainsKey(tmpAsset.AssetUnique.ToLower()))
                    {
                        _lsFallBackListManager.LsFallBackProcessList.Remove(tmpAsset.AssetUnique.ToLower());
                    }
                }


                Logger.LogSection(LogSection.PushFallback, LogLevel.Debug, tmpAsset,
                    "WMI test not ok and not scanned using fallback", LoggingType.Info);

                // Only assets scanned for the first time get the enrichment below. Known assets
                // are just dropped from the two tables.
                if (tmpAsset.FirstScan)
                {
                    // An empty IP address is resolved from the asset name through DNS, taking the
                    // first address returned. A lookup failure is swallowed, the IP stays empty,
                    // and the network block below is skipped.
                    if (tmpAsset.IpAddress == string.Empty)
                    {
                        try
                        {
                            IPAddress ipAdres = Dns.GetHostAddresses(tmpAsset.AssetName)[0];
                            tmpAsset.IpAddress = ipAdres.ToString();
                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    if (tmpAsset.IpAddress != string.Empty)
                    {

                        // Appends the MAC address resolved for the asset's IP to the end of the
                        // asset's MAC list.
                        string hex = LocalIpResolver.GetMacAddress(IPAddress.Parse(tmpAsset.IpAddress), out _, 3, false);
                        tmpAsset.MacAddresses.AddLast(hex);
                        if (IPAddress.TryParse(tmpAsset.IpAddress, out _))
                        {
                            hex = LocalIpResolver.GetMacAddress(IPAddress.Parse(tmpAsset.IpAddress), out _, 3, false);
                            tmpAsset.MacAddresses.AddLast(hex);
                        }

                        // A manufacturer lookup is tried only when the asset reports a MAC
                        // address. An empty result leaves the stored Manufacturer column
                        // unchanged.
                        if (!string.IsNullOrWhiteSpace(tmpAsset.Mac))
                        {
                            tmpAsset.Manufacturer = LocalIpResolver.GetManufacturer(tmpAsset.Mac, _scanConfig);
                            if (tmpAsset.Manufacturer != string.Empty)
                            {
                                // Lastchanged takes the database server's GETDATE(), not the scan
                                // server's clock.
                                _db.ExecuteNonQuery(myConnection,
                                    @"UPDATE tblAssetCustom SET Manufacturer = @Manufacturer,
                                            Lastchanged = GETDATE() WHERE AssetID = @assetid",
                                    _db.NewDBParameter("@Manufacturer", tmpAsset.Manufacturer),
                                    _db.NewDBParameter("@assetid", tmpAsset.AssetID));
                            }
                        }

                        // Writes the network details gathered above through the open connection.
                        AssetNetworkUpdater.UpdateNetworkInfo(tmpAsset, myConnection, _scanConfig);
                    }
                }

                // Removing the asset from the process table lets the next scan of this asset
                // through GetData, which otherwise drops any scan whose asset is still listed.
                lock (_processTableManager.LockProcessTable)
                {
                    try
                    {
                        if (_processTableManager.ProcessTable.ContainsKey(tmpAsset.AssetUnique.ToLower()))
                        {
                            _processTableManager.ProcessTable.Remove(tmpAsset.AssetUnique.ToLower());
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.DBG(ex,
                            "Error removing asset " + tmpAsset.AssetUnique +
                            " from process table during scan fall back");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Logged at info level. An exception aborts the rest of the batch, and those assets
            // are not tried again unless they are in the next snapshot.
            Logger.Info(ex, "Error during scan fall back");
        }
        finally
        {
            _db.CloseConn(myConnection);
        }
    }

    /// <summary>
    /// Public entry point used by the queue path and the file import path. A short-lived connection
    /// is opened only for the asset-limit check and disposed before the import starts. When the
    /// limit is exceeded, the scan is dropped without a log entry.
    /// </summary>
    public void ProcessScanXml(string scanFile, LsScanInfo lsScanInfo, string scanMethodDescription = "")
    {
        // are we allowed to save?
        using (IDbConnection con = _db.NewDbConnection())
        {
            _db.OpenConn(con);
            if (_scanConfig.IsOverAssetLimit(con))
            {
                return;
            }
        }
        // Runs with no connection held. GetData and the credential and recognition steps open
        // their own.
        ImportScanXml(scanFile, lsScanInfo, scanMethodDescription);
    }

    /// <summary>What ProcessScanXml does once the asset limit allows the scan.</summary>
    private void ImportScanXml(string scanFile, LsScanInfo lsScanInfo, string scanMethodDescription)
    {
        // From here on, agent scans and push scans differ in XML preparation, in which header
        // fields are read and in the ScanMethod they get.
        bool fromLsAgent = lsScanInfo != null && lsScanInfo.FromLsAgent;
         
        // With a null XmlResolver the document never fetches external DTDs or entities while
        // loading.
        XmlDocument xmldoc = new XmlDocument
        {
             XmlResolver = null
        };

        scanFile = XmlUtils.CleanInvalidXmlChars(scanFile);

        if (!fromLsAgent)
        {
            // Push files with exactly this bare declaration get an explicit UTF-8 encoding
            // attribute. Any other declaration, and every agent file, is left as it is.
            scanFile = scanFile.Replace("<?xml version=\"1.0\"?>", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
        }

        // With CheckCharacters off, the reader does not throw on characters outside the XML
        // character range. This works together with the cleanup call above.
        var readerSettings = new XmlReaderSettings
        {
            CheckCharacters = false
        };

        // Loading through an XmlReader is what applies the reader settings. The reader and its
        // StringReader are disposed right after the load.
        using (var xmlReader = XmlReader.Create(new StringReader(scanFile), readerSettings))
        {
            xmldoc.Load(xmlReader);
        }

        // GetElementsByTagName searches the whole document, and index 0 below is the first
        // matching element in document order.
        var ralvorixTag = xmldoc.GetElementsByTagName("RALVORIX");
        
        // A new asset object is created for every scan, so nothing carries over from an earlier
        // import.
        var scanningAsset = _assetFactory.Create();

        // This may be changed to PreloadedPushedScan further down, and that changes both the
        // section skipping in ShouldSkipSection and the log section chosen in GetDataFromXml.
        scanningAsset.ScanMethod = fromLsAgent ? ScanMethod.LSAgentScan : ScanMethod.LSPush;
        scanningAsset.ScanMethodDescription = scanMethodDescription;

        // The first RALVORIX element holds the header. A document without it makes this index
        // throw, and the caller's catch logs the failure.
        var information = ralvorixTag[0];

        // Each header field is the child element named by its XmlTags value, read from the
        // element's first attribute and trimmed. A missing element gives null through the ?.
        // operator.
        scanningAsset.AssetUnique =
            information.SelectSingleNode(XmlTags.AssetUnique.ToString())?.Attributes[0].InnerText
                .Trim();
        // Copied back into the scan info so that every later status message for this scan shows
        // the asset's unique key.
        lsScanInfo.AssetUnique = scanningAsset.AssetUnique;

        WriteStatusMsg(LsScanInfo: lsScanInfo, sMsg: "Processing XML file");

        scanningAsset.AssetName =
            information.SelectSingleNode(XmlTags.AssetName.ToString())?.Attributes[0].InnerText.Trim();

        scanningAsset.Domain =
            information.SelectSingleNode(XmlTags.Domain.ToString())?.Attributes[0].InnerText.Trim();

        scanningAsset.UserDomain = information.SelectSingleNode(XmlTags.UserDomain.ToString())
            ?.Attributes[0].InnerText.Trim();

        scanningAsset.UserName
            = information.SelectSingleNode(XmlTags.UserName.ToString())?.Attributes[0].InnerText.Trim();

        scanningAsset.LoggedOnUserSID = information.SelectSingleNode(XmlTags.LoggedOnUserSid.ToString())
            ?.Attributes[0].InnerText.Trim();

        // Unlike the neighbouring fields, the attribute and its text are also null-checked here,
        // so an element without attributes still yields null.
        scanningAsset.UserUpn = information.SelectSingleNode(XmlTags.UserUpn.ToString())?.Attributes[0]?.InnerText?.Trim();

        scanningAsset.IpAddress = information.SelectSingleNode(XmlTags.IpAddress.ToString())?.Attributes[0]
            .InnerText.Trim();

        scanningAsset.OScode = information.SelectSingleNode(XmlTags.OScode.ToString())?.Attributes[0].InnerText
            .Trim();

        scanningAsset.WindowsServicePack = information.SelectSingleNode(XmlTags.WindowsServicePack.ToString())
            ?.Attributes[0].InnerText.Trim();

        scanningAsset.Description =
            information.SelectSingleNode(XmlTags.Description.ToString())?.Attributes[0].InnerText
                .Trim();

        // True only when the trimmed value is exactly "1". A missing element, "0" or "true" all
        // give false.
        scanningAsset.PartOfDomain =
            information.SelectSingleNode(XmlTags.PartOfDomain.ToString())?.Attributes[0].InnerText.Trim() ==
            "1";

        scanningAsset.Bias =
            information.SelectSingleNode(XmlTags.Bias.ToString())?.Attributes[0].InnerText.Trim();


        scanningAsset.OSVersion = information.SelectSingleNode(XmlTags.OSVersion.ToString())
            ?.Attributes[0].InnerText.Trim();

        scanningAsset.OSBuildNumber = information.SelectSingleNode(XmlTags.OSBuildNumber.ToString())
            ?.Attributes[0].InnerText.Trim();
        // The header MAC, when present, goes to the front of the list. MACs from the Details
        // sections are appended after it.
        string macAddress = information.SelectSingleNode(XmlTags.MacAddress.ToString())?.Attributes[0]
                .InnerText
                .Trim();
        if (!string.IsNullOrEmpty(macAddress))
        {
            scanningAsset.MacAddresses.AddFirst(macAddress);
        }

        scanningAsset.Model =
            information.SelectSingleNode(XmlTags.Model.ToString())?.Attributes[0].InnerText.Trim();

        scanningAsset.Manufacturer = information.SelectSingleNode(XmlTags.Manufacturer.ToString())
            ?.Attributes[0].InnerText.Trim();

        scanningAsset.SerialNumber = information.SelectSingleNode(XmlTags.SerialNumber.ToString())
            ?.Attributes[0].InnerText.Trim();

        // When the toggle is off, IsAzureAdJoined keeps whatever value the asset factory gave it,
        // and the workgroup merge in GetData does not fire from this header.
        if (FeatureTogglesProvider.IsMsGraphAzureAdScanningEnabled) {
            scanningAsset.IsAzureAdJoined =
            information.SelectSingleNode(XmlTags.IsAzureAdJoined.ToString())?.Attributes[0].InnerText.Trim() == "1";
        }

        if (fromLsAgent)
        {
            string assetType =
                information.SelectSingleNode(XmlTags.AssetType.ToString())?.Attributes[0].InnerText.Trim();

            // The parse ignores case. Enum.TryParse also accepts numeric text, so "2" becomes the
            // member with value 2 even if no name is defined for it. Text that does not parse
            // leaves the factory's default type.
            if (!string.IsNullOrEmpty(assetType) && Enum.TryParse(assetType, true, out AssetTypes agentAssetType))
            {
                scanningAsset.AssetType = agentAssetType;
            }

            string lsAgentVersion =
                information.SelectSingleNode(XmlTags.LsAgentVersion.ToString())?.Attributes[0].InnerText
                    .Trim();
            
            scanningAsset.LsAgentVersion = lsAgentVersion;
            
            // The same version string is also stored in the property for the channel the scan came
            // through, relay or direct.
            if (lsScanInfo.AgentScanSource == LsAgentScanSource.Relay)
            {
                scanningAsset.LsAgentVersionThroughRelay = lsAgentVersion;
            }
            else
            {
                scanningAsset.LsAgentVersionDirect = lsAgentVersion;
            }
                
            scanningAsset.LsAgentScanSource = lsScanInfo.AgentScanSource;
        }
        else
        {
            // Push scans read the asset type from the second attribute of the LsScan element, and
            // that parse is case-sensitive.
            var lsscan = information.SelectSingleNode(XmlTags.LsScan.ToString());

            scanningAsset.LsPushVersion =
                information.SelectSingleNode(XmlTags.LsPushVersion.ToString())?.Attributes[0].InnerText
                    .Trim();

            // Three cases: LsScan missing, or with only one attribute, sets -1 below. Two or more
            // attributes with parsable text set that type. Two or more attributes with unparsable
            // text keep the factory default.
            if (lsscan != null && lsscan.Attributes.Count > 1)
            {
                if (Enum.TryParse(lsscan.Attributes[1].InnerText.Trim(),
                        out AssetTypes assettype))
                {
                    scanningAsset.AssetType = assettype;
                }
            }
            else
            {
                // The raw value -1 is cast in directly. It does not come from the enum's named
                // members in this code.
                scanningAsset.AssetType = (AssetTypes)(-1);
            }
        }

        // Queued scans pass an empty description, so their logon time is "now" in database time.
        // Imported files pass the file name, so the logon time is parsed from the LoggedOn header.
        if (string.IsNullOrWhiteSpace(scanMethodDescription))
        {
            scanningAsset.LoggedOn = _dateTimeService.GetDatabaseDateTime();
        }
        else
        {
            string logOn =
                information.SelectSingleNode(XmlTags.LoggedOn.ToString())?.Attributes[0].InnerText
                    .Trim();

            // The value must match the 14-digit yyyyMMddHHmmss form exactly. Separators, time
            // zones or a missing element fall back to the current database time, with a warning
            // logged.
            if (DateTime.TryParseExact(logOn, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime loggedOn))
            {
                scanningAsset.LoggedOn = loggedOn;
            }
            else
            {
                Logger.Warn($"ProcessScanXml: Invalid datetime input: {logOn}");
                scanningAsset.LoggedOn = _dateTimeService.GetDatabaseDateTime();
            }
        }

        // Derived from the header OS code, so it reflects that value even when the OS code is
        // missing.
        scanningAsset.WindowsVersion =
            Utils.GetWindowsVersion(scanningAsset.OScode);

        // Uptime is set only when the header holds an integer. Otherwise it keeps its default.
        if (int.TryParse(information.SelectSingleNode(XmlTags.Uptime.ToString())
            ?.Attributes[0].InnerText
            .Trim(), out int uptime))
        {
            scanningAsset.Uptime = uptime;
        }

        if (information.SelectSingleNode(XmlTags.IsOemPc.ToString())
                ?.Attributes[0].InnerText
                .Trim() ==
            "1")
        {
            // An OEM flag of "1" overrides the scan method set above. ShouldSkipSection then uses
            // its non-agent branch, and GetDataFromXml no longer counts the scan as a push scan.
            scanningAsset.ScanMethod = ScanMethod.PreloadedPushedScan;
        }


        // GetData does all the database work. It can return early without an AssetID, for example
        // when the asset is excluded or already being processed.
        GetData(scanningAsset, lsScanInfo, xmldoc, scanMethodDescription, fromLsAgent);

        // An empty AssetID only logs a warning. Credential saving and recognition further down
        // still run for the asset.
        if (string.IsNullOrEmpty(scanningAsset.AssetID))
        {
            Logger.Warn("ProcessScanXml: AssetId is not filled in.");
        }
        else
        {
            // Manually imported agent files are not linked to an agent record here.
            if (fromLsAgent && lsScanInfo.AgentScanSource != LsAgentScanSource.ManualImport)
            {
                // This context is created without the connection used elsewhere in this method.
                using (var dbContext = new DatabaseContext())
                {
                    // The link is made through an IEchoManager taken from the DI container, not
                    // through the injected _echoManager.
                    var echoManager = DiContainer.GetInstance<IEchoManager>();

                    // The AssetID text must parse as a positive integer. "0" or non-numeric text
                    // logs a warning and no link is made.
                    if (int.TryParse(scanningAsset.AssetID, out var assetIdNumeric) && assetIdNumeric > 0)
                    {
                        var echoAsset = echoManager.LinkLsAgentAsset(lsScanInfo, scanningAsset.AssetIdNumeric, dbContext);

                        // The agent version is written back only with this toggle on, and only
                        // when the link returned a record.
                        if (FeatureTogglesProvider.IsLsAgentGroupUpdateEnabled)
                        {
                            UpdateLsAgentVersion(echoAsset, lsScanInfo.LsAgentVersion);
                        }
                    }
                    else
                    {
                        Logger.Warn($"ProcessScanXml: Invalid AssetID: {scanningAsset.AssetID}");
                    }
                }
                
            }

            // The processed counter goes up whenever an AssetID exists, whether or not the agent
            // link succeeded.
            _scanConfig.IncrementTotalProcessed();
        }

        using (var sqlConnection = _db.NewDbConnection(_scanConfig.ConnectionString))
        {
            //Save the custom credential if the asset was scanned with a credential
            string username = lsScanInfo.FromLsAgent ? Domain.Constants.LsAgentUser : Domain.Constants.LsPushUser;
            // The credential is recorded under a fixed user name chosen by source, so each asset
            // shows which channel delivered its scan.
            _scannedCredentialsManager.SaveCustomScannedCredential(scanningAsset, username, sqlConnection);

            // Fill the recognition fields for the asset and send it to recognition
            _scannedAssetRecognitionManager.ReplaceFieldsFromRecognition(scanningAsset, null);
            // The recognition fields are replaced first and then the asset is sent, so recognition
            // always sees the values from this scan.
            _scannedAssetRecognitionManager.SendToRecognition(scanningAsset);

            //Full fingerprinting for Windows PC
            if (FeatureTogglesProvider.IsCredentialfullFingerprintingEnabled)
            {
                try
                {
                    // Recognition data is fetched under the WMI protocol label, although the data
                    // came from an XML file. A null result means nothing is updated.
                    SystemRecognitionData systemRecognitionData =
                        _recognitionManager.GetSystemRecognitionData(scanningAsset.AssetIdNumeric,
                            CaptureProtocol.WmiScanning, sqlConnection);
                    if (systemRecognitionData != null)
                    {
                        using var dbContext = new DatabaseContext(sqlConnection);
                        {
                            _recognitionManager.UpdateDeviceData(scanningAsset, CaptureProtocol.WmiScanning,
                                JsonConvert.SerializeObject(systemRecognitionData), dbContext);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Only the message is logged, at debug level. A failure here does not undo
                    // anything saved earlier.
                    Logger.DBG(scanningAsset,
                        $"Error getting WMI recognition data for asset '{scanningAsset.AssetUnique}' (Id: {scanningAsset.AssetIdNumeric}): {e.Message}");
                }
            }
        }

        WriteStatusMsg(LsScanInfo: lsScanInfo, sMsg: "Processing ended for XML file");
    }

    /// <summary>
    /// Does nothing when there is no agent record or the version is empty. Otherwise it sets the
    /// record's Version and saves it through a new connection and context that are disposed at the
    /// end of the method.
    /// </summary>
    private void UpdateLsAgentVersion(EchoAsset echoAsset, string lsAgentVersion)
    {
        if (echoAsset != null && !string.IsNullOrEmpty(lsAgentVersion))
        {
            // The passed-in record is changed before saving, so the caller's object shows the new
            // version even if the save throws.
            echoAsset.Version = lsAgentVersion;

            using var sqlConnection = _db.NewDbConnection(_scanConfig.ConnectionString);
            _db.OpenConn(sqlConnection);
            Logger.LogSection(LogSection.LsAgent, LogLevel.Debug,
                $"Updating LsAgent version. LsAgent AssetKey:{echoAsset.Id}", LoggingType.Info);

            using var dbContext = new DatabaseContext(sqlConnection);
            _echoManager.UpdateLsAgentAsset(echoAsset, dbContext);
        }
    }

    /// <summary>
    /// The central save routine. The order is: resolve the ID, claim the process-table slot, record
    /// the OS code, apply exclusions, check for an empty scan, refresh identity fields and run
    /// rename and merge checks, initialise the asset, extract all sections, then run the merges.
    /// The finally block releases the asset from the fallback list and the process table on every
    /// path after the claim.
    /// </summary>
    private void GetData(ScanningAsset asset, LsScanInfo info, XmlDocument xmlDocument, string scanMethodDescription, bool fromLsAgent)
    {
        WriteStatusMsg(info, "Saving Windows scan");

        using (var sqlConnection = _db.NewDbConnection(_scanConfig.ConnectionString))
        {
            _db.OpenConn(sqlConnection);

            // Fills AssetID for an asset that is already known, so the exclusion and rename checks
            // below can use it.
            _computerScanning.GetAssetIDFromAssetUnique(asset, sqlConnection);
            // The process table marks assets being saved, keyed by the lower-cased AssetUnique. A
            // scan for an asset that is already listed returns here, before the try whose finally
            // would remove the entry, so the entry stays with the scan that owns it.
            lock (_processTableManager.LockProcessTable)
            {
                try
                {
                    if (_processTableManager.ProcessTable.ContainsKey(asset.AssetUnique.ToLower()))
                    {
                        return;
                    }

                    // The stored value is the asset's IP address. The ContainsKey check and this
                    // Add run under the same lock, so the key cannot be added twice by this code.
                    _processTableManager.ProcessTable.Add(asset.AssetUnique.ToLower(), asset.IpAddress);
                }
                catch (Exception ex)
                {
                    Logger.DBG(ex,
                        "Error removing asset " + asset.AssetUnique + " from process table during scan fall back");
                }
            }

            // The OS list is updated before the exclusion checks, so even excluded assets add
            // their OS code.
            _wmiScanningManager.UpdateTsysOsList(asset.OScode, sqlConnection, null);

            // From here on, the finally block always runs the cleanup, including after the
            // exclusion returns below.
            try
            {
                try
                {
                    // Name exclusions are tested in order and the first match wins. The property
                    // pattern binds only a non-null match. The skip is logged to the database and
                    // to the debug log.
                    if (_scanConfig.TsysDoNotScan.GetData().FirstOrDefault(e => e.IsMatch(asset.AssetName)) is { } doNotScan)
                    {
                        DbLogging.LogToDB(ScanningErrorType.Debug, "LSpush skipping " + asset.AssetUnique + ", excluded by name: " + doNotScan.Id, _scanConfig.ThisServer);
                        Logger.DBG(asset, "LSpush skipping, excluded by name: " + doNotScan.Id);
                        return;
                    }

                    // check if exclude on domain
                    var domainexclude = _scanConfig.TsysDomainExclude.GetData(asset.Domain);
                    // A domain exclusion is a direct lookup by the asset's domain, and a non-null
                    // entry means the asset is skipped.
                    if (domainexclude != null)
                    {
                        DbLogging.LogToDB(ScanningErrorType.Debug, "LSpush skipping " + asset.AssetUnique + ", excluded by domain: " + domainexclude.Id, _scanConfig.ThisServer);
                        Logger.DBG(asset, "LSpush skipping, excluded by domain: " + domainexclude.Id);
                        return;
                    }

                    // check if exclude on ip
                    if (!string.IsNullOrWhiteSpace(asset.IpAddress))
                    {
                        var ipExclude = _scanConfig.TsysIPExclude.GetData()
                            .FirstOrDefault(e => e.InRange(asset.IpAddress));
                        if (ipExclude != null)
                        {
                            DbLogging.LogToDB(ScanningErrorType.Debug,
                                "LSpush skipping " + asset.AssetUnique + ", " + asset.IpAddress + ", excluded by IP: " + ipExclude.Id,
                                _scanConfig.ThisServer);
                            Logger.DBG(asset, "LSpush skipping, excluded by IP: " + ipExclude.Id);
                            return;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure while checking exclusions is logged and the scan goes on as if
                    // nothing were excluded.
                    Logger.Info(asset, e, "Error resolving exclusions.");
                }

                try
                {
                    XmlNodeList firstNode =
                        xmlDocument.SelectNodes("/RALVORIX/OScode");

                    // The scan counts as empty when no root OScode element has a non-blank value
                    // attribute. For example, a single OScode with value="" qualifies. An OScode
                    // element with no value attribute throws here, the catch logs it, and
                    // processing goes on as for a full scan.
                    if (firstNode == null || !firstNode.Cast<XmlNode>().Any(xmlNode =>
                            !string.IsNullOrWhiteSpace(xmlNode.Attributes["value"].Value)))
                    {
                        _db.OpenConn(sqlConnection);
                        
                        // For an empty scan the asset is still created or initialised and its
                        // logon recorded, then a NoHardwareInfo asset error tells the user to
                        // repair WMI, and no sections are read.
                        _computerScanning.InitAsset(asset, sqlConnection);
                        if (string.IsNullOrWhiteSpace(asset.AssetID) || asset.AssetIdNumeric < 0)
                        {
                            return;
                        }

                        _logonManager.InsertLogonUserWithLogonTime(asset.AssetIdNumeric, asset.IpAddress,
                            asset.UserDomain,
                            asset.UserName, asset.LoggedOn,
                            sqlConnection, _db);

                        _computerScanning.InsertCompCustomTable(asset, sqlConnection);

                        _db.CloseConn(sqlConnection);

                        DbLogging.LogAssetError(AssetErrorType.NoHardwareInfo,
                            asset.AssetIdNumeric, "Corrupt " + (fromLsAgent ? "Agent WMI" : "Lspush file") +
                                                   ", repair WMI on this computer!", sqlConnection);

                        return;
                    }
                }
                catch (Exception ex)
                {
                    Logger.DBG(asset, ex,
                        (fromLsAgent ? "Agent" : "Lspush") + ": error checking for empty file");
                }

                _db.OpenConn(sqlConnection);
                // The section wait-time settings, keyed by their Name, are attached to the asset.
                // ShouldSkipSection looks sections up in this dictionary by their lower-cased
                // names.
                asset.TblWaitTime = _scanConfig.TsysWaitTime.GetData().ToDictionary(id => id.Name, id => id);

                try
                {
                    // Identity values from the Details sections replace the header values. When a
                    // node is missing, the ?. chain gives null, and that null overwrites the
                    // header value.
                    asset.SerialNumber = xmlDocument.SelectNodes("/RALVORIX/Details/COMPSYSPROD/*/IdentifyingNumber")?.Cast<XmlNode>().FirstOrDefault()?.Attributes["value"].Value.XMLDecode();

                    asset.Manufacturer = xmlDocument.SelectNodes("/RALVORIX/Details/COMPSYSTEM/*/Manufacturer")?.Cast<XmlNode>().FirstOrDefault()?.Attributes["value"].Value.XMLDecode();

                    asset.Model = xmlDocument.SelectNodes("/RALVORIX/Details/COMPSYSTEM/*/Model")?.Cast<XmlNode>().FirstOrDefault()?.Attributes["value"].Value.XMLDecode();

                    // For one manufacturer, matched by a case-insensitive name check, the model is
                    // taken from the product Version when that value is not blank.
                    if (asset.Manufacturer.CaseInsensitiveContains("lenovo"))
                    {
                        string version = xmlDocument.SelectNodes("/RALVORIX/Details/COMPSYSPROD/*/Version")?.Cast<XmlNode>().FirstOrDefault()?.Attributes["value"].Value.XMLDecode();
                        if (!string.IsNullOrWhiteSpace(version))
                        {
                            asset.Model = version;
                        }
                    }

                    // The union XPath collects MAC values from both network sections in document
                    // order and appends them after any header MAC. Empty values are skipped.
                    foreach (object macAddressNode in xmlDocument.SelectNodes("/RALVORIX/Details/NETWORK/*/MACAddress | /RALVORIX/Details/NETWORKADAPTER/*/MACAddress"))
                    {
                        string macAddressString = ((XmlNode)macAddressNode).Attributes["value"].Value;
                        if (!string.IsNullOrEmpty(macAddressString))
                        {
                            asset.MacAddresses.AddLast(macAddressString);
                        }
                    }

                    // Loops over a copy, because the list grows inside the loop. Each collected
                    // MAC is put at the front of the list in turn before the rename and Hyper-V
                    // guest merge checks run, so each check sees that MAC as the leading one. For
                    // example, [A, B] becomes [A, A, B] for the first check and [B, A, A, B] for
                    // the second.
                    foreach (var macAddress in new List<string>(asset.MacAddresses))
                    {
                        asset.MacAddresses.AddFirst(macAddress);
                        _computerScanning.CheckRenamedComputer(asset, sqlConnection);
                        _computerScanning.CheckAndMergeHyperVGuestVmIntoWindowsAsset(asset, sqlConnection);
                    }

                    foreach (var macAddress in new List<string>(asset.MacAddresses))
                    {
                        asset.MacAddresses.AddFirst(macAddress);
                    }

                    // Agent scans skip this check. For push scans, a newer scan already stored for
                    // the asset, compared by LoggedOn, makes this file obsolete, and the return
                    // still passes through the cleanup in finally.
                    if (!fromLsAgent && _computerScanning.CheckNewerScan(asset, asset.LoggedOn, sqlConnection, LogSection.LsPush))
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the identity and rename block is logged and the save goes on
                    // with whatever values were set.
                    Logger.DBG(asset, ex,
                        (fromLsAgent ? "Agent" : "Lspush") + ": error checking for renamed PC");
                }

                // InitAsset's return value replaces the local asset. A blank or negative ID stops
                // the save, with cleanup still done by finally.
                asset = _computerScanning.InitAsset(asset, sqlConnection);
                if (string.IsNullOrWhiteSpace(asset.AssetID) || asset.AssetIdNumeric < 0)
                {
                    return;
                }

                _logonManager.InsertLogonUserWithLogonTime(asset.AssetIdNumeric, asset.IpAddress, asset.UserDomain,
                    asset.UserName, asset.LoggedOn,
                    sqlConnection, _db);

                try
                {
                    using IDbContext dbContext = _dbContextFactory.Create(sqlConnection);
                    {
                        // A failure to load the last scanned times is logged at info level and
                        // does not stop the section extraction.
                        asset.SectionLastScannedTimes = _assetManager.GetLastScannedTimes(asset.AssetIdNumeric, dbContext);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Info(asset, ex,
                        "Error filling last scanned times for " + (fromLsAgent ? "LsAgentscanning" : "Pushscanning") +
                        " ");
                }

                _computerScanning.InsertCompCustomTable(asset, sqlConnection);

                // Runs every section extractor in the fixed order defined in GetGUIDataFromXML.
                GetGUIDataFromXML(asset, xmlDocument, sqlConnection, info);

                // set the asset as active
                if (_scanConfig.TsysAsServersCache.ThisServer.MAKEACTIVE)
                {
                    // Reactivation happens only when this scan server's configuration asks for it.
                    _computerScanning.MakeAssetActive(asset, sqlConnection);
                }

                AssetNetworkUpdater.UpdateNetworkInfo(asset, sqlConnection, _scanConfig);

                _computerScanning.CheckAndMergeAzureAssetIntoWindowsAsset(asset, sqlConnection);

                // An Azure AD merge needs all three: the header flag, the server setting and the
                // domain "workgroup" in any case.
                if (asset.IsAzureAdJoined && _scanConfig.TsysAsServersCache.ThisServer.MergeAzureAdDevice && asset.Domain.ToLower().Equals(@"workgroup")) {
                    _computerScanning.CheckAndMergeAzureAdAssetIntoWindowsAsset(asset, sqlConnection);
                }

                // When either value is present, both columns are written, so a missing one is
                // stored as empty or null.
                if (!string.IsNullOrEmpty(asset.OSVersion) || !string.IsNullOrEmpty(asset.OSBuildNumber))
                {
                    _db.ExecuteNonQuery(sqlConnection,
                        "update tblassets set buildnumber=@buildnumber, version=@version where assetid=@assetid"
                        , _db.NewDBParameter("@buildnumber", asset.OSBuildNumber), _db.NewDBParameter("@version", asset.OSVersion),
                        _db.NewDBParameter("@assetid", asset.AssetIdNumeric));
                }

                // XML monitor data part below
                try
                {
                    // Monitors are built here straight from the XML for the monitor manager. This
                    // is separate from the generic MONITOR section that GetGUIDataFromXML already
                    // wrote to tblMonitor.
                    List<Monitor> monitors = new List<Monitor>();

                    // Each child of MONITOR is one monitor. Its fields are found by exact element
                    // name, and a missing field gives an empty string, except KeyManufacturer,
                    // which gives null so it can fall back to the VESA maker.
                    foreach (XmlNode monitorNode in xmlDocument.SelectNodes("/RALVORIX/Details/MONITOR/*"))
                    {
                        XmlNode monitorNode2 = monitorNode["MonitorModel"];
                        string monitorModel = monitorNode2 == null ? string.Empty : monitorNode2.Attributes["value"].Value.XMLDecode();

                        monitorNode2 = monitorNode["SerialNumber"];
                        string serialNumber = monitorNode2 == null ? string.Empty : monitorNode2.Attributes["value"].Value.XMLDecode();

                        monitorNode2 = monitorNode["MonitorManufacturer"];
                        string vesaMonitorMaker = monitorNode2 == null ? string.Empty : monitorNode2.Attributes["value"].Value.XMLDecode();

                        monitorNode2 = monitorNode["ManufacturedDate"];
                        string manufactureDate = monitorNode2 == null ? string.Empty : monitorNode2.Attributes["value"].Value.XMLDecode();

                        monitorNode2 = monitorNode["KeyManufacturer"];
                        string keyManufacturer = monitorNode2 == null ? null : monitorNode2.Attributes["value"].Value.XMLDecode();

                        monitorNode2 = monitorNode["PNPDEviceID"];
                        string pNpDeviceId = monitorNode2 == null ? string.Empty : monitorNode2.Attributes["value"].Value.XMLDecode();

                        monitorNode2 = monitorNode["SerialHex"];
                        string serialHex = monitorNode2 == null ? string.Empty : monitorNode2.Attributes["value"].Value;

                        // Skip Teamviewer monitors
                        if (!string.IsNullOrWhiteSpace(vesaMonitorMaker) &&
                            vesaMonitorMaker.ToLowerInvariant().Contains("teamviewer"))
                        {
                            continue;
                        }
                        
                        // When MonitorSerialHelper.IsSerialNumberIs1 accepts the serial, it is
                        // cleared to null before the fixes below.
                        if (MonitorSerialHelper.IsSerialNumberIs1(serialNumber))
                        {
                            serialNumber = null;
                        }

                        // The fixes run before translation, so the configured serial translation
                        // sees the already fixed value.
                        serialNumber = MonitorSerialNumberFixes.FixSerial(serialNumber, serialHex, keyManufacturer, monitorModel);

                        serialNumber = _scanConfig.TranslateSerial(serialNumber);
                        Monitor tmpMonitor = new Monitor
                        {
                            Model = monitorModel,
                            SerialNumber = serialNumber,
                            VesaManufacturer = vesaMonitorMaker,
                            PNPDEviceID = pNpDeviceId,
                            KeyManufacturer = keyManufacturer ?? vesaMonitorMaker
                        };

                        // Manufacture dates must be exactly eight digits in yyyyMMdd form.
                        // Anything else leaves ManufactureDate unset instead of failing the
                        // monitor.
                        if (!string.IsNullOrWhiteSpace(manufactureDate) &&
                            DateTime.TryParseExact(manufactureDate, "yyyyMMdd", CultureInfo.InvariantCulture,
                                DateTimeStyles.None, out var baseDateTime))
                        {
                            tmpMonitor.ManufactureDate = baseDateTime;
                        }

                        monitors.Add(tmpMonitor);
                    }

                    // The MONITOR section is stamped with the current database time before the
                    // save, so a save failure below still leaves the section marked as scanned.
                    asset.UpdateLastScan("MONITOR", _dateTimeService.GetDatabaseDateTime(), sqlConnection, _db);

                    // The two flags are the inverse of each other and come only from the scan's
                    // source.
                    _monitorScanning.SaveMonitorsOfAsset(monitors, asset, sqlConnection, !fromLsAgent, fromLsAgent);

                    // The AWS merge sits inside the monitor try, so a failure while saving
                    // monitors also skips it.
                    _computerScanning.AwsAssetCheckAndMerge(asset, sqlConnection);
                }
                catch (Exception ex)
                {
                    Logger.Info(asset, ex, "Error during save windows scan for monitors of " +
                                           (fromLsAgent ? "LsAgentscanning" : "Pushscanning") + " ");
                }

                // Runs once the main sections are saved, so errors from earlier scans are cleared
                // only when this scan got this far.
                _computerScanning.DeleteOldScanErrors(asset, sqlConnection);

                try
                {
                    if (!fromLsAgent)
                    {
                        // Push scans only. A CompareVersions result of -1 means the LsPush version
                        // is older than the configured latest release, and an OldLsPush asset
                        // error is then recorded.
                        if (asset.LsPushVersion.CompareVersions(_scanConfig.TsysConfig.Config.LatestLsPushVersion) == -1)
                        {
                           DbLogging.LogAssetError(AssetErrorType.OldLsPush,
                                asset.AssetIdNumeric, "An old version of the LsPush scanning agent (" +
                                                       asset.LsPushVersion +
                                                       ") is being used to scan this machine. The latest LsPush release is " +
                                                       _scanConfig.TsysConfig.Config.LatestLsPushVersion +
                                                       ". Using old versions of LsPush can result in incomplete " +
                                                       "scans and other unexpected behaviors.", sqlConnection);
                        }
                    }
                    else if (info != null)
                    {
                        // For agent scans, the agent record found by the scan info's AssetId gets
                        // this asset's numeric ID, but only if it has none yet. An existing link
                        // is never replaced.
                        var repo = RepositoryBuilder.GetRepository<IEchoAssetRepository>();

                        using var dbContext = new DatabaseContext(sqlConnection);
                        var asst = repo.FindById(info.AssetId, dbContext);
                        if (asst != null)
                        {
                            if (!asst.AssetID.HasValue)
                            {
                                repo.UpdateAssetId(asst, asset.AssetIdNumeric, dbContext);
                            }
                        }
                    }

                }
                catch
                {
                    // ignored
                }

                // Warranty registration and the directory lookup run only after a save that
                // reached this point.
                _warrantyScanning.AddAssetIfNeeded(asset, sqlConnection);

                _activeDirectory.ComputerLookupAsync(asset);
            }
            catch (Exception ex)
            {
                // Any failure in the save body is logged at info level with the source and, when
                // given, the file name. Nothing is rethrown to ImportScanXml.
                if (!string.IsNullOrWhiteSpace(scanMethodDescription))
                {
                    Logger.Info($"Save windows scan {(info.FromLsAgent ? "LsAgentscanning" : "Pushscanning")} Windows: {scanMethodDescription}; Cannot import: {ex.Message}");
                }
                else
                {
                    Logger.Info("Save windows scan " + (info.FromLsAgent ? "LsAgentscanning" : "Pushscanning")
                                                     + " Windows: " + ex.Message);
                }
            }
            finally
            {
                // The connection is closed before the cleanup, which only touches in-memory
                // tables.
                _db.CloseConn(sqlConnection);

                if (_lsFallBackListManager != null && _lsFallBackListManager.LsFallBackProcessList != null)
                {
                    // Removing the asset from the fallback list stops ScanFallBack from later
                    // giving up on an asset that has now been scanned successfully.
                    lock (_lsFallBackListManager.LockLsFallBackList)
                    {
                        if (!string.IsNullOrWhiteSpace(asset.AssetUnique) &&
                            _lsFallBackListManager.LsFallBackProcessList.ContainsKey(asset.AssetUnique.ToLower()))
                        {
                            _lsFallBackListManager.LsFallBackProcessList.Remove(asset.AssetUnique.ToLower());
                        }
                    }
                }

                if (_processTableManager != null && _processTableManager.ProcessTable != null)
                {
                    // Releasing the in-progress marker lets the next scan of this asset be
                    // accepted by the check near the top of this method.
                    lock (_processTableManager.LockProcessTable)
                    {
                        try
                        {
                            if (_processTableManager.ProcessTable.ContainsKey(asset.AssetUnique.ToLower()))
                            {
                                _processTableManager.ProcessTable.Remove(asset.AssetUnique.ToLower());
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.DBG(ex,
                                "Error removing asset " + asset.AssetUnique + " from process table during save windows scan");
                        }
                    }
                }
            }
        }

        WriteStatusMsg(info, "Finished saving Windows scan");
    }

    private void GetGUIDataFromXML(ScanningAsset scanningAsset, XmlDocument xmlDocument,
        IDbConnection sqlConnection, LsScanInfo info)
    {
        // The list initializer calls each extractor in order, and each call returns a name and the
        // seconds it took. The order matters: COMPSYSPROD runs before COMPSYSTEM, which uses its
        // product Version; SHARES runs before SHAREPERMISSIONS, which looks up share IDs; HYPERV
        // and HYPERVETHERNET run before SaveHyperVGuestAsset, which reads both tables back.
        var durations = new List<(string, double)>
        {
            GetDataFromXml(scanningAsset, xmlDocument, "tblsoftware", "SOFTWARE", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblfeature", "FEATURES", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblSerialnumber", "SERIALNUMBER", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblMonitor", "MONITOR", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblIEActiveX", "IEACTIVEX", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblIEExtensions", "IEEXT", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblIEBARS", "IEBARS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblIEBHO", "IEBHO", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblProcesses", "PROCESS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPhysicalMemory", "MEMORY", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPhysicalMemoryARRAY", "MEMORYARRAY", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblSYSTEMENCLOSURE", "SYSTEMENCLOSURE", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblSERVICES", "SERVICES", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblDesktopMonitor", "DESKTOPMON", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblDESKTOP", "DESKTOP", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblBASEBOARD", "BASEBOARD", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblBATTERY", "BATTERY", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblCDROMDrive", "CDROM", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblComputerSystemProduct", "COMPSYSPROD", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblBIOS", "BIOS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblBootConfiguration", "BOOTCONFIG", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblBUS", "BUS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblNETWORK", "NETWORK", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblNETWORKAdapter", "NETWORKADAPTER", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblComputerSystem", "COMPSYSTEM", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblGROUPS", "GROUPS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblOperatingsystem", "OS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblUSERS", "USERS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblFLOPPY", "FLOPPY", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblSHARES", "SHARES", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblAUTORUN", "AUTORUN", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblDiskdrives", "HARDDISK", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPRINTERS", "PRINTERS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblVIDEOCONTROLLER", "VIDEOCONTROLLER", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblUSBCONTROLLER", "USBCONTROLLER", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblTapeDrive", "TAPE", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblSoundDevice", "SOUND", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblSERIALPORT", "SERIALPORT", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblScsicontroller", "SCSI", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblQuickFixEngineering", "QUICKFIX", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPOTSMODEM", "POTSMODEM", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPROCESSOR", "PROCESSOR", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPORTCONNECTOR", "PORTCONNECTOR", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPORTABLEBATTERY", "PORTABLEBATTERY", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPointingDevice", "POINTING", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPCMCIAController", "PCMCIA", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPARALLELPORT", "PARALLELPORT", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblPAGEFILE", "PAGEFILE", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblOSRecoveryConfiguration", "OSRECOVERY", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblONBOARDDEVICE", "ONBOARDDEVICE", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblNETWORKCLIENT", "NETWORKCLIENT", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblKEYBOARD", "KEYBOARD", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblINFRAREDDevice", "INFRARED", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblIDECONTROLLER", "IDECONTROLLER", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblDisplayControllerConfiguration", "DISPLAYCONTRCONF", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblDisplayConfiguration", "DISPLAYCONF", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblDISKPARTITION", "DISKPARTITION", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblUSERSINGROUP", "USERSINGROUP", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblmappeddrives", "MAPPEDDRIVES", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblWinSAT", "WINSAT", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblUptime", "UPTIME", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblSharePermissions", "SHAREPERMISSIONS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblEncryptableVolume", "ENCRYPTABLEVOLUME", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblAntivirus", "ANTIVIRUS", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblSqlServers", "SQLSERVER", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblHyperVGuest", "HYPERV", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblHyperVGuestNetwork", "HYPERVETHERNET", sqlConnection),
            SaveHyperVGuestAsset(scanningAsset, sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblTpm", "TPM", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblUSBDevices", "USBDEVICES", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblassetcustom", "MSSYSTEMINFORMATION", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblfileversions", "FILES", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblregistry", "REGISTRY", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblvolume", "VOLUME", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblWindowsClusterNode", "WINDOWSCLUSTER", sqlConnection),
            ProcessWindowsEventlogData(scanningAsset, xmlDocument, "tblntlog", "EVENTLOG", sqlConnection, info),
            GetDataFromXml(scanningAsset, xmlDocument, "tblWindowsClusterLog", "WINDOWSCLUSTERLOG", sqlConnection),
            GetDataFromXml(scanningAsset, xmlDocument, "tblHyperVLog", "HYPERVLOG", sqlConnection),
            ProcessWindowsDriverData(scanningAsset, xmlDocument, sqlConnection, info),
            ProcessWindowsCertificateData(scanningAsset, xmlDocument, sqlConnection, info)
        };

        // The total is the sum of all durations, and skipped sections count as 0. For example,
        // ("SOFTWARE", 1.5) and ("BIOS", 0.25) give "total time: 1.75s".
        WriteStatusMsg(info,
            $"Extracted info (total time: {durations.Sum(d => d.Item2)}s): {string.Join(", ", durations.Select(d => $"{d.Item1}: {d.Item2}s"))}",
            LogLevel.Debug);
    }

    /// <summary>
    /// Skipped for the asset's wait-time settings, it reports zero seconds and saves nothing.
    /// Otherwise certificates are extracted from the document and saved under the numeric asset ID.
    /// </summary>
    private (string, double) ProcessWindowsCertificateData(ScanningAsset scanningAsset, XmlDocument xmlDocument,
        IDbConnection sqlConnection, LsScanInfo info)
    {
        if (ShouldSkipSection(Domain.Constants.CertificatesSection, scanningAsset))
        {
            return ("Windows certificates", 0);
        }

        var startTime = DateTime.Now;

        try
        {
            // Captured before extraction, so the section's last-scan stamp is the start of this
            // step, not its end.
            var databaseDateTime = _dateTimeService.GetDatabaseDateTime();

            var certificates = XmlCertificateDataExtractor.ExtractCertificateDataFromXml(scanningAsset, xmlDocument);
            _certificateScanningManager.SaveCertificatesForAsset(scanningAsset.AssetIdNumeric, certificates, null);
            scanningAsset.UpdateLastScan(Domain.Constants.CertificatesSection, databaseDateTime, sqlConnection, _db);
        }
        catch (Exception ex)
        {
            Logger.Error((info.FromLsAgent ? "LsAgentscanning" : "Pushscanning") + " - ProcessWindowsCertificateData", ex);
        }

        // The duration is measured with the local clock and is reported even when the save failed.
        return ("Windows certificates", (DateTime.Now - startTime).TotalSeconds);
    }

    /// <summary>
    /// Handles three driver sections together, each with its own skip flag. The extractor gets the
    /// flags so it can leave out the skipped kinds, and only the sections that were not skipped are
    /// stamped afterwards.
    /// </summary>
    private (string, double) ProcessWindowsDriverData(ScanningAsset scanningAsset, XmlDocument xmlDocument,
        IDbConnection sqlConnection, LsScanInfo info)
    {
        var startTime = DateTime.Now;

        try
        {
            var sectionsToSkip = new Dictionary<string, bool>
            {
                { Domain.Constants.PnpSignedDriversSection, ShouldSkipSection(Domain.Constants.PnpSignedDriversSection, scanningAsset) },
                { Domain.Constants.PrinterDriversSection, ShouldSkipSection(Domain.Constants.PrinterDriversSection, scanningAsset) },
                { Domain.Constants.SystemDriversSection, ShouldSkipSection(Domain.Constants.SystemDriversSection, scanningAsset) }
            };

            var databaseDateTime = _dateTimeService.GetDatabaseDateTime();

            var xmlDriverData = XmlDriverDataExtractor.ExtractDriverDataFromXml(scanningAsset, xmlDocument, sectionsToSkip);
            _driverScanningManager.SaveWindowsDriverDataRetrievedFromXml(scanningAsset, xmlDriverData, null);

            // For example, if printer drivers are skipped, only the PnP signed driver and system
            // driver sections receive the new last-scan time.
            foreach (var section in sectionsToSkip.Where(s => !s.Value))
            {
                scanningAsset.UpdateLastScan(section.Key, databaseDateTime, sqlConnection, _db);
            }

            WriteStatusMsg(info, "Done processing Windows driver data.");
        }
        catch (Exception ex)
        {
            Logger.Error((info.FromLsAgent ? "LsAgentscanning" : "Pushscanning") + " - ProcessWindowsDriverData", ex);
        }

        return ("Windows driver", (DateTime.Now - startTime).TotalSeconds);
    }

    /// <summary>
    /// Reads back the guest rows that the HYPERV and HYPERVETHERNET sections have just saved,
    /// builds VM info with MAC addresses for each guest, and hands them to the Hyper-V scanner. It
    /// uses the DB.Instance helper, not the injected database object.
    /// </summary>
    private (string, double) SaveHyperVGuestAsset(ScanningAsset scanningAsset, IDbConnection sqlConnection)
    {
        var startTime = DateTime.Now;
        var guests = new List<HyperVVmInfo>();

        using (var guestTable = new DataTable())
        {
            using (var adapter = DB.Instance.NewDbDataAdapter())
            using (var command = DB.Instance.NewDbCommand("select * from tblHyperVGuest where AssetID = @assetid", sqlConnection))
            {
                adapter.SelectCommand = command;
                DB.Instance.AddParameterWithValue(adapter.SelectCommand, "@assetid", scanningAsset.AssetID);

                // Guests are selected by the asset's AssetID text through a parameter on the
                // adapter's select command.
                adapter.Fill(guestTable);
                foreach (DataRow guestRow in guestTable.Rows)
                {
                    var hypervinfo = new HyperVVmInfo();

                    if (guestRow["hypervguestID"] == null
                        || guestRow["Name"] == null
                        || guestRow["Memory"] == null)
                    {
                        continue; // No data to store.
                    }

                    try
                    {
                        string hiperVGuestId = guestRow["hypervguestID"].ToString();
                        hypervinfo.Name = guestRow["Name"].ToString();
                        hypervinfo.TotalMemory = "0";
                        // Memory defaults to "0" and is normalised through int.Parse. For example,
                        // "004096" becomes "4096", while "4096.5" fails the parse and stays "0".
                        try { hypervinfo.TotalMemory = int.Parse(guestRow["Memory"].ToString()).ToString(); } catch { }


                        // These parses are not guarded. Text that is not an integer throws, the
                        // catch logs it, and that guest is left out of the list.
                        hypervinfo.Enabledstate = int.Parse(guestRow["Enabledstate"].ToString());
                        hypervinfo.Healthstate = int.Parse(guestRow["Healthstate"].ToString());

                        hypervinfo.SystemName = guestRow["instanceID"].ToString();

                        // The same adapter is pointed at a per-guest MAC query. The outer guest
                        // table is already filled by then.
                        using var addressDataTable = new DataTable();
                        using var command2 = DB.Instance.NewDbCommand("select MacAddress from TblHyperVGuestNetwork where HyperVGuestID = @hyperVGuestID", sqlConnection);
                        adapter.SelectCommand = command2;
                        DB.Instance.AddParameterWithValue(adapter.SelectCommand, "@hyperVGuestID", hiperVGuestId);

                        adapter.Fill(addressDataTable);

                        FillMacAddresses(addressDataTable, hypervinfo);
                        guests.Add(hypervinfo);
                    }
                    catch (Exception e)
                    {
                        Logger.DBG("Issue while parsing the hypervguestdata: " + e.Message);
                    }
                }
            }

            // With no usable guests, the Hyper-V update is not called at all.
            if (guests.Count > 0)
            {
                DateTime? timestamp = null;
                using (IDbContext dbContext = _dbContextFactory.Create(sqlConnection))
                {
                    // The timestamp passed to the update is the current database time.
                    timestamp = _dateTimeService.GetDatabaseDateTime();
                }

                _hypervScanning.UpdateAsset(scanningAsset, sqlConnection, guests, timestamp);
            }
        }

        return ("HyperV guest asset", (DateTime.Now - startTime).TotalSeconds);
    }

    /// <summary>
    /// Adds each MacAddress cell as text. A DBNull cell turns into an empty string, because
    /// DBNull.ToString() returns "".
    /// </summary>
    private static void FillMacAddresses(DataTable dataTable, HyperVVmInfo asset)
    {
        foreach (DataRow dataRow in dataTable.Rows)
        {
            if (dataRow["MacAddress"] != null)
            {
                asset.MacAddresses.Add(dataRow["MacAddress"].ToString());
            }
        }
    }

    /// <summary>
    /// Imports the EVENTLOG section into tblntlog. Only events newer than the asset's stored
    /// high-water mark are kept. Message, source, log file and user are stored as IDs into shared
    /// lookup tables, and the newest event time seen becomes the next high-water mark.
    /// </summary>
    private (string SectionName, double) ProcessWindowsEventlogData(ScanningAsset scanningAsset, XmlDocument xDoc, string table, string section, IDbConnection conn, LsScanInfo lsScanInfo)
    {
        if (ShouldSkipSection(section, scanningAsset))
        {
            return new ValueTuple<string, double>(section, 0);
        }
        var startTime = DateTime.Now;

        ExtractXmlEventlogObject extractXmlEventlogObject;

        DataTable eventLogTable = new DataTable();
        DbDataAdapter eventLogAdapter = _db.NewDbDataAdapter();

        extractXmlEventlogObject = new ExtractXmlEventlogObject(_db, _dateTimeService);

        // Only load new xml data from last one that's saved.

        if (scanningAsset.AssetIdNumeric <= 0)
        {
            // An asset without a positive ID, or with no stored high-water mark, looks back two
            // years from the current database time.
            extractXmlEventlogObject.LastEventScan = _dateTimeService.GetDatabaseDateTime().AddYears(-2);
        }
        else
        {
            DateTime? lastScanEvent = _scanConfig.GetLastScannedEvent(scanningAsset.AssetIdNumeric, conn, _db);

            if (lastScanEvent == null)
            {
                extractXmlEventlogObject.LastEventScan = _dateTimeService.GetDatabaseDateTime().AddYears(-2);
            }
            else
            {
                extractXmlEventlogObject.LastEventScan = (DateTime)lastScanEvent;
            }
        }

        try
        {
            DataTableLoader.FillTables(table.ToLowerInvariant(), table.ToLowerInvariant(), ref eventLogAdapter, ref eventLogTable, conn, false);

            // Only the first Details element in the document is searched, and within it only the
            // first child whose name matches the section in any case.
            extractXmlEventlogObject.XmlNodes = xDoc.GetElementsByTagName("Details")[0].ChildNodes;

            foreach (XmlNode detailNode in extractXmlEventlogObject.XmlNodes)
            {
                if (string.Equals(detailNode.Name, section, StringComparison.InvariantCultureIgnoreCase))
                {
                    GetDataXmlEventlog(scanningAsset, extractXmlEventlogObject, detailNode, section, eventLogTable, conn, lsScanInfo);

                    break;
                }
            }

            // The "PUSH" prefix with the section name is passed to the table writer as its label
            // for this write.
            AssetCustomWriter.UpdateTable(eventLogAdapter, "PUSH" + section, eventLogTable, conn, false);

            scanningAsset.UpdateLastScan(section, extractXmlEventlogObject.StartDate, conn, _db);

            // The high-water mark is stored only when at least one event time was parsed and the
            // asset has a positive ID.
            if (extractXmlEventlogObject.NewLastEventScan.HasValue && scanningAsset.AssetIdNumeric > 0)
            {
                _scanConfig.SetLastScannedEvent(scanningAsset.AssetIdNumeric, extractXmlEventlogObject.NewLastEventScan.Value);
            }
        }
        catch (Exception ex)
        {
            Logger.Info(scanningAsset, ex, "Error during extract XML event log");
        }
        finally
        {
            // Only the adapter is disposed here. The DataTable is left to the garbage collector.
            eventLogAdapter.Dispose();
        }

        var stopTime = DateTime.Now;
        var duration = (stopTime - startTime).TotalSeconds;
        return new ValueTuple<string, double>("Eventlog", duration);
    }

    /// <summary>
    /// Builds one candidate row per event node. The shared lookup IDs are resolved before the time
    /// filter, so lookup entries can be created for events that are then dropped.
    /// </summary>
    private void GetDataXmlEventlog(ScanningAsset asset, ExtractXmlEventlogObject extractXmlEventlogObject, XmlNode detailNode, string section, DataTable eventLogTable, IDbConnection conn, LsScanInfo lsScanInfo)
    {
        foreach (XmlNode rowNode in detailNode.ChildNodes)
        {
            try
            {
                extractXmlEventlogObject.MyRow = eventLogTable.NewRow();
                var alert = new EvAlert();

                extractXmlEventlogObject.MyRow["AssetID"] = asset.AssetID;

                GetDataForAllColumns(asset, rowNode, extractXmlEventlogObject, alert, eventLogTable);

                SaveAndHashData(section, extractXmlEventlogObject, conn);

                // A row whose time could not be set is dropped and a status message is written.
                // The time is DBNull when the node is missing, empty or fails to convert.
                if (extractXmlEventlogObject.MyRow["timegenerated"] == DBNull.Value)
                {
                    WriteStatusMsg(lsScanInfo, "Failed to retrieve timegenerated");

                }
                else if (Convert.ToDateTime(extractXmlEventlogObject.MyRow["timegenerated"]) >
                    extractXmlEventlogObject.LastEventScan &&
                         !_eventLogScanning.IgnoreEvent(
                            extractXmlEventlogObject.MyRow["eventcode"].FixDbNullInt(),
                            extractXmlEventlogObject.SourceNameString))
                {
                    eventLogTable.Rows.Add(extractXmlEventlogObject.MyRow);

                    // Alerts are checked only if at least one mail configuration has
                    // SendEventAlerts set to true.
                    if (_scanConfig.TsysMailConfig.GetData().Any(e => e.SendEventAlerts != null && (bool)e.SendEventAlerts))
                    {
                        alert.Eventcode = extractXmlEventlogObject.MyRow["eventcode"].ToString();
                        alert.Eventtype = extractXmlEventlogObject.MyRow["Eventtype"].ToString();
                        _eventLogScanning.CheckAlertEvent(asset, alert);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in one event is logged and the loop goes on with the next event.
                Logger.Info(asset, ex, "Error getting source, logonuserid during extract XML event log");
            }
        }
    }

    /// <summary>
    /// Fields that match a column of the event table are converted by the column's type. Log file,
    /// source, user and message have no column; they become lower-cased DB parameters for the
    /// lookup tables and are also copied onto the alert.
    /// </summary>
    private void GetDataForAllColumns(ScanningAsset asset, XmlNode rowNode, ExtractXmlEventlogObject extractXmlEventlogObject, EvAlert alert, System.Data.DataTable eventLogTable)
    {
        foreach (XmlNode columnNode in rowNode.ChildNodes)
        {
            if (eventLogTable.Columns[columnNode.Name] != null)
            {
                switch (Type.GetTypeCode(eventLogTable.Columns[columnNode.Name].DataType))
                {
                    case TypeCode.Boolean:
                    {
                        GetDataForBooleanColumn(columnNode, extractXmlEventlogObject);
                        break;
                    }

                    case TypeCode.DateTime:
                    {
                        GetDataForDateTimeColumn(asset, columnNode, extractXmlEventlogObject, alert);
                        break;
                    }

                    case TypeCode.Decimal:
                    {
                        GetDataForDecimalColumn(columnNode, extractXmlEventlogObject);
                        break;
                    }

                    default:
                    {
                        // Any other column type gets the decoded, trimmed text, and the DataRow
                        // handles the conversion.
                        extractXmlEventlogObject.MyRow[columnNode.Name] = columnNode.Attributes[0].InnerText.XMLDecode().Trim();
                        break;
                    }
                }
            }
            else
            {
                switch (columnNode.Name)
                {
                    case "Logfile":
                        {
                            extractXmlEventlogObject.LogFile = _db.NewDBParameter("@" + columnNode.Name,
                                columnNode.Attributes[0].InnerText.XMLDecode().Trim()
                                  .ToLowerInvariant());
                            extractXmlEventlogObject.LogFileString = columnNode.Attributes[0].InnerText
                                .XMLDecode().Trim().ToLowerInvariant();

                            alert.Logfile = extractXmlEventlogObject.LogFileString;
                            break;
                        }
                    case "SourceName":
                        {
                            extractXmlEventlogObject.SourceName = _db.NewDBParameter("@" + columnNode.Name,
                                columnNode.Attributes[0].InnerText.XMLDecode().Trim()
                                    .ToLowerInvariant());
                            extractXmlEventlogObject.SourceNameString = columnNode.Attributes[0]
                                .InnerText
                                .XMLDecode().Trim().ToLowerInvariant();

                            alert.Sourcename = extractXmlEventlogObject.SourceNameString;
                            break;
                        }
                    case "User":
                        {
                            extractXmlEventlogObject.LogUser = _db.NewDBParameter("@" + columnNode.Name,
                                columnNode.Attributes[0].InnerText.XMLDecode().Trim()
                                    .ToLowerInvariant());
                            extractXmlEventlogObject.LogUserString = columnNode.Attributes[0].InnerText
                                .XMLDecode().Trim().ToLowerInvariant();

                            alert.User = extractXmlEventlogObject.LogUserString;
                            break;
                        }
                    case "Message":
                        {
                            // Messages are lower-cased and cut to at most 3900 characters. For
                            // example, a 5000-character message keeps its first 3900. The same
                            // shortened text is used for the alert and for the message hash.
                            if (columnNode.Attributes[0].InnerText.XMLDecode().Trim().ToLowerInvariant()
                                    .Length >
                                3900)
                            {
                                extractXmlEventlogObject.MgString =
                                    columnNode.Attributes[0].InnerText.XMLDecode().Trim().ToLowerInvariant()
                                        .Left(3900);
                                extractXmlEventlogObject.Msg = _db.NewDBParameter("@" + columnNode.Name,
                                    extractXmlEventlogObject.MgString);
                            }
                            else
                            {
                                extractXmlEventlogObject.MgString =
                                    columnNode.Attributes[0].InnerText.XMLDecode().Trim().ToLowerInvariant();
                                extractXmlEventlogObject.Msg = _db.NewDBParameter("@" + columnNode.Name,
                                    extractXmlEventlogObject.MgString);
                            }

                            alert.Message = extractXmlEventlogObject.MgString;
                            break;
                        }
                }
            }
        }
    }
    
    /// <summary>
    /// The text "1" gives true, empty text gives DBNull, and anything else gives false. For
    /// example, "true" is stored as false.
    /// </summary>
    private void GetDataForBooleanColumn(XmlNode columnNode, ExtractXmlEventlogObject extractXmlEventlogObject)
    {
        if (columnNode.Attributes[0].InnerText.XMLDecode().Trim() == "1")
        {
            extractXmlEventlogObject.MyRow[columnNode.Name] = true;
        }
        else if (columnNode.Attributes[0].InnerText.XMLDecode().Trim() == string.Empty)
        {
            extractXmlEventlogObject.MyRow[columnNode.Name] = DBNull.Value;
        }
        else
        {
            extractXmlEventlogObject.MyRow[columnNode.Name] = false;
        }
    }

    private void GetDataForDateTimeColumn(ScanningAsset asset, XmlNode columnNode, ExtractXmlEventlogObject extractXmlEventlogObject, EvAlert alert)
    {
        try
        {
            // Empty text stores DBNull. Only timegenerated goes through the event-log converter
            // with the asset's version flag and Bias. Every other date column is read as a WMI
            // date.
            if (columnNode.Attributes[0].InnerText.XMLDecode().Trim() == String.Empty)
            {
                extractXmlEventlogObject.MyRow[columnNode.Name] = DBNull.Value;
            }
            else if (columnNode.Name.ToLower() == "timegenerated")
            {
                DateTime timegenerated =
                    _eventLogScanning.EventLogToDateTime(
                        columnNode.Attributes[0].InnerText.XMLDecode().Trim(),
                        asset.IsVistaOrLater, asset.Bias);

                extractXmlEventlogObject.MyRow[columnNode.Name] = timegenerated;
                alert.Timegenerated = timegenerated;
               
                // Keeps the latest event time seen in this import, and that becomes the next
                // high-water mark.
                if (!extractXmlEventlogObject.NewLastEventScan.HasValue ||
                    timegenerated > extractXmlEventlogObject.NewLastEventScan.Value)
                {
                    extractXmlEventlogObject.NewLastEventScan = timegenerated;
                }
            }
            else
            {
                 extractXmlEventlogObject.MyRow[columnNode.Name] = WmiUtils.WmiDateToDate(columnNode.Attributes[0].InnerText.XMLDecode().Trim());
            }
        }
        catch
        {
            // Any conversion failure stores DBNull, so GetDataXmlEventlog then drops the row if
            // this was timegenerated.
            extractXmlEventlogObject.MyRow[columnNode.Name] = DBNull.Value;
        }
    }

    private void GetDataForDecimalColumn(XmlNode columnNode, ExtractXmlEventlogObject extractXmlEventlogObject)
    {
        // Empty text stores DBNull. Otherwise the raw text is assigned and the DataRow is left to
        // convert it to decimal.
        if (columnNode.Attributes[0].InnerText.XMLDecode().Trim() == string.Empty)
        {
            extractXmlEventlogObject.MyRow[columnNode.Name] = DBNull.Value;
        }
        else
        {
            extractXmlEventlogObject.MyRow[columnNode.Name] =
                columnNode.Attributes[0].InnerText.XMLDecode().Trim();
        }
    }

    /// <summary>
    /// Only the eventlog section uses the lookup tables. The message hash is the SHA-1 of the
    /// lower-cased message text, and the four lookups below fill the row's ID columns.
    /// </summary>
    private void SaveAndHashData(string section, ExtractXmlEventlogObject extractXmlEventlogObject, IDbConnection conn)
    {
        if (section.ToLower() != "eventlog")
        {
            return;
        }

        extractXmlEventlogObject.Hash =
            Sha1Hasher.GetSHA1(extractXmlEventlogObject.MgString.LCase());
        extractXmlEventlogObject.HashParam = _db.NewDBParameter("@hash", extractXmlEventlogObject.Hash);

        SaveLogFileId(extractXmlEventlogObject, conn);
        SaveSourceNameId(extractXmlEventlogObject, conn);
        SaveSourceUserId(extractXmlEventlogObject, conn);
        SaveMessageId(extractXmlEventlogObject, conn);
    }

    /// <summary>
    /// Get-or-create for the log file name. Under the table's lock, the in-memory cache is asked
    /// first and a 0 means the name is not cached. The database is then asked through GetUniqueKey,
    /// which takes a select and an insert statement, and the resulting ID is cached. Without a
    /// named parameter, LogfileID is 0.
    /// </summary>
    private void SaveLogFileId(ExtractXmlEventlogObject extractXmlEventlogObject, IDbConnection conn)
    {
        var id = 0;
        if (!string.IsNullOrEmpty(extractXmlEventlogObject.LogFile.ParameterName))
        {
            // Guarantees a non-null cache key, so the lookup and the Add below use an empty name
            // instead of failing on null.
            extractXmlEventlogObject.LogFileString ??= string.Empty;
            lock (_scanConfig.LockNTLogFileTable)
            {
                id = Convert.ToInt32(_scanConfig.NTLogFileTable[extractXmlEventlogObject.LogFileString.LCase()]);

                if (id == 0)
                {
                    id = _db.GetUniqueKey(conn, "SELECT logfileid FROM tblntlogfile WHERE Logfile = @Logfile",
                        "INSERT INTO tblntlogfile(logfile) VALUES (@Logfile)",
                        extractXmlEventlogObject.LogFile);

                    // The cache Add runs in the same lock as the lookup, so this code never adds
                    // the same key twice.
                    _scanConfig.NTLogFileTable.Add(
                        extractXmlEventlogObject.LogFileString.LCase(), id);
                }
            }
        }

        extractXmlEventlogObject.MyRow["LogfileID"] = id;
    }

    /// <summary>
    /// The same get-or-create pattern for the event source name, using the source cache and its own
    /// lock. SourcenameID is 0 when no source parameter was set.
    /// </summary>
    private void SaveSourceNameId(ExtractXmlEventlogObject extractXmlEventlogObject, IDbConnection conn)
    {
        var id = 0;
        if (!string.IsNullOrEmpty(extractXmlEventlogObject.SourceName.ParameterName))
        {
            lock (_scanConfig.LockNTLogSourceTable)
            {
                id = Convert.ToInt32(
                    _scanConfig.NTLogSourceTable[extractXmlEventlogObject.SourceNameString.LCase()]);

                if (id == 0)
                {
                    id = _db.GetUniqueKey(conn, "select sourcenameid from tblntlogsource where sourcename = @SourceName",
                        "insert into tblntlogsource (sourcename) values (@SourceName)",
                        extractXmlEventlogObject.SourceName);

                    _scanConfig.NTLogSourceTable.Add(extractXmlEventlogObject.SourceNameString.LCase(), id);
                }
            }
        }

        extractXmlEventlogObject.MyRow["SourcenameID"] = id;
    }

    /// <summary>
    /// The same pattern for the event user, with LoguserID 0 when no user parameter was set.
    /// </summary>
    private void SaveSourceUserId(ExtractXmlEventlogObject extractXmlEventlogObject, IDbConnection conn)
    {
        var id = 0;
        if (!string.IsNullOrEmpty(extractXmlEventlogObject.LogUser.ParameterName))
        {
            lock (_scanConfig.LockNTLogUserTable)
            {
                id = Convert.ToInt32(
                    _scanConfig.NTLogUserTable[extractXmlEventlogObject.LogUserString.LCase()]);
                if (id == 0)
                {
                    id = _db.GetUniqueKey(conn, "select loguserid from tblntloguser where loguser = @User",
                        "insert into tblntloguser (loguser) values (@User)",
                        extractXmlEventlogObject.LogUser);

                    _scanConfig.NTLogUserTable.Add(extractXmlEventlogObject.LogUserString.LCase(), id);
                }
            }
        }

        extractXmlEventlogObject.MyRow["LoguserID"] = id;
    }

    /// <summary>
    /// Messages are cached and looked up by their SHA-1 hash, not by their text. Both the hash and
    /// the message parameter must be named for a lookup to happen, and otherwise MessageID is 0.
    /// </summary>
    private void SaveMessageId(ExtractXmlEventlogObject extractXmlEventlogObject, IDbConnection conn)
    {
        int id = 0;

        if (!string.IsNullOrEmpty(extractXmlEventlogObject.HashParam.ParameterName)
            && !string.IsNullOrEmpty(extractXmlEventlogObject.Msg.ParameterName))
        {
            lock (_scanConfig.LockNTLogMessageTable)
            {
                id = Convert.ToInt32(_scanConfig.NTLogMessageTable[extractXmlEventlogObject.Hash]);

                if (id == 0)
                {
                    id = _db.GetUniqueKey(conn, "select messageid from tblntlogmessage where hash = @hash",
                        "insert into tblntlogmessage (hash, message) values (@hash, @Message)",
                        extractXmlEventlogObject.HashParam, extractXmlEventlogObject.Msg);

                    _scanConfig.NTLogMessageTable.Add(extractXmlEventlogObject.Hash, id);
                }
            }
        }

        extractXmlEventlogObject.MyRow["MessageID"] = id;
    }

    /// <summary>
    /// Turns one Hyper-V log node into an object and attaches a shared message record found or
    /// created from its message text.
    /// </summary>
    public HyperVLog DeserializeHyperVLog(XmlNode source)
    {
        HyperVLog hyperVLog = source.DeserializeXml<HyperVLog>();
        var ntlogMessage = _ntLogMessageManager.GetOrCreateNtLogMessage(hyperVLog.MessageContent);

        hyperVLog.NtlogMessage = ntlogMessage;

        return hyperVLog;
    }

    /// <summary>
    /// Same as the Hyper-V log, for one Windows cluster log node.
    /// </summary>
    public WindowsClusterLog DeserializeWindowsClusterLog(XmlNode source)
    {
        WindowsClusterLog windowsClusterLog = source.DeserializeXml<WindowsClusterLog>();
        var ntlogMessage = _ntLogMessageManager.GetOrCreateNtLogMessage(windowsClusterLog.MessageContent);

        windowsClusterLog.NtlogMessage = ntlogMessage;

        return windowsClusterLog;
    }

    public static WindowsCluster DeserializeWindowsCluster(XmlNode source)
    {
        return source.DeserializeXml<WindowsCluster>();
    }

    /// <summary>
    /// Builds a SQL Server object with its optional cluster, cluster nodes, databases and services,
    /// all read from direct child elements. A service-pack level of 0 is derived from the version
    /// string when the helper returns a value for it.
    /// </summary>
    public static SqlServer DeserializeSqlServer(XmlNode source)
    {
        SqlServer sqlServer = source.DeserializeXml<SqlServer>();

        if (sqlServer.SpLevel == 0)
        {
            var spLevel = SqlUtils.GenerateSpLevelForSqlServer2016(sqlServer.Version);
            if (!string.IsNullOrEmpty(spLevel))
            {
                // The helper's text is parsed with int.Parse, so text that is not an integer
                // throws to the caller.
                sqlServer.SpLevel = int.Parse(spLevel);
            }
        }

        // The "./" paths select direct children only, so nested elements of the same name further
        // down are not read.
        XmlNode clusterNode = source.SelectSingleNode("./CLUSTER");

        if (clusterNode != null)
        {
            var sqlServerCluster = clusterNode.DeserializeXml<SqlServerCluster>();

            XmlNodeList clusterNodesNode = clusterNode.SelectNodes("./CLUSTERNODE");

            if (clusterNodesNode != null)
            {
                foreach (XmlNode nestedClusterNode in clusterNodesNode)
                {
                    SqlServerClusterNode clusterNodeObject = nestedClusterNode.DeserializeXml<SqlServerClusterNode>();
                    sqlServerCluster.ClusterNodes.Add(clusterNodeObject);
                }
            }

            sqlServer.Cluster = sqlServerCluster;
        }
        

        foreach (XmlNode databaseNode in source.SelectNodes("./DATABASE"))
        {
            SqlServerDatabase sqlDatabase = databaseNode.DeserializeXml<SqlServerDatabase>();
            sqlServer.Databases.Add(sqlDatabase);
        }

        foreach (XmlNode serviceNode in source.SelectNodes("./SQLSERVERSERVICE"))
        {
            SqlServerService sqlService = serviceNode.DeserializeXml<SqlServerService>();
            sqlServer.Services.Add(sqlService);
        }

        return sqlServer;
    }

    /// <summary>
    /// The generic section extractor. It selects the rows already stored for the asset in the
    /// section's table, builds the section's data holder, reads the XML rows into it and saves the
    /// result. Skipped sections return zero seconds and touch nothing.
    /// </summary>
    private (string SectionName, double) GetDataFromXml(ScanningAsset scanningAsset, XmlDocument xDoc, string table, string section,
        IDbConnection conn)
    {
        var sectionName = section;
        if (ShouldSkipSection(sectionName, scanningAsset))
        {
            return new ValueTuple<string, double>(sectionName, 0);
        }
        var startTime = DateTime.Now;

        var storedRows = new DataTable();
        // Tick 0 is DateTime.MinValue. Only UPTIME replaces it with a real high-water mark.
        var newlastScanDateTime = new DateTime(0);

        var adapter = _db.NewDbDataAdapter();
        try
        {
            switch (sectionName.ToUpperInvariant())
            {
                case "SHAREPERMISSIONS":
                    {
                        // Share-permission rows have no AssetID column, so they are selected
                        // through the asset's shares.
                        adapter.SelectCommand = _db.NewDbCommand("select * from "
                            + "tblSharePermissions where ShareID in (select shareid from tblShares where AssetID = @assetId)",
                            conn, _db.NewDBParameter("@assetId", scanningAsset.AssetID));
                        break;
                    }
                case "HYPERVETHERNET":
                    {
                        adapter.SelectCommand = _db.NewDbCommand("select * from "
                            + "TblHyperVGuestNetwork where HyperVGuestID in (select HyperVGuestID from tblHyperVGuest where AssetID = @assetId)",
                            conn, _db.NewDBParameter("@assetId", scanningAsset.AssetID));
                        break;
                    }
                case "UPTIME":
                    {
                        // UPTIME loads its table through DataTableLoader instead of the adapter's
                        // select. Without a stored high-water mark, only events from the last
                        // three months are kept.
                        DataTableLoader.FillTables(table.ToLowerInvariant(), table.ToLowerInvariant(), ref adapter, ref storedRows, conn, false);

                        DateTime? lastScan = _scanConfig.GetLastScannedUptime(
                            scanningAsset.AssetIdNumeric, conn, _db);

                        newlastScanDateTime = lastScan ?? _dateTimeService.GetDatabaseDateTime().AddMonths(-3);

                        break;
                    }
                case "HYPERVLOG":
                    {
                        // Hyper-V logs belong to the host asset through HyperVHostScannedId, not
                        // through an AssetID column.
                        adapter.SelectCommand = _db.NewDbCommand("select * from "
                            + table + " where HyperVHostScannedId = @assetId",
                            conn, _db.NewDBParameter("@assetId", scanningAsset.AssetID));
                        break;
                    }
                case "WINDOWSCLUSTERLOG":
                    {
                        // Cluster logs are reached through the cluster nodes recorded for this
                        // asset.
                        adapter.SelectCommand = _db.NewDbCommand("select * from "
                                                               + table + " where WindowsClusterNodeScannedId in (select WindowsClusterNodeId from tblWindowsClusterNode where AssetID = @assetId)",
                                                               conn, _db.NewDBParameter("@assetId", scanningAsset.AssetID));
                        break;
                    }
                default:
                    {
                        var queryTemplate = "select * from {0} where AssetID = @assetId";
                        // When the logged-on user's SID is an empty string, not null, only stored
                        // software rows with CurrentUser = 0 are selected.
                        if (section.CaseInsensitiveEquals("SOFTWARE") && scanningAsset.LoggedOnUserSID != null && scanningAsset.LoggedOnUserSID == string.Empty)
                        {
                            queryTemplate += " AND CurrentUser = 0";
                        }
                        // The table name is put into the SQL text with string.Format. The names
                        // come from the fixed list in GetGUIDataFromXML.
                        var selectQuery = string.Format(queryTemplate, table);
                        adapter.SelectCommand = _db.NewDbCommand(selectQuery, conn, _db.NewDBParameter("@assetId", scanningAsset.AssetID));
                        break;
                    }
            }

            // UPTIME is already loaded. MSSYSTEMINFORMATION writes straight to tblAssetCustom, so
            // no stored rows are read for it.
            if (section.ToUpperInvariant() != "UPTIME" && section.ToUpperInvariant() != "MSSYSTEMINFORMATION")
            {
                adapter.Fill(storedRows);
                if (storedRows.Columns.Contains("lastchanged"))
                {
                    // Allowing nulls in lastchanged lets new rows be added before that column has
                    // a value.
                    storedRows.Columns["lastchanged"].AllowDBNull = true;
                }
            }

            XmlNodeList detailNode = xDoc.GetElementsByTagName("Details")[0].ChildNodes;

            // Only the LSPush method counts as a push scan here. Agent scans and preloaded OEM
            // scans both use the agent log section in GetDataFromDetails.
            var pushscanning = scanningAsset.ScanMethod == ScanMethod.LSPush;

            var data = new ExtractedXmlData(section,
                table, newlastScanDateTime, pushscanning, storedRows, _dateTimeService);

            GetData(detailNode, conn, data, adapter, scanningAsset);
        }
        catch (Exception ex)
        {
            // Any failure, in reading or in saving, is logged at info level. The section is then
            // not stamped as scanned.
            Logger.Info(scanningAsset, ex, "Error during extract XML");
        }
        finally
        {
            adapter.Dispose();
        }

        var stopTime = DateTime.Now;
        var duration = (stopTime - startTime).TotalSeconds;
        return new ValueTuple<string, double>(sectionName, duration);
    }

    private void GetData(XmlNodeList detailNode, IDbConnection conn, ExtractedXmlData data, DbDataAdapter adapter, ScanningAsset scanningAsset)
    {
        // Every Details child whose name matches the section, ignoring case, is read into the same
        // data holder, and then the holder is saved once.
        foreach (XmlNode detail in detailNode)
        {
            if (detail.Name.ToLower() == data.Section.ToLower())
            {
                GetDataFromDetails(detail, scanningAsset, data, conn);
            }
        }

        SaveDataFromTheExtractedXml(conn, scanningAsset, adapter, data);
    }

    /// <summary>
    /// Typed sections (SQL Server, cluster, cluster log, Hyper-V log, software) are deserialised
    /// into lists on the data holder. Every other section is built as DataTable rows by
    /// GetDataFromDetailNodes.
    /// </summary>
    private void GetDataFromDetails(XmlNode detail, ScanningAsset scanningAsset, ExtractedXmlData data, IDbConnection conn)
    {
        LogSection logSection = data.IsLsPush ? LogSection.LsPush : LogSection.LsAgent;

        switch (data.Section.ToUpperInvariant())
        {
            case "SQLSERVER":
            {
                var sqlServers = detail.SelectNodes("./SERVER");
                if (sqlServers == null) break;

                foreach (XmlNode sqlServerNode in sqlServers)
                {
                    var sqlServer = DeserializeSqlServer(sqlServerNode);
                    data.SqlServers.Add(sqlServer);
                }

                break;
            }
            case "WINDOWSCLUSTER":
            {
                // Only the first CLUSTER child of the section is read.
                var windowsClusterNode = detail.SelectSingleNode("./CLUSTER");
                if (windowsClusterNode == null) break;

                var windowsCluster = DeserializeWindowsCluster(windowsClusterNode);
                data.WindowsClusters.Add(windowsCluster);
                return;
            }
            case "WINDOWSCLUSTERLOG":
            {
                foreach (XmlNode logNode in detail.ChildNodes)
                {
                    var windowsClusterLog = DeserializeWindowsClusterLog(logNode);
                    data.WindowsClusterLogs.Logs.Add(windowsClusterLog);
                }
                
                break;
            }
            case "HYPERVLOG":
            {
                foreach (XmlNode logNode in detail.ChildNodes)
                {
                    var log = DeserializeHyperVLog(logNode);
                    data.HyperVLogs.Logs.Add(log);
                }

                break;
            }
            case "SOFTWARE":
            {
                // When the store-app section is skipped for this asset, software entries flagged
                // as store apps are left out of the list.
                var skipMsStoreApps = ShouldSkipSection(Domain.Constants.MsStoreAppSection, scanningAsset);
                var result = detail.ChildNodes.Cast<XmlNode>()
                    .Select(xmlNode =>
                        PushScanningSoftware.ReadFromXmlNode(xmlNode, logSection,
                            scanningAsset.AssetUnique))
                    .Where(o => !skipMsStoreApps || !o.MsStore)
                    .ToList();
                data.Software = result;
                return;
            }
            default:
            {
                // The uptime high-water mark is replaced by the value from this pass.
                data.NewLastUptimeScan = GetDataFromDetailNodes(detail, data.RstNewscan, scanningAsset, data.Section, conn, data.StartDate, data.LastUptimeScan);
                break;
            }
        }
    }

    /// <summary>
    /// Builds one DataRow per child of the section. The passthrough object carries totals across
    /// rows (processor count, processor name, total memory, latest uptime event) and scratch data
    /// for one row (hash text, parameters, DoNotAdd), which is reset at the start of each row.
    /// </summary>
    private DateTime? GetDataFromDetailNodes(XmlNode detail, DataTable rstNewScan, ScanningAsset scanningAsset, string section, IDbConnection conn, DateTime StartDate, DateTime LastUptimeScan)
    {
        var passThroughObject = new GetDataPassthroughObject(_db, StartDate, LastUptimeScan);

        foreach (XmlNode detailNode in detail.ChildNodes)
        {
            passThroughObject.StringToHash.Clear();
            passThroughObject.Parameters.Clear();

            try
            {
                var myRow = rstNewScan.NewRow();
                passThroughObject.DoNotAdd = false;

                // Check if AssetID column exists, because for some sections this column is absent.
                if (rstNewScan.Columns.Contains("AssetID"))
                {
                    // AssetID is filled only when the table has such a column. Share permissions
                    // and Hyper-V guest networks do not.
                    myRow["AssetID"] = scanningAsset.AssetID;
                }

                // Handle software scan of mstore apps
                if (section.ToLower() == "software")
                {
                    bool isMsStoreApp = detailNode.ChildNodes.Cast<XmlNode>().Any(o => o.Name == "MsStore" && o.Attributes?[0].InnerText == "1");

                    if (isMsStoreApp && ShouldSkipSection(Domain.Constants.MsStoreAppSection, scanningAsset))
                    {
                        continue;
                    }
                }

                foreach (XmlNode node in detailNode.ChildNodes)
                {
                    // A false result stops reading the rest of this row's fields. The row still
                    // goes to GetDataFromDetail, which leaves it out when DoNotAdd is set.
                    if (!GetDataFromDetailNode(node, rstNewScan, myRow, scanningAsset, section, conn, passThroughObject))
                    {
                        break;
                    }
                }

                GetDataFromDetail(myRow, section, scanningAsset, conn, passThroughObject, rstNewScan);
            }
            catch (Exception ex)
            {
                // A failure in one row is logged and the next row is read. The failed row is not
                // added.
                Logger.Info(scanningAsset, ex,
                    "Error iterating detail nodes during extract XML");
            }
        }

        // Runs once after all rows. Only the processor and memory sections write anything to
        // tblassets.
        SetWmiDataToDatabase(section, passThroughObject.AmountOfProcessors, passThroughObject.Processor, scanningAsset, conn);

        SetMemory(section, passThroughObject.TotalMem, scanningAsset, conn);
        return passThroughObject.NewLastUptimeScan;
    }

    /// <summary>
    /// Fields with a matching column are converted by the column type. Names with no column go to
    /// section-specific handling, and only that path can return false to stop the row.
    /// </summary>
    private bool GetDataFromDetailNode(XmlNode node, DataTable rstNewScan, DataRow myRow, ScanningAsset scanningAsset, string section, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        if (rstNewScan.Columns[node.Name] != null)
        {
            switch (Type.GetTypeCode(rstNewScan.Columns[node.Name].DataType))
            {
                case TypeCode.Boolean:
                {
                    GetDataFromBooleanColumn(node, myRow, section);
                    break;
                }

                case TypeCode.DateTime:
                {
                    GetDataFromDateTimeColumn(node, myRow, section);
                    break;
                }

                case TypeCode.Decimal:
                {
                    passThroughObject.TotalMem = GetDataFromDecimalColumn(node, myRow, section, passThroughObject.TotalMem);
                    break;
                }

                case TypeCode.Int64:
                {
                    GetDataFromLongColumn(node, myRow, section);
                    break;
                }

                default:
                {
                    passThroughObject.Processor = GetDataFromOtherColumn(node, myRow, section, scanningAsset, passThroughObject.Processor);
                    break;
                }
            }

            return true;
        }

        return GetDataFromNonExistingColumn(node, myRow, section, scanningAsset, conn, passThroughObject);
    }

    /// <summary>
    /// Antivirus booleans are handled by SetAntiVirusData. Otherwise "1" gives true and any other
    /// non-empty text gives false. Empty text gives DBNull, except the Started field of services,
    /// which becomes false.
    /// </summary>
    private void GetDataFromBooleanColumn(XmlNode node, DataRow myRow, string section)
    {
        if (section.ToLowerInvariant() == "antivirus")
        {
            SetAntiVirusData(node, myRow);
        }
        else if (node.Attributes[0].InnerText.XMLDecode().Trim() == "1")
        {
            myRow[node.Name] = true;
        }
        else if (node.Attributes[0].InnerText.XMLDecode().Trim() == string.Empty)
        {
            if (section.ToLower() == "services" && node.Name == "Started")
            {
                myRow[node.Name] = false;
            }
            else
            {
                myRow[node.Name] = DBNull.Value;
            }
        }
        else
        {
            myRow[node.Name] = false;
        }
    }

    private void GetDataFromDateTimeColumn(XmlNode node, DataRow myRow, string section)
    {
        try
        {
            if (node.Attributes[0].InnerText.XMLDecode().Trim() == String.Empty)
            {
                myRow[node.Name] = DBNull.Value;
            }
            else
            {
                // Software install dates and monitor manufacture dates use the first eight
                // characters as yyyyMMdd, and the column is set to DBNull first so text that does
                // not parse leaves it null.
                if (section.ToLower() == "software" && node.Name.ToLower() == "installdate")
                {
                    myRow["InstallDate"] = DBNull.Value;

                    if (DateTime.TryParseExact(node.Attributes[0].InnerText.XMLDecode().Trim().Left(8),
                        "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None,
                        out DateTime datetime))
                    {
                        myRow["InstallDate"] = datetime;
                    }
                }
                else if (section.ToLower() == "monitor" && node.Name.ToLower() == "manufactureddate")
                {
                    myRow["ManufacturedDate"] = DBNull.Value;

                    if (DateTime.TryParseExact(node.Attributes[0].InnerText.XMLDecode().Trim().Left(8),
                        "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None,
                        out DateTime datetime))
                    {
                        myRow["ManufacturedDate"] = datetime;
                    }
                }
                else
                {
                    // Other dates are read as WMI dates, and a date that SqlUtils.IsValidSqlDate
                    // rejects is stored as null. Any exception also stores null.
                    DateTime date = WmiUtils.WmiDateToDate(node.Attributes[0].InnerText.XMLDecode().Trim());

                    if (SqlUtils.IsValidSqlDate(date))
                    {
                        myRow[node.Name] = date;
                    }
                    else
                    {
                        myRow[node.Name] = DBNull.Value;
                    }
                }
            }
        }
        catch
        {
            myRow[node.Name] = DBNull.Value;
        }
    }

    private long GetDataFromDecimalColumn(XmlNode node, DataRow myRow, string section, long totalMem)
    {
        // Empty text stores DBNull and leaves the memory total unchanged.
        if (node.Attributes[0].InnerText.XMLDecode().Trim() == string.Empty)
        {
            myRow[node.Name] = DBNull.Value;

            return totalMem;
        }

        try
        {
            // Network adapter speed is stored in Mbit/s instead of bit/s
            switch (section.ToLowerInvariant())
            {
                case "networkadapter":
                {
                    // Network adapter speed arrives in bit/s and is stored in Mbit/s. For example,
                    // 1000000000 becomes 1000.
                    if (node.Name.ToLowerInvariant() == "speed")
                    {
                        if (!string.IsNullOrEmpty(node.Attributes[0].Value))
                            myRow["speed"] =
                                Math.Round(
                                    Convert.ToDouble(node.Attributes[0].InnerText.XMLDecode().Trim()) /
                                    1000 / 1000);
                        else
                            myRow["speed"] = DBNull.Value;
                        return totalMem;
                    }

                    break;
                }

                case "winsat":
                {
                    // WinSAT scores have their comma replaced by a point and are rounded to one
                    // decimal. For example, "5,96" becomes 6.0. The parse uses the current
                    // culture, which PushIt sets to invariant.
                    myRow[node.Name] = Math.Round(
                        Convert.ToDecimal(node.Attributes[0].InnerText.XMLDecode().Trim().Replace(',', '.')), 1);
                    return totalMem;
                }
            }

            // The comma is the only decimal separator accepted, and no sign or thousands grouping
            // is allowed. "12,5" gives 12.5, while "12.5" or "-3" fail and the raw text is
            // assigned for the DataRow to convert.
            if (double.TryParse(node.Attributes[0].InnerText.Trim(), NumberStyles.AllowDecimalPoint,
                new NumberFormatInfo() { NumberDecimalSeparator = "," }, out double convertedValue))
            {
                myRow[node.Name] = convertedValue;
            }
            else
            {
                myRow[node.Name] = node.Attributes[0].InnerText.XMLDecode().Trim();
            }

            // Every decimal field that reaches this point also passes through the memory
            // accumulator, which only acts on memory Capacity.
            totalMem = GetDataFromDecimalColumnExtensive(node, section, totalMem);
        }
        catch
        {
            myRow[node.Name] = DBNull.Value;
        }

        return totalMem;

    }

    private long GetDataFromDecimalColumnExtensive(XmlNode node, string section, long totalMem)
    {
        long memory = 0;

        // Capacity is added to the running total in bytes. SetMemory later turns the total into
        // megabytes.
        if (section.ToLower() == "memory" && node.Name == "Capacity")
        {
            memory = Convert.ToInt64(node.Attributes[0].InnerText.XMLDecode().Trim());
            totalMem += memory;
        }

        if (section.ToLower() == "memory" && node.Name == "MemoryType" &&
            node.Attributes[0].InnerText.XMLDecode().Trim() == "11")
        {
            totalMem -= memory;
        }

        return totalMem;
    }

    private void GetDataFromLongColumn(XmlNode node, DataRow myRow, string section)
    {
        // Int64 speed columns get the same bit/s to Mbit/s conversion as decimal ones, and a
        // conversion error is ignored. Every other Int64 field gets its decoded text.
        if (section.ToLowerInvariant() == "networkadapter" && node.Name.ToLowerInvariant() == "speed")
        {
            try
            {
                if (!string.IsNullOrEmpty(node.Attributes[0].Value))
                    myRow["speed"] =
                        Math.Round(
                            Convert.ToDouble(node.Attributes[0].InnerText.XMLDecode().Trim()) /
                            1000 / 1000);
                else
                    myRow["speed"] = DBNull.Value;
            }
            catch
            {
            }
        }
        else
        {
            myRow[node.Name] = node.Attributes[0].InnerText.XMLDecode().Trim();
        }
    }

    /// <summary>
    /// The first switch writes the column value. The second switch updates the asset for some
    /// sections. In the default case, blank text is not written, so the column keeps whatever value
    /// it already has.
    /// </summary>
    private string GetDataFromOtherColumn(XmlNode node, DataRow myRow, string section, ScanningAsset scanningAsset, string processor)
    {
        switch (section.ToLowerInvariant())
        {
            case "processor" when node.Name == "Name":
                // The cleaned processor name is kept and returned, and the last processor row's
                // name is what SetWmiDataToDatabase stores.
                processor = node.Attributes[0].InnerText.XMLDecode().Trim().RemoveJunk();
                myRow[node.Name] = processor;
                break;

            case "hyperv" when node.Name.ToLowerInvariant() == "name":
                SetHyperVMemory(node, myRow);
                break;

            case "floppy" when node.Name.ToLowerInvariant() == "serialnumber":
                myRow[node.Name] = _wmiScanningManager.FixHexadecimalSerial(node.Attributes[0].InnerText.XMLDecode().Trim());
                break;

            case "quickfix" when node.Name == "InstalledOn":
                myRow[node.Name] =
                    _wmiScanningManager.GetDateFromFileTime(node.Attributes[0].InnerText
                        .Trim());
                break;

            case "sqlserver" when node.Name.ToLowerInvariant() == "version":
                SetSqlServerSpLevel(node, myRow);
                break;

            case "memory" when node.Name == "MemoryType":
                {
                    // MemoryType is written only if the row has no non-zero value yet. If
                    // SMBIOSMemoryType 26 came earlier, a MemoryType of 0 leaves 26. If MemoryType
                    // comes first, a later positive SMBIOSMemoryType replaces it.
                    var value = node.Attributes[0].InnerText?.Trim();
                    if (!string.IsNullOrEmpty(value))
                    {
                        var smBiosMemoryType = myRow[node.Name].ToString();
                        if (string.IsNullOrEmpty(smBiosMemoryType) || smBiosMemoryType == "0")
                        {
                            myRow[node.Name] = value;
                        }
                    }
                }

                break;

            default:
                {
                    string normalValue = node.Attributes[0].InnerText?.Trim();
                    if (!string.IsNullOrEmpty(normalValue))
                    {
                        myRow[node.Name] = normalValue;
                    }
                }

                break;
        }

        switch (section.ToLowerInvariant())
        {
            case "network":
                if (node.Name.ToLowerInvariant() == "macaddress")
                {
                    string macAddressString = node.Attributes[0].InnerText.Trim();

                    // Network MACs are appended to the asset's list while the section is read,
                    // after those collected in GetData.
                    scanningAsset.MacAddresses.AddLast(macAddressString);
                }

                break;

            case "antivirus":
                // Antivirus string fields also go through SetAntiVirusData after the default
                // branch above has written them.
                SetAntiVirusData(node, myRow);
                break;

            case "compsysprod":
                if (node.Name == "Version")
                {
                    scanningAsset.ComputerSystemProductVersion = GetNodeValueDefault(node);
                }

                break;

            case "compsystem":
                if (node.Name == "Model")
                {
                    // For one manufacturer, the model comes from the product Version saved while
                    // reading COMPSYSPROD, which runs earlier in GetGUIDataFromXML.
                    if (scanningAsset.Manufacturer.ToLowerInvariant().Contains("lenovo"))
                    {
                        scanningAsset.Model = scanningAsset.ComputerSystemProductVersion;
                    }
                    else
                    {
                        scanningAsset.Model = GetNodeValueDefault(node);
                    }
                }

                break;
        }

        return processor;
    }

    /// <summary>
    /// Takes the Hyper-V guest's name as its InstanceID and looks, anywhere in the document, for a
    /// HYPERVMEMORY entry whose InstanceID contains that name. Its VirtualQuantity becomes Memory,
    /// or "0" if it is not an integer. With no match, Memory is left unset.
    /// </summary>
    private void SetHyperVMemory(XmlNode node, DataRow myRow)
    {
        var instanceId = node.Attributes[0].InnerText.XMLDecode().Trim();
        myRow["InstanceID"] = instanceId;

        var instanceIdNodes = node.SelectSingleNode($"//HYPERVMEMORY/*/InstanceID[contains(@value,'{instanceId}')]/../VirtualQuantity");

        if (instanceIdNodes != null)
        {
            var virtualQuantityValue =
                instanceIdNodes.Attributes[0].InnerText.XMLDecode().Trim();
            var memoryAmount = 0;

            try
            {
                memoryAmount = int.Parse(virtualQuantityValue);
            }
            catch
            {
                // ignored
            }

            myRow["Memory"] = memoryAmount.ToString();
        }
    }

    /// <summary>
    /// Stores the version, and when the row's spLevel already reads "0", derives the service-pack
    /// level from the version. This depends on spLevel coming before version in the row's XML.
    /// </summary>
    private void SetSqlServerSpLevel(XmlNode node, DataRow myRow)
    {
        myRow[node.Name] = node.Attributes[0].InnerText.Trim();

        if (myRow["spLevel"].ToString() == "0")
        {
            var spLevel = SqlUtils.GenerateSpLevelForSqlServer2016(myRow["version"].ToString());

            if (!string.IsNullOrEmpty(spLevel))
            {
                try
                {
                    myRow["spLevel"] = spLevel;
                }
                catch
                {
                    // ignored
                }
            }
        }
    }

    /// <summary>
    /// Handles XML fields that have no column in the section's table. They either set asset
    /// properties or run direct updates, or they collect the DB parameters and hash text that the
    /// unique-table lookups in GetDataFromDetail use.
    /// </summary>
    private bool GetDataFromNonExistingColumn(XmlNode node, DataRow myRow, string section, ScanningAsset scanningAsset, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        switch (section.ToLowerInvariant())
        {
            case "compsysprod":
                if (node.Name == "IdentifyingNumber")
                {
                    scanningAsset.SerialNumber = GetNodeValueDefault(node);
                }

                break;

            case "compsystem":
                if (node.Name == "Manufacturer")
                {
                    scanningAsset.Manufacturer = GetNodeValueAll(node);
                }

                break;
            case "software":
                if (node.Name == "softwareName")
                {
                    passThroughObject.SoftwareName = GetNodeValueAll(node);
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
                }
                else if (node.Name == "softwarePublisher")
                {
                    // The publisher property keeps at most 150 characters, while its parameter
                    // carries the full text.
                    passThroughObject.SoftwarePublisher = GetNodeValueAll(node, 150);
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
                }

                break;

            case "features":
                if (node.Name.ToLowerInvariant() == "name")
                {
                    passThroughObject.FeatureName = GetNodeValueDefault(node);
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueDefault(node)));
                }
                else if (node.Name.ToLowerInvariant() == "caption")
                {
                    passThroughObject.FeatureCaption = GetNodeValueDefault(node, 150);
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueDefault(node)));
                }

                break;

            case "services":
                FillServicesData(node, myRow, passThroughObject);
                break;

            case "bootconfig":
                // Five boot fields go into both the parameters and the hash text, separated by
                // tabs. TempDirectory has no tab after it, so for fields a to e in that order the
                // hash text is "a\tb\tc\td\te".
                if (new[] { "BootDirectory", "Caption", "ConfigurationPath", "ScratchDirectory", "TempDirectory" }
                    .Any(x => node.Name == x))
                {
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));

                    if (node.Name == "TempDirectory")
                    {
                        passThroughObject.StringToHash.Append(GetNodeValueAll(node));
                    }
                    else
                    {
                        passThroughObject.StringToHash.Append(GetNodeValueAll(node) + "\t");
                    }
                }

                break;

            case "groups":
                if (node.Name == "Name")
                {
                    passThroughObject.Name = GetNodeValueAll(node);
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
                }
                else if (node.Name == "SID")
                {
                    passThroughObject.sid = GetNodeValueAll(node);
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
                }

                break;

            case "shares":
                FillSharesData(node, passThroughObject);

                break;

            case "autorun":
                if (node.Name == "Caption")
                {
                    passThroughObject.Caption = GetNodeValueAll(node);
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
                }
                else if (node.Name == "Command")
                {
                    // The command is cut to 1000 characters, and the same cut value is used for
                    // the parameter and the cache key.
                    passThroughObject.Command = GetNodeValueAll(node, 1000);
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, passThroughObject.Command));
                }
                else if (node.Name == "Location")
                {
                    passThroughObject.Location = GetNodeValueAll(node);
                    // Location gets its own parameter because it goes to a separate lookup table,
                    // not into the caption and command lookup.
                    passThroughObject.LocationDbParameter = _db.NewDBParameter("@" + node.Name, passThroughObject.Location);
                }

                break;

            case "quickfix":
                // Three fields end with a tab in the hash text and ServicePackInEffect ends
                // without one. InstalledBy is kept apart for its own lookup table.
                if (new[] { "Description", "FixComments", "HotFixID" }.Any(s => node.Name == s))
                {
                    passThroughObject.StringToHash.Append(GetNodeValueAll(node) + "\t");
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
                }
                else if (node.Name == "ServicePackInEffect")
                {
                    passThroughObject.StringToHash.Append(GetNodeValueAll(node));
                    passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
                }
                else if (node.Name == "InstalledBy")
                {
                    passThroughObject.InstalledBy = GetNodeValueAll(node);
                    passThroughObject.InstalledByDbParameter = _db.NewDBParameter("@" + node.Name, passThroughObject.InstalledBy);
                }

                break;

            case "uptime":
                FillUptimeData(node, myRow, passThroughObject, scanningAsset);

                break;

            case "sharepermissions":

                if (node.Name.ToLowerInvariant() == "name")
                {
                    // The share ID is found by share name among this asset's shares. With no
                    // match, ShareID stays unset.
                    var shareIdValue = _db.ExecuteScalar(conn, "select ShareID from tblshares where AssetID = @assetId and ShareUniqueID in (select ShareUniqueID from tblSharesUni where Name =@name)",
                        _db.NewDBParameter("@assetId", scanningAsset.AssetID),
                        _db.NewDBParameter("@name", node.Attributes[0].InnerText.XMLDecode().Trim()));

                    if (shareIdValue != null && int.TryParse(shareIdValue.ToString(), out var shareId))
                    {
                        myRow["ShareID"] = shareId;
                    }
                }

                break;

            case "hyperv":
                if (node.Name.ToLowerInvariant() == "elementname")
                {
                    myRow["Name"] = node.Attributes[0].InnerText.XMLDecode().Trim();
                }

                break;

            case "hypervethernet":
                // A false result means the guest network has no matching guest, and the rest of
                // the row is not read.
                if (!GetHyperVEtherNetData(node, myRow, passThroughObject, scanningAsset, conn))
                {
                    return false;
                }

                break;

            case "mssysteminformation":
                if (node.Name.ToLowerInvariant() == "systemsku")
                {
                    scanningAsset.SystemSKU = node.Attributes[0].InnerText.Trim();

                    // SystemSKU is written straight to tblAssetCustom unless the asset has
                    // LockSystemSKU set.
                    _db.ExecuteNonQuery(conn,
                        @"UPDATE tblAssetCustom SET SystemSKU = @SystemSKU, Lastchanged = GETDATE() 
                    WHERE AssetID = @assetId AND (LockSystemSKU IS NULL OR LockSystemSKU = 0)",
                        _db.NewDBParameter("@SystemSKU", scanningAsset.SystemSKU),
                        _db.NewDBParameter("@assetId", scanningAsset.AssetID));
                }

                break;

            case "memory":
                if (node.Name == "SMBIOSMemoryType")
                {
                    var value = node.Attributes[0].InnerText.Trim();
                    // Only a positive SMBIOS memory type replaces MemoryType. "0" or text that is
                    // not a number is ignored.
                    if (int.TryParse(value, out var smBiosMemoryTypeValue) && smBiosMemoryTypeValue > 0)
                    {
                        myRow["MemoryType"] = smBiosMemoryTypeValue;
                    }
                }

                break;
        }

        return true;
    }

    /// <summary>
    /// State and start mode become numeric IDs, and an empty Started becomes 0. StartName, Caption,
    /// Name and PathName become parameters for the service unique table and feed the hash text.
    /// StartName has no tab after it.
    /// </summary>
    private void FillServicesData(XmlNode node, DataRow myRow, GetDataPassthroughObject passThroughObject)
    {
        switch (node.Name)
        {
            case "State":
            {
                var stateValue = GetServiceStateId(node);
                myRow["stateid"] = stateValue;
            }

            break;

            case "StartMode":
            {
                var startValue = GetServiceStartModeId(node);
                myRow["startid"] = startValue;
            }

            break;

            case "Started" when node.Attributes[0].InnerText.XMLDecode().Trim().LCase() == "":
            {
                myRow["Started"] = 0;
                break;
            }
            case "StartName" or "Caption" or "Name" or "PathName":
            {
                var value = GetNodeValueDefault(node);

                // nvarchar(max) warning. Limit tblServices.PathName to 1000 characters here.
                if (node.Name == "PathName")
                {
                    // PathName is cut to 1000 characters before it is hashed, so two paths that
                    // differ only after that point get the same hash.
                    value = value.Left(1000);
                }

                passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, value));

                if (node.Name == "StartName")
                {
                    passThroughObject.StringToHash.Append(value);
                }
                else
                {
                    passThroughObject.StringToHash.Append(value + "\t");
                }
            }

            break;
        }
    }

    /// <summary>
    /// Known states map to 1 through 7 after lower-casing, and anything else maps to 8. For
    /// example, "Running" gives 4.
    /// </summary>
    private int GetServiceStateId(XmlNode node)
    {
        switch (node.Attributes[0].InnerText.XMLDecode().Trim().LCase())
        {
            case "stopped":
                return 1;
            case "start pending":
                return 2;
            case "stop pending":
                return 3;
            case "running":
                return 4;
            case "continue pending":
                return 5;
            case "pause pending":
                return 6;
            case "paused":
                return 7;
            default:
                return 8;
        }
    }

    /// <summary>
    /// Known start modes map to 1 through 5 and anything else maps to 6. For example, "Auto" gives
    /// 3, but "Automatic" gives 6.
    /// </summary>
    private int GetServiceStartModeId(XmlNode node)
    {
        switch (node.Attributes[0].InnerText.XMLDecode().Trim().LCase())
        {
            case "boot":
                return 1;
            case "system":
                return 2;
            case "auto":
                return 3;
            case "manual":
                return 4;
            case "disabled":
                return 5;
            default:
                return 6;
        }
    }

    /// <summary>
    /// An empty Type is passed as a null parameter but still adds an empty string, with no tab, to
    /// the hash text. Every other share field adds its text and a tab.
    /// </summary>
    private void FillSharesData(XmlNode node, GetDataPassthroughObject passThroughObject)
    {
        if (node.Name == "Type")
        {
            if (GetNodeValueAll(node) == string.Empty)
            {
                passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, (string)null));
            }
            else
            {
                passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
            }

            passThroughObject.StringToHash.Append(GetNodeValueAll(node));
        }
        else
        {
            passThroughObject.Parameters.Add(_db.NewDBParameter("@" + node.Name, GetNodeValueAll(node)));
            passThroughObject.StringToHash.Append(GetNodeValueAll(node) + "\t");
        }
    }

    private bool GetHyperVEtherNetData(XmlNode node, DataRow myRow, GetDataPassthroughObject passThroughObject, ScanningAsset scanningAsset, IDbConnection conn)
    {
        // Inserts a colon every two characters before formatting. For example, "AABBCCDDEEFF"
        // becomes "AA:BB:CC:DD:EE:FF".
        if (node.Name.ToLowerInvariant() == "address")
        {
            var a = node.Attributes[0].InnerText.XMLDecode().Trim();
            var hex = new StringBuilder();
            if (a.Length > 0)
            {
                hex.Append(a[0]);
                for (var i = 1; i < a.Length; i++)
                {
                    if (i % 2 == 0)
                    {
                        hex.Append(':');
                    }

                    hex.Append(a[i]);
                }
            }

            myRow["MacAddress"] = LocalIpResolver.FormatMac(hex.ToString());
        }
        else if (node.Name.ToLowerInvariant() == "instanceid")
        {
            // The stored InstanceID must be a substring of the node's value (LIKE
            // '%'+InstanceID+'%') for a guest of this asset. With no match, the row is marked
            // DoNotAdd and reading stops.
            var hyperVGuestIdValue = _db.ExecuteScalar(conn, "SELECT hypervguestID FROM tblHyperVGuest WHERE @instanceid like '%'+InstanceID+'%' AND AssetId = @assetid",
                _db.NewDBParameter("@instanceid", node.Attributes[0].InnerText.XMLDecode().Trim()), _db.NewDBParameter("@assetid", scanningAsset.AssetID));

            if (hyperVGuestIdValue != null && DBNull.Value != hyperVGuestIdValue)
            {
                myRow["HyperVGuestID"] = hyperVGuestIdValue;
            }
            else
            {
                passThroughObject.DoNotAdd = true;
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// EventCode sets the event type. TimeGenerated sets the event time: for code 6008 it is read
    /// from the sibling Data text with square brackets removed, and otherwise through the event-log
    /// converter.
    /// </summary>
    private void FillUptimeData(XmlNode node, DataRow myRow, GetDataPassthroughObject passThroughObject, ScanningAsset scanningAsset)
    {
        if (node.Name == "EventCode")
        {
            if (ushort.TryParse(node.Attributes[0].InnerText.XMLDecode().Trim(), out ushort eventType))
            {
                passThroughObject.UptimeEventType = eventType;
                myRow["EventType"] = WmiScanningManager.uptimeCodeWmiToDb(eventType);
            }
        }
        else if (node.Name == "TimeGenerated")
        {
            DateTime eventtime;

            if (passThroughObject.UptimeEventType == 6008)
            {
                eventtime = WmiScanningManager.event6008DataToDateTime(node.SelectSingleNode("../Data").Attributes[0].Value
                    .XMLDecode().Trim().Replace("[", string.Empty).Replace("]", string.Empty));
            }
            else
            {
                eventtime = _eventLogScanning.EventLogToDateTime(
                    node.Attributes[0].InnerText.XMLDecode().Trim(),
                    scanningAsset.IsVistaOrLater, scanningAsset.Bias);
            }

            myRow["EventTime"] = eventtime;

            // Events at or before the high-water mark are dropped. For example, with a mark of
            // 08:00, an event at 07:59 is not added, and one at 08:01 is added and can become the
            // new mark.
            if (eventtime <= passThroughObject.LastUptimeScan)
            {
                passThroughObject.DoNotAdd = true;
                return;
            }

            if (passThroughObject.NewLastUptimeScan == null
                || eventtime > passThroughObject.NewLastUptimeScan)
            {
                passThroughObject.NewLastUptimeScan = eventtime;
            }
        }
    }

    /// <summary>
    /// Completes each row after its fields are read: counts processors, flags built-in admins,
    /// updates asset custom data, and resolves unique-table IDs. It then adds the row unless
    /// DoNotAdd was set.
    /// </summary>
    private void GetDataFromDetail(DataRow myRow, string section, ScanningAsset scanningAsset, IDbConnection conn, GetDataPassthroughObject passThroughObject, DataTable rstNewScan)
    {
        switch (section.ToLower())
        {
            case "processor":
                ++passThroughObject.AmountOfProcessors;
                break;
            case "users":
                // A SID ending in "-500" marks the built-in administrator account.
                if (myRow["SID"].ToString().Right(4) == "-500")
                {
                    myRow["BuildInAdmin"] = true;
                }
                else
                {
                    myRow["BuildInAdmin"] = false;
                }

                break;

            case "compsysprod":
                // Each COMPSYSPROD row updates asset custom data with the values gathered so far.
                _wmiScanningManager.UpdateAssetCustomFromCSP(conn, scanningAsset, passThroughObject.Startdate);
                break;

            case "compsystem":
                _wmiScanningManager.UpdateAssetCustomFromCS(conn, scanningAsset.Model, scanningAsset.Manufacturer,
                    scanningAsset.AssetID);
                break;

            case "features":
                SetFeatureUniqueTable(myRow, conn, passThroughObject);
                break;

            case "services":
                SetServiceUniqueTable(myRow, conn, passThroughObject);
                break;

            case "bootconfig":
                SetBootConfigUniqueTable(myRow, conn, passThroughObject);
                break;

            case "groups":
                SetGroupsUniqueTable(myRow, conn, passThroughObject);
                break;

            case "shares":
                SetSharesUniqueTable(myRow, conn, passThroughObject);
                break;

            case "autorun":
                SetAutoRunUniqueTable(myRow, conn, passThroughObject);
                break;

            case "quickfix":
                SetQuickFixEngineeringUniqueTable(myRow, conn, passThroughObject);
                break;
        }

        if (!passThroughObject.DoNotAdd)
        {
            rstNewScan.Rows.Add(myRow);
        }
    }

    /// <summary>
    /// The cache key is the lower-cased feature name and caption joined by a tab. The caption was
    /// cut to 150 characters when it was read.
    /// </summary>
    private void SetFeatureUniqueTable(DataRow row, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        int id = 0;
        lock (_scanConfig.LockFeatureUniTable)
        {
            id = Convert.ToInt32(
                _scanConfig.FeatureUniTable[
                    passThroughObject.FeatureName.LCase() + "\t" + passThroughObject.FeatureCaption.LCase()]);

            if (id == 0)
            {
                id = _db.GetUniqueKey(conn,
                    "SELECT featuniid FROM tblfeatureUni WHERE featureName = @name AND featureCaption = @caption",
                    "INSERT INTO [tblFeatureUni]([featureName], [featureCaption]) VALUES (@name, @caption)",

                    _db.NewDBParameter("@name", passThroughObject.FeatureName),
                    _db.NewDBParameter("@caption", passThroughObject.FeatureCaption));

                // Only cache the known featureunis not the new inserted ones!!!
                if (id > 0)
                {
                    _scanConfig.FeatureUniTable.Add(
                        passThroughObject.FeatureName.LCase() + "\t" + passThroughObject.FeatureCaption.LCase(), id);
                }
            }
        }

        row["featUniId"] = id;
    }

    private void SetServiceUniqueTable(DataRow row, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        passThroughObject.Hash =
            Sha1Hasher.GetSHA1((passThroughObject.StringToHash.ToString()).LCase());
        passThroughObject.Parameters.Add(_db.NewDBParameter("@hash", passThroughObject.Hash));

        var id = 0;
        lock (_scanConfig.LockServiceUniTable)
        {
            id = Convert.ToInt32(
                _scanConfig.ServiceUniTable[passThroughObject.Hash]);

            if (id == 0)
            {
                id = _db.GetUniqueKey(conn,
                    "select ServiceuniqueID from tblservicesuni where hash = @hash",
                    "insert into tblservicesuni (Caption, Name, Pathname, Startname, hash) values (@Caption, @Name, @PathName, @StartName, @hash)",
                    passThroughObject.Parameters.ToArray());

                _scanConfig.ServiceUniTable.Add(
                    passThroughObject.Hash, id);
            }
        }

        row["ServiceuniqueID"] = id;
    }

    /// <summary>
    /// The same hash-keyed get-or-create pattern for boot configurations, using the five boot
    /// fields and the hash.
    /// </summary>
    private void SetBootConfigUniqueTable(DataRow row, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        passThroughObject.Hash =
            Sha1Hasher.GetSHA1((passThroughObject.StringToHash.ToString()).LCase());
        passThroughObject.Parameters.Add(_db.NewDBParameter("@hash", passThroughObject.Hash));

        var bootconfigid = 0;
        lock (_scanConfig.LockBootConfigurationUniTable)
        {
            bootconfigid = Convert.ToInt32(
                _scanConfig.BootConfigurationUniTable[passThroughObject.Hash]);

            if (bootconfigid == 0)
            {
                bootconfigid = _db.GetUniqueKey(conn,
                    "select BootConfigurationuniid from tblBootConfigurationUni where hash = @hash",
                    "insert into tblBootConfigurationUni (BootDirectory, Caption, ConfigurationPath, ScratchDirectory, TempDirectory, hash) values (@BootDirectory, @Caption, @ConfigurationPath, @ScratchDirectory, @TempDirectory, @hash)",
                    passThroughObject.Parameters.ToArray());

                _scanConfig.BootConfigurationUniTable.Add(
                    passThroughObject.Hash, bootconfigid);
            }
        }

        row["BootConfigurationuniid"] = bootconfigid;
    }

    /// <summary>
    /// Groups are keyed by lower-cased SID and name joined by a tab. The insert receives all the
    /// collected parameters.
    /// </summary>
    private void SetGroupsUniqueTable(DataRow row, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        int id = 0;
        lock (_scanConfig.LockGroupUniTable)
        {
            id = Convert.ToInt32(
                _scanConfig.GroupUniTable[passThroughObject.sid.LCase() + "\t" + passThroughObject.Name.LCase()]);

            if (id == 0)
            {
                id = _db.GetUniqueKey(conn,
                    "select groupid from tblgroupuni where Name = @Name and SID = @SID",
                    "insert into tblGroupuni (Name, SID) values (@Name, @SID)",
                    passThroughObject.Parameters.ToArray());

                _scanConfig.GroupUniTable.Add(
                    passThroughObject.sid.LCase() + "\t" + passThroughObject.Name.LCase(), id);
            }
        }

        row["GroupID"] = id;
    }

    /// <summary>
    /// Shares are keyed by the hash of caption, name, path and type. Type has no tab after it.
    /// </summary>
    private void SetSharesUniqueTable(DataRow row, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        passThroughObject.Hash =
            Sha1Hasher.GetSHA1((passThroughObject.StringToHash.ToString()).LCase());
        passThroughObject.Parameters.Add(_db.NewDBParameter("@hash", passThroughObject.Hash));

        var id = 0;
        lock (_scanConfig.LockShareUniTable)
        {
            id = Convert.ToInt32(
                _scanConfig.ShareUniTable[
                    passThroughObject.Hash]);

            if (id == 0)
            {
                id = _db.GetUniqueKey(conn,
                    "select ShareUniqueID from tblSharesUni where hash = @hash",
                    "insert into tblSharesUni (Caption, Name, Path, Type, hash) values (@Caption, @Name, @Path, @Type, @hash)",
                    passThroughObject.Parameters.ToArray());

                _scanConfig.ShareUniTable.Add(
                    passThroughObject.Hash, id);
            }
        }

        row["ShareUniqueID"] = id;
    }

    /// <summary>
    /// Two lookups run in turn, each under its own lock: first the location, then the caption and
    /// command pair.
    /// </summary>
    private void SetAutoRunUniqueTable(DataRow row, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        var locationid = 0;
        var id = 0;

        lock (_scanConfig.LockAutorunLocTable)
        {
            locationid = Convert.ToInt32(_scanConfig.AutorunLocTable[
                passThroughObject.Location.LCase()]);

            if (locationid == 0)
            {
                locationid =
                    _db.GetUniqueKey(conn,
                        "SELECT LocationID FROM tblautorunloc WHERE Location = @Location",
                        "INSERT INTO [tblautorunloc]([Location]) VALUES (@Location)",
                        passThroughObject.LocationDbParameter);

                _scanConfig.AutorunLocTable.Add(
                    passThroughObject.Location.LCase(), locationid);
            }
        }

        row["LocationID"] = locationid;

        lock (_scanConfig.LockAutorunUniTable)
        {
            id = Convert.ToInt32(
                _scanConfig.AutorunUniTable[
                    passThroughObject.Caption.LCase() + "\t" + passThroughObject.Command.LCase()]);

            if (id == 0)
            {
                id = _db.GetUniqueKey(conn,
                    "SELECT AutorunUNI FROM tblautorununi WHERE Caption = @Caption AND [Command] = @Command",
                    "INSERT INTO tblautorununi(Caption, [Command]) VALUES (@Caption, @Command)",
                    passThroughObject.Parameters.ToArray());

                _scanConfig.AutorunUniTable.Add(
                    passThroughObject.Caption.LCase() + "\t" + passThroughObject.Command.LCase(), id);
            }
        }

        row["AutorunUNI"] = id;
    }

    /// <summary>
    /// The hash is computed first. The InstalledBy ID is then resolved, followed by the update's
    /// own ID from the hash.
    /// </summary>
    private void SetQuickFixEngineeringUniqueTable(DataRow row, IDbConnection conn, GetDataPassthroughObject passThroughObject)
    {
        passThroughObject.Hash =
            Sha1Hasher.GetSHA1((passThroughObject.StringToHash.ToString()).LCase());
        passThroughObject.Parameters.Add(_db.NewDBParameter("@hash", passThroughObject.Hash));

        var installedbyid = 0;
        var id = 0;

        lock (_scanConfig.LockQFEinstalledByTable)
        {
            installedbyid = Convert.ToInt32(
                _scanConfig.QFEinstalledByTable[
                    passThroughObject.InstalledBy.LCase()]);

            if (installedbyid == 0)
            {
                installedbyid =
                    _db.GetUniqueKey(conn,
                        "SELECT installedbyID FROM tblQuickFixEngineeringInstalledBy WHERE installedby = @InstalledBy",
                        "INSERT INTO tblQuickFixEngineeringInstalledBy(installedby) VALUES (@InstalledBy)",
                        passThroughObject.InstalledByDbParameter);

                _scanConfig.QFEinstalledByTable.Add(
                    passThroughObject.InstalledBy.LCase(), installedbyid);
            }
        }

        row["InstalledByID"] = installedbyid;

        lock (_scanConfig.LockQFEtable)
        {
            id = Convert.ToInt32(
                _scanConfig.QFEtable[
                    passThroughObject.Hash]);

            if (id == 0)
            {
                id = _db.GetUniqueKey(conn,
                    "SELECT QFEID FROM tblQuickFixEngineeringUni WHERE [hash] = @hash",
                    "INSERT INTO tblQuickFixEngineeringUni(Description, FixComments, HotFixID, ServicePackInEffect, hash) VALUES (@Description, @FixComments, @HotFixID, @ServicePackInEffect, @hash)",
                    passThroughObject.Parameters.ToArray());

                _scanConfig.QFEtable.Add(
                    passThroughObject.Hash, id);
            }
        }

        row["QFEID"] = id;
    }

    /// <summary>
    /// Trims and removes tab characters, which are the hash separator, without decoding. For
    /// example, "  a\tb " becomes "ab".
    /// </summary>
    private string GetNodeValueDefault(XmlNode node)
    {
        return node.Attributes[0].InnerText.Trim().Replace("\t", string.Empty).Trim();
    }

    private string GetNodeValueDefault(XmlNode node, int maxLength)
    {
        return GetNodeValueDefault(node).Left(maxLength);
    }

    /// <summary>
    /// Decodes before removing tabs and trimming, so encoded characters end up as their decoded
    /// form in parameters and hashes.
    /// </summary>
    private string GetNodeValueAll(XmlNode node)
    {
        return node.Attributes[0].InnerText.XMLDecode().Replace("\t", string.Empty).Trim();
    }

    private string GetNodeValueAll(XmlNode node, int maxLength)
    {
        return GetNodeValueAll(node).Left(maxLength);
    }

    private void SetWmiDataToDatabase(string section, int amountOfProcessors, string processor, ScanningAsset scanningAsset, IDbConnection dbConnection)
    {
        // Update System info a bit
        if (section.ToLower() == "processor" && amountOfProcessors != 0)
        {
            // Written only when at least one processor row was read, together with the last
            // processor name seen.
            _db.ExecuteNonQuery(dbConnection, "update tblassets set NrProcessors=@NrProcessors, Processor=@Processor where assetid=@assetid"
                , _db.NewDBParameter("@NrProcessors", amountOfProcessors),
                _db.NewDBParameter("@Processor", processor),
                _db.NewDBParameter("@assetid", scanningAsset.AssetIdNumeric));
        }
    }

    private void SetMemory(string section, long totalMemory, ScanningAsset scanningAsset, IDbConnection dbConnection)
    {
        // Calculate the total amount of memory:
        if (section.ToLower() == "memory" && totalMemory != 0)
        {
            // Total capacity in bytes is turned into megabytes. For example, 8589934592 bytes are
            // stored as 8192.
            _db.ExecuteNonQuery(dbConnection, "update tblassets set memory=@memory where assetid=@assetid",
                _db.NewDBParameter("@memory", (double)totalMemory / 1024 / 1024),
                _db.NewDBParameter("@assetid", scanningAsset.AssetIdNumeric));
        }
    }

    /// <summary>
    /// Saves the section through the manager for its type, or, by default, merges the new rows into
    /// the stored rows and writes them back through the adapter. It then stamps the section's
    /// last-scan time and stores any new uptime high-water mark.
    /// </summary>
    private void SaveDataFromTheExtractedXml(IDbConnection conn, ScanningAsset scanningAsset,
        DbDataAdapter myDataAdapter, ExtractedXmlData data)
    {
        string section = data.Section.ToUpperInvariant();
        switch (section)
        {
            case "SQLSERVER":
            {
                using IDbContext dbContext = _dbContextFactory.Create(conn);
                _sqlServerManager.SaveSqlServers(data.SqlServers, scanningAsset.AssetIdNumeric, saveSqlServerDetails: true, ef: dbContext);

                break;
            }
            case "HYPERVLOG":
            {
                if (data.HyperVLogs is {Logs.Count: > 0})
                {
                    using IDbContext dbContext = _dbContextFactory.Create(conn);
                    _hyperVLogManager.SaveHyperVLogsOfAsset(data.HyperVLogs, scanningAsset.AssetIdNumeric, data.StartDate, dbContext);
                }

                break;
            }
            case "WINDOWSCLUSTER":
            {
                if (data.WindowsClusters is {Count: > 0})
                {
                    using IDbContext dbContext = _dbContextFactory.Create(conn);
                    _windowsClusterNodeManager.ScanAndSaveWindowsClusterNodeOfAsset(
                        scanningAsset.AssetIdNumeric, true, scanningAsset.Domain, null, null, data.WindowsClusters[0], dbContext);
                }

                break;
            }
            case "WINDOWSCLUSTERLOG":
            {
                if (data.WindowsClusterLogs is {Logs.Count: > 0})
                {
                    using IDbContext dbContext = _dbContextFactory.Create(conn);
                    _windowsClusterLogManager.SaveWindowsClusterLogsOfAsset(data.WindowsClusterLogs,
                        scanningAsset.AssetIdNumeric, dbContext, data.StartDate);
                }

                break;
            }
            case "SOFTWARE":
            {
               _softwareScanning.SavePushedSoftware(scanningAsset, data.Software, conn);
               break;
            }
            case "MSSYSTEMINFORMATION":
            {
                // Nothing is left to save. The SKU was already written directly while the XML was
                // read.
                break;
            }

            default:
            {
                DataSetSaver.MergeScanResults(data.Section, data.RstOriginal, data.RstNewscan, data.Table, scanningAsset, conn);

                AssetCustomWriter.UpdateTable(myDataAdapter, "PUSH" + data.Section, data.RstOriginal, conn, false);

                break;
            }
        }

        // Share permissions are never stamped. An encryptable-volume section is stamped only when
        // the scan found at least one volume.
        if (data.Section != "SHAREPERMISSIONS")
        {
            if (!string.Equals(data.Section,
                    "ENCRYPTABLEVOLUME",
                    StringComparison.InvariantCultureIgnoreCase)
                || data.RstNewscan.Rows.Count != 0)
            {
                scanningAsset.UpdateLastScan(data.Section, data.StartDate, conn, _db);
            }
        }

        // A new uptime high-water mark is stored only when an event set it and the asset has a
        // positive ID.
        if (data.NewLastUptimeScan != null
            && data.NewLastUptimeScan != DateTime.MinValue)
        {
            if (scanningAsset.AssetIdNumeric > 0)
            {
                _scanConfig.SetLastScannedUptime(scanningAsset.AssetIdNumeric, data.NewLastUptimeScan.Value);
            }
        }
    }
    

    /// <summary>
    /// A product state fills the enabled and up-to-date columns through the WMI helpers. Direct
    /// up-to-date or on-access fields clear productstate. Any error is ignored, leaving the row as
    /// far as it got.
    /// </summary>
    private void SetAntiVirusData(XmlNode node, DataRow myRow)
    {
        if (string.Equals(node.Name, "productstate", StringComparison.InvariantCultureIgnoreCase))
        {
            try
            {
                if (!string.IsNullOrEmpty(node.Attributes[0].Value))
                {
                    myRow["productstate"] = node.Attributes[0].InnerText.Trim();
                    myRow["onAccessScanningEnabled"] = WmiScanningManager.AntivirusEnabled(node.Attributes[0].InnerText.Trim());
                    // The vendor check runs after on-access scanning is set and before up-to-date
                    // is set.
                    CheckSophos(myRow);
                    myRow["productUpToDate"] = WmiScanningManager.AntivirusUpToDate(node.Attributes[0].InnerText.Trim());
                }
                else
                {
                    myRow["productstate"] = DBNull.Value;
                    myRow["onAccessScanningEnabled"] = DBNull.Value;
                    myRow["productUpToDate"] = DBNull.Value;
                }
            }
            catch
            {
                // ignored
            }
        }
        else if (string.Equals(node.Name, "productuptodate", StringComparison.InvariantCultureIgnoreCase))
        {
            try
            {
                if (!string.IsNullOrEmpty(node.Attributes?[0].Value))
                {
                    myRow["productstate"] = DBNull.Value;
                    myRow[node.Name] = node.Attributes[0].InnerText.Trim();
                }
                else
                {
                    myRow["productstate"] = DBNull.Value;
                    myRow[node.Name] = DBNull.Value;
                }
            }
            catch
            {
                // ignored
            }
        }
        else if (string.Equals(node.Name, "onaccessscanningenabled", StringComparison.InvariantCultureIgnoreCase))
        {
            try
            {
                if (!string.IsNullOrEmpty(node.Attributes[0].Value))
                {
                    myRow["productstate"] = DBNull.Value;
                    CheckSophos(myRow);
                }
                else
                {
                    myRow["productstate"] = DBNull.Value;
                    myRow["onAccessScanningEnabled"] = DBNull.Value;
                }
            }
            catch
            {
                // ignored
            }
        }
        else
        {
            try
            {
                myRow[node.Name] = node.Attributes[0].InnerText.Trim();
            }
            catch
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// For one vendor matched by display name, the on-access value is compared with the value
    /// stored for the same name, asset and this scan server. A mismatch stores null, and a match
    /// stores the stored value in lower case.
    /// </summary>
    private void CheckSophos(DataRow myRow)
    {
        if (myRow["displayname"].ToString()?.ToLower().Contains("sophos") != true)
        {
            return;
        }


        // Fix Sophos workaround for antivirus.wbem
        var isOnAccessScanningEnabled = _db.ExecuteScalar("select tblantivirus.onAccessScanningEnabled from tblantivirus "
                                                          + "inner join tblAssets on tblAssets.assetid = tblantivirus.assetid "
                                                          + "where tblantivirus.displayname = @name and tblantivirus.assetid = @assetid and tblAssets.scanserver = @server",
            _db.NewDBParameter("@name", myRow["displayname"]),
            _db.NewDBParameter("@assetid", myRow["assetid"]),
            _db.NewDBParameter("@server", _scanConfig.ThisServer));

        if (!string.Equals(myRow["onAccessScanningEnabled"].ToString(), isOnAccessScanningEnabled.ToString(), StringComparison.InvariantCultureIgnoreCase))
        {
            myRow["onAccessScanningEnabled"] = DBNull.Value;
        }
        else
        {
            myRow["onAccessScanningEnabled"] = isOnAccessScanningEnabled.ToString().ToLower();
        }
    }

    /// <summary>
    /// Share permissions follow the SHARES setting, and Hyper-V network and memory follow HYPERV.
    /// LSPush scans never skip. Agent scans skip EveryPushScan and EveryScan sections. Any other
    /// method, such as preloaded OEM scans, skips EveryPushScan and LSPushOnly sections.
    /// </summary>
    private static bool ShouldSkipSection(string section, ScanningAsset scanningAsset)
    {
        bool skipSection = false;

        if ( section == "SHAREPERMISSIONS" )
        {
            section = "SHARES";
        }

        if (section == "HYPERVETHERNET" || section == "HYPERVMEMORY")
        {
            section = "HYPERV";
        }


        if (scanningAsset.TblWaitTime.ContainsKey(section.ToLowerInvariant())
            && scanningAsset.ScanMethod != ScanMethod.LSPush)
        {
            if (scanningAsset.ScanMethod == ScanMethod.LSAgentScan)
            {
                skipSection = scanningAsset.TblWaitTime[section.ToLowerInvariant()].Mode ==
                                    ScanItemMode.EveryPushScan
                                || scanningAsset.TblWaitTime[section.ToLowerInvariant()].Mode ==
                                    ScanItemMode.EveryScan;
            }
            else
            {
                skipSection = scanningAsset.TblWaitTime[section.ToLowerInvariant()].Mode ==
                                    ScanItemMode.EveryPushScan
                                || scanningAsset.TblWaitTime[section.ToLowerInvariant()].Mode ==
                                    ScanItemMode.LSPushOnly;
            }
        }

        return skipSection;
    }

    /// <summary>
    /// Push files are imported before agent files on each sweep.
    /// </summary>
    private void ImportAllFiles()
    {
        var d = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import"));

        ImportPushFiles(d);
        ImportLsAgentFiles(d);
    }

    /// <summary>
    /// Each *.ls.txt file is decompressed and imported. An I/O error leaves the file for the next
    /// sweep. Empty content deletes it as not importable. Otherwise the file is deleted after
    /// processing, whether or not the import succeeded.
    /// </summary>
    private void ImportPushFiles(DirectoryInfo d)
    {
        var files2 = d.GetFiles("*.ls.txt");

        if (files2.Any())
        {
            Logger.LogSection(LogSection.LsPush, LogLevel.Debug, $"Importing {files2.Count()} files", LoggingType.Info);
        }

        foreach (var file in files2)
        {
            var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", file.Name);

            string decFile = string.Empty;
            var ioErrorOccurred = false;
            try
            {
                // A gzip format error is not an IOException, so it reaches the catch below with
                // the error flag still false. The content stays empty, and the file is then
                // deleted as not importable.
                decFile = ReadCompressedFile(fileName, out ioErrorOccurred);
            }
            catch (Exception ex)
            {
                Logger.Info(ex, "LSPUSH Import decrypt " + fileName);
            }

            if (ioErrorOccurred == false)
            {
                if (string.IsNullOrEmpty(decFile))
                {
                    LogAndDeleteCannotImportFile(file.Name);
                    continue;
                }

                Logger.LogSection(LogSection.LsPush, LogLevel.Debug, $"Processing XML {file.Name}.", LoggingType.Info);

                try
                {
                    // A new scan info marks the scan as a push scan. The file name becomes the
                    // method description, so LoggedOn is parsed from the XML header.
                    ProcessScanXml(decFile, new LsScanInfo() , file.Name);
                }
                catch (Exception ex)
                {
                    if (!string.IsNullOrWhiteSpace(file.Name))
                    {
                        Logger.Info("Pushscanning: " + file.Name + "; Cannot import: " + ex.Message);
                    }
                    else
                    {
                        Logger.Info("Pushscanning: " + ex.Message);
                    }
                }

                Logger.LogSection(LogSection.LsPush, LogLevel.Debug, $"Finished processing XML {file.Name}.", LoggingType.Info);

                DeleteFile(file.Name);
            }
        }
    }

    /// <summary>
    /// Agent files are imported only when the server reports enough free memory. Otherwise a
    /// high-memory notification is raised and every file stays in the folder for a later sweep.
    /// </summary>
    private void ImportLsAgentFiles(DirectoryInfo d)
    {
        var files3 = d.GetFiles("*lsagent*.txt");

        if (files3.Length == 0) return;
        Logger.LogSection(LogSection.LsAgent, LogLevel.Debug, $"Importing {files3.Count()} files", LoggingType.Info);

        // Check if there is enough free memory on the server
        Logger.LogSection(LogSection.LsAgent, LogLevel.Debug,
            "Checking if server has sufficient memory (500MB)", LoggingType.Info);
        if (!_systemInfoHelper.IsEnoughMemoryAvailable(Logger.Debug))
        {
            Logger.LogSection(LogSection.LsAgent, LogLevel.Debug, "Server has insufficient memory.", LoggingType.Info);
            NotifyAndLogHighMemoryUsage();
            return;
        }

        Logger.LogSection(LogSection.LsAgent, LogLevel.Debug, "Server has sufficient memory.", LoggingType.Info);

        foreach (var file in files3)
        {
            var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", file.Name);

            byte[] bContent;

            using (Stream source = new FileStream(fileName, FileMode.Open))
            {
                bContent = new byte[source.Length];
                // The whole file is read into memory and passed on as raw bytes, so no
                // decompression happens here.
                source.Read(bContent, 0, bContent.Length);
            }

            if (bContent.Length == 0)
            {
                LogAndDeleteCannotImportFile(file.Name);
                continue;
            }

            try
            {
                // A file name without a GUID gives Guid.Empty, which goes to the save as it is.
                var guid = ParseGuidFromFileName(file.Name);
                _echoManager.SaveEchoFile(bContent, guid, LsAgentScanSource.ManualImport);
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrWhiteSpace(file.Name))
                {
                    Logger.Info("LsAgentscanning: " + file.Name + "; Cannot import: " + ex.Message);
                }
                else
                {
                    Logger.Info("LsAgentscanning: " + ex.Message);
                }
            }

            // The file is deleted whether or not the save succeeded.
            DeleteFile(file.Name);
        }
    }

    /// <summary>
    /// Deletes a file from the import folder by name. A failure is logged and the file stays for
    /// the next sweep to pick up again.
    /// </summary>
    private static void DeleteFile(string file)
    {
        try
        {
            System.IO.File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", file));
        }
        catch (Exception ex)
        {
            Logger.Info(ex,
                "Error deleting file " + file +
                " during import all files with cannot import file and scandata filled");
        }
    }

    /// <summary>
    /// Logs the name as not importable before trying to delete it, so the log shows the name even
    /// if the delete fails.
    /// </summary>
    private static void LogAndDeleteCannotImportFile(string fileName)
    {
        Logger.Info("Cannot import file: " + fileName);

        try
        {
            System.IO.File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", fileName));
        }
        catch (Exception ex)
        {
            Logger.Info(ex,
                "Error deleting file " + fileName +
                " during import all files with cannot import file and scandata empty");
        }
    }

    /// <summary>
    /// Extracts the broadcaster id from lsagent file names.
    /// </summary>
    /// <param name="sFile">The name of the file.</param>
    /// <returns>The id of the broadcaster.</returns>
    public static Guid ParseGuidFromFileName(string sFile)
    {
        Guid broadcastId;
        // Braces are optional. The first GUID-shaped match in the name is used, and no match gives
        // an empty string that TryParse rejects. The 500 ms timeout throws
        // RegexMatchTimeoutException to the caller instead of returning Guid.Empty.
        if (Guid.TryParse(Regex.Match(sFile,
                "(\\{){0,1}[0-9a-fA-F]{8}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{4}\\-[0-9a-fA-F]{12}(\\}){0,1}",
                RegexOptions.None, TimeSpan.FromMilliseconds(500)).Value,
            out broadcastId) == false)
        {
            return Guid.Empty;
        }

        return broadcastId;
    }

    /// <summary>
    /// Reads the whole file, gunzips it in memory and decodes the text. An empty file returns an
    /// empty string with no error flag. Only an IOException sets the flag. Other exceptions, such
    /// as bad gzip data, go to the caller.
    /// </summary>
    public static string ReadCompressedFile(string file, out bool errorOccurred)
    {
        string result = string.Empty;
        var buffer = new byte[4096];

        errorOccurred = false;

        try
        {
            using (var fileInputStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var fileData = new MemoryStream())
            {
                fileInputStream.CopyTo(fileData);
                fileInputStream.Close();
                if (fileData.Length > 0)
                {
                    fileData.Position = 0L;
                    using (var gzip = new GZipStream(fileData, CompressionMode.Decompress))
                    using (var memory = new MemoryStream())
                    {
                        memory.Position = 0L;
                        while (true)
                        {
                            // Reads in 4096-byte chunks until Read returns 0. The final
                            // zero-length write adds nothing.
                            int count = gzip.Read(buffer, 0 , buffer.Length);
                            memory.Write(buffer, 0, count);
                            if (count <= 0)
                            {
                                break;
                            }
                        }

                        gzip.Close();
                        memory.Position = 0L;
                        // The decompressed bytes carry no encoding marker, so each encoding is
                        // tried in turn: UTF-16, then UTF-8, then UTF-32, then ASCII. The first
                        // decoding whose text contains "ralvorix" in any case is kept. If none
                        // match, the ASCII decoding from the last pass is returned.
                        foreach (var encoding in Encodings)
                        {
                            result = encoding.GetString(memory.ToArray());
                            if (result.ToLowerInvariant().Contains("ralvorix"))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        catch (IOException ioEx)
        {
            errorOccurred = true;
            Logger.DBG(ioEx, "Error during compressed file to string");
        }

        return result;
    }

    

    /// <summary>
    /// Writes to the agent or push log section depending on the scan's source. Agent messages also
    /// show the agent key and source. For a push scan the text reads like "Saving Windows scan.
    /// AssetUnique: X".
    /// </summary>
    private static void WriteStatusMsg(LsScanInfo LsScanInfo, string sMsg, LogLevel LogLevel = LogLevel.Debug)
    {
        var isLsAgentScanning = LsScanInfo.FromLsAgent;
        var logSection = isLsAgentScanning ? LogSection.LsAgent : LogSection.LsPush;
        var logLevel = LogLevel;

        Logger.LogSection(logSection, logLevel,
            $"{sMsg}.{(isLsAgentScanning ? $" AssetKey:{LsScanInfo.AssetId} Source: {LsAgentScanSourceMethods.GetDescription(LsScanInfo.AgentScanSource)}" : string.Empty)} AssetUnique: {LsScanInfo.AssetUnique}" , LoggingType.Info);
    }

    private static void WriteStatusMsg(string sMsg, bool isLsAgentScanning, LogLevel level = LogLevel.Debug)
    {
        Logger.LogSection(isLsAgentScanning ? LogSection.LsAgent : LogSection.LsPush,
            level,
            sMsg, LoggingType.Info);
    }

    private bool IsOlderThanScanTimeThreshold(FallBackClass fallBackClass)
    {
        // Matches entries dated more than one minute before the current database time that have
        // not yet been marked Import.
        return fallBackClass.Date < _dateTimeService.GetDatabaseDateTime().AddMinutes(-1) && !fallBackClass.Import;
    }

    /// <summary>
    /// Logs the failure at debug level and records a high-memory notification for this scan server.
    /// The manager's name says it adds the notification only if it does not exist yet.
    /// </summary>
    private void NotifyAndLogHighMemoryUsage()
    {
        var title = $"Processing LsAgent scans failed on scan server {_scanConfig.ThisServer}";
        var description =
            $"Scan server {_scanConfig.ThisServer} failed to process the manually imported LsAgent scan(s). Try to increase the memory of the scan server or redirect the LsAgent files to another scan server.";

        Logger.Debug(description);

        using (IDbContext dbContext = _dbContextFactory.Create())
        {
            _localInstallationNotificationManager.AddAndSaveNonExistingHighMemoryUsageNotification(title, description, dbContext);
        }
    }
}
