using System.Configuration;

namespace LS.Utility
{
    /// <summary>Application settings, from web.config's appSettings.</summary>
    public static class ApplicationProperties
    {
        public static bool IsUiModernizationEnabled()
        {
            return Setting("UiModernization");
        }

        /// <summary>The asset list shows the hint on editing many assets at once.</summary>
        public static bool ShowMassEditInfo => Setting("ShowMassEditInfo");

        internal static bool Setting(string key)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out value) && value;
        }
    }
}
