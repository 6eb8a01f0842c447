// Stand-in for System.Management.Automation's SemanticVersion (the PowerShell SDK package brings
// the real System.Management assembly, which clashes with the WMI stand-in in stubs/): major,
// minor, patch, parsed and compared as semantic versions.
namespace System.Management.Automation;

public sealed class SemanticVersion : IComparable<SemanticVersion>
{
    public SemanticVersion(int major, int minor, int patch)
    {
        Major = major;
        Minor = minor;
        Patch = patch;
    }

    public int Major { get; }

    public int Minor { get; }

    public int Patch { get; }

    public static bool TryParse(string text, out SemanticVersion version)
    {
        version = null;
        var parts = (text ?? string.Empty).Trim().TrimStart('v', 'V').Split('-', '+')[0].Split('.');
        var numbers = new int[3];
        if (parts.Length is < 1 or > 3)
        {
            return false;
        }

        for (var i = 0; i < parts.Length; i++)
        {
            if (!int.TryParse(parts[i], out numbers[i]) || numbers[i] < 0)
            {
                return false;
            }
        }

        version = new SemanticVersion(numbers[0], numbers[1], numbers[2]);
        return true;
    }

    public int CompareTo(SemanticVersion other) =>
        other is null ? 1 : (Major, Minor, Patch).CompareTo((other.Major, other.Minor, other.Patch));

    public static bool operator <(SemanticVersion a, SemanticVersion b) => a.CompareTo(b) < 0;

    public static bool operator >(SemanticVersion a, SemanticVersion b) => a.CompareTo(b) > 0;

    public override string ToString() => $"{Major}.{Minor}.{Patch}";
}
