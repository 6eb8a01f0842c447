using PrineMex.Domain.Enums;
using PrineMex.IBL.AssetChangeLog;
using PrineMex.IBL.Recognition;
using PrineMex.IDL;
using PrineMex.IDL.ChromeOs;
using PrineMex.IDL.Linux;
using PrineMex.IDL.Mac;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using Ralvorix.EF.Toolkit;

namespace PrineMex.Recognition;

/// <summary>The constructor and field set-up of the recognition step of a scan (the rest is in ScannedAssetRecognitionManager.cs).</summary>
public partial class ScannedAssetRecognitionManager
{
    public ScannedAssetRecognitionManager(IRecognitionManager recognitionManager, IDateTimeService dateTimeService,
        IDbContextFactory dbCtxFactory, IAssetRepository assetRepository, IAssetCustomRepository assetCustomRepository,
        ILinuxSystemRepository linuxSystemRepository, IMacOsInfoRepository macOsInfoRepository,
        IChromeOsRepository chromeOsRepository, IAssetChangeTracker assetChangeTracker,
        ICatalogOsRepository catalogOsRepository)
    {
        this.recognitionManager = recognitionManager ?? throw new ArgumentNullException(nameof(recognitionManager));
        this.dateTimeService = dateTimeService ?? throw new ArgumentNullException(nameof(dateTimeService));
        this.dbCtxFactory = dbCtxFactory ?? throw new ArgumentNullException(nameof(dbCtxFactory));
        this.assetRepository = assetRepository ?? throw new ArgumentNullException(nameof(assetRepository));
        this.assetCustomRepository = assetCustomRepository ?? throw new ArgumentNullException(nameof(assetCustomRepository));
        this.linuxSystemRepository = linuxSystemRepository ?? throw new ArgumentNullException(nameof(linuxSystemRepository));
        this.macOsInfoRepository = macOsInfoRepository ?? throw new ArgumentNullException(nameof(macOsInfoRepository));
        this.chromeOsRepository = chromeOsRepository ?? throw new ArgumentNullException(nameof(chromeOsRepository));
        this.assetChangeTracker = assetChangeTracker ?? throw new ArgumentNullException(nameof(assetChangeTracker));
        this.catalogOsRepository = catalogOsRepository ?? throw new ArgumentNullException(nameof(catalogOsRepository));

        windowsAssetTypes = new HashSet<AssetTypes> { AssetTypes.Windows };
        // A scanned type that no scan could tell (Unknown) gives way to the recognised type.
        unStoppableAssetTypes = new HashSet<AssetTypes> { AssetTypes.Unknown };
        // Recognition answering Unknown tells nothing, so it is never applied.
        unTypableAssetTypes = new HashSet<AssetTypes> { AssetTypes.Unknown };
        RecognitionOsTypeMapper = new Dictionary<string, OsFamily>(StringComparer.OrdinalIgnoreCase)
        {
            ["Windows"] = OsFamily.Windows,
            ["Linux"] = OsFamily.Linux,
            ["macOS"] = OsFamily.macOs,
            ["Mac OS X"] = OsFamily.macOs,
            ["Chrome OS"] = OsFamily.ChromeOs,
            ["ChromeOS"] = OsFamily.ChromeOs,
        };
    }
}
