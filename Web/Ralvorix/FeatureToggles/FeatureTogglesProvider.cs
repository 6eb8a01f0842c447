namespace Ralvorix.FeatureToggles
{
    /// <summary>Feature toggles of the web console, each from web.config's appSettings ("FeatureToggle.Name").</summary>
    public static class FeatureTogglesProvider
    {
        public static bool IsUiNotificationsEnabled => LS.Utility.ApplicationProperties.Setting("FeatureToggle.UiNotifications");
        public static bool IsCloudAwarenessEnabled => LS.Utility.ApplicationProperties.Setting("FeatureToggle.CloudAwareness");
        public static bool IsProductivityDisplaysEnabled => LS.Utility.ApplicationProperties.Setting("FeatureToggle.ProductivityDisplays");
        public static bool IsSyncOtDataToClassicEnabled => LS.Utility.ApplicationProperties.Setting("FeatureToggle.SyncOtDataToClassic");
        public static bool IsRiskInsightsDashboardEnabled => LS.Utility.ApplicationProperties.Setting("FeatureToggle.RiskInsightsDashboard");
    }
}
