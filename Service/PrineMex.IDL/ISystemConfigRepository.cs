using PrineMex.Domain;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IDL;

public interface ISystemConfigRepository
{
    SystemConfig GetConfig(IDbContext context);

    void SetIsExtendedDisplayScanningEnabled(bool enabled, IDbContext context);
}
