using System.Data;

namespace PrineMex.IBL.Privacy;

public interface IPrivacyManager
{
    void FixWebServerTypeForSmartInstall(bool isNewInstall, IDbConnection conn);

    bool AllowsMetrics(IDbConnection conn);
}
