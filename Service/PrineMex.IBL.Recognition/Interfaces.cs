using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Recognition;
using PrineMex.Domain.Scanning;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.Recognition;

public interface IRecognitionManager
{
    DeviceRecognition GetRecognizedDevice(string mac);

    void AddAssetAsFingerPrintIfNotExists(Asset asset);

    SystemRecognitionData GetSystemRecognitionData(int assetId, Ralvorix.PassiveScanning.Domain.CaptureProtocol protocol, System.Data.IDbConnection conn);

    void UpdateDeviceData(ScanningAsset asset, Ralvorix.PassiveScanning.Domain.CaptureProtocol protocol, string json, DL.DatabaseContext context);
}

public interface INegotiatedTermsManager
{
    bool HasNegotiatedTerms(IDbContext context);

    void UpdateNegotiatedTermsIfNotSet(IDbContext context);

    void DisableDeviceRecognitionForAllScanServers(IDbContext context);
}
