using PrineMex.Domain.Enums;
using PrineMex.Domain.Scanning;

namespace PrineMex.Recognition;

public interface IScannedAssetRecognitionManager
{
    void SendToRecognition(IScanningAsset myDevice);

    Dictionary<AssetField, AssetChangeSource> ReplaceFieldsFromRecognition(IScanningAsset myDevice,
        Dictionary<AssetField, AssetChangeSource> fieldChanges = null);
}
