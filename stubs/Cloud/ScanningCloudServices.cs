// Stand-ins for the cloud services that the Windows scan (ComputerScanner) calls: the maker's
// warranty look-up and Microsoft Entra ID (Azure AD) device scanning. Neither can be reached here,
// so no asset is added to a warranty look-up and no cloud data is read.
using System.Data;
using PrineMex.Domain.Scanning;
using PrineMex.IBL;

namespace PrineMex.BL;

public class WarrantyScanning : IWarrantyScanning
{
    public void AddAssetIfNeeded(ScanningAsset asset, IDbConnection conn)
    {
    }
}

public class AzureAdScanning : Ralvorix.Scanning.Windows.AzureAd.IAzureAdScanning
{
}
