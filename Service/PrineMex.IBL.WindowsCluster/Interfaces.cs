using PrineMex.Domain.WindowsCluster;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL.WindowsCluster;

public interface IWindowsClusterLogManager
{
    void RemoveOlderThanAndSave(int days, IDbContext context);

    void RemoveAllAndSave(IDbContext context);

    void RemoveAndCleanupWindowsClusterLogsForWindowsClusterNodeIds(List<int> windowsClusterNodeIds, IDbContext context);

    void CleanupWindowsClusterLogForHyperVGuestId(int hyperVGuestId, IDbContext context);

    void RemoveByWindowsClusterId(int windowsClusterId, IDbContext context);

    void SaveWindowsClusterLogsOfAsset(WindowsClusterLogs windowsClusterLogs, int assetId, IDbContext context, DateTime scanTime);
}

public interface IWindowsClusterManager
{
    List<Domain.WindowsCluster.WindowsCluster> GetAll(IDbContext context);

    void RemoveAndSave(Domain.WindowsCluster.WindowsCluster windowsCluster, IDbContext context);
}

public interface IWindowsClusterNodeManager
{
    List<int> GetWindowsClusterNodeIdsByAssetIds(List<int> assetIds, IDbContext context);

    List<WindowsClusterNode> GetAll(IDbContext context);

    void RemoveByWindowsClusterIdAndSave(int windowsClusterId, IDbContext context);

    void UnlinkWindowsClusterNodesByAssetIds(List<int> assetIds, IDbContext context);

    void ScanAndSaveWindowsClusterNodeOfAsset(int assetId, bool isScanned, string domain, object credential,
        object scope, Domain.WindowsCluster.WindowsCluster windowsCluster, IDbContext context);
}
