using PrineMex.Domain.HyperV;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.HyperV;

public interface IHyperVLogManager
{
    void RemoveOlderThanAndSave(int days, IDbContext context);

    void RemoveAllAndSave(IDbContext context);

    void RemoveAndCleanupHyperVLogForAssetIds(List<int> assetIds, IDbContext context);

    void CleanupHyperVLogForHyperVGuestId(int hyperVGuestId, IDbContext context);

    void SaveHyperVLogsOfAsset(HyperVLogs hyperVLogs, int assetId, DateTime scanTime, IDbContext context);
}

public interface IHyperVGuestManager
{
    List<HyperVGuest> GetHyperVGuestByGuestAssetId(List<int> assetIds, IDbContext context);

    void RemoveByHyperVGuestId(int hyperVGuestId, IDbContext context);
}
