using System.Configuration;
using System.Reflection;
using System.Text.Json;

namespace Ralvorix.FeatureToggles;

/// <summary>
/// The feature toggles. Each is off unless the app.config sets the setting of its name
/// (e.g. &lt;add key="IsFingV3Enabled" value="true"/&gt;).
/// </summary>
public static class FeatureTogglesProvider
{
    public static bool IsMonitoringEnabled => Get(nameof(IsMonitoringEnabled));
    public static bool IsProductivityDisplaysEnabled => Get(nameof(IsProductivityDisplaysEnabled));
    public static bool IsSyncOtDataToClassicEnabled => Get(nameof(IsSyncOtDataToClassicEnabled));
    public static bool IsResourceApiEnabled => Get(nameof(IsResourceApiEnabled));
    public static bool IsCloudScanningCredentialEncryptionEnabled => Get(nameof(IsCloudScanningCredentialEncryptionEnabled));
    public static bool IsMsGraphAzureAdScanningEnabled => Get(nameof(IsMsGraphAzureAdScanningEnabled));
    public static bool IsScanQueueStuckLogThreadsEnabled => Get(nameof(IsScanQueueStuckLogThreadsEnabled));
    public static bool IsFingV3Enabled => Get(nameof(IsFingV3Enabled));
    public static bool IsCatalogSoftwareEnabled => Get(nameof(IsCatalogSoftwareEnabled));
    public static bool IsRiskInsightsDashboardEnabled => Get(nameof(IsRiskInsightsDashboardEnabled));
    public static bool IsLsAgentGroupUpdateEnabled => Get(nameof(IsLsAgentGroupUpdateEnabled));
    public static bool IsCredentialfullFingerprintingEnabled => Get(nameof(IsCredentialfullFingerprintingEnabled));
    public static bool IsLapsEnabled => Get(nameof(IsLapsEnabled));
    public static bool IsAdGroupsCleanupEnabled => Get(nameof(IsAdGroupsCleanupEnabled));

    private static bool Get(string name) =>
        string.Equals(ConfigurationManager.AppSettings[name], "true", StringComparison.OrdinalIgnoreCase) ||
        ConfigurationManager.AppSettings[name] == "1";

    private static IEnumerable<PropertyInfo> Toggles =>
        typeof(FeatureTogglesProvider).GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(bool));

    /// <summary>Logs each toggle that the settings switch on or off.</summary>
    public static void LogFeatureTogglesEnabledOrDisabledByUser(Action<string> log)
    {
        foreach (var toggle in Toggles.Where(p => ConfigurationManager.AppSettings[p.Name] != null))
        {
            log($"Feature toggle {toggle.Name} is {((bool)toggle.GetValue(null)! ? "enabled" : "disabled")} by the settings");
        }
    }

    public static string GetAsJson() =>
        JsonSerializer.Serialize(Toggles.ToDictionary(p => p.Name, p => (bool)p.GetValue(null)!),
            new JsonSerializerOptions { WriteIndented = true });
}
