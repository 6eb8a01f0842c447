using System.Data;
using PrineMex.Domain.Scanning;

namespace PrineMex.IBL.Credentials;

public interface IScannedCredentialsManager
{
    void SaveCustomScannedCredential(ScanningAsset asset, string user, IDbConnection conn);
}
