using Microsoft.Extensions.DependencyInjection;
using PrineMex.BL;
using PrineMex.IBL;
using PrineMex.IBL.Credentials;
using PrineMex.IBL.Softwares;
using PrineMex.IDL.Features;
using PrineMex.Interfaces;
using Ralvorix.IScanning.MsStore;

namespace PrineMex;

/// <summary>The Windows scan: ComputerScanner with its section scanners and managers.</summary>
internal static class ScanRegistrations
{
    public static void Register(IServiceCollection services)
    {
        services.AddSingleton<IComputerScanning, ComputerScanner>();
        services.AddSingleton<IRegistryScanning, RegistryScanner>();
        services.AddSingleton<SoftwareScanning, SoftwareScanner>();
        services.AddSingleton<FileScanning, FileVersionScanner>();
        services.AddSingleton<MonitorScanning>();
        services.AddSingleton<IScanningBase, ScanningBase>();
        services.AddSingleton<IEventLogScanning, EventLogScanner>();
        services.AddSingleton<IHypervScanning, HypervScanning>();
        services.AddSingleton<IScanProgress>(p => (ScanProgressManager)p.GetRequiredService<IScanProgressManager>());
        services.AddSingleton<IProcessTableManager, ProcessTableManager>();
        services.AddSingleton<ILsFallBackListManager, LsFallBackListManager>();
        services.AddSingleton<ILogonManager, LogonManager>();
        services.AddSingleton<ISoftwareUniManager, SoftwareUniManager>();
        services.AddSingleton<IFeatureRepository, FeatureRepository>();
        services.AddSingleton<IMsStoreScanningManager, MsStoreScanningManager>();
        services.AddSingleton<IWarrantyScanning, WarrantyScanning>();
        services.AddSingleton<Ralvorix.Scanning.Windows.AzureAd.IAzureAdScanning, AzureAdScanning>();
        services.AddSingleton<IBL.PerformanceCounters.IPerformanceCountersManager, PerformanceCountersManager>();
        services.AddSingleton<IExchangeManager, ExchangeManager>();
        services.AddSingleton<IScanHistory, ScanHistory>();
        services.AddSingleton<IBL.DriverScanning.IDriverScanningManager, DriverScanningManager>();
        services.AddSingleton<IBL.CertificateScanning.ICertificateScanningManager, CertificateScanningManager>();
        services.AddSingleton<IBL.DuplicateMerging.IAssetMerger, AssetMerger>();
        services.AddSingleton<IAssetErrorManager, AssetErrorManager>();
        services.AddSingleton<IAssetNetworkManager, AssetNetworkManager>();
    }
}
