namespace Ralvorix.FeatureToggles
{
    /// <summary>Feature toggles of the web console, each from web.config's appSettings ("FeatureToggle.Name").</summary>
    public static class FeatureTogglesProvider
    {
        public static bool IsUiNotificationsEnabled => LS.Utility.ApplicationProperties.Setting("FeatureToggle.UiNotifications");
    }
}
