namespace LS.Models.ViewModels
{
    /// <summary>The link with a cloud site as the link dialogs show it.</summary>
    public class CloudOptionsViewModel
    {
        public string Action { get; set; }
        public bool HasCloudConfiguration { get; set; }
        public string SiteName { get; set; }
        public string InstallationName { get; set; }
        public string FeedbackMessage { get; set; }
    }
}
