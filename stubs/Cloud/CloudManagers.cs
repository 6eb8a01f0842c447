// Stand-ins for the cloud services (the vendor's cloud link, the resource API and the auto-update
// servers): none can be reached here, so this installation has fetched no resource file or licence
// token (that call fails as a cloud that can't be reached) and has no auto-update to record; its link with a cloud site is the one the console made (tsysCloudConfiguration).
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.AutoUpdater;
using PrineMex.Domain.ResourceApi;
using PrineMex.IBL.AutoUpdater;
using PrineMex.IBL.ResourceApi;
using PrineMex.LECServiceAgent.Interfaces.IBL;
using PrineMex.Logging;

namespace PrineMex.LECServiceAgent.BL;

public class CloudApiManager : ICloudApiManager
{
    /// <summary>This server's link with a cloud site (tsysCloudConfiguration.SyncServer); null when it has none.</summary>
    public CloudConfiguration GetCloudConfiguration(string servername)
    {
        using var conn = DB.Instance.NewDbConnection();
        return DB.Instance.ExecuteScalar(conn, "SELECT SyncServer FROM tsysCloudConfiguration WHERE SyncServer = @server",
            DB.Instance.NewDBParameter("@server", servername)) is string server ? new CloudConfiguration { Servername = server } : null;
    }

    /// <summary>The installation's licence token comes from the cloud, which can't be reached here.</summary>
    public void CheckIfNewCredentialsAreAvailableAndSaveOrUpdate(CloudConfiguration configuration) =>
        throw new HttpRequestException("The cloud cannot be reached: no licence token for " + configuration.Servername);
}

public class CloudSyncStatusManager : ICloudSyncStatusManager
{
    public void AlignJournalSyncSettings(CloudConfiguration configuration)
    {
    }

    public void AlignInstallationDetails(CloudConfiguration configuration)
    {
    }
}

public class CloudUnlinkingManager : ICloudUnlinkingManager
{
    /// <summary>Removes this server's link with its cloud site; the scanned data stays.</summary>
    public bool Unlink(string servername)
    {
        using var conn = DB.Instance.NewDbConnection();
        return DB.Instance.ExecuteNonQuery(conn, "DELETE FROM tsysCloudConfiguration WHERE SyncServer = @server",
            DB.Instance.NewDBParameter("@server", servername)) > 0;
    }
}

public class LecConnectionManager : ILecConnectionManager
{
    public void ImportLecConnectionDetails(string path)
    {
        if (File.Exists(path))
        {
            Logger.LogSection(LogSection.CloudApi, LogLevel.Warning, "Cloud connection details not imported: no cloud can be reached");
        }
    }
}

public class ResourceApiManager : IResourceApiManager
{
    public int? GetIdByResourceTypeIfResourceFileExist(ResourceType resourceType) => null;

    public ExternalResource GetResourceFileByResourceType(ResourceType resourceType) => null;
}

public class AutoUpdateHistoryManager : IAutoUpdateHistoryManager
{
    public AutoUpdateHistory CreateAndSaveAutoUpdateHistoryEntry(string json, string servername, string osVersion) => null;
}

public class AutoUpdateDownloadManager : IAutoUpdateDownloadManager
{
    public void CreateAndSaveAutoUpdateErrorEntry(AutoUpdate autoUpdate, string previousVersion, string message)
    {
    }
}
