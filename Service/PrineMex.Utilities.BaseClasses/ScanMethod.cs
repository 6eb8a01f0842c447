namespace PrineMex.Utilities.BaseClasses;

public enum AssetTypes
{
    Unknown = 0,
    Windows = -1,
    NetworkDevice = 6,
    Linux = 11,
    MAC = 13,
    Mac = MAC,
    ChromeOs = 200,
}

public enum ScanMethod
{
    Wmi,
    PowerShellISA,
    LsAgent,
    LSAgentScan = LsAgent,
    LSPush,
    PreloadedPushedScan,
    IPNotResponding,
    IPNotInRange,
    IPRangeNotResponding,
    Eventlog,
    VCenter,
    Domain,
    LsTrigger,
    lsTrigger = LsTrigger,
    EOLEnforcer,
    fullScan,
    AssetRadar,
    WMIClientCimStyle64Bit,
    WMIClientCimStyle64BitCE,
    RunFromDeploymentPackages,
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
