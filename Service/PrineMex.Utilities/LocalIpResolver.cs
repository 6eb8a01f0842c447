using PrineMex.BL;
using Ralvorix.Scanning;

namespace PrineMex.Utilities;

public static class LocalIpResolver
{
    /// <summary>The maker that the MAC address's prefix belongs to (empty when unknown).</summary>
    public static string LookupMacAddressInDatabase(string mac, IScanConfig scanConfig) =>
        MacVendors.TryGetValue(mac, out var vendor) ? vendor : string.Empty;
}
