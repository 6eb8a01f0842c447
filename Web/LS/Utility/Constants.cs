namespace LS.Utility
{
    public static class Constants
    {
        /// <summary>Menu texts of the cloud link page.</summary>
        public const string CloudPlatformMenuItem = "Link with cloud";
        public const string CloudPlatformMenuOverviewItem = "Cloud overview";
    }
}
