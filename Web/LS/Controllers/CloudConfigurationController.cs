using System;
using System.Collections.Generic;
using System.Data;
using LS.DAL;
using LS.Models.Cloud;

namespace LS.Controllers
{
    public class CloudConfigurationController
    {
        /// <summary>States of the cloud link that the top bar reports as a configuration error.</summary>
        public static readonly List<CloudConfigurationStatus> ErrorStatuses = new List<CloudConfigurationStatus>
        {
            CloudConfigurationStatus.Error, CloudConfigurationStatus.InvalidKey, CloudConfigurationStatus.SiteRemoved,
        };

        private readonly CloudConfigurationRepository repository;

        public CloudConfigurationController(CloudConfigurationRepository repository)
        {
            this.repository = repository;
        }

        public DataTable GetCloudConfiguration()
        {
            return repository.GetCloudConfiguration();
        }

        public bool GetHasCloudConfiguration()
        {
            return repository.GetCloudConfiguration().Rows.Count > 0;
        }

        /// <summary>The linked site, or null when the installation is not linked.</summary>
        public CloudConfigOverview GetOverview()
        {
            DataTable table = repository.GetCloudConfiguration();
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new CloudConfigOverview
            {
                SiteName = row["SiteName"].ToString(),
                InstallationName = row["InstallationName"].ToString(),
                SyncServer = row["SyncServer"].ToString(),
                SyncServerStatus = Convert.ToBoolean(row["SyncServerStatus"]),
                Status = (SyncStatus)Convert.ToInt32(row["SyncStatus"]),
            };
        }
    }
}
