namespace LS.Models.Cloud
{
    /// <summary>State of the installation's link with its cloud site (tsysCloudConfiguration.Status).</summary>
    public enum CloudConfigurationStatus
    {
        None = 0,
        Linked = 1,
        Error = 5,
        InvalidKey = 8,
        SiteRemoved = 9,
    }

    public enum SyncStatus
    {
        Disconnected = 0,
        Connected = 1,
    }

    /// <summary>The linked cloud site as the configuration menu shows it.</summary>
    public class CloudConfigOverview
    {
        public string SiteName { get; set; }
        public string InstallationName { get; set; }
        public string SyncServer { get; set; }
        public bool SyncServerStatus { get; set; }
        public SyncStatus Status { get; set; }
    }

    /// <summary>A page of the cloud site that the menus link to: its id and its URL on a site.</summary>
    public class CloudInfoType
    {
        public static readonly CloudInfoType Ot = new CloudInfoType("ot", "ot");
        public static readonly CloudInfoType Sso = new CloudInfoType("sso", "settings/sso");
        public static readonly CloudInfoType Mfa = new CloudInfoType("mfa", "settings/mfa");
        public static readonly CloudInfoType Integrations = new CloudInfoType("integrations", "integrations");
        public static readonly CloudInfoType PublicApi = new CloudInfoType("publicapi", "settings/api");
        public static readonly CloudInfoType SecurityInsights = new CloudInfoType("securityinsights", "security-insights");

        public string Id { get; }
        private readonly string path;

        private CloudInfoType(string id, string path)
        {
            Id = id;
            this.path = path;
        }

        /// <summary>The page on the given site ("#" when the installation is not linked).</summary>
        public string GetCloudUrl(string siteName)
        {
            return siteName == "#" ? "#" : "https://app.ralvorix.com/" + System.Web.HttpUtility.UrlEncode(siteName) + "/" + path;
        }
    }
}
