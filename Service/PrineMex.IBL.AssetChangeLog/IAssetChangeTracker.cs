using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Recognition;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.AssetChangeLog;

public interface IAssetChangeTracker
{
    void CreateChangeLogsForExistingAsset(Asset asset, DeviceRecognition recognition, IDbContext context);

    void AddChangeLogForChangedAsset(int assetId, AssetChangeSource source, Func<Asset> save,
        Dictionary<AssetField, AssetChangeSource> fieldChanges);

    void AddChangeLogForChangedAssetCustom(int assetId, AssetChangeSource source, Func<AssetCustom> save,
        Dictionary<AssetField, AssetChangeSource> fieldChanges);

    /// <summary>Writes the change log of an asset from its state before a scan and its state now.</summary>
    void AddChangeLogForChangedAsset(Asset assetBefore, AssetCustom assetCustomBefore);

    bool IsAssetFieldUpdatedBySource(int assetId, AssetField field, AssetChangeSource source);
}
