using System.Collections.Generic;
using LS.Models.Cloud;
using LS.Models.Helpdesk;

namespace LS.Models.ViewModels
{
    /// <summary>What the top-bar notifications (MainMaster/MenuNotifications.aspx) show.</summary>
    public class MenuNotificationsViewModel
    {
        public HdCache HdCache { get; set; }
        public License License { get; set; }
        public int AssetCount { get; set; }
        public List<CloudConfiguration> DsCloudConfig { get; set; }
        public List<CloudConfigurationStatus> CloudConfigurationErrorStatuses { get; set; }
        public string FeatureWarningQuerystring { get; set; }
    }

    public class CloudConfiguration
    {
        public CloudConfigurationStatus Status { get; set; }
        public string FeedbackMessage { get; set; }
    }
}
