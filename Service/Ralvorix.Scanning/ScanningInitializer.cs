using System.Collections.Concurrent;

namespace Ralvorix.Scanning;

/// <summary>Loads what the scanners look up, ahead of the first scan.</summary>
public static class ScanningInitializer
{
    public static void Initialize()
    {
        MacVendors.TryGetValue(string.Empty, out _);
        VenderOids.TryGetValue(0, out _);
    }
}

/// <summary>
/// Makers by MAC prefix (the first six hex digits), from the IEEE list that Debian's ieee-data
/// installs (/usr/share/ieee-data/oui.txt) when it is there.
/// </summary>
public static class MacVendors
{
    private static readonly Lazy<Dictionary<string, string>> Vendors = new(Load);

    public static bool TryGetValue(string mac, out string vendor)
    {
        vendor = null;
        var prefix = new string((mac ?? string.Empty).Where(Uri.IsHexDigit).Take(6).ToArray()).ToUpperInvariant();
        return prefix.Length == 6 && Vendors.Value.TryGetValue(prefix, out vendor);
    }

    private static Dictionary<string, string> Load()
    {
        var vendors = new Dictionary<string, string>();
        const string file = "/usr/share/ieee-data/oui.txt";
        if (!File.Exists(file))
        {
            return vendors;
        }

        foreach (var line in File.ReadLines(file))
        {
            var index = line.IndexOf("(base 16)", StringComparison.Ordinal);
            if (index > 6)
            {
                vendors[line.Substring(0, 6)] = line.Substring(index + 9).Trim();
            }
        }

        return vendors;
    }
}

/// <summary>Makers by SNMP enterprise number (the number after 1.3.6.1.4.1 in a sysObjectID); the first commit holds none.</summary>
public static class VenderOids
{
    private static readonly ConcurrentDictionary<int, string> Vendors = new();

    public static bool TryGetValue(int enterprise, out string vendor) => Vendors.TryGetValue(enterprise, out vendor);
}
