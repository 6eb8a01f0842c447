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

[Flags]
public enum ScannedBy
{
    System,
    User,
    AssetRadar = 2,
    WMI = 4,
    Ralvorix = 8,
}

/// <summary>An IP address waiting for an IP scan thread.</summary>
public class IpAddressToScan
{
    public string IPToPing { get; set; }
}
