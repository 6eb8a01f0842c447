using Microsoft.Extensions.DependencyInjection;
using PrineMex.BL;
using PrineMex.Deployment;
using PrineMex.BL.Jobs;
using PrineMex.Config;
using PrineMex.DL;
using PrineMex.DL.Toolkit;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Scanning;
using PrineMex.IBL;
using PrineMex.IBL.AutoUpdater;
using PrineMex.IBL.DatabaseCleaning;
using PrineMex.IBL.Echo;
using PrineMex.IBL.Helper;
using PrineMex.IBL.Privacy;
using PrineMex.IBL.ResourceApi;
using PrineMex.IDL;
using PrineMex.IDL.Recognition;
using PrineMex.IBL.AssetChangeLog;
using PrineMex.IBL.Recognition;
using PrineMex.Interfaces;
using PrineMex.Jobs;
using PrineMex.LECServiceAgent.BL;
using PrineMex.LECServiceAgent.BL.Jobs;
using PrineMex.LECServiceAgent.Interfaces.IBL;
using PrineMex.Service;
using PrineMex.Threading;
using PrineMex.UpgradeActions;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.DateSources;
using PrineMex.Utilities.Jobs;
using Ralvorix.EF.Toolkit;
using Ralvorix.Scanning;

namespace PrineMex;

/// <summary>What the service's container holds.</summary>
internal static class ServiceRegistrations
{
    public static void Register(IServiceCollection services)
    {
        services.AddSingleton<ScanConfiguration>();
        services.AddSingleton<IScanConfig>(p => p.GetRequiredService<ScanConfiguration>());
        services.AddSingleton<IDB>(DB.Instance);
        services.AddSingleton<ISqlRepository, SqlRepository>();
        services.AddSingleton<IDbContextFactory, DbContextFactory>();
        services.AddSingleton<IDateTimeService, DateTimeService>();
        services.AddSingleton<ISystemConfig, SystemConfigSettings>();
        services.AddSingleton<ISystemConfigRepository, SystemConfigRepository>();
        services.AddSingleton<IAsServerManager, AsServerManager>();
        services.AddSingleton<DatabaseSchemaUpdater>();
        services.AddSingleton<IThreadListManager, ThreadListManager>();
        services.AddSingleton<IThreadFactory, ThreadFactory>();
        services.AddSingleton<IScanProgressManager, ScanProgressManager>();
        services.AddSingleton<IActiveDirectory, ActiveDirectory>();
        services.AddSingleton<IWmiScanningManager, WmiScanningManager>();
        services.AddSingleton<CredentialUpgrader>();
        services.AddSingleton<IEchoRelayConfigManagerFactory, EchoRelayConfigManagerFactory>();
        services.AddSingleton<IEchoGroupManager, EchoGroupManager>();
        // One job runner per service start: stopping it is final.
        services.AddTransient<IJobRunner, JobRunner>();
        services.AddSingleton<IFirstRunManager, FirstRunManager>();
        services.AddSingleton<IPrivacyManager, PrivacyManager>();
        services.AddSingleton<VerifyAndUpdateAgentVersions>();
        services.AddSingleton<IAssetFactory, AssetFactory>();
        services.AddSingleton<IAssetRadarManager, AssetRadarManager>();
        services.AddSingleton<IInitialPushManager, InitialPushManager>();
        ScanRegistrations.Register(services);
        services.AddSingleton<UpgradeActionManager>();
        services.AddSingleton<IAssetRepository, AssetRepository>();
        services.AddSingleton<IDeviceRecognitionRepository, DeviceRecognitionRepository>();
        services.AddSingleton<IAssetChangeTracker, AssetChangeTracker>();
        services.AddSingleton<INegotiatedTermsManager, NegotiatedTermsManager>();
        services.AddSingleton<IUpgradeAction, CheckNegotiatedTerms>();
        services.AddSingleton<IUpgradeAction, CreateAssetChangeLog>();
        services.AddSingleton<IUpgradeAction, PerformUnlinkCloudInstallationWithoutDataDeletion>();
        services.AddSingleton<IFirstRunHelper, FirstRunHelper>();
        services.AddSingleton<IDuplicatesCleanup, global::Service.DatabaseCleaning.DuplicatesCleanup>();
        services.AddTransient<IServiceStart, ServiceStart>();
        CleanupRegistrations.Register(services);

        // Agents and recognition
        services.AddSingleton<IEchoManager, global::PrineMex.Echo.EchoManager>();
        services.AddSingleton<global::PrineMex.IDL.Echo.IEchoAssetRepository, EchoAssetRepository>();
        services.AddSingleton<global::PrineMex.IDL.Echo.IEchoGroupRepository, EchoGroupRepository>();
        services.AddSingleton<global::PrineMex.IDL.Echo.IEchoRelayConfigRepository, EchoRelayConfigRepository>();
        services.AddSingleton<ILsAgentConfigManager, global::PrineMex.BL.Echo.LsAgentConfigManager>();
        services.AddSingleton<IPushWaitQueueManager, global::PrineMex.BL.Echo.PushWaitQueueManager>();
        services.AddSingleton<global::PrineMex.IBL.Credentials.IScannedCredentialsManager, global::PrineMex.BL.Echo.ScannedCredentialsManager>();
        services.AddSingleton<global::PrineMex.Recognition.IScannedAssetRecognitionManager, global::PrineMex.Recognition.ScannedAssetRecognitionManager>();
        services.AddSingleton<IRecognitionManager, global::PrineMex.BL.Recognition.RecognitionManager>();
        services.AddSingleton<IAssetCustomRepository, AssetCustomRepository>();
        services.AddSingleton<global::PrineMex.IDL.Linux.ILinuxSystemRepository, LinuxSystemRepository>();
        services.AddSingleton<global::PrineMex.IDL.Mac.IMacOsInfoRepository, MacOsInfoRepository>();
        services.AddSingleton<global::PrineMex.IDL.ChromeOs.IChromeOsRepository, ChromeOsRepository>();
        services.AddSingleton<ICatalogOsRepository, CatalogOsRepository>();
        services.AddSingleton<ISqlServerManager, SqlServerManager>();
        services.AddSingleton<INtlogMessageManager, NtlogMessageManager>();
        services.AddSingleton<ISystemInfoHelper, SystemInfoHelper>();
        services.AddSingleton<IPushScanning, PushScanner>();

        // Stand-ins (stubs/Cloud): the cloud, resource API and auto-update services.
        services.AddSingleton<ICloudApiManager, CloudApiManager>();
        services.AddSingleton<ICloudSyncStatusManager, CloudSyncStatusManager>();
        services.AddSingleton<ICloudUnlinkingManager, CloudUnlinkingManager>();
        services.AddSingleton<ILecConnectionManager, LecConnectionManager>();
        services.AddSingleton<IResourceApiManager, ResourceApiManager>();
        services.AddSingleton<IAutoUpdateHistoryManager, AutoUpdateHistoryManager>();
        services.AddSingleton<IAutoUpdateDownloadManager, AutoUpdateDownloadManager>();

        // Deployment
        services.AddSingleton<PackageDeployer>();
        services.AddSingleton<ITaskHandler, TaskHandler>();
        services.AddSingleton<IFolderConnecter, FolderConnecter>();

        // Jobs: every job of ServiceStart.GetScanServiceJobs / GetOncePerDayScanServiceStartJobs.
        foreach (var job in typeof(ServiceRegistrations).Assembly.GetTypes()
                     .Where(t => t.IsSubclassOf(typeof(JobDefinition)) && !t.IsAbstract))
        {
            services.AddTransient(job);
        }
    }
}
