/*
 * Checks the user's asset permission, then either ends the response with a plain message when the
 * master page's location table is empty, or copies that table and the AssetID and Position of its
 * first row into public fields for the markup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS.Enums;
using LS.Utility;

public partial class location : LS.NoViewStatePage
{
    public new ASP.asset_master Master { get { return (ASP.asset_master)base.Master; } }
    // The location that the asset (AssetID) is placed on: its name, its AssetID and the asset's pin ("left;top").
    public DataTable assetdata = new DataTable();
    public string ParentAssetId = "";
    /// <summary>
    /// Default pin until Page_Load overwrites it with the first row's Position.
    /// </summary>
    public string relationoffset = "0;0";

    protected void Page_Load(object sender, EventArgs e)
    {
        LS.User.Current().CheckRoleRedirect(Permission.assets);
        if (Master.location.Rows.Count == 0)
        {
            Response.Write("This asset is not placed on a location.");
            // Ending the response here keeps the Rows[0] reads below from running on an empty
            // table.
            Response.End();
        }
        assetdata = Master.location;
        ParentAssetId = Master.location.Rows[0]["AssetID"].ToString();
        relationoffset = Master.location.Rows[0]["Position"].ToString();
    }
    /// <summary>
    /// Read from the cache when the page object is constructed, before Page_Load runs.
    /// </summary>
    public new LS.License License = (LS.License)LS.Controllers.CacheController.GetFromCache(CacheItem.license);
}
