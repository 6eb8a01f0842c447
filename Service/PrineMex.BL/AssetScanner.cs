using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Scanning;
using PrineMex.IBL;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;

namespace PrineMex.BL;

/// <summary>Asks for a scan of an asset (after a deployment): it joins the scan queue.</summary>
public static class AssetScanner
{
    /// <param name="shutDown">0: none, 1: shut down, 2: restart, <paramref name="shutDownTime"/> seconds after the scan.</param>
    public static void AssetScan(int assetId, ScanMethod scanMethod, bool highPriority, IDbConnection conn, int shutDown, int shutDownTime)
    {
        using var table = DB.Instance.ExecuteDataset(conn, "SELECT AssetID, AssetUnique, AssetName, Domain, IPAddress FROM tblAssets WHERE AssetID = @id",
            DB.Instance.NewDBParameter("@id", assetId));
        if (table.Rows.Count == 0)
        {
            return;
        }

        var row = table.Rows[0];
        var asset = new ScanningAsset
        {
            AssetID = assetId.ToString(),
            AssetUnique = Utils.FixDbNull<string>(row["AssetUnique"]),
            AssetName = Utils.FixDbNull<string>(row["AssetName"]),
            Domain = Utils.FixDbNull<string>(row["Domain"]),
            IpAddress = Utils.FixDbNull<string>(row["IPAddress"]),
            ScanMethod = scanMethod,
            RebootShutdownAfterScan = shutDown,
            ShutdownTime = shutDownTime,
        };
        DiContainer.GetInstance<IScanProgressManager>().AddComputerToQueue(asset, highPriority);
        Logger.LogSection(LogSection._1410_packages, LogLevel.Info, asset, "Rescan requested by the deployment");
    }
}
