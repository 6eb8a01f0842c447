using Microsoft.Extensions.DependencyInjection;
using PrineMex.BL;
using PrineMex.BL.Credentials;
using PrineMex.IBL;
using PrineMex.IBL.AutoUpdater;
using PrineMex.IBL.AzureAd;
using PrineMex.IBL.ExtendedDisplay;
using PrineMex.IBL.HyperV;
using PrineMex.IBL.Softwares;
using PrineMex.IBL.UniTables;
using PrineMex.IBL.WindowsCluster;
using PrineMex.IDL.AssetChangeLog;
using PrineMex.IDL.Recognition;

namespace PrineMex;

/// <summary>The cleanup service and what it is built from.</summary>
internal static class CleanupRegistrations
{
    public static void Register(IServiceCollection services)
    {
        services.AddSingleton<ICleanup, CleanupService>();
        services.AddSingleton<IMemoryHelper, MemoryHelper>();
        services.AddSingleton<IWindowsClusterLogManager, WindowsClusterLogManager>();
        services.AddSingleton<IHyperVLogManager, HyperVLogManager>();
        services.AddSingleton<IWindowsClusterManager, WindowsClusterManager>();
        services.AddSingleton<IWindowsClusterNodeManager, WindowsClusterNodeManager>();
        services.AddSingleton<IAssetManager, AssetManager>();
        services.AddSingleton<IHyperVGuestManager, HyperVGuestManager>();
        services.AddSingleton<IAssetUserRelationManager, AssetUserRelationManager>();
        services.AddSingleton<IAdUserManager, AdUserManager>();
        services.AddSingleton<IAdGroupManager, AdGroupManager>();
        services.AddSingleton<IAssetCustomManager, AssetCustomManager>();
        services.AddSingleton<IDeviceFingerPrintRepository, DeviceFingerPrintRepository>();
        services.AddSingleton<ISystemRecognitionQueueRepository, SystemRecognitionQueueRepository>();
        services.AddSingleton<IAzureAdManager, AzureAdManager>();
        services.AddSingleton<IAsServerAutoUpdateManager, AsServerAutoUpdateManager>();
        services.AddSingleton<IAssetChangeLogRepository, AssetChangeLogRepository>();
        services.AddSingleton<ILocalInstallationNotificationManager, LocalInstallationNotificationManager>();
        services.AddSingleton<IExtendedDisplayManager, ExtendedDisplayManager>();
        services.AddSingleton<ILapsCredentialManager, LapsCredentialManager>();
        services.AddSingleton<IUniTableManager, UniTableManager>();
        services.AddSingleton<ISoftwareManager, SoftwareManager>();
        services.AddSingleton<ISoftwareHistoryManager, SoftwareHistoryManager>();
    }
}
