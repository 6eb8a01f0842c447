using PrineMex.Domain.Scanning;

namespace Ralvorix.Scanning.Mac;

/// <summary>A Mac agent's JSON scan.</summary>
public class MacScanResult : ComputerScanResult
{
    public string ComputerName { get; set; }

    public string IpAddress { get; set; }

    public string Model { get; set; }

    public string SerialNumber { get; set; }
}

public static class MacScanMapper
{
    public static IScanningAsset MapMacScanResultToAsset(MacScanResult result, ScanningAsset asset)
    {
        asset.AssetType = PrineMex.Utilities.BaseClasses.AssetTypes.Mac;
        asset.AssetName = result.ComputerName;
        asset.IpAddress = result.IpAddress;
        asset.Manufacturer = "Apple";
        asset.Model = result.Model;
        asset.SerialNumber = result.SerialNumber;
        asset.MacAddresses = new LinkedList<string>(result.MacAddresses);
        asset.Mac = asset.MacAddresses.FirstOrDefault();
        return asset;
    }
}
