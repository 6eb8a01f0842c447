using PrineMex.Domain.AutoUpdater;

namespace PrineMex.IBL.AutoUpdater;

public interface IAsServerAutoUpdateManager
{
    void RemoveAllAutoUpdateLinksForServersByStatus(AutoUpdateStatus status);
}
