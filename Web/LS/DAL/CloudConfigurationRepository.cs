using System.Data;

namespace LS.DAL
{
    /// <summary>The installation's link with its cloud site (tsysCloudConfiguration, at most one row).</summary>
    public class CloudConfigurationRepository
    {
        public DataTable GetCloudConfiguration()
        {
            return DB.ExecuteDataset("SELECT Status, FeedbackMessage, SiteName, InstallationName, SyncServer, SyncServerStatus, SyncStatus FROM tsysCloudConfiguration");
        }
    }
}
