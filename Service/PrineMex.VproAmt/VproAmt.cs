using System.Data;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;

namespace PrineMex.VproAmt;

/// <summary>Looks for Intel vPro AMT on a scanned computer (its web service on TCP 16992/16993).</summary>
public static class VproAmt
{
    public static void GetVproAMT(ScanningAsset asset, IDbConnection conn)
    {
        var target = string.IsNullOrEmpty(asset.ScanDestination) ? asset.IpAddress : asset.ScanDestination;
        if (string.IsNullOrEmpty(target))
        {
            return;
        }

        var scanner = new PortScanner(target, 1);
        if (scanner.CheckOpenPortTcp(16992) || scanner.CheckOpenPortTcp(16993))
        {
            Logger.LogSection(LogSection.ScanningAsset, LogLevel.Debug, asset, "vPro AMT answers");
        }
    }
}
