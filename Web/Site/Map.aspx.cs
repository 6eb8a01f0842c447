/*
 * Loads one asset's name, description and type icon for the page once the user's asset permission
 * has been checked.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using LS.Enums;

public partial class Maps : LS.NoViewStatePage
{
	public DataTable assetdata = new DataTable();
	public string description = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        LS.User.Current().CheckRoleRedirect(Permission.Assets);
		// If AssetID is missing or empty, or new is 1, no query runs and assetdata stays an empty
		// table.
		if ((Request["AssetID"] != null) && (Request["AssetID"] != "") && (Request["new"] != "1"))
		{
			// The icon comes from joining on the asset type.
			assetdata = LS.DB.ExecuteDataset("SELECT tblAssets.AssetName, tblAssets.Description, tsysAssetTypes.AssetTypeIcon48 FROM tblAssets INNER JOIN tsysAssetTypes ON tblAssets.Assettype = tsysAssetTypes.AssetType WHERE (tblAssets.AssetID = @id)", true, LS.DB.NewDBParameter("@id", Request["assetid"]));
		}


    }
}
