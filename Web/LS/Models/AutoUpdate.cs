using LS.Enums;

namespace LS.Models
{
    /// <summary>An update available to a scan server (tsysAutoUpdate linked by tsysASServerAutoUpdates).</summary>
    public class AutoUpdate
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public bool IsManualInstallationRequired { get; set; }
        public string ScanServer { get; set; }
        public string DateInUserFormat { get; set; }
        public AutoUpdateStatus Status { get; set; }
        public string StatusText => AutoUpdateHistory.TextOf(Status);
    }

    /// <summary>An update installed on a scan server before (tsysAutoUpdateHistory).</summary>
    public class AutoUpdateHistory
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string ScanServer { get; set; }
        public string DateInUserFormat { get; set; }
        public AutoUpdateStatus Status { get; set; }
        public string StatusText => TextOf(Status);

        internal static string TextOf(AutoUpdateStatus status)
        {
            switch (status)
            {
                case AutoUpdateStatus.AutoUpdateSuccess: return "Installed";
                case AutoUpdateStatus.AutoUpdateReverted: return "Failed, reverted";
                case AutoUpdateStatus.Error: return "Error";
                case AutoUpdateStatus.RebootRequired: return "Manual installation required";
                case AutoUpdateStatus.Installed: return "Installed";
                default: return "Available";
            }
        }
    }
}
