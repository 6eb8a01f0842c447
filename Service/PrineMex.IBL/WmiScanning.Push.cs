using System.Data;
using PrineMex.Domain.Scanning;

namespace PrineMex.IBL;

/// <summary>What the push and agent scan import hands to the WMI scanning manager.</summary>
public partial interface IWmiScanningManager
{
    void UpdateTsysOsList(string osCode, IDbConnection conn, object context);

    void UpdateAssetCustomFromCSP(IDbConnection conn, ScanningAsset asset, DateTime scanTime);

    void UpdateAssetCustomFromCS(IDbConnection conn, string model, string manufacturer, string assetId);

    string FixHexadecimalSerial(string serial);

    object GetDateFromFileTime(string value);
}
