// Stand-in for the vendor's telemetry (an OpenTelemetry collector that can't be had here): it
// traces through an ActivitySource that nothing listens to, and sends nothing anywhere.
using System.Diagnostics;

namespace PrineMex.Utilities.Monitoring;

public static class MonitoringSettings
{
    public static string CollectorHost => "127.0.0.1";

    public static int CollectorPort => 4317;

    public static string CollectorSourceName => "PrineMex";
}

public class Telemetry
{
    private ActivitySource _source = new("PrineMex");
    private readonly Dictionary<string, string> _defaultTags = new();

    public static Telemetry Instance { get; } = new Telemetry();

    public bool IsInitialized { get; private set; }

    public void Init(string version, string collectorHost, int collectorPort, string sourceName)
    {
        _source = new ActivitySource(sourceName, version);
        IsInitialized = true;
    }

    public void AddDefaultTag(string name, string value) => _defaultTags[name] = value;

    public async Task<T> Execute<T>(Func<Activity?, Task<T>> body, string executionName)
    {
        using var activity = _source.StartActivity(executionName);
        foreach (var tag in _defaultTags)
        {
            activity?.SetTag(tag.Key, tag.Value);
        }

        return await body(activity);
    }

    public void Close() => IsInitialized = false;
}
