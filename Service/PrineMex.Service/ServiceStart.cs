/*
 * Brings the scanning service up and shuts it down. StartSweeper sets up telemetry and hands over
 * to StartSweeperInternal. That method fills the static ScanConfig from app settings, opens the
 * database with retries, updates the schema, loads licence and configuration, and runs one-off
 * upgrade and import steps. It then optionally starts a web API, queues the local computer and
 * schedules the jobs built by GetScanServiceJobs. ScanConfig, ScanProgress and
 * CaseInsensitiveCache are static and are assigned by the constructor, so it must run before any
 * static helper here. StopSweeper stops jobs, waits for the local scan, cancels the listener,
 * restores database access modes and frees this server's scan slots.
 */
using System.Collections.Concurrent;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.ServiceProcess;
using Service;
using PrineMex.BaseClasses;
using PrineMex.Config;
using PrineMex.Helper;
using PrineMex.Interfaces;
using PrineMex.Jobs;
using PrineMex.Threading;
using PrineMex.UpgradeActions;
using Ralvorix.FeatureToggles;
using Ralvorix.Scanning;
using PrineMex.BL;
using PrineMex.BL.Helper;
using PrineMex.BL.Jobs;
using PrineMex.BL.Licenses.Counters;
using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.AutoUpdater;
using PrineMex.Domain.Enums;
using PrineMex.Domain.ResourceApi;
using PrineMex.IBL;
using PrineMex.IBL.AutoUpdater;
using PrineMex.IBL.Echo;
using PrineMex.IBL.Privacy;
using PrineMex.IBL.Recognition;
using PrineMex.IBL.ResourceApi;
using PrineMex.IDL;
using PrineMex.LECServiceAgent.BL.Jobs;
using PrineMex.LECServiceAgent.Interfaces.IBL;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.DateSources;
using PrineMex.Utilities.Exceptions;
using PrineMex.Utilities.IpAddresses;
using PrineMex.Utilities.Jobs;
using PrineMex.Utilities.JSON;
using PrineMex.Utilities.Monitoring;
using PrineMex.Utilities.Sql;
using PrineMex.Utilities.SslCertificates;
using PrineMex.Utilities.Strings;
using Ralvorix.VCenterScanning.Domain;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Rebex.Security.Cryptography;

#pragma warning disable VSTHRD200

namespace PrineMex.Service;

/// <summary>
/// Class that initializes and stops the service in the beginning and end of runtime.
/// </summary>
internal sealed partial class ServiceStart : IServiceStart, IDisposable
{
    /// <summary>
    /// Public and static, assigned from the service provider by each constructor call and null
    /// until the first instance is built.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static IScanProgressManager ScanProgress = null!;

    /// <summary>
    /// Created empty by the constructor with a culture-invariant case-insensitive comparer, so keys
    /// "ABC" and "abc" hit the same entry; a second ServiceStart instance would replace it with a
    /// new empty dictionary.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static ConcurrentDictionary<string, string> CaseInsensitiveCache = null!;

    /// <summary>
    /// Shared scan settings, filled step by step during start-up (app settings, database, licence)
    /// and read by the static helpers in this class.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static ScanConfiguration ScanConfig = null!;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IThreadListManager _threadListManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IActiveDirectory _activeDirectory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IWmiScanningManager _wmiShell;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CredentialUpgrader _credentialUpgrader;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IDateTimeService _dateTimeService;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ISystemConfig _systemConfig;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IEchoRelayConfigManagerFactory _echoRelayConfigManagerFactory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IEchoGroupManager _echoGroupManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IAsServerManager _asServerManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IJobRunner _jobStarter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IFirstRunManager _firstRunManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ICloudApiManager _cloudApiManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ICloudSyncStatusManager _cloudSyncStatusManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IAutoUpdateHistoryManager _autoUpdateHistoryManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IAutoUpdateDownloadManager _autoUpdateDownloadManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly UpgradeActionManager _upgradeActionManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IAssetFactory _assetFactory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IPrivacyManager _privacyManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly VerifyAndUpdateAgentVersions _verifyAndUpdateAgentVersions;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IComputerScanning _computerScanning;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ISystemConfigRepository _systemConfigRepository;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DatabaseSchemaUpdater _databaseSchemaUpdater;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IResourceApiManager _resourceApiManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IInitialPushManager _initialPushManager;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// TimeSpan(days, hours, minutes, seconds), so this is 100 seconds: the longest
    /// ActivateLocalService waits for the local database service to report Running.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TimeSpan _serviceStartTimeout = new(0, 0, 0, 100);

    /// <summary>
    /// Cancelled by StopHttpListenerThread during shutdown and released by Dispose.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    /// <summary>
    /// Starts as a completed task so StopServicesAsync can wait on it even when AddLocalComputer
    /// never started a direct first-run scan.
    /// </summary>
    private Task _localComputerScan = Task.CompletedTask;

    /// <summary>
    /// Constructs and disposes one DatabaseContext on a pool thread when the type is first used,
    /// without waiting for it; the work runs alongside start-up and any exception it throws stays
    /// inside the discarded task.
    /// </summary>
    static ServiceStart()
    {
        _ = Task.Factory.StartNew(static () =>
        {
            using var dbContext = new DatabaseContext();
        });
    }

    /// <summary>
    /// Resolves every dependency with GetRequiredService, so a missing registration throws
    /// InvalidOperationException here rather than partway through start-up. It also assigns the
    /// three static fields, overwriting whatever an earlier instance had set.
    /// </summary>
    public ServiceStart(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        ScanConfig = serviceProvider.GetRequiredService<ScanConfiguration>();
        _threadListManager = serviceProvider.GetRequiredService<IThreadListManager>();
        ScanProgress = serviceProvider.GetRequiredService<IScanProgressManager>();
        CaseInsensitiveCache = new ConcurrentDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        _echoRelayConfigManagerFactory = serviceProvider.GetRequiredService<IEchoRelayConfigManagerFactory>();
        _echoGroupManager = serviceProvider.GetRequiredService<IEchoGroupManager>();
        _asServerManager = serviceProvider.GetRequiredService<IAsServerManager>();
        _activeDirectory = serviceProvider.GetRequiredService<IActiveDirectory>();
        _wmiShell = serviceProvider.GetRequiredService<IWmiScanningManager>();
        _credentialUpgrader = serviceProvider.GetRequiredService<CredentialUpgrader>();
        _dateTimeService = serviceProvider.GetRequiredService<IDateTimeService>();
        _systemConfig = serviceProvider.GetRequiredService<ISystemConfig>();
        _jobStarter = serviceProvider.GetRequiredService<IJobRunner>();
        _firstRunManager = serviceProvider.GetRequiredService<IFirstRunManager>();
        _cloudApiManager = serviceProvider.GetRequiredService<ICloudApiManager>();
        _cloudSyncStatusManager = serviceProvider.GetRequiredService<ICloudSyncStatusManager>();
        _autoUpdateHistoryManager = serviceProvider.GetRequiredService<IAutoUpdateHistoryManager>();
        _upgradeActionManager = serviceProvider.GetRequiredService<UpgradeActionManager>();
        _autoUpdateDownloadManager = serviceProvider.GetRequiredService<IAutoUpdateDownloadManager>();
        _assetFactory = serviceProvider.GetRequiredService<IAssetFactory>();
        _privacyManager = serviceProvider.GetRequiredService<IPrivacyManager>();
        _verifyAndUpdateAgentVersions = serviceProvider.GetRequiredService<VerifyAndUpdateAgentVersions>();
        _computerScanning = serviceProvider.GetRequiredService<IComputerScanning>();
        _systemConfigRepository = serviceProvider.GetRequiredService<ISystemConfigRepository>();
        _databaseSchemaUpdater = serviceProvider.GetRequiredService<DatabaseSchemaUpdater>();
        _resourceApiManager = serviceProvider.GetRequiredService<IResourceApiManager>();
        _initialPushManager = serviceProvider.GetRequiredService<IInitialPushManager>();
    }

    /// <summary>
    /// Starts the service.
    /// </summary>
    public async Task<WebApplication?> StartSweeper(string[] serviceArgs, CancellationToken token)
    {
        // Null when the assembly carries no version; the value goes to telemetry and is later
        // stored as ScanConfig.ServiceVersion.
        var version = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        // The host's cancellation token is handed to PrineMexLifetime before any other start-up
        // work.
        PrineMexLifetime.SetToken(token);

        if (FeatureTogglesProvider.IsMonitoringEnabled)
        {
            // A failing telemetry setup is only logged as a warning, so a monitoring problem does
            // not stop the service from starting.
            try
            {
                Logger.LogSection(LogSection.App, LogLevel.Debug, "Initialize telemetry");
                Telemetry.Instance.Init(version, MonitoringSettings.CollectorHost, MonitoringSettings.CollectorPort,
                    MonitoringSettings.CollectorSourceName);
            }
            catch (Exception ex)
            {
                Logger.LogSection(LogSection.App, LogLevel.Warning, "Could not set up monitoring: " + ex.Message);
            }
        }

        // StartSweeperInternal runs inside Telemetry.Execute whether or not Init ran; the activity
        // it receives may be null, and every use of it below is null-conditional.
        return await Telemetry.Instance.Execute(
            activity => StartSweeperInternal(version, activity, serviceArgs),
            executionName: nameof(StartSweeper));
    }

    /// <summary>
    /// Performs the ordered start-up. Only StopTriggeredException leaves this method. Any other
    /// exception is logged at info level, the remaining steps are skipped, and the API host built
    /// so far (possibly null) is returned. An early failure therefore means no local scan, listener
    /// or jobs are started.
    /// </summary>
    private async Task<WebApplication?> StartSweeperInternal(string? version, Activity? activity, string[] serviceArgs)
    {
        WebApplication? scanningDataApi = null;
        try
        {
            // Invariant culture keeps number and date formatting on this thread independent of the
            // server's regional settings, for example the MB figure written into the start-up log.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            var executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Independent work started in parallel with the database steps and awaited only by
            // Task.WaitAll just before the local computer is queued. The vendor lookups discard
            // their results, so they only trigger whatever first-use setup those members perform.
            // If any of these tasks throws, WaitAll raises an AggregateException that the outer
            // catch logs, and no jobs start.
            Task[] tasks =
            {
                Task.Factory.StartNew(() => VenderOids.TryGetValue(0, out _)),
                Task.Factory.StartNew(() => MacVendors.TryGetValue(string.Empty, out _)),
                Task.Factory.StartNew(ScanningInitializer.Initialize),
                Task.Factory.StartNew(() =>
                    FeatureTogglesProvider.LogFeatureTogglesEnabledOrDisabledByUser(Logger.Info)),
                Task.Factory.StartNew(() =>
                {
                    // Only the exact value "1" writes the toggle documentation file; a missing or
                    // different value skips it.
                    if (ConfigurationManager.AppSettings["GenerateFeatureTogglesDocumentation"] == "1")
                    {
                        GenerateFeatureTogglesDocumentation();
                    }
                })
            };

            // Must come first: it fills the ScanConfig values (connection string, debug flag,
            // ThisServer, SiteId) that the later steps read.
            SetupScanConfig();

            ScanConfig.ServiceVersion = version;

            // Set the connection string and SQL server flag for the DB class
            DB.Instance.ConnectionString = ScanConfig.ConnectionString;
            DB.Instance.IsSqlServer = ScanConfig.IsSqlServer;
            // A data source such as "(LocalDB)\MSSQLLocalDB" counts as LocalDB because the prefix
            // check ignores case. TryReconnectDatabase uses this flag to decide whether to start
            // the local database service between attempts. A malformed connection string throws
            // here and ends start-up through the outer catch.
            DB.Instance.IsLocalDb =
                new SqlConnectionStringBuilder(ScanConfig.ConnectionString)
                    .DataSource.StartsWith("(localdb)", StringComparison.InvariantCultureIgnoreCase);
            Logger.LogSection(LogSection.App, LogLevel.Debug, "Connecting to database");
            var dbConn = DB.Instance.NewDbConnection(ScanConfig.ConnectionString);
            // Up to three open attempts; when all fail the process ends through Environment.Exit
            // with exit code 0 instead of throwing.
            if (!TryReconnectDatabase(dbConn, 0))
            {
                Logger.Info("Service stopped");
                Environment.Exit(0);
            }

            // The privacy check reads the database, so it can only run once the connection is
            // open.
            StopTelemetry(dbConn);
            // The date-time service is reset and published only once the database is reachable,
            // because later steps ask it for database time (LastUpdateCheck, LoggedOn of the local
            // asset).
            _dateTimeService.Reset();
            DateTimeServiceHelper.SetInstance(_dateTimeService);

            Logger.LogSection(LogSection.App, LogLevel.Debug, "Creating import folder");
            // CreateDirectory does nothing when the import folder already exists.
            Directory.CreateDirectory(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import"));

            Logger.LogSection(LogSection.App, LogLevel.Debug, "Getting local IP address");
            SetLocalIpAddress();

            // From here on every network address change rebuilds LocalIpAddresses and the default
            // IP range, on the thread that raises the event.
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;

            // DataDirectory is the value ADO.NET substitutes for |DataDirectory| in connection
            // strings; here it points to a SQLDATA folder one level above the executable's
            // directory.
            var dataPath = executingPath + @"\..\SQLDATA";
            AppDomain.CurrentDomain.SetData("DataDirectory", dataPath);
            Logger.LogSection(LogSection.App, LogLevel.Debug, "SQL data path: " + dataPath);

            Logger.LogSection(LogSection.App, LogLevel.Debug, "Getting domain info");
            _activeDirectory.GetCurrentDomainInformation(LogSection.App);

            _systemConfig.Schemaversion = 910;
            _systemConfig.LastUpdateCheck = _dateTimeService.GetDatabaseDateTime();

            // Version and engine are read before the schema update that follows.
            SetSqlServerVersion(dbConn);
            if (!ScanConfig.IsSqlServer)
            {
                // Other database types only get a debug note; start-up carries on.
                Logger.DBG("Only SQL LocalDB and SQL Server databases are supported");
            }

            // Stored procedures and tables are updated here, before licence and configuration are
            // read from them.
            CheckAndInitializeDb(dbConn);

            // Second privacy check, now against the database as CheckAndInitializeDb left it.
            StopTelemetry(dbConn);

            // The same value is added as a default tag for later telemetry and as a tag on the
            // current start activity.
            Telemetry.Instance.AddDefaultTag("InstallKey", ScanConfig.TsysConfig.Config.AssetState);
            // Attach install key to the monitoring spans
            activity?.SetTag("InstallKey", ScanConfig.TsysConfig.Config.AssetState);

            // The values ScriptsOnly and ScriptsOnlyIncludingDevelopmentScripts stop start-up
            // right after the schema update by throwing StopTriggeredException, the one exception
            // the catch below rethrows.
            var triggerFail = ConfigurationManager.AppSettings["QATriggerFail"];
            if (triggerFail != null && (triggerFail == "ScriptsOnly" || triggerFail == "ScriptsOnlyIncludingDevelopmentScripts"))
            {
                Logger.Info("Stop triggered by QA");
                throw new StopTriggeredException("Stop after UpgradeScripts");
            }

            // The licence cache is built first and then refreshed with DateTime.MinValue (new
            // DateTime()), the install status and the server key.
            ScanConfig.LicenseCache = ScanConfig.BuildLicenseCache();
            var installStatus = 0;
            using (var context = new DatabaseContext(dbConn))
            {
                // The install status is read through its own context, which is disposed before the
                // licence refresh.
                installStatus = (int)_systemConfigRepository.GetConfig(context).InstallStatus;
            }
            ScanConfig.LicenseCache.RefreshLicense(new DateTime(), dbConn, installStatus, ServerKeyProvider.GetKey());
            // Tags the start activity with "None" when no licence is present, otherwise with the
            // licence status name.
            activity?.AddTag("LicenseStatus",
                !ScanConfig.LicenseCache.HasLicense
                    ? "None"
                    : ScanConfig.LicenseCache.LicenseStatus.ToString());
            // A missing TsysConfig or Config counts as a first run.
            var firstRun = ScanConfig.TsysConfig?.Config?.FirstRun ?? true;
            var isNotFirstRun = !firstRun;

            ServerSettingsInitializer.Initialize(ScanConfig, dbConn);
            RefreshCachedAssetRadarConfig(dbConn, isNotFirstRun);
            _upgradeActionManager.HandleUpgrade();

            ImportLecConnectionDetails();

            ScanConfig.SetSnmpOptimizationInListOfSwitchesLogic(dbConn, DB.Instance);

            Logger.LogSection(LogSection.App, LogLevel.Debug, "Loading config");
            ScanConfig.InitCredentialEncryption(dbConn, DB.Instance);
            // First configuration load; Refresh runs again further down, after credentials, cloud
            // settings and the API have been set up.
            ScanConfig.Refresh(dbConn, DB.Instance, _dateTimeService);
            _privacyManager.FixWebServerTypeForSmartInstall(ScanConfig.IsNewInstall, dbConn);
            // Only a Smartinstall first run adds first-run data; AddFirstRunData checks both
            // conditions again itself.
            if (ScanConfig.TsysConfig?.Config?.InstallationMode == InstallationMode.Smartinstall &&
                (ScanConfig.TsysConfig?.Config?.FirstRun ?? true))
            {
                AddFirstRunData();
            }
            else
            {
                Logger.LogSection(LogSection.App, LogLevel.Debug, $"No firstrun. InstallationMode: {ScanConfig.TsysConfig?.Config?.InstallationMode}, FirstRun: {ScanConfig.TsysConfig?.Config?.FirstRun}");
            }

            _verifyAndUpdateAgentVersions.Execute(dbConn);
            InitializeEchoRelayConfig(dbConn);

            // On a new install with the toggle on, extended display scanning is switched on both
            // in memory and in the database.
            if (ScanConfig.IsNewInstall && FeatureTogglesProvider.IsProductivityDisplaysEnabled)
            {
                using var dbContext = new DatabaseContext(dbConn);
                _systemConfig.IsExtendedDisplayScanningEnabled = true;
                _systemConfigRepository.SetIsExtendedDisplayScanningEnabled(true, dbContext);
            }

            ScanConfig.InitLastScannedEvents(dbConn, DB.Instance);
            ScanConfig.InitLastScannedUptimes(dbConn, DB.Instance);
            ScanConfig.InitTsysOsList(dbConn, DB.Instance);
            ScanConfig.ResetTotalProcessed();

            // Counted once and reused for the password step and the start-up summary.
            var totalDomains = Utils.FixDbNull<int>(DB.Instance.ExecuteScalar(dbConn, "SELECT COUNT(1) FROM tsysASServers"));

            if (ScanConfig.IsSqlServer)
            {
                // The default database password is changed only on SQL Server with at most one
                // scanning server row (0 or 1 rows, not 2). ChangeDefaultPassword can replace both
                // the connection and its string through ref, so the possibly new string is written
                // back to ScanConfig.
                if (totalDomains is 0 or 1)
                {
                    var connStr = ScanConfig.ConnectionString;
                    PasswordChanger.ChangeDefaultPassword(ref dbConn, ref connStr,
                        ScanConfig.LicenseCache, ScanConfig.TsysConfig.Config.InstallStatus, ServerKeyProvider.GetKey());
                    ScanConfig.ConnectionString = connStr;
                }
            }

            // Runs for every database type, unlike the password change above.
            PasswordChanger.EncryptConnectionString();
            _credentialUpgrader.UpgradeCredentials(dbConn);
            UpdateAsServerConfig(dbConn);
            // The scanning data API starts only with this toggle and a known executable path. Its
            // certificate lives in a certificates folder beside the executable and is created on
            // first use. Any failure is logged and leaves scanningDataApi null, which later makes
            // start-up fall back to the HTTP listener thread.
            if (FeatureTogglesProvider.IsSyncOtDataToClassicEnabled)
            {
                if (executingPath != null)
                {
                    try
                    {
                        var certificatesPath = Path.Combine(executingPath, "certificates");
                        const string clientCertificateName = "ralvorix-server-communication";
                        var clientCertificatePath = Path.Combine(
                            certificatesPath, $"{clientCertificateName}.pfx");

                        var clientCertificatePassword = await EnsureCommunicationCertificate(
                            certificatesPath, clientCertificateName);

                        scanningDataApi = await StartScanningDataApi(clientCertificatePath, clientCertificatePassword,
                                ScanConfig.ListenPort, serviceArgs);
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Something went wrong while starting the scanning data api.", e);
                    }
                }
            }

            // Needs the final connection and configuration; failures inside are logged without
            // stopping start-up.
            SetupKeysAndTokensForLecConnection();

            // On SQL Server this also deletes old tsyserrors rows before the summary is written to
            // the log and the database.
            ShowStartAppInformation(totalDomains, dbConn);

            ScanConfig.Refresh(dbConn, DB.Instance, _dateTimeService);

            // Extended display data comes from the hardware inventory resource file only when the
            // resource API toggle is on and that file is registered; otherwise
            // CacheExtendedDisplays receives null.
            if (FeatureTogglesProvider.IsProductivityDisplaysEnabled)
            {
                var files = default(ExternalResource);
                if (FeatureTogglesProvider.IsResourceApiEnabled)
                {
                    if (_resourceApiManager.GetIdByResourceTypeIfResourceFileExist(ResourceType.HardwareInventory) != null)
                    {
                        files = _resourceApiManager.GetResourceFileByResourceType(ResourceType.HardwareInventory);
                    }
                }
                ScanConfig.CacheExtendedDisplays(files);
                Logger.LogSection(LogSection.App, LogLevel.Debug, "Extended display data cached.");
            }

            var cipherManager = new CipherManager(_dateTimeService);
            cipherManager.CheckForWeakCiphers(dbConn, ScanConfig.IsSqlServer);

            // No later step in this method uses dbConn.
            DB.Instance.CloseConn(dbConn);
            dbConn.Dispose();

            // Only a first run in standard installation mode starts UpdateOtherTablesTask,
            // unawaited on a pool thread.
            var isNewInstallInStandardMode = firstRun && ScanConfig.TsysConfig.Config.InstallationMode == InstallationMode.Standaard;
            switch (isNewInstallInStandardMode)
            {
                case true:
                    _ = Task.Factory.StartNew(UpdateOtherTablesTask);
                    break;
            }

            ConfigureDotNetFrameworkParams();
            ProcessUpdateScriptAutoUpdateResultFile();

            Logger.LogSection(LogSection.App, LogLevel.Debug, "Starting threads");

            // Blocks until every task started at the top has finished; the queueing and scheduling
            // below run only afterwards.
            Task.WaitAll(tasks);
            AddLocalComputer();
            if (scanningDataApi == null) StartHttpListenerThread(); // else the API serves the agents

            // Jobs are registered on a pool thread; this method returns without waiting for it.
            _ = Task.Factory.StartNew(StartJobs);
            Logger.LogSection(LogSection.App, LogLevel.Debug, "Service started successfully");
        }
        catch (StopTriggeredException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Logger.Info(ex, "Error during start service");
        }

        return scanningDataApi;
    }

    /// <summary>
    /// Builds and starts the ASP.NET Core host for the scanning data API with the given
    /// certificate, password and port, using the service's base directory as content root. Stopping
    /// the returned host is up to the caller; StopServicesAsync does not touch it.
    /// </summary>
    public static async Task<WebApplication> StartScanningDataApi(
        string clientCertificatePath, string clientCertificatePassword,
        int listenPort, string[] serviceArgs)
    {
        var webApplicationBuilder = WebApiConfiguration.CreateWebAppBuilder(new WebApplicationOptions
        {
            Args = serviceArgs,
            ContentRootPath = AppDomain.CurrentDomain.BaseDirectory
        }, clientCertificatePath, clientCertificatePassword, listenPort);

        var appHost = WebApiConfiguration.BuildWebApplication(webApplicationBuilder);
        await appHost.StartAsync();
        Microsoft.Extensions.Logging.LoggerExtensions.LogInformation(
            appHost.Services.GetRequiredService<Microsoft.Extensions.Logging.ILogger<ServiceStart>>(),
            "Api started successfully.");
        return appHost;
    }

    /// <summary>
    /// Creates the PFX with SslScriptGenerator only when the file is absent, and returns the fixed
    /// password in both cases so the caller can open the file.
    /// </summary>
    public static async Task<string> EnsureCommunicationCertificate(string certificateDirectory, string certificateName)
    {
        var certificatePath = Path.Combine(certificateDirectory, certificateName + ".pfx");
        const string certificatePassword = "<communication-certificate-password>";
        if (!File.Exists(certificatePath))
        {
            await SslScriptGenerator.GenerateSslCertificate(certificateDirectory, certificateName, certificatePassword);
        }

        return certificatePassword;
    }

    /// <summary>
    /// Logs whether Windows enforces FIPS-only algorithms, then turns the FIPS-only switch on
    /// CryptoHelper off either way; an exception from that setter is logged and ignored.
    /// </summary>
    private static void ConfigureDotNetFrameworkParams()
    {
        if (CryptoConfig.AllowOnlyFipsAlgorithms)
        {
            Logger.Info("FIPS compliance is enabled on this server");
        }
        try
        {
            CryptoHelper.UseFipsAlgorithmsOnly = false;
        }
        catch (Exception ex)
        {
            Logger.Info(ex, "Error during UseFipsAlgorithmsOnly in service start");
        }
    }

    /// <summary>
    /// Nothing happens without a cloud configuration for this server. The three cloud steps run in
    /// order inside one try, so a failure in one skips those after it and is logged as an error.
    /// </summary>
    private void SetupKeysAndTokensForLecConnection()
    {
        var cloudConfiguration = _cloudApiManager.GetCloudConfiguration(ScanConfig.ThisServer);
        if (cloudConfiguration == null)
        {
            return;
        }

        try
        {
            _cloudApiManager.CheckIfNewCredentialsAreAvailableAndSaveOrUpdate(cloudConfiguration);
            _cloudSyncStatusManager.AlignJournalSyncSettings(cloudConfiguration);
            _cloudSyncStatusManager.AlignInstallationDetails(cloudConfiguration);
        }
        catch (Exception ex)
        {
            Logger.Error(
                "Checking for new aws settings or retrieving license token upon service restart failed.",
                ex);
        }
    }

    /// <summary>
    /// Closes telemetry only when it was initialised and the privacy settings in the database
    /// disallow metrics; otherwise it returns without change.
    /// </summary>
    private void StopTelemetry(IDbConnection dbConn)
    {
        if (!Telemetry.Instance.IsInitialized || _privacyManager.AllowsMetrics(dbConn))
        {
            return;
        }

        Logger.LogSection(LogSection.App, LogLevel.Debug,
            "Stop telemetry: metrics are disabled by the user");
        Telemetry.Instance.Close();
    }

    /// <summary>
    /// Writes the toggle list as JSON to FeatureToggles.json beside the executable, replacing any
    /// earlier file; it runs on a pool thread from the start-up task list, and write errors are
    /// logged, not thrown.
    /// </summary>
    private void GenerateFeatureTogglesDocumentation()
    {
        var executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        if (string.IsNullOrWhiteSpace(executingPath))
        {
            Logger.Info(
                "Cannot save the Feature Toggles documentation file: executing assembly not found in method GenerateFeatureTogglesDocumentation of class ServiceStart.");
            return;
        }

        try
        {
            var json = FeatureTogglesProvider.GetAsJson();

            var filePath = Path.Combine(executingPath, "FeatureToggles.json");
            File.WriteAllText(filePath, json);

            Logger.Info($"Saved the Feature Toggles documentation file to '{executingPath}'.");
        }
        catch (Exception ex)
        {
            Logger.Error($"Cannot write the Feature Toggles documentation file to '{executingPath}'.", ex);
        }
    }

    /// <summary>
    /// Handles the encrypted result file in the update folder. It records an auto-update history
    /// entry, clears this server's in-progress flags and adds an error entry for failed downloads
    /// or installs. Servers without a record or with auto-update disabled are skipped, and any
    /// exception is logged, not thrown.
    /// </summary>
    private void ProcessUpdateScriptAutoUpdateResultFile()
    {
        try
        {
            var asServer = _asServerManager.GetAsServerByName(ScanConfig.ThisServer);
            if (asServer == null || asServer.AutoUpdateType.Equals(AutoUpdateType.Disabled))
            {
                return;
            }

            var executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (executingPath == null)
            {
                return;
            }

            var autoUpdateResultFilePath =
                Path.Combine(Path.Combine(executingPath, "update"), "autoUpdateResult.json");

            if (!File.Exists(autoUpdateResultFilePath))
            {
                return;
            }

            var json =
                JsonHelper.ReadEncryptedJsonContentFromFile(autoUpdateResultFilePath);

            var autoUpdateHistory = _autoUpdateHistoryManager
                .CreateAndSaveAutoUpdateHistoryEntry(json, asServer.Servername, _wmiShell.GetLocalOsVersion());

            // Without a history entry the file is kept, so it is read again on the next start.
            if (autoUpdateHistory == null)
            {
                Logger.LogSection(LogSection.AutoUpdate, LogLevel.Info,
                    "No auto-update version found to create an auto-update history entry.");

                return;
            }

            // delete json
            File.Delete(autoUpdateResultFilePath);

            // Both flags are cleared in every case; the server's Version is written only when the
            // update completed.
            var asServerConfigUpdate = new Dictionary<string, object>
            {
                { nameof(AsServer.IsAutoUpdateTriggeredByUser), false },
                { nameof(AsServer.IsAutoUpdateInstalling), false }
            };

            if (autoUpdateHistory.Status == AutoUpdateStatus.Completed)
            {
                asServerConfigUpdate.Add(nameof(AsServer.Version), autoUpdateHistory.VersionInternal);
            }

            _asServerManager.UpdateMultipleConfigProperties(ScanConfig.ThisServer, asServerConfigUpdate);

            // Any status other than Completed is logged as an error with the "reverted" message.
            Logger.LogSection(LogSection.AutoUpdate, autoUpdateHistory.Status == AutoUpdateStatus.Completed ? LogLevel.Info : LogLevel.Error,
                autoUpdateHistory.Status == AutoUpdateStatus.Completed ? "Auto-update applied successfully" : "Auto-update failed and reverted to previous version.");

            // Only DownloadFailed and InstallationFailed go on to create an error entry; every
            // other status returns here.
            if (!new[] { AutoUpdateStatus.DownloadFailed, AutoUpdateStatus.InstallationFailed }
                    .Contains(autoUpdateHistory.Status))
            {
                return;
            }

            var autoUpdate = new AutoUpdate()
            {
                Version = autoUpdateHistory.Version
            };

            // The error entry names the target version and the previous internal version, with the
            // installation feedback in the message.
            _autoUpdateDownloadManager.CreateAndSaveAutoUpdateErrorEntry(
                autoUpdate, autoUpdateHistory.PreviousVersionInternal,
                $"Application of the auto-update failed: {autoUpdateHistory.InstallationFeedbackMessage}");
        }
        catch (Exception ex)
        {
            Logger.Error("Error processing the auto-update result json file", ex);
        }
    }

    /// <summary>
    /// Builds two summary lines, logs them together with OS and .NET details, and writes them to
    /// the database log. On SQL Server it first deletes tsyserrors rows whose added value is
    /// earlier than GetCurrentDateCondition(-1). It then appends version, edition, data source and
    /// used space; any error in that block is swallowed, so the database line may stop partway.
    /// </summary>
    private void ShowStartAppInformation(int totalDomains, IDbConnection dbConn)
    {
        var serviceVsDbLocalTimeDiffInHours = _dateTimeService.GetCurrentServiceAndUtcTimeDifference();
        var databaseTimeDiffInHours = _dateTimeService.GetDatabaseAndUtcTimeDifference();

        var timeZoneSign = serviceVsDbLocalTimeDiffInHours.AddSignToInputValue();

        var installationMode = ScanConfig.TsysConfig.Config.InstallationMode;

        // " DEBUG MODE " is inserted between server name and version only when ModeDebug is set.
        var startUpInfo =
            $"Started {ScanConfig.ThisServer}{(ScanConfig.ModeDebug ? " DEBUG MODE " : " ")}v{ScanConfig.ServiceVersion} " +
            $"by {WindowsIdentity.GetCurrent().Name}, Port {ScanConfig.ListenPort}, {ScanConfig.ComputerThreads} Threads, {ScanConfig.IpScanThreads} IP Threads, {totalDomains} Scanning Servers, " +
            $"Installation Mode: {EnumHelper.GetDescription(installationMode)}, " +
            $"Time: UTC{timeZoneSign}";

        var version = "Database: ";
        var licenseString = "License: ";
        licenseString += ScanConfig.LicenseCache.License;

        if (ScanConfig.IsSqlServer)
        {
            try
            {
                DB.Instance.ExecuteDelete("tsyserrors", "Errorid",
                    "added < " +
                    ScanConfig.SqlRepository.GetCurrentDateCondition(-1), dbConn);

                var edition =
                    DB.Instance.ExecuteScalar(dbConn, "SELECT SERVERPROPERTY('Edition') AS [Edition]") as string;

                version += SqlUtils.GetSqlServerVersion(ScanConfig.SqlServerVersionFull) + " (version: " +
                           ScanConfig.SqlServerVersionFull + ") " + edition;

                var connectionStringBuilder = new SqlConnectionStringBuilder(ScanConfig.ConnectionString);

                version += ": " + connectionStringBuilder.DataSource;

                // FILEPROPERTY SpaceUsed counts 8 KB pages, so dividing by 128.0 gives megabytes:
                // 2560 pages become 20 MB, then rounded to two decimals below.
                var totalUsedMb =
                    Utils.FixDbNull<double>(DB.Instance.ExecuteScalar(dbConn,
                        "SELECT CAST(SUM (FILEPROPERTY(name, 'SpaceUsed')/128.0) AS FLOAT) AS 'Used' FROM sys.database_files"));

                version += ", " + Math.Round(totalUsedMb, 2) + " MB used";
            }
            catch
            {
                // ignored
            }
        }

        if (ScanConfig.LicenseCache.HasLicense)
        {
            const string licensedAssetsString = " licensed assets";

            // The licensed asset count is appended only when a licence exists.
            licenseString += ", " + new LicensedAssetCounter().Count(dbConn) + licensedAssetsString;
        }

        version += ", time: UTC" + databaseTimeDiffInHours.AddSignToInputValue();

        Logger.Info(startUpInfo);
        Logger.Info(_wmiShell.GetLocalOSandSPVersionAsString());
        // An empty result from GetDotNetVersion skips this line.
        var vers = GetDotNetVersion();
        if (!string.IsNullOrEmpty(vers))
        {
            Logger.Info(".NET Framework version: " + vers);
        }
        Logger.Info(version);
        Logger.Info(licenseString);
        // The database copy joins the start line, the database line and the licence line with ";
        // ".
        DbLogging.LogToDB(ScanningErrorType.General, startUpInfo + "; " + version + "; " + licenseString,
            ScanConfig.ThisServer);
    }

    /// <summary>
    /// Adds extra debug fields only when WWW-HEADERS was "1", then updates the stored procedures,
    /// initialises and cleans tables, and saves TsysConfig, in that order.
    /// </summary>
    private void CheckAndInitializeDb(IDbConnection dbConn)
    {
        if (ScanConfig.WWWHeaders)
        {
            ExtraDebugInfoEx.CreateDbFields(dbConn, DB.Instance);
        }

        Logger.LogSection(LogSection.App, LogLevel.Debug, "Updating database");
        _databaseSchemaUpdater.UpdateStoredProcAddOrEdit(dbConn);
        DatabaseSchemaUpdater.UpdateStoredProcClearInstallation(dbConn);

        Logger.LogSection(LogSection.App, LogLevel.Debug, "Initiating and cleaning tables");
        ScanConfig.InitDatabase(dbConn, DB.Instance);
        ScanConfig.TsysConfig.Update(dbConn);
    }

    /// <summary>
    /// Lazy sequence, read only when _jobStarter.AddJobs enumerates it, so app settings and toggles
    /// are read at that moment. GetService returns null for an unregistered type, so entries can be
    /// null. Most optional groups run when their setting is missing or "1"; any other value, such
    /// as "0", turns them off.
    /// </summary>
    private static IEnumerable<IJobDefinition> GetScanServiceJobs(IServiceProvider provider)
    {
        yield return provider.GetService<IpMasterJob>();
        yield return provider.GetService<AssetRadarJob>();
        yield return provider.GetService<SyncNetworkInterfacesJob>();
        yield return provider.GetService<SsdpDiscoveryJob>();
        yield return provider.GetService<ConfigRefreshJob>();
        yield return provider.GetService<DispatchJob>();
        yield return provider.GetService<PushScanningJob>();
        yield return provider.GetService<GetScanFallBackFileJob>();
        yield return provider.GetService<LsFallBackJob>();
        yield return provider.GetService<ActiveScanJob>();
        yield return provider.GetService<WorkgroupScanningJob>();
        yield return provider.GetService<ServiceStatusJob>();
        yield return provider.GetService<RescanAssetsJob>();
        yield return provider.GetService<CleanUpJob>();
        yield return provider.GetService<AdsiScheduleJob>();
        yield return provider.GetService<EventLogScheduleJob>();
        yield return provider.GetService<UserScanningJob>();
        yield return provider.GetService<WarrantyScanJob>();
        yield return provider.GetService<ScanProgressJob>();
        yield return provider.GetService<CreateDefaultPerformanceScanningTargetJob>();
        yield return provider.GetService<CloudPrerequisitesJob>();
        yield return provider.GetService<RecognitionPrerequisitesJob>();
        yield return provider.GetService<RecognitionDispatchJob>();
        yield return provider.GetService<RecognitionFillQueueJob>();
        yield return provider.GetService<RecognitionNewInstallDispatchJob>();
        yield return provider.GetService<WarrantyPrerequisitesJob>();
        yield return provider.GetService<LdapConfigurationTestJob>();
        yield return provider.GetService<RelayJob>();
        yield return provider.GetService<AlignCloudInstallationDetailsJob>();
        yield return provider.GetService<LecGetSiteInstallationsJob>();

        // Unlike the other groups, duplicate cleanup needs the setting to be exactly "0"; a
        // missing setting leaves it out.
        if (ConfigurationManager.AppSettings["SoftwareAndSoftwareHistoryCleanUpDisabled"] == "0")
        {
            yield return provider.GetService<global::Service.Jobs.DuplicateCleanupJob>();
        }

        if (ConfigurationManager.AppSettings["RunAutoUpdateJobs"] == null ||
            ConfigurationManager.AppSettings["RunAutoUpdateJobs"] == "1")
        {
            yield return provider.GetService<CheckForServiceUpdatesJob>();
            yield return provider.GetService<CheckForPendingUpdateJob>();
            yield return provider.GetService<CheckAutoUpdateRequisitesJob>();
            yield return provider.GetService<CheckForUserTriggersInAutoUpdatesJob>();
            yield return provider.GetService<AutoUpdatePhoneHomeJob>();
        }

        if (ConfigurationManager.AppSettings["RunDeploymentJobs"] == null ||
            ConfigurationManager.AppSettings["RunDeploymentJobs"] == "1")
        {
            yield return provider.GetService<DeploymentScheduleJob>();
            yield return provider.GetService<DeploymentProcessJob>();
            yield return provider.GetService<DeploymentDeployerJob>();
            yield return provider.GetService<DeploymentWaitForDeployerJob>();
            yield return provider.GetService<DeploymentScheduleStarterJob>();
        }

        if (ConfigurationManager.AppSettings["RunMailingJobs"] == null ||
            ConfigurationManager.AppSettings["RunMailingJobs"] == "1")
        {
            yield return provider.GetService<MailProcessingJob>();
            yield return provider.GetService<EventLogMailingJob>();
            yield return provider.GetService<ReportMailingJob>();
        }

        if (ConfigurationManager.AppSettings["RunPushToCloudJobs"] == null ||
            ConfigurationManager.AppSettings["RunPushToCloudJobs"] == "1")
        {
            yield return provider.GetService<EnablePushToCloudJob>();
            yield return provider.GetService<ScanningQueueStatusJob>();
            yield return provider.GetService<InstallationDataAndScanServerStatusJob>();
            yield return provider.GetService<LecMessageHandlerJob>();
            yield return provider.GetService<SetCloudDualModeJob>();

            // Cloud credential encryption also needs its toggle on top of the push-to-cloud
            // setting.
            if (FeatureTogglesProvider.IsCloudScanningCredentialEncryptionEnabled)
            {
                yield return provider.GetService<CloudEncryptionJob>();
            }
        }

        if (ConfigurationManager.AppSettings["RunLsAgentJobs"] == null ||
            ConfigurationManager.AppSettings["RunLsAgentJobs"] == "1")
        {
            yield return provider.GetService<SyncEchoConfigurationJob>();
            yield return provider.GetService<SynchronizeEchoAssetsJob>();
        }

        if (ConfigurationManager.AppSettings["RunAzureJobs"] == null ||
            ConfigurationManager.AppSettings["RunAzureJobs"] == "1")
        {
            yield return provider.GetService<AzureScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunIntuneJobs"] == null ||
            ConfigurationManager.AppSettings["RunIntuneJobs"] == "1")
        {
            yield return provider.GetService<IntuneScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunIntuneV2Jobs"] == null ||
            ConfigurationManager.AppSettings["RunIntuneV2Jobs"] == "1")
        {
            yield return provider.GetService<IntuneV2ScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunOffice365Jobs"] == null ||
            ConfigurationManager.AppSettings["RunOffice365Jobs"] == "1")
        {
            yield return provider.GetService<Office365ScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunOffice365V2Jobs"] == null ||
            ConfigurationManager.AppSettings["RunOffice365V2Jobs"] == "1")
        {
            yield return provider.GetService<Office365V2ScanningJob>();
        }

        // Needs both the toggle and the setting (missing or "1").
        if (FeatureTogglesProvider.IsMsGraphAzureAdScanningEnabled)
        {
            if (ConfigurationManager.AppSettings["RunAzureAdJobs"] == null ||
                ConfigurationManager.AppSettings["RunAzureAdJobs"] == "1")
            {
                yield return provider.GetService<AzureAdScanningJob>();
            }
        }

        if (ConfigurationManager.AppSettings["RunAwsJobs"] == null ||
            ConfigurationManager.AppSettings["RunAwsJobs"] == "1")
        {
            yield return provider.GetService<AwsScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunChromeOsJobs"] == null ||
            ConfigurationManager.AppSettings["RunChromeOsJobs"] == "1")
        {
            yield return provider.GetService<ChromeOsScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunSccmJobs"] == null ||
            ConfigurationManager.AppSettings["RunSccmJobs"] == "1")
        {
            yield return provider.GetService<SccmScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunAirWatchJobs"] == null ||
            ConfigurationManager.AppSettings["RunAirWatchJobs"] == "1")
        {
            yield return provider.GetService<AirWatchScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunPerformanceCounterJobs"] == null ||
            ConfigurationManager.AppSettings["RunPerformanceCounterJobs"] == "1")
        {
            yield return provider.GetService<PerformanceCounterScanningJob>();
        }

        if (ConfigurationManager.AppSettings["RunMetricsJobs"] == null ||
            ConfigurationManager.AppSettings["RunMetricsJobs"] == "1")
        {
            yield return provider.GetService<MetricsJob>();
        }

        // With no setting, notifications run unless the installation is Smartinstall; "1" enables
        // them in any mode and any other value disables them.
        if ((ScanConfig.TsysConfig.Config.InstallationMode != InstallationMode.Smartinstall &&
             ConfigurationManager.AppSettings["RunNotificationsJobs"] == null) ||
            ConfigurationManager.AppSettings["RunNotificationsJobs"] == "1")
        {
            yield return provider.GetService<NotificationsJob>();
        }

        if (ConfigurationManager.AppSettings["RunJsonImportJobs"] == null ||
            ConfigurationManager.AppSettings["RunJsonImportJobs"] == "1")
        {
            yield return provider.GetService<JsonImportJob>();
        }

        // ReSharper disable once LoopCanBePartlyConvertedToQuery
        foreach (var jobDefinition in GetOncePerDayScanServiceStartJobs(provider))
        {
            yield return jobDefinition;
        }
    }

    /// <summary>
    /// Jobs governed only by feature toggles, appended after all setting-driven jobs; the resource
    /// API job also needs the productivity displays toggle.
    /// </summary>
    private static IEnumerable<IJobDefinition> GetOncePerDayScanServiceStartJobs(IServiceProvider provider)
    {
        if (FeatureTogglesProvider.IsScanQueueStuckLogThreadsEnabled)
        {
            yield return provider.GetService<LogThreadsJob>();
        }

        if (FeatureTogglesProvider.IsFingV3Enabled)
        {
            yield return provider.GetService<UpdateDeviceCatalogDataJob>();
        }

        if (FeatureTogglesProvider.IsProductivityDisplaysEnabled)
        {
            yield return provider.GetService<ExtendedDisplayScanningJob>();

            if (FeatureTogglesProvider.IsResourceApiEnabled)
            {
                yield return provider.GetService<ResourceApiJob>();
            }
        }

        if (FeatureTogglesProvider.IsCatalogSoftwareEnabled)
        {
            yield return provider.GetService<UpdateCatalogSoftwareDataJob>();
        }

        if (FeatureTogglesProvider.IsRiskInsightsDashboardEnabled)
        {
            yield return provider.GetService<RiskInsightsJob>();
        }
    }

    /// <summary>
    /// Sets process-wide TLS settings, lets CustomConnection check the connection string, then
    /// copies app settings into ScanConfig. The |= keeps any protocols already enabled and adds TLS
    /// 1.1 and 1.2. A failure in the TLS part is logged and the rest still runs.
    /// </summary>
    private static void SetupScanConfig()
    {
        try
        {
            ServicePointManager.ServerCertificateValidationCallback = AcceptValidCertificate;
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }
        catch (Exception ex)
        {
            Logger.Info(ex, "Error during setting security protocol in setup scan config");
        }

        CustomConnection.CheckCustomConnectionString(ScanConfig);
        ProcessAppConfig();
    }

    /// <summary>
    /// Accepts a server certificate only when .NET reported no policy errors; a name mismatch,
    /// chain error or missing certificate rejects it.
    /// </summary>
    private static bool AcceptValidCertificate(object sender, X509Certificate? certificate, X509Chain? chain,
        SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    /// <summary>
    /// Boolean switches only turn on for the exact value "1". Any other value leaves the existing
    /// ScanConfig value, and only a throw forces false. NoGCCollect works the other way: a missing
    /// value means true, so only an explicit value other than "1" turns it off.
    /// </summary>
    private static void ProcessAppConfig()
    {
        var appSettings = ConfigurationManager.AppSettings;

        try
        {
            if (appSettings["debug"] == "1")
            {
                ScanConfig.ModeDebug = true;
            }
        }
        catch
        {
            ScanConfig.ModeDebug = false;
        }

        // Logger follows the resolved debug flag.
        Logger.IsInDebugMode = ScanConfig.ModeDebug;

        try
        {
            ScanConfig.NoGCCollect = (appSettings["NoGCCollect"] ?? "1") == "1";
        }
        catch
        {
            ScanConfig.NoGCCollect = true;
        }

        try
        {
            if (appSettings["WWW-HEADERS"] == "1")
            {
                ScanConfig.WWWHeaders = true;
            }
        }
        catch
        {
            ScanConfig.WWWHeaders = false;
        }

        try
        {
            if (appSettings["ShowQueueStatus"] == "1")
            {
                ScanConfig.ShowQueueStatus = true;
            }
        }
        catch
        {
            ScanConfig.ShowQueueStatus = false;
        }

        try
        {
            if (appSettings["DisableScanQueue"] == "1")
            {
                ScanConfig.DisableScanQueue = true;
            }
        }
        catch
        {
            ScanConfig.DisableScanQueue = false;
        }

        try
        {
            if (appSettings["EnableServicePortOnHttp"] == "1")
            {
                ScanConfig.EnableServicePortOnHttp = true;
            }
        }
        catch
        {
            ScanConfig.EnableServicePortOnHttp = false;
        }

        try
        {
            if (appSettings["UseCustomSSLCertificate"] == "1")
            {
                ScanConfig.UseCustomSSLCertificate = true;
            }
        }
        catch
        {
            ScanConfig.UseCustomSSLCertificate = false;
        }

        try
        {
            var thumbPrint = appSettings["CertificateThumbPrint"];
            if (!string.IsNullOrWhiteSpace(thumbPrint))
            {
                ScanConfig.CertificateThumbPrint = thumbPrint;
            }
        }
        catch
        {
            ScanConfig.CertificateThumbPrint = string.Empty;
        }

        try
        {
            var hashAlgorithm = appSettings["CertificateHashAlgorithm"];
            if (!string.IsNullOrWhiteSpace(hashAlgorithm))
            {
                ScanConfig.CertificateHashAlgorithm = hashAlgorithm;
            }
        }
        catch
        {
            ScanConfig.CertificateHashAlgorithm = string.Empty;
        }

        Logger.LogSection(LogSection.App, LogLevel.Debug,
            "Service is " + (ScanConfig.ModeDebug ? "" : "NOT ") + "in debug mode");

        try
        {
            // Lower-cased machine name; it is the key this server uses in tsysCurrentScans and for
            // GetAsServerByName lookups.
            ScanConfig.ThisServer = Environment.MachineName.ToLowerInvariant();
        }
        catch (Exception ex)
        {
            Logger.Info(ex, "Error setting this server in scan config during process app config");
        }

        Logger.LogSection(LogSection.App, LogLevel.Debug, "Server name: " + ScanConfig.ThisServer);

        try
        {
            var bitness = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";
            Logger.LogSection(LogSection.App, LogLevel.Debug, "Server has a " + bitness + " operating system.");
        }
        catch (Exception ex)
        {
            Logger.Info(ex, null);
        }

        try
        {
            // Major version 6 and above (Vista onward) sets the flag; nothing here clears it.
            if (Environment.OSVersion.Version.Major > 5)
            {
                ScanConfig.ScanServerIsVistaOrLater = true;
            }
        }
        catch (Exception ex)
        {
            Logger.Info(ex, "Error setting scan server vista or later in process app config");
        }

        // Defaults to "1" and ends up in the local asset's AssetUnique.
        ScanConfig.SiteId = appSettings["ServerID"] ?? "1";
    }

    /// <summary>
    /// Imports connection details from a JSON file beside the executable through the DI container;
    /// any error, including a null directory name, is logged at debug level only.
    /// </summary>
    private static void ImportLecConnectionDetails()
    {
        try
        {
            var filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!,
                "PrineMex.LecConnectionDetails.json");
            DiContainer.GetInstance<ILecConnectionManager>().ImportLecConnectionDetails(filePath);
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Error during import of " + global::PrineMex.Domain.Constants.CloudAbbreviation + " connection details");
        }
    }

    /// <summary>
    /// Creates the Echo relay configuration and the default Echo group once, returning early if a
    /// relay config already exists. Otherwise the install key is parsed from
    /// SystemConfig.AssetState as a Guid (a non-Guid value throws and is logged) and the first row
    /// from GetAsServers is used. The group is created after the relay manager is disposed, using
    /// the same context.
    /// </summary>
    private void InitializeEchoRelayConfig(IDbConnection dbConn)
    {
        try
        {
            using var dbContext = new DatabaseContext(dbConn);
            var systemConfig = RepositoryBuilder.GetRepository<ISystemConfigRepository>().GetConfig(dbContext);
            AsServer asServer;
            using (var relayConfigManager = _echoRelayConfigManagerFactory.Create(
                       ScanConfig.TsysAsServersCache.ThisServer, ScanConfig.CredentialEncryption))
            {
                if (relayConfigManager.GetEchoRelayConfig(dbContext, null) != null)
                {
                    return;
                }

                var installKey = Guid.Parse(systemConfig.AssetState);
                asServer = _asServerManager.GetAsServers(dbContext)[0];
                relayConfigManager.CreateEchoRelayConfig(installKey, asServer, dbContext);
            }

            _echoGroupManager.CreateDefaultEchoGroup(asServer, dbContext);
        }
        catch (Exception ex)
        {
            Logger.Error("Error init LsAgent data", ex);
        }
    }

    /// <summary>
    /// Queues this machine for a full WMI rescan and, on a first run, also scans it immediately on
    /// a pool thread. That task is kept in _localComputerScan so shutdown can wait for it, and
    /// errors are logged at debug level.
    /// </summary>
    private void AddLocalComputer()
    {
        try
        {
            Logger.LogSection(LogSection.App, LogLevel.Debug, "Adding local computer to queue");

            var scanningAsset = _assetFactory.Create();
            // Keeps the first 15 characters, the NetBIOS name length: "WORKSTATION-0042" (16
            // characters) becomes "WORKSTATION-004".
            scanningAsset.AssetName = MyStrings.Left(Environment.MachineName, 15);
            scanningAsset.Domain = ScanConfig.CurrentDomain;
            scanningAsset.ScanMethod = ScanMethod.Wmi;
            scanningAsset.ScanMethodDescription = "Scan local Computer";
            scanningAsset.LoggedOn = _dateTimeService.GetDatabaseDateTime();
            scanningAsset.ScannedBy = ScannedBy.System;
            // Form domain\name\site, e.g. "corp\PC01\1" with the default SiteId.
            scanningAsset.AssetUnique = $"{scanningAsset.Domain}\\{scanningAsset.AssetName}\\{ScanConfig.SiteId}";
            scanningAsset.ForceFullRescan = true;
            ScanProgress.AddComputerToQueue(scanningAsset, true);
            // The same asset object that was queued is also handed to ScanOneComputer directly.
            if (ScanConfig.TsysConfig?.Config?.FirstRun ?? true)
            {
                _localComputerScan = Task.Factory.StartNew(() =>
                {
                    _computerScanning.ScanOneComputer(new ThreadInfo { ScanningAsset = scanningAsset });
                });
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Error during scan local computer - enqueue");
        }
    }

    /// <summary>
    /// Searches running processes with the name in the filter (case ignored) for modules whose path
    /// contains "clr" and takes the first non-blank product version. The break only leaves the
    /// module loop, so a later matching process can overwrite the value with the version of its
    /// first such module. Any exception returns what was found so far, and the result is empty when
    /// nothing matched.
    /// </summary>
    private static string GetDotNetVersion()
    {
        var clr = string.Empty;
        try
        {
            foreach (var proc in Process.GetProcesses().Where(static e =>
                         string.Equals(e.ProcessName, "prinemex",
                             StringComparison.InvariantCultureIgnoreCase)))
            {
                foreach (var strCandidate in proc.Modules.Cast<ProcessModule>()
                             .Where(static e => e.FileName?.ToLowerInvariant().Contains("clr") ?? false)
                             .Select(static e => new
                             {
                                 e, ProductVersion = e.FileVersionInfo.ProductVersion
                             }).Select(static e => e.ProductVersion))
                {
                    if (!string.IsNullOrWhiteSpace(strCandidate))
                    {
                        clr = strCandidate;
                    }

                    if (clr != string.Empty)
                    {
                        break;
                    }
                }
            }
        }
        catch
        {
            return clr;
        }

        return clr;
    }

    /// <summary>
    /// Runs the first-run manager only for a Smartinstall first run. When Run throws, errors stays
    /// empty and only the exception is logged. Otherwise each returned pair is logged at debug
    /// level with its exception and message, and "Added firstrun data" is logged in both cases.
    /// </summary>
    private void AddFirstRunData()
    {
        var firstRun = ScanConfig.TsysConfig?.Config?.FirstRun ?? true;
        if (!firstRun)
        {
            Logger.LogSection(LogSection.App, LogLevel.Debug, "Firstrun already done");
            return;
        }

        if (ScanConfig.TsysConfig?.Config?.InstallationMode != InstallationMode.Smartinstall)
        {
            return;
        }

        Logger.LogSection(LogSection.App, LogLevel.Debug, "Adding firstrun data");
        var errors = new List<Tuple<string, Exception>>();
        try
        {
            errors = _firstRunManager.Run();
        }
        catch (Exception ex)
        {
            Logger.Info(ex, "Error adding firstrun data");
        }

        if (errors.Count > 0)
        {
            foreach (var err in errors)
            {
                Logger.LogSection(LogSection.App, LogLevel.Debug, err.Item2, err.Item1);
            }
        }

        Logger.LogSection(LogSection.App, LogLevel.Debug, "Added firstrun data");
    }

    /// <summary>
    /// Only the cancellation token source is released; with disposing false nothing happens.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (!disposing)
        {
            return;
        }

        _cancellationTokenSource?.Dispose();
    }

    /// <summary>
    /// Disposes the class.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Recursive method to connect to the database
    /// </summary>
    private bool TryReconnectDatabase(IDbConnection dbConn, int maxRetries)
    {
        // Callers pass 0 for the default of three attempts. The recursion descends to maxRetries 1
        // first, so attempts run in the order 1, 2, 3, and the first success makes every outer
        // level return true at once. A failure at levels 1 and 2 starts the local database service
        // (LocalDB) or sleeps 60 seconds before the next attempt; a failure at level 3 logs the
        // final error and returns false.
        if (maxRetries == 0)
        {
            maxRetries = 3; // default value
        }

        var result = false;
        if (maxRetries != 1)
        {
            result = TryReconnectDatabase(dbConn, maxRetries - 1);
        }

        if (result)
        {
            return true;
        }

        try
        {
            dbConn.Open();
            result = true;
            Logger.LogSection(LogSection.App, LogLevel.Debug, "Connected to database");
        }
        catch (Exception ex)
        {
            Logger.LogSection(LogSection.App, LogLevel.Debug, ex, $"Database connection failed ({maxRetries})");
            if (maxRetries == 3)
            {
                Logger.Error("Cannot connect to database, check your config file, service will be stopped", ex);
            }
            else if (DB.Instance.IsLocalDb)
            {
                ActivateLocalService();
            }
            else
            {
                ServiceWaiter();
            }
        }

        return result;
    }

    /// <summary>
    /// Runs between connection attempts. It starts the local database service, found by its fixed
    /// service name, if it exists and is stopped, then waits up to _serviceStartTimeout (100 s) for
    /// Running. If the service is missing or in any other state, ServiceWaiter sleeps 60 seconds
    /// instead. A timeout or other error from the service controller is logged as an error.
    /// </summary>
    private void ActivateLocalService()
    {
        try
        {
            var localDbService = Array.Find(ServiceController.GetServices(),
                static service => service.ServiceName == "RalvorixLocalDbService");

            if (localDbService == null)
            {
                Logger.LogSection(LogSection.App, LogLevel.Debug, "RalvorixLocalDbService not found");
                ServiceWaiter();
                return;
            }

            if (localDbService.Status != ServiceControllerStatus.Stopped)
            {
                Logger.LogSection(LogSection.App, LogLevel.Debug,
                    "RalvorixLocalDbService is in status " +
                    Enum.GetName(typeof(ServiceControllerStatus), localDbService.Status));
                ServiceWaiter();
                return;
            }

            Logger.LogSection(LogSection.App, LogLevel.Debug, "Starting RalvorixLocalDbService");
            localDbService.Start();
            localDbService.WaitForStatus(ServiceControllerStatus.Running, _serviceStartTimeout);
            if (localDbService.Status != ServiceControllerStatus.Running)
            {
                Logger.LogSection(LogSection.App, LogLevel.Debug,
                    "RalvorixLocalDbService not running, its status is " +
                    Enum.GetName(typeof(ServiceControllerStatus), localDbService.Status));
            }
            else
            {
                Logger.LogSection(LogSection.App, LogLevel.Debug, "Successfully started RalvorixLocalDbService");
            }
        }
        catch (Exception ex)
        {
            Logger.LogSection(LogSection.App, LogLevel.Error, ex, null);
        }
    }

    /// <summary>
    /// Blocks the calling thread for 60 seconds (60000 ms).
    /// </summary>
    private static void ServiceWaiter()
    {
        Thread.Sleep(60000);
    }

    /// <summary>
    /// Writes the NumberOfDevicesToSetInterfaceAsUplink app setting (default 4) to this server's
    /// record only when the record has no value yet, so a stored value is never overwritten; errors
    /// are logged.
    /// </summary>
    private void UpdateAsServerConfig(IDbConnection dbConn)
    {
        try
        {
            using var dbContext = new DatabaseContext(dbConn);
            var asServer = _asServerManager.GetAsServerByName(ScanConfig.ThisServer, dbContext);
            var numberOfDevices = ConfigurationReader.GetIntSetting("NumberOfDevicesToSetInterfaceAsUplink", 4, null);
            if (!asServer.NumberOfDevicesToSetInterfaceAsUplink.HasValue)
            {
                asServer.NumberOfDevicesToSetInterfaceAsUplink = numberOfDevices;
                _asServerManager.UpdateAsServer(asServer, dbContext);
            }
        }
        catch (Exception ex)
        {
            Logger.Error("Error updating database with config data", ex);
        }
    }

    /// <summary>
    /// Stops the sweeper.
    /// </summary>
    public async Task StopSweeper(CancellationToken token)
    {
        // Telemetry is closed only after all stop work has finished.
        await StopServicesAsync(token);
        Telemetry.Instance.Close();
    }

    /// <summary>
    /// Logs the stop to the database, stops jobs and waits for the first-run local scan. Then, in
    /// parallel, it cancels the HTTP listener and cleans up the database. Failures of the parallel
    /// steps are logged, not thrown.
    /// </summary>
    public async Task StopServicesAsync(CancellationToken token)
    {
        DbLogging.LogToDB(ScanningErrorType.General, "Stopping service", ScanConfig.ThisServer);
        // The jobs, the scans they started and this computer's first scan end before the scan slots are freed.
        _jobStarter.StopJobs();
        // WaitAny on a single task just blocks until it ends, without rethrowing a fault from the
        // scan.
        Task.WaitAny(_localComputerScan);

        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        if (FeatureTogglesProvider.IsScanQueueStuckLogThreadsEnabled)
        {
            ThreadDumpWriter.LogThreads(_threadListManager);
        }

        // The token passed to Task.Run only stops a step that has not started yet; a cancelled
        // step surfaces as an exception caught below.
        var stopTasks = new[]
        {
            Task.Run(StopHttpListenerThread, token),
            Task.Run(() =>
            {
                // On SQL Server the database is switched back to MULTI_USER when sys.databases
                // reports SINGLE_USER (user_access 1), and to READ_WRITE when it is read-only. The
                // name is bracket-quoted with ] doubled, so my]db becomes [my]]db].
                if (DB.Instance.IsSqlServer)
                {
                    var dbName = new SqlConnectionStringBuilder(DB.Instance.ConnectionString).InitialCatalog;
                    var quotedDbName = dbName.Replace("]", "]]");

                    var query = $@"DECLARE @UserAcces TINYINT, @IsReadOnly BIT; 
                                SELECT @UserAcces = user_access, @IsReadOnly = is_read_only FROM sys.databases WHERE name= @dbname;
                                IF (@UserAcces = 1)
                                BEGIN	
                                ALTER DATABASE [{quotedDbName}] SET MULTI_USER;
                                END
                                IF (@IsReadOnly = 1)
                                BEGIN
                                ALTER DATABASE [{quotedDbName}] SET READ_WRITE WITH NO_WAIT;
                                END";

                    // @dbname is passed as a parameter for the lookup; only the ALTER statements
                    // inline the quoted name, since ALTER DATABASE takes no variable for it.
                    DB.Instance.ExecuteNonQuery(query, DB.Instance.NewDBParameter("@dbname", dbName));
                }

                //remove the occupied scan slots from the current server
                DB.Instance.ExecuteNonQuery("delete from tsysCurrentScans where scanserver=@scanserver",
                    DB.Instance.NewDBParameter("@scanserver", ScanConfig.ThisServer));
            }, token)
        };

        try
        {
            await Task.WhenAll(stopTasks);
        }
        catch (Exception ex)
        {
            Logger.Error("Error stopping service", ex);
        }
    }

    /// <summary>
    /// Resets version and engine, then on SQL Server reads ProductVersion and EngineEdition. From
    /// major version 10 (SQL Server 2008, the first with table types) the dbo.MacList table type is
    /// created if it is missing. Errors are logged at debug level, and the version line is logged
    /// in every case.
    /// </summary>
    private static void SetSqlServerVersion(IDbConnection dbConn)
    {
        try
        {
            ScanConfig.SqlServerVersion = 0;
            ScanConfig.SqlServerEngine = SqlServerEngines.NotInitialized;
            if (!ScanConfig.IsSqlServer)
            {
                return;
            }

            using var table = DB.Instance.ExecuteDataset(dbConn,
                "SELECT SERVERPROPERTY('ProductVersion') AS [Version], SERVERPROPERTY ('EngineEdition') AS EngineEdition");

            if (table.Rows.Count > 0)
            {
                var version = table.Rows[0][0].ToString();
                if (!string.IsNullOrWhiteSpace(table.Rows[0][0].ToString()))
                {
                    ScanConfig.SqlServerVersionFull = version;
                    // The major version is the part before the first dot: "15.0.2000.5" gives 15;
                    // a non-numeric part leaves 0.
                    var array = version?.Split('.') ?? Array.Empty<string>();
                    if (array.Length > 0 && int.TryParse(array[0], out var number))
                    {
                        ScanConfig.SqlServerVersion = number;
                    }
                }

                ScanConfig.SqlServerEngine = (SqlServerEngines)table.Rows[0][1];
            }
            if (ScanConfig.SqlServerVersion >= 10)
            {
                var macListExists =
                    DB.Instance.ExecuteScalar(dbConn,
                        "SELECT CASE WHEN TYPE_ID('dbo.MacList') IS NULL THEN 0 ELSE 1 END MacList")
                            as int? ?? 0;

                if (macListExists <= 0)
                {
                    DB.Instance.ExecuteNonQuery(dbConn, "CREATE TYPE [dbo].[MacList] AS TABLE([Mac] " +
                                                      "[nvarchar](300) NOT NULL PRIMARY KEY)");
                }
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Error during set sql server version");
        }

        Logger.LogSection(LogSection.App, LogLevel.Debug, "SQL Server version: " + ScanConfig.SqlServerVersionFull);
    }

    /// <summary>
    /// Syncs network interfaces through the asset radar manager taken from the DI container;
    /// isNotFirstRun is passed on unchanged and errors are logged at debug level.
    /// </summary>
    private static void RefreshCachedAssetRadarConfig(IDbConnection dbConn, bool isNotFirstRun)
    {
        try
        {
            DiContainer.GetInstance<IAssetRadarManager>().SyncInterfaces(dbConn, isNotFirstRun);
        }
        catch (Exception e)
        {
            Logger.DBG(e, "Error during first sync of initial network interfaces");
        }
    }

    /// <summary>
    /// Handler for NetworkChange.NetworkAddressChanged; it rebuilds the address list on whatever
    /// thread raises the event.
    /// </summary>
    private static void OnNetworkAddressChanged(object? sender, EventArgs e)
    {
        SetLocalIpAddress();
    }

    /// <summary>
    /// Rebuilds ScanConfig.LocalIpAddresses under LockLocalIpAddresses, so readers that take the
    /// same lock never see a half-built list. Interfaces that are not up or whose description
    /// contains "loopback" are skipped, and only IPv4 addresses are added with their masks. The
    /// first address found also sets the default scan range and interface name; if none is found,
    /// those keep their old values.
    /// </summary>
    private static void SetLocalIpAddress()
    {
        try
        {
            lock (ScanConfig.LockLocalIpAddresses)
            {
                var isSetStartAndEndIpRange = false;
                ScanConfig.LocalIpAddresses.Clear();
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up
                        || nic.Description.Contains("loopback", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    foreach (var address in from unicastIpInformation in nic.GetIPProperties().UnicastAddresses
                             where unicastIpInformation.Address.AddressFamily == AddressFamily.InterNetwork
                             select unicastIpInformation)
                    {
                        var localIpAddress = new Ipv4AndMask(address.Address, address.IPv4Mask);

                        ScanConfig.LocalIpAddresses.Add(localIpAddress);

                        if (isSetStartAndEndIpRange)
                        {
                            continue;
                        }

                        var networkAddress = localIpAddress.Ipv4Address.GetNetworkAddress(localIpAddress.SubnetMask);
                        var broadCastAddress = localIpAddress.Ipv4Address.GetBroadcastAddress(localIpAddress.SubnetMask);
                        var startIpRange = networkAddress.IPAddressToNumber() + 1;
                        var endIpRange = broadCastAddress.IPAddressToNumber() - 1;
                        ScanConfig.StartIpRange = startIpRange.NumberToIPAddress();
                        ScanConfig.EndIpRange = endIpRange.NumberToIPAddress();
                        ScanConfig.InterfaceName = nic.Name;
                        isSetStartAndEndIpRange = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Error during get local IP addresses");
        }
    }

    /// <summary>
    /// Signals the listener thread to stop through _cancellationTokenSource; an exception such as
    /// ObjectDisposedException after Dispose is logged at debug level.
    /// </summary>
    private void StopHttpListenerThread()
    {
        try
        {
            _cancellationTokenSource.Cancel();
        }
        catch (Exception ex)
        {
            Logger.LogSection(LogSection.App, LogLevel.Debug,
                $"Error stopping HTTP listener thread: {ex.Message}");
        }
    }

    /// <summary>
    /// Starts background jobs and adds them to the scheduler.
    /// </summary>
    private void StartJobs()
    {
        // The job sequence is enumerated inside AddJobs, so errors from resolving a job or reading
        // settings land in this catch and are logged at info level.
        try
        {
            _jobStarter.AddJobs(GetScanServiceJobs(_serviceProvider)!);
        }
        catch (Exception ex)
        {
            Logger.Info(ex, "Error starting jobs");
        }
    }
}
