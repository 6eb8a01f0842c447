using System.Data;
using PrineMex.Domain.Scanning;

namespace PrineMex.IBL.Credentials;

public interface IScannedCredentialsManager
{
    void SaveScannedCredentials(ScanningAsset asset, IDbConnection conn);

    void SaveCustomScannedCredential(ScanningAsset asset, string user, IDbConnection conn);
}
