using PrineMex.Utilities;

namespace PrineMex.Domain.Scanning;

/// <summary>What the IP scan (DnsNameResolver, DnsSdScanner, AppleDeviceDetector) reads and keeps on an asset.</summary>
public partial interface IScanningAsset
{
    bool AlreadyCheckedDnsName { get; set; }

    string DnsSdServices { get; set; }

    ScanningAssetDebugInfo DebugInfo { get; }

    /// <summary>The TTL of the asset's ping reply (0: not known).</summary>
    int PingTTL { get; }

    PortScanner PortScanner { get; }
}

public partial class ScanningAsset
{
    public bool AlreadyCheckedDnsName { get; set; }

    public string DnsSdServices { get; set; }

    public ScanningAssetDebugInfo DebugInfo { get; } = new();

    public int PingTTL { get; set; }
}

/// <summary>The raw output of the scan steps, kept for the debug output (WWW-HEADERS).</summary>
public class ScanningAssetDebugInfo
{
    public string CustDNSSDOutput;
}
