using System.Data;
using PrineMex.Domain.Scanning;

namespace PrineMex.BL.Echo;

public partial class ScannedCredentialsManager
{
    /// <summary>The Windows credential that the scan connected with, once the scan succeeded.</summary>
    public void SaveScannedCredentials(ScanningAsset asset, IDbConnection conn)
    {
        if (asset.ScanSuccessful)
        {
            SaveCustomScannedCredential(asset, asset.WmiInfo.Options?.Username, conn);
        }
    }
}
