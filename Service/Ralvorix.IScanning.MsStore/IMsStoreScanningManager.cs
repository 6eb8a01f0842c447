using System.Management;

namespace Ralvorix.IScanning.MsStore;

/// <summary>Reads the Microsoft Store apps of a Windows computer.</summary>
public interface IMsStoreScanningManager
{
    IReadOnlyCollection<MsStoreApp> ScanMsStoreApps(ManagementScope scope, ConnectionOptions options, string userSid, Action<string> log);
}

public class MsStoreApp
{
    public string Name { get; set; }

    public string Publisher { get; set; }

    public string Version { get; set; }

    public string InstallLocation { get; set; }
}
