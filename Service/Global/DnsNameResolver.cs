using PrineMex.Domain.Scanning;
using PrineMex.Utilities.IpAddresses;
using PrineMex.Service;

/// <summary>
/// Resolves the DNS name of a scanning asset once.
/// </summary>
internal static class DnsNameResolver
{
    /// <summary>
    /// The flag is set after the first lookup, so later calls return the asset's stored DNSName,
    /// not this result.
    /// </summary>
    public static string ResolveDnsName(IScanningAsset assetInfo)
    {
        if (assetInfo.AlreadyCheckedDnsName)
            return assetInfo.DNSName;

        var dnsName = IpTools.GetDnsNameForIpAddressExcludeScanServerName(assetInfo.IpAddress, ServiceStart.ScanConfig.ThisServer);
        assetInfo.AlreadyCheckedDnsName = true;
        return dnsName;
    }
}
