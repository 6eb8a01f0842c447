using PrineMex.BL;
using PrineMex.Domain.Scanning;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.BaseClasses;

/// <summary>
/// Detects whether an asset is likely an Apple device.
/// </summary>
internal sealed class AppleDeviceDetector
{
    private const int AppleSyncPort = 62078;

    /// <summary>
    /// Rejects early on cheap checks before probing ports; an empty manufacturer does not exclude
    /// the device.
    /// </summary>
    public static bool IsAppleDevice(IScanningAsset assetInfo)
    {
        if (!string.IsNullOrEmpty(assetInfo.Manufacturer) && !assetInfo.Manufacturer.ToLowerInvariant().Contains("apple"))
            return false;
        // A TTL of zero passes, so a missing ping reply does not rule the device out.
        if (assetInfo.PingTTL > 64 && assetInfo.PingTTL != 0)
            return false; // Max TTL of an Apple device is 64

        // Both TCP 62078 and UDP 5353 must be open.
        return assetInfo.PortScanner.CheckOpenPortTcp(AppleSyncPort) && assetInfo.PortScanner.CheckOpenPortUdp(5353, 0);
    }
}
