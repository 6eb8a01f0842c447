using System.Data;
using PrineMex.BL.Credentials;
using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.AutoUpdater;
using PrineMex.Domain.Enums;
using PrineMex.Domain.HyperV;
using PrineMex.Domain.WindowsCluster;
using PrineMex.IBL;
using PrineMex.IBL.AutoUpdater;
using PrineMex.IBL.ExtendedDisplay;
using PrineMex.IBL.HyperV;
using PrineMex.IBL.UniTables;
using PrineMex.IBL.WindowsCluster;
using PrineMex.IDL.AssetChangeLog;
using PrineMex.IDL.Recognition;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.DateSources;
using Ralvorix.EF.Toolkit;

namespace PrineMex.BL;

/// <summary>SQL on a context's connection (a context of its own when none is handed in).</summary>
internal static class ContextSql
{
    public static int Execute(IDbContext context, string sql, params IDbDataParameter[] parameters)
    {
        using var own = context == null ? new DatabaseContext() : null;
        return DB.Instance.ExecuteNonQuery((context ?? own).Connection, sql, parameters);
    }

    public static DataTable Query(IDbContext context, string sql, params IDbDataParameter[] parameters)
    {
        using var own = context == null ? new DatabaseContext() : null;
        return DB.Instance.ExecuteDataset((context ?? own).Connection, sql, parameters);
    }

    /// <summary>Runs <paramref name="sql"/> with {0} replaced by one parameter per id; nothing for no ids.</summary>
    public static int ExecuteIn(IDbContext context, string sql, IEnumerable<int> ids, params IDbDataParameter[] parameters)
    {
        var list = ids?.ToList() ?? new List<int>();
        if (list.Count == 0)
        {
            return 0;
        }

        return Execute(context, string.Format(sql, InList(list)), InParameters(list).Concat(parameters).ToArray());
    }

    public static string InList(List<int> ids) => string.Join(", ", ids.Select((id, i) => "@id" + i));

    public static IDbDataParameter[] InParameters(List<int> ids) =>
        ids.Select((id, i) => DB.Instance.NewDBParameter("@id" + i, id)).ToArray();

    public static IDbDataParameter P(string name, object value) => DB.Instance.NewDBParameter(name, value);

    /// <summary>A recognition row whose MAC address no asset has.</summary>
    public const string Unlinked = "MacAddress NOT IN (SELECT Mac FROM tblAssets WHERE Mac IS NOT NULL UNION SELECT Mac FROM tblAssetMacAddress)";

    public static DateTime DaysAgo(int days) => DateTimeServiceHelper.GetDatabaseDateTime().AddDays(-days);
}

public class MemoryHelper : IMemoryHelper
{
    public void ForceGarbageCollector()
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}

public class WindowsClusterLogManager : IWindowsClusterLogManager
{
    public void RemoveOlderThanAndSave(int days, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblWindowsClusterLog WHERE TimeGenerated < @date", ContextSql.P("@date", ContextSql.DaysAgo(days)));

    public void RemoveAllAndSave(IDbContext context) => ContextSql.Execute(context, "DELETE FROM tblWindowsClusterLog");

    public void RemoveAndCleanupWindowsClusterLogsForWindowsClusterNodeIds(List<int> windowsClusterNodeIds, IDbContext context) =>
        ContextSql.ExecuteIn(context, "DELETE FROM tblWindowsClusterLog WHERE WindowsClusterNodeId IN ({0})", windowsClusterNodeIds);

    public void CleanupWindowsClusterLogForHyperVGuestId(int hyperVGuestId, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblWindowsClusterLog WHERE HyperVGuestId = @id", ContextSql.P("@id", hyperVGuestId));

    public void RemoveByWindowsClusterId(int windowsClusterId, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblWindowsClusterLog WHERE WindowsClusterNodeId IN (SELECT Id FROM tblWindowsClusterNode WHERE WindowsClusterId = @id)",
            ContextSql.P("@id", windowsClusterId));

    /// <summary>The events of a cluster node's scan, each with its message's id.</summary>
    public void SaveWindowsClusterLogsOfAsset(WindowsClusterLogs windowsClusterLogs, int assetId, IDbContext context, DateTime scanTime)
    {
        foreach (var log in windowsClusterLogs.Logs)
        {
            ContextSql.Execute(context,
                "INSERT INTO tblWindowsClusterLog (WindowsClusterNodeId, WindowsClusterNodeScannedId, EventMessageId, TimeGenerated) SELECT Id, Id, @message, @time FROM tblWindowsClusterNode WHERE AssetId = @asset",
                ContextSql.P("@asset", assetId), ContextSql.P("@message", log.NtlogMessage?.MessageID),
                ContextSql.P("@time", log.TimeGenerated == default ? scanTime : log.TimeGenerated));
        }
    }
}

public class WindowsClusterManager : IWindowsClusterManager
{
    public List<WindowsCluster> GetAll(IDbContext context)
    {
        using var table = ContextSql.Query(context, "SELECT Id FROM tblWindowsCluster");
        return table.Rows.Cast<DataRow>().Select(row => new WindowsCluster { Id = Convert.ToInt32(row["Id"]) }).ToList();
    }

    public void RemoveAndSave(WindowsCluster windowsCluster, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblWindowsCluster WHERE Id = @id", ContextSql.P("@id", windowsCluster.Id));
}

public class WindowsClusterNodeManager : IWindowsClusterNodeManager
{
    public List<int> GetWindowsClusterNodeIdsByAssetIds(List<int> assetIds, IDbContext context)
    {
        using var table = ContextSql.Query(context,
            $"SELECT Id FROM tblWindowsClusterNode WHERE AssetId IN ({ContextSql.InList(assetIds)})", ContextSql.InParameters(assetIds));
        return table.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["Id"])).ToList();
    }

    public List<WindowsClusterNode> GetAll(IDbContext context)
    {
        using var table = ContextSql.Query(context, "SELECT Id, WindowsClusterId, AssetId FROM tblWindowsClusterNode");
        return table.Rows.Cast<DataRow>().Select(row => new WindowsClusterNode
        {
            Id = Convert.ToInt32(row["Id"]),
            WindowsClusterId = Convert.ToInt32(row["WindowsClusterId"]),
            AssetId = row["AssetId"] == DBNull.Value ? null : Convert.ToInt32(row["AssetId"]),
        }).ToList();
    }

    public void RemoveByWindowsClusterIdAndSave(int windowsClusterId, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblWindowsClusterNode WHERE WindowsClusterId = @id", ContextSql.P("@id", windowsClusterId));

    public void UnlinkWindowsClusterNodesByAssetIds(List<int> assetIds, IDbContext context) =>
        ContextSql.ExecuteIn(context, "UPDATE tblWindowsClusterNode SET AssetId = NULL WHERE AssetId IN ({0})", assetIds);

    /// <summary>The scanned computer is a node of its cluster (tblWindowsCluster by name, added when new).</summary>
    public void ScanAndSaveWindowsClusterNodeOfAsset(int assetId, bool isScanned, string domain, object credential,
        object scope, WindowsCluster windowsCluster, IDbContext context)
    {
        ContextSql.Execute(context,
            "INSERT INTO tblWindowsCluster (Name) SELECT @name WHERE NOT EXISTS (SELECT 1 FROM tblWindowsCluster WHERE Name = @name)",
            ContextSql.P("@name", windowsCluster.Name));
        windowsCluster.Id = Convert.ToInt32(ContextSql.Query(context, "SELECT Id FROM tblWindowsCluster WHERE Name = @name",
            ContextSql.P("@name", windowsCluster.Name)).Rows[0]["Id"]);
        ContextSql.Execute(context, "DELETE FROM tblWindowsClusterNode WHERE AssetId = @asset AND WindowsClusterId <> @cluster",
            ContextSql.P("@asset", assetId), ContextSql.P("@cluster", windowsCluster.Id));
        ContextSql.Execute(context,
            "INSERT INTO tblWindowsClusterNode (WindowsClusterId, AssetId) SELECT @cluster, @asset WHERE NOT EXISTS (SELECT 1 FROM tblWindowsClusterNode WHERE AssetId = @asset)",
            ContextSql.P("@asset", assetId), ContextSql.P("@cluster", windowsCluster.Id));
    }
}

public class HyperVLogManager : IHyperVLogManager
{
    public void RemoveOlderThanAndSave(int days, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblHyperVLog WHERE TimeGenerated < @date", ContextSql.P("@date", ContextSql.DaysAgo(days)));

    public void RemoveAllAndSave(IDbContext context) => ContextSql.Execute(context, "DELETE FROM tblHyperVLog");

    public void RemoveAndCleanupHyperVLogForAssetIds(List<int> assetIds, IDbContext context) =>
        ContextSql.ExecuteIn(context, "DELETE FROM tblHyperVLog WHERE AssetId IN ({0})", assetIds);

    public void CleanupHyperVLogForHyperVGuestId(int hyperVGuestId, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblHyperVLog WHERE HyperVGuestId = @id", ContextSql.P("@id", hyperVGuestId));

    /// <summary>The events of a host's scan, each with its message's id.</summary>
    public void SaveHyperVLogsOfAsset(HyperVLogs hyperVLogs, int assetId, DateTime scanTime, IDbContext context)
    {
        foreach (var log in hyperVLogs.Logs)
        {
            ContextSql.Execute(context,
                "INSERT INTO tblHyperVLog (AssetId, HyperVHostScannedId, EventMessageId, TimeGenerated) VALUES (@asset, @asset, @message, @time)",
                ContextSql.P("@asset", assetId), ContextSql.P("@message", log.NtlogMessage?.MessageID),
                ContextSql.P("@time", log.TimeGenerated == default ? scanTime : log.TimeGenerated));
        }
    }
}

public class HyperVGuestManager : IHyperVGuestManager
{
    public List<HyperVGuest> GetHyperVGuestByGuestAssetId(List<int> assetIds, IDbContext context)
    {
        using var table = ContextSql.Query(context,
            $"SELECT hypervguestID, AssetID FROM tblHyperVGuest WHERE AssetID IN ({ContextSql.InList(assetIds)})", ContextSql.InParameters(assetIds));
        return table.Rows.Cast<DataRow>()
            .Select(row => new HyperVGuest { Id = Convert.ToInt32(row["hypervguestID"]), AssetId = Convert.ToInt32(row["AssetID"]) }).ToList();
    }

    public void RemoveByHyperVGuestId(int hyperVGuestId, IDbContext context)
    {
        ContextSql.Execute(context, "DELETE FROM tblHyperVGuestNetwork WHERE HyperVGuestID = @id", ContextSql.P("@id", hyperVGuestId));
        ContextSql.Execute(context, "DELETE FROM tblHyperVGuest WHERE hypervguestID = @id", ContextSql.P("@id", hyperVGuestId));
    }
}

public partial class AssetManager : IAssetManager
{
    /// <summary>Assets found by asset radar and not seen since <paramref name="lastSeen"/>; all types when none are given.</summary>
    public List<Asset> GetAssetRadarAssetsNotLastSeen(DateTime lastSeen, List<AssetTypes> assetTypes, IDbContext context)
    {
        var types = assetTypes.Select(type => (int)type).ToList();
        var parameters = ContextSql.InParameters(types).Concat(new[]
        {
            ContextSql.P("@date", lastSeen), ContextSql.P("@radar", (int)ScannedBy.AssetRadar),
        }).ToArray();
        using var table = ContextSql.Query(context,
            @"SELECT a.AssetID, a.AssetName FROM tblAssets a LEFT OUTER JOIN tblAssetCustom c ON c.AssetID = a.AssetID
              WHERE (a.ScannedBy & @radar) = @radar AND (a.Lastseen IS NULL OR a.Lastseen < @date)
              AND (c.PreventCleanup IS NULL OR c.PreventCleanup = 0)" +
            (types.Count > 0 ? $" AND a.Assettype IN ({ContextSql.InList(types)})" : string.Empty), parameters);
        return table.Rows.Cast<DataRow>()
            .Select(row => new Asset { Id = Convert.ToInt32(row["AssetID"]), AssetName = Utils.FixDbNull<string>(row["AssetName"]) }).ToList();
    }

    public void Remove(List<int> assetIds, IDbContext context)
    {
        ContextSql.ExecuteIn(context, "DELETE FROM tblAssetCustom WHERE AssetID IN ({0})", assetIds);
        ContextSql.ExecuteIn(context, "DELETE FROM tblAssets WHERE AssetID IN ({0})", assetIds);
    }

    public void RemoveBy(int assetId, IDbContext context) => Remove(new List<int> { assetId }, context);
}

public partial class AssetCustomManager : IAssetCustomManager
{
    public void SetAssetCustomState(List<int> assetIds, AssetCustomStateEnum state, IDbContext context) =>
        ContextSql.ExecuteIn(context, "UPDATE tblAssetCustom SET State = @state WHERE AssetID IN ({0})", assetIds, ContextSql.P("@state", (int)state));
}

public class AssetUserRelationManager : IAssetUserRelationManager
{
    public int RemoveByUser(string userName, string userDomain, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblAssetUserRelations WHERE Username = @user AND Userdomain = @domain",
            ContextSql.P("@user", userName), ContextSql.P("@domain", userDomain));
}

public class AdUserManager : IAdUserManager
{
    public IEnumerable<string> GetAllUserDomains(IDbContext context)
    {
        using var table = ContextSql.Query(context, "SELECT DISTINCT Userdomain FROM tblADusers WHERE Userdomain IS NOT NULL");
        return table.Rows.Cast<DataRow>().Select(row => row[0].ToString()).ToList();
    }
}

public class AdGroupManager : IAdGroupManager
{
    public int RemoveGroup(int adGroupId, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblADGroups WHERE ADGroupID = @id", ContextSql.P("@id", adGroupId));
}

public class LocalInstallationNotificationManager : ILocalInstallationNotificationManager
{
    public void DeleteLocalInstallationNotifications(IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tsysLocalInstallationNotifications");

    /// <summary>A notification of this server's console page, once per title.</summary>
    public void AddAndSaveNonExistingHighMemoryUsageNotification(string title, string description, IDbContext context) =>
        ContextSql.Execute(context,
            "INSERT INTO tsysLocalInstallationNotifications (Servername, Title, Message) SELECT @server, @title, @message WHERE NOT EXISTS (SELECT 1 FROM tsysLocalInstallationNotifications WHERE Title = @title)",
            ContextSql.P("@server", Environment.MachineName), ContextSql.P("@title", title), ContextSql.P("@message", description));
}

public class AsServerAutoUpdateManager : IAsServerAutoUpdateManager
{
    public void RemoveAllAutoUpdateLinksForServersByStatus(AutoUpdateStatus status) =>
        ContextSql.Execute(null, "DELETE FROM tsysASServerAutoUpdates WHERE Status = @status", ContextSql.P("@status", (int)status));
}

public class ExtendedDisplayManager : IExtendedDisplayManager
{
    public void RemoveAllExtendedDisplayData(IDbContext context)
    {
        ContextSql.Execute(context, "DELETE FROM tblExtendedDisplay");
        ContextSql.Execute(context, "DELETE FROM tblExtendedDisplayUni");
    }

    public void RemoveUnlinkedExtendedDisplayUniData(IDbContext context) =>
        ContextSql.Execute(context,
            "DELETE FROM tblExtendedDisplayUni WHERE NOT EXISTS (SELECT 1 FROM tblExtendedDisplay d WHERE d.ExtendedDisplayUniId = tblExtendedDisplayUni.Id)");
}

public class UniTableManager : IUniTableManager
{
    /// <summary>Removes software names added more than <paramref name="days"/> ago that no software or history row uses.</summary>
    public void CleanUpUniTables(int days, IDbContext context) =>
        ContextSql.Execute(context,
            @"DELETE FROM tblSoftwareUni WHERE Added < @date
              AND NOT EXISTS (SELECT 1 FROM tblSoftware s WHERE s.softID = tblSoftwareUni.SoftID)
              AND NOT EXISTS (SELECT 1 FROM tblSoftwareHist h WHERE h.softID = tblSoftwareUni.SoftID)",
            ContextSql.P("@date", ContextSql.DaysAgo(days)));
}

public class LapsCredentialManager : ILapsCredentialManager
{
    /// <summary>Removes the LAPS credentials that expired more than <paramref name="days"/> days ago.</summary>
    public void CleanupExpired(int days, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblLapsCredential WHERE ExpirationDate < @date", ContextSql.P("@date", ContextSql.DaysAgo(days)));
}

public class AssetChangeLogRepository : IAssetChangeLogRepository
{
    public bool HasOldChangeLogs(IDbContext context, DateTime cleanupDate)
    {
        using var table = ContextSql.Query(context, "SELECT COUNT(1) FROM tblAssetChangeLog WHERE Changed < @date", ContextSql.P("@date", cleanupDate));
        return Convert.ToInt32(table.Rows[0][0]) > 0;
    }

    public void RemoveAllLogsOlderThan(IDbContext context, DateTime cleanupDate) =>
        ContextSql.Execute(context, "DELETE FROM tblAssetChangeLog WHERE Changed < @date", ContextSql.P("@date", cleanupDate));
}

public class DeviceFingerPrintRepository : IDeviceFingerPrintRepository
{
    public int RemoveOldAndUnlinked(DateTime olderThan, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblDeviceFingerPrint WHERE LastSeen < @date AND " + ContextSql.Unlinked, ContextSql.P("@date", olderThan));

    /// <summary>Removes the HTTP user agents (HUA) of fingerprints not seen for 14 days.</summary>
    public int RemoveOldHua(IDbContext context) =>
        ContextSql.Execute(context, "UPDATE tblDeviceFingerPrint SET Hua = NULL WHERE Hua IS NOT NULL AND LastSeen < @date",
            ContextSql.P("@date", ContextSql.DaysAgo(14)));
}

public class SystemRecognitionQueueRepository : ISystemRecognitionQueueRepository
{
    public int RemoveOldAndUnlinked(DateTime olderThan, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM RecognitionQueue WHERE Added < @date AND " + ContextSql.Unlinked, ContextSql.P("@date", olderThan));
}
