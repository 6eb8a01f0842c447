using System.Data;
using PrineMex.IBL.Softwares;
using Ralvorix.EF.Toolkit;

namespace PrineMex.BL;

/// <summary>
/// Removes duplicate rows (the same software and version on the same asset twice) from the software
/// tables, keeping the first row of each; at most <c>amountOfAssetIds</c> assets per call.
/// </summary>
internal static class DuplicateRows
{
    public static int Remove(IDbContext context, string table, string key, string sameColumns, int amountOfAssetIds)
    {
        using var assets = ContextSql.Query(context,
            $"SELECT DISTINCT AssetID FROM (SELECT AssetID FROM {table} GROUP BY AssetID, {sameColumns} HAVING COUNT(1) > 1) d");
        int removed = 0;
        foreach (DataRow asset in assets.Rows.Cast<DataRow>().Take(amountOfAssetIds))
        {
            removed += ContextSql.Execute(context,
                $"DELETE FROM {table} WHERE AssetID = @assetId AND {key} NOT IN (SELECT MIN({key}) FROM {table} WHERE AssetID = @assetId GROUP BY {sameColumns})",
                ContextSql.P("@assetId", asset["AssetID"]));
        }

        return removed;
    }
}

public partial class SoftwareManager : ISoftwareManager
{
    public int CleanUpSoftwareDuplicates(IDbContext context, int amountOfAssetIds) =>
        DuplicateRows.Remove(context, "tblSoftware", "SoftwareID", "softID, softwareVersion", amountOfAssetIds);

    public int CleanUpMacApplicationDuplicates(IDbContext context, int amountOfAssetIds) =>
        DuplicateRows.Remove(context, "tblMacApplications", "MacApplicationID", "ApplicationID, Version", amountOfAssetIds);
}

public class SoftwareHistoryManager : ISoftwareHistoryManager
{
    public int CleanUpSoftwareHistoryDuplicates(IDbContext context, int amountOfAssetIds) =>
        DuplicateRows.Remove(context, "tblSoftwareHist", "Trackercode", "softID, softwareVersion, Action, lastchanged", amountOfAssetIds);
}
