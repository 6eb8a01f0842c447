namespace LS.Models
{
    /// <summary>A notification of the installation itself (a row of tblNotification).</summary>
    public class Notification
    {
        public LS.Enums.Notification.Category Category { get; set; }
        public LS.Enums.Notification.Criticality Criticality { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
        public string FullDescription { get; set; }
        public string KbUrl { get; set; }
        /// <summary>The KB link carries the licence data (FeatureWarningQuerystring).</summary>
        public bool Tracking { get; set; }
        public string MenuUrl { get; set; }

        // The pages ask a list of notifications whether it holds a known one
        // (ScanServerNotifications.SyncServerDown): the same category and title.
        public override bool Equals(object obj)
        {
            var other = obj as Notification;
            return other != null && other.Category == Category && other.Title == Title;
        }

        public override int GetHashCode()
        {
            return ((int)Category * 397) ^ (Title ?? "").GetHashCode();
        }
    }

    /// <summary>A notification as the modern top bar shows it (LsLocalInstallationNotificationControl).</summary>
    public class LocalInstallationNotification
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string Description { get; set; }
        public string MenuUrl { get; set; }
        public string CustomMenuUrlTitle { get; set; }
        public string KbUrl { get; set; }
        public string CustomKbUrlTitle { get; set; }
        public LS.Enums.Notification.Criticality Criticality { get; set; }
    }
}
