/*
 * Routes the page to a new AssetScanTimeController's Index, built from the page's master.
 */
using System.Linq;
using LS.Interfaces;
using LS.WS;
using LS.Controller.AssetController.AssetScanTime;
using LS.Models.Assets;

public partial class Asset_AssetScanTime : System.Web.UI.Page, IRoute
{
    public void RouteTo()
    {
        // The as-cast passes null when the master page is not an assetmaster.
        new AssetScanTimeController(Master as assetmaster).Index();
    }
}
