using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS;
using LS.Enums;

/// <summary>
/// Code-behind of ~/asset.master, the frame of an asset's pages (?AssetID=): the asset's data
/// (DsAsset), its scan issues (ErrorCount) and the location whose map it is placed on (location).
/// Loaded in OnInit, before the pages' Page_Init reads them.
/// </summary>
public class assetmaster : MasterPage
{
    public ContentPlaceHolder assethead;
    public ContentPlaceHolder assetdetail;

    public DataTable DsAsset = new DataTable();
    public DataTable location = new DataTable();
    public int ErrorCount;
    /// <summary>The OT asset's own module (its bus configurations tab), null for other assets.</summary>
    public object OtModuleId;

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        LS.User.Current().CheckRoleRedirect(Permission.assets);
        int assetId;
        if (!int.TryParse(Request["AssetID"], out assetId))
        {
            return;
        }
        DsAsset = DB.ExecuteDataset("SELECT tblAssets.*, tsysAssetTypes.AssetTypename, tsysAssetTypes.AssetTypeIcon16 FROM tblAssets LEFT JOIN tsysAssetTypes ON tsysAssetTypes.AssetType = tblAssets.Assettype WHERE tblAssets.AssetID = @id",
            true, DB.NewDBParameter("@id", assetId));
        ErrorCount = Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(1) FROM tblAssetScanErrors WHERE AssetID = @id", DB.NewDBParameter("@id", assetId)));
        OtModuleId = DB.ExecuteScalar("SELECT Id FROM tblOTModule WHERE AssetID = @id AND BusConfigId IS NULL", DB.NewDBParameter("@id", assetId));
        location = DB.ExecuteDataset("SELECT tblAssets.AssetID, tblAssets.AssetName, tblAssetRelations.Id AS RelationID, tblAssetMapPositions.Position FROM tblAssetRelations"
            + " INNER JOIN tblAssetMapPositions ON tblAssetMapPositions.RelationID = tblAssetRelations.Id INNER JOIN tblAssets ON tblAssets.AssetID = tblAssetRelations.ParentAssetID"
            + " WHERE tblAssetRelations.ChildAssetID = @id", true, DB.NewDBParameter("@id", assetId));
    }
}
