using System;
using System.Web;
using LS;

/// <summary>
/// ~/AssetActions.aspx: the asset pages' actions. Only showNotScannedTargets (the scan times tab's
/// checkbox, value=0|1, kept for the browser in the cookie that AssetScanTimeViewModel reads) is
/// written; the map actions (savemap, savemap2, deletemap, imgupload, selectasset) are no part of the
/// first commit.
/// </summary>
public class AssetActions : NoViewStatePage
{
    protected override void OnLoad(EventArgs e)
    {
        LS.User.Current();
        if (Request["action"] == "showNotScannedTargets")
        {
            Response.Cookies.Add(new HttpCookie("showNotScannedTargets", Request["value"] == "1" ? "1" : "0") { Path = General.PathPrefix(), Expires = DateTime.Now.AddYears(1) });
        }
        else
        {
            Response.StatusCode = 400;
            Response.Write("Unknown action");
        }
        Response.End();
    }
}
