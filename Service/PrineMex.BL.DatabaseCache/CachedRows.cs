namespace PrineMex.BL.DatabaseCache;

/// <summary>A file whose version is scanned on every Windows asset (tsysFiles).</summary>
public class TsysFilesCachedRow
{
    public string Path { get; set; }
}

/// <summary>A registry value that is scanned on every Windows asset (tsysRegistry).</summary>
public class TsysRegistryCachedRow
{
    public string RootKey { get; set; }

    public string Path { get; set; }

    public string Value { get; set; }
}

/// <summary>A licence key read from the registry (tsysSerials): Value names the registry value, SerialID its encoding.</summary>
public class TsysSerialsCachedRow
{
    public string Id { get; set; }

    public string RegKey { get; set; }

    public string Value { get; set; }

    public int SerialID { get; set; }

    public bool Variations { get; set; }
}

/// <summary>A domain that this server knows by its full and its NetBIOS name (tsysASDomains).</summary>
public class TsysAsDomainsCachedRow
{
    public string Domain { get; set; }

    public string NetBiosName { get; set; }
}

/// <summary>An IP address that is never scanned (tsysIPExclude).</summary>
public class TsysIPExcludeCachedRow
{
    public int Id { get; set; }

    public string IP { get; set; }

    /// <summary>True when the address is this entry's address or lies in its range ("first-last").</summary>
    public bool InRange(string ipAddress)
    {
        var parts = (IP ?? string.Empty).Split('-', StringSplitOptions.TrimEntries);
        if (!System.Net.IPAddress.TryParse(ipAddress, out var address) || !System.Net.IPAddress.TryParse(parts[0], out var first))
        {
            return false;
        }

        var last = parts.Length > 1 && System.Net.IPAddress.TryParse(parts[1], out var end) ? end : first;
        var value = address.GetAddressBytes();
        return value.Length == first.GetAddressBytes().Length &&
               Compare(value, first.GetAddressBytes()) >= 0 && Compare(value, last.GetAddressBytes()) <= 0;
    }

    private static int Compare(byte[] a, byte[] b) =>
        a.Zip(b, (x, y) => x.CompareTo(y)).FirstOrDefault(c => c != 0);
}

/// <summary>A computer name pattern that is never scanned (tsysDoNotScan; * matches any text).</summary>
public class TsysDoNotScanCachedRow
{
    public int Id { get; set; }

    public string Name { get; set; }

    public bool IsMatch(string assetName) =>
        assetName != null && System.Text.RegularExpressions.Regex.IsMatch(assetName,
            "^" + System.Text.RegularExpressions.Regex.Escape(Name ?? string.Empty).Replace("\\*", ".*") + "$",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
}

/// <summary>A domain whose computers are never scanned (tsysDomainExclude).</summary>
public class TsysDomainExcludeCachedRow
{
    public int Id { get; set; }

    public string Domain { get; set; }
}

/// <summary>A mail configuration (tsysMailConfig): whether event alerts are mailed.</summary>
public class TsysMailConfigCachedRow
{
    public bool? SendEventAlerts { get; set; }
}
