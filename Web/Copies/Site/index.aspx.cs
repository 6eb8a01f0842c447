/*
 * Checks that the viewer may see assets, then loads one asset's name, description and type icon.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Maps : LS.NoViewStatePage
{
    /// <summary>
    /// Stays an empty table when AssetID is missing or new is 1.
    /// </summary>
    public System.Data.DataTable assetdata = new System.Data.DataTable();
    public string description = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        LS.User.Current().CheckRoleRedirect(LS.Enums.Permission.ViewAssets);
        if (Request["AssetID"] != null && Request["AssetID"] != "" && Request["new"] != "1")
        {
            // The id goes in as a parameter, not into the SQL text.
            assetdata = LS.DB.ExecuteDataset("SELECT tblAssets.AssetName, tblAssets.Description, tsysAssetTypes.AssetTypeIcon48 FROM tblAssets INNER JOIN tsysAssetTypes ON tblAssets.Assettype = tsysAssetTypes.AssetType WHERE (tblAssets.AssetID = @id)", true, LS.DB.NewDBParameter("@id", Request["assetid"]));
        }
    }
}
