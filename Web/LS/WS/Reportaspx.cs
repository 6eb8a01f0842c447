using System.Web;
using LS.CustomControls;
using LS.Enums;

namespace LS.WS
{
    public static class Reportaspx
    {
        /// <summary>
        /// The report options of a section's left menu (modern UI): rescan, wake-on-LAN and ping for the
        /// selected assets, and the exports. url is the report's query string.
        /// </summary>
        public static string LeftMenuReportOptions(string url, bool isAssetRadar)
        {
            string det = (HttpContext.Current.Request["det"] ?? "").ToLower();
            var links = new System.Collections.Generic.List<NavigationLinkControl>();
            if (det != "changes" && det != "web50deploymentlogs" && !isAssetRadar)
            {
                links.Add(new NavigationLinkControl { ID = "rescanlink", CssClass = "clickrescan", Image = "fullscan.png", Text = "Rescan asset(s)", Link = General.PathPrefix() + "rescan.aspx?" + url + "&full=1", Permission = Permission.Rescan });
            }
            if (det != "web50deploymentlogs" && !isAssetRadar)
            {
                links.Add(new NavigationLinkControl { ID = "wollink", CssClass = "clickwol", Image = "action.png", Text = "Wake On Lan Assets", Link = General.PathPrefix() + "rescan.aspx?" + url + "&full=1&wol=1", Permission = Permission.Wol });
                links.Add(new NavigationLinkControl { ID = "pinglink", Image = "tester.png", Text = "Ping Assets", Link = "javascript:pingassets()" });
            }
            foreach (string type in new[] { "xls", "csv", "xml" })
            {
                links.Add(new NavigationLinkControl { ID = "export" + type, CssClass = "exportlink", Image = (type == "xls" ? "excel" : type) + ".png", Text = "Export to " + (type == "xls" ? "Excel" : type.ToUpper()), Link = General.PathPrefix() + "export.aspx?export=" + type + "&" + url });
            }
            return new NavigationFrameControl { Text = "Report options", Links = links.ToArray() }.ToString();
        }
    }
}
