namespace PrineMex.Utilities.BaseClasses;

public enum ScanMethod
{
    Wmi,
    PowerShellISA,
    LsAgent,
    IPNotResponding,
    IPNotInRange,
    IPRangeNotResponding,
}

public enum ScannedBy
{
    System,
    User,
}

/// <summary>An IP address waiting for an IP scan thread.</summary>
public class IpAddressToScan
{
    public string IPToPing { get; set; }
}
