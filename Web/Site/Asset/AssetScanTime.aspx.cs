/*
 * Builds, during page Init, a scan-time view model from the asset data exposed by the page's
 * master.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Asset_AssetScanTime : LsPage
{

    public LS.Models.ViewModels.AssetScanTimeViewModel ViewModel;

    protected void Page_Init(object sender, EventArgs e)
    {
        // The cast throws unless the master page is an assetmaster.
        ViewModel = new LS.Models.ViewModels.AssetScanTimeViewModel(((assetmaster)Master).DsAsset);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

}
