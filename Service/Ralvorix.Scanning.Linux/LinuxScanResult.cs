using PrineMex.Domain.Scanning;

namespace Ralvorix.Scanning.Linux;

/// <summary>A Linux agent's JSON scan (agents that send the new format).</summary>
public class LinuxScanResult : ComputerScanResult
{
    public string HostName { get; set; }

    public string IpAddress { get; set; }

    public string Manufacturer { get; set; }

    public string Model { get; set; }

    public string SerialNumber { get; set; }
}

/// <summary>A Linux agent's JSON scan in the older format.</summary>
public class DeprecatedLinuxScanResult : LinuxScanResult
{
}

public static class LinuxScanMapper
{
    public static IScanningAsset MapLinuxScanResultToAsset(LinuxScanResult result, ScanningAsset asset)
    {
        asset.AssetType = PrineMex.Utilities.BaseClasses.AssetTypes.Linux;
        asset.AssetName = result.HostName;
        asset.DNSName = result.HostName;
        asset.IpAddress = result.IpAddress;
        asset.Manufacturer = result.Manufacturer;
        asset.Model = result.Model;
        asset.SerialNumber = result.SerialNumber;
        asset.MacAddresses = new LinkedList<string>(result.MacAddresses);
        asset.Mac = asset.MacAddresses.FirstOrDefault();
        return asset;
    }

    public static IScanningAsset MapLinuxScanResultToAsset(DeprecatedLinuxScanResult result, ScanningAsset asset) =>
        MapLinuxScanResultToAsset((LinuxScanResult)result, asset);
}
