using System.Net;
using PrineMex.BL;
using PrineMex.Domain.Scanning;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.BaseClasses;

/// <summary>
/// Queries a device for its mDNS service records and merges the results into a scanning asset.
/// </summary>
internal static class DnsSdScanner
{
    /// <summary>
    /// Existing asset values win; mDNS data only fills fields that are still empty, except the
    /// service list and type.
    /// </summary>
    public static void ApplyDnsSdInfo(IScanningAsset assetInfo, IScanConfig scanConfig)
    {
        MDns mDnsClient = new(IPAddress.Parse(assetInfo.IpAddress), 5353);
        // A failed query leaves the asset untouched.
        if (!mDnsClient.Run(MDns.ConnectionType.UDP, false)) return;

        // Unknown is ignored so a known type from an earlier step is not overwritten.
        if (mDnsClient.MDnsData.AssetType != AssetTypes.Unknown)
            assetInfo.AssetType = mDnsClient.MDnsData.AssetType;

        assetInfo.AssetName = AppendString(assetInfo.AssetName, mDnsClient.MDnsData.ComputerName!)!;
        assetInfo.DnsSdServices = mDnsClient.GetDnsSdServices();
        assetInfo.Manufacturer = AppendString(assetInfo.Manufacturer, mDnsClient.MDnsData.Manufacturer);
        assetInfo.SerialNumber = AppendString(assetInfo.SerialNumber, mDnsClient.MDnsData.SerialNumber);
        assetInfo.Model = AppendString(assetInfo.Model, mDnsClient.MDnsData.Model);
        // MAC addresses are appended, not merged, so repeats are possible.
        foreach (var mac in mDnsClient.MDnsData.MacAddresses)
            assetInfo.MacAddresses.AddLast(mac);

        // Falls back to a vendor lookup on the first MAC only when neither earlier data nor mDNS
        // named a manufacturer.
        if (mDnsClient.MDnsData.MacAddresses.Count > 0 && string.IsNullOrEmpty(assetInfo.Manufacturer))
            assetInfo.Manufacturer = LocalIpResolver.GetManufacturer(mDnsClient.MDnsData.MacAddresses[0].ToUpperInvariant(), scanConfig);

        ExtraDebugInfoEx.SetDebugField(ref assetInfo.DebugInfo.CustDNSSDOutput, mDnsClient.GetRawCmdOutput(), scanConfig);
    }

    private static string AppendString(string? assetName, string mDnsAssetName)
    {
        return string.IsNullOrEmpty(assetName) ? mDnsAssetName : assetName;
    }
}
