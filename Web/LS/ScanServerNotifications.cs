namespace LS
{
    /// <summary>Notifications that the pages look for by name in the list of the installation's notifications.</summary>
    public static class ScanServerNotifications
    {
        public static readonly LS.Models.Notification SyncServerDown = new LS.Models.Notification
        {
            Category = LS.Enums.Notification.Category.CloudManagement,
            Criticality = LS.Enums.Notification.Criticality.Error,
            Title = "Sync server down",
        };
    }
}
