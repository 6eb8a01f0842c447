using System.ComponentModel;

namespace LS.Enums
{
    /// <summary>Kinds of the installation's own notifications (tblNotification) shown in the top bar.</summary>
    public static class Notification
    {
        // The main master groups the asset limit under Notification and a cloud error under Cloud;
        // the top-bar page under License (3) and CloudManagement (4), the values its script tests.
        public enum Category
        {
            [Description("Notifications")] Notification = 1,
            [Description("Cloud")] Cloud = 2,
            [Description("License")] License = 3,
            [Description("Cloud management")] CloudManagement = 4,
        }

        /// <summary>The name is the suffix of the card's CSS class (NotificationBorderError, …).</summary>
        public enum Criticality
        {
            Info = 0,
            Warning = 1,
            Error = 2,
        }
    }
}
