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

        internal static bool Setting(string key)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out value) && value;
        }
    }
}
