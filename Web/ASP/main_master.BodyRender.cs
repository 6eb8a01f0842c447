/*
 * Writes the master page body straight to an HtmlTextWriter, in document order. It first runs an
 * included page through Server.Execute. It then writes one header: either a top bar from a
 * separate executed page, or the full legacy header. The legacy header holds the license banner,
 * the notification and helpdesk badges with their panels, the avatar, the per-scan-server flyout
 * tables and the main navigation menu. Almost every block is gated by a role check on
 * LS.User.Current(), a feature toggle, or a count from the data the page holds. After the header
 * come the page content, hidden pop-up templates and an inline script that focuses the
 * quick-search box.
 */
namespace ASP {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using Newtonsoft.Json;
    using LS;
    using LS.Extensions;
    using LS.Models.Cloud;
    using LS.Utility;
    using Ralvorix.FeatureToggles;

    public partial class main_master : global::main
    {
        /// <summary>
        /// Renders the whole body for one request, with no return value. Each Write call appends to
        /// the HTML in order, so moving a call across a literal that opens or closes a tag changes
        /// the element nesting. parameterContainer supplies the page content: its first child
        /// control is rendered after the header, inside the #minwidth wrapper. User, license, cache
        /// and table state are all read inline, so each role check and count is evaluated at the
        /// moment its block is written.
        /// </summary>
        private void __Render__control4(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {
            __w.Write("\n    ");
            // Server.Execute runs the named page and sends its output to the current response, not
            // to __w. This include is executed whichever header variant follows, so its output is
            // part of every rendering of this body.
            this.Server.Execute(LS.General.PathPrefix() + "EmailCapture.aspx");
            // The #minwidth div opened here stays open through the whole header and the page
            // content. It is closed only in the literal written right after parameterContainer's
            // first control renders, near the end of the method.
            __w.Write("\n    <div id=\"minwidth\">\n        ");
            // When the modernized UI flag is on, the top bar comes from a separately executed
            // page. The next test reads the same flag negated, so for a given flag value only one
            // of the two header variants is produced.
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
            {
                this.Server.Execute(LS.General.PathPrefix() + "MainMaster/TopBar.aspx");
            }
            // Everything from here to the closing brace just before the content render is the
            // legacy header. That includes the banners, the badges, the scan-server flyouts and
            // the whole drop-down menu, so none of it appears in modernized mode.
            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
            {
                // The legacy header starts with two hidden elements: a full-viewport overlay and a
                // small 'Processing ...' box stacked above it, at z-index 1001 and 1009. Both are
                // written with display: none, so they stay invisible until their style is changed
                // on the client.
                __w.Write("\n<div class=\"grtop\" id=\"topMenu\">\n    <div id='hdsrchloading' class='ui-widget-overlay' style='position:fixed;text-align: center; width: 100%; height: 100%; z-index: 1001; display: none;'></div>\n    <div id='hdsrchloading2' style='padding: 5px;border: 1px solid black; background-color: white;color: black; font-size: 20px;position:fixed;top:50%;left:40%; z-index: 1009; display: none;'><img style='float:left;margin-right:5px;' src='");
                // PathPrefix() is written in front of every local image and page URL in this
                // method. Each literal that follows starts directly with a folder or file name, so
                // all relative links resolve through that single prefix, and changing what it
                // returns moves every link at once.
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/loading.gif' width=\"24\" height=\"24\"/><div style='float:left;'>Processing ...</div></div>   \n<div class=\"topbar\" style=\"background-image: url(");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/bar1.png);background-repeat: repeat-x; height: 38px;\">\n    <div style=\"float:left;width:174px;\" class=\"hidem\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Default.aspx\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                // The version label sits between the logo and the search box. Its value is encoded
                // on the next line because it comes from application state rather than from a
                // literal.
                __w.Write("images/logo.png\" alt=\"\" width=\"165\" height=\"38\" border=\"0\" style=\"padding-left:0px;padding-top:0px;\" /></a></div>\n    <div class=\"menu__webversion\"><span>v. ");
                // The version is read from application state and HTML-encoded. ToString() is
                // called on the entry directly, so the "webversion" application value must be set
                // before this header renders, or this line throws a NullReferenceException.
                __w.Write(HttpUtility.HtmlEncode(this.Application["webversion"].ToString()));
                // The quick-search form submits by GET to goto.aspx. Its onsubmit handler returns
                // the result of allowpost(), and a false result cancels the submit. The hidden
                // input named item always sends the fixed value quicksearch along with the typed
                // query.
                __w.Write("</span></div>\n    <div style=\"float:left;padding-top:6px;padding-left:6px;\" class=\"hidem\">\n        <form id=\"formc\" name=\"formc\" class=\"searchform\" method=\"get\" action=\"");
                __w.Write(LS.General.PathPrefix());
                // The search box uses the text 'Search...' as a pseudo-placeholder. Focus clears
                // the box only if it still holds exactly that text, and blur restores the text
                // only when the box is empty, so typed input is never overwritten by either
                // handler.
                __w.Write("goto.aspx\" onsubmit=\"return allowpost();\">\n          <div class=\"searchend\">     \n            <input class=\"searchfield\" type=\"text\" id=\"q\" name=\"q\" autocomplete=\"off\" value=\"Search...\" onfocus=\"if (this.value == 'Search...') {this.value = '';}\" onblur=\"if (this.value == '') {this.value = 'Search...';}\"/>\n           <img src=\"");
                __w.Write(LS.General.PathPrefix());
                // The suggestion object's script function returns the URL to query. It builds that
                // URL from the current value of #q each time it is called, so suggestions track
                // the latest text. The path prefix is spliced into a double-quoted JavaScript
                // string, so it must not contain a double quote.
                __w.Write("images/searchicon.png\" width=\"16\" height=\"16\" style=\"margin-bottom:-4px\"/></div>\n            <script type=\"text/javascript\">\n                var param = {\n                    script: function (input) {\n                    \n                        return \"");
                __w.Write(LS.General.PathPrefix());
                // On a selection, the callback copies five fields of the chosen suggestion into
                // the hidden inputs t, i, s, l and e declared at the end of this form. A null
                // selection blanks all five, so a stale pick is not submitted with a new query.
                // The input names and the jQuery selectors here must change together.
                __w.Write("autosuggest.aspx?q=\" + document.getElementById('q').value;\n                    },\n                    callback: function (sel) {\n                        if (sel != null) {\n                            $(\"input[name=t]\").val(sel.t);\n                            $(\"input[name=i]\").val(sel.i);\n                            $(\"input[name=s]\").val(sel.s);\n                            $(\"input[name=l]\").val(sel.l);\n                            $(\"input[name=e]\").val(sel.e);\n                        }\n                        else {\n                            $(\"input[name=t]\").val('');\n                            $(\"input[name=i]\").val('');\n                            $(\"input[name=s]\").val('');\n                            $(\"input[name=l]\").val('');\n                            $(\"input[name=e]\").val('');\n                        }\n                    },\n                    imageBase: \"\"\n                };\n                var as_xml = new hainraja.ajlist('q', param);\n            </script>\n            <input name=\"item\" type=\"hidden\" value=\"quicksearch\" />\n            <input type=\"hidden\" name=\"t\" />\n            <input type=\"hidden\" name=\"i\" />\n            <input type=\"hidden\" name=\"s\" />\n            <input type=\"hidden\" name=\"l\" />\n            <input type=\"hidden\" name=\"e\" />\n        </form>\n    </div>\n    \n");
                // The license banner is an if / else-if chain, so at most one banner appears. The
                // priority is: invalid key, used trial key, grace period, active trial, then
                // agent-license problems. A license that matches an earlier test never shows a
                // later banner, even when a later condition would also be true.
                if (license.Status == LS.LicenseStatus.InvalidKey)
                {
                    // An invalid key shows a red banner that names the order reference and links
                    // to the Configuration page, where the key can be checked.
                    __w.Write("\n    <div style=\"font-size: 13px;font-weight: bold;color:#ff2a00;padding-left:8px;padding-top:7px; margin-left: 10px; display: inline-block\">\n        <img width=\"16\" height=\"16\" align=\"absbottom\" alt=\"\" style=\"margin-right: 5px;\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/license_key.png\">Your license key with order reference number ");
                    __w.Write(license.OrderReference);
                    __w.Write(" is invalid. <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Configuration/\">Click here for more information.</a>\n    </div>\n");
                }
                else if (license.Status == LS.LicenseStatus.UsedTrialKey)
                {
                    // A reused trial key gets its own red banner with an external purchase link.
                    // No dates are checked for this status, so the banner stays as long as the
                    // status does.
                    __w.Write("\n    <div style=\"font-size: 13px;font-weight: bold;color:#ff2a00;padding-left:8px;padding-top:7px; margin-left: 10px; display: inline-block\">\n        <img width=\"16\" height=\"16\" align=\"absbottom\" alt=\"\" style=\"margin-right: 5px;\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/license_key.png\">You already used a trial key. Ralvorix has reverted to freeware mode. <span style=\"color: white\">Purchase Ralvorix <a href=\"https://www.ralvorix.com/purchase.aspx\" target=\"_blank\" style=\"color: #ffffff; text-decoration: underline\">here</a></span>.\n    </div>\n");
                }
                else if (license.Status == LS.LicenseStatus.OnGraceExpired || DateTime.Now > license.Validto && DateTime.Now < license.Validto.AddDays(10).Date)
                {
                    // Entered when the status is OnGraceExpired, or when the current time is after
                    // Validto but before midnight at the start of the tenth day after it. Example:
                    // Validto at 14:00 on day D gives Validto.AddDays(10).Date = 00:00 on day
                    // D+10, so the banner shows from 14:00 on day D to the end of day D+9.
                    // DateTime.Now is local server time.
                    __w.Write("\n    <div style=\"font-size: 13px;font-weight: bold;color:#ff2a00;padding-left:8px;padding-top:10px; display: inline-block; margin-left: 10px; \">\n        ");
                    // Inside the grace banner, trial and paid licenses get different wording and
                    // different external links. Both read GraceDaysLeft from the license object
                    // rather than computing the days here.
                    if (license.Edition == LS.Enums.LicenseType.PremiumTrial)
                    {
                        __w.Write("\n            <img width=\"16\" height=\"16\" align=\"absbottom\" alt=\"\" style=\"margin-right: 5px;\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/license_key.png\"> Expired trial license. ");
                        // Inside the date window tested above, Now is always earlier than
                        // Validto.AddDays(10).Date. So this 'reverted' text is reached only when
                        // the branch was entered through the OnGraceExpired status on or after
                        // that midnight. Every entry through the window shows the countdown text
                        // instead.
                        if (DateTime.Now > license.Validto.AddDays(10).Date)
                        {
                            __w.Write("Ralvorix has reverted to freeware mode. ");
                        }
                        else
                        {
                            __w.Write("<span style=\"color: white\">Reverting to Freeware mode within ");
                            // GraceDaysLeft is written as the license supplies it, unencoded and
                            // without formatting. The countdown and the window test above
                            // therefore rely on two separate values of the license.
                            __w.Write(license.GraceDaysLeft);
                            __w.Write(" days. </span>");
                        }
                        // The purchase link follows both trial texts, so an expired trial always
                        // ends with it, whether it shows the reverted text or the countdown.
                        __w.Write("<span style=\"color: white\">Purchase Ralvorix <a href=\"https://www.ralvorix.com/purchase.aspx\" target=\"_blank\" style=\"color: #ffffff; text-decoration: underline\">here</a>.</span>\n           ");
                    }
                    else
                    {
                        __w.Write("\n            <img width=\"16\" height=\"16\" align=\"absbottom\" alt=\"\" style=\"margin-right: 5px;\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/license_key.png\"> License update required. ");
                        // This comparison is >=, so a paid license entered through OnGraceExpired
                        // shows the 'reverted' text from exactly midnight of day D+10 onward.
                        // Anything entered through the date window shows the countdown and
                        // assistance link instead.
                        if (DateTime.Now >= license.Validto.AddDays(10).Date)
                        {
                            __w.Write("<span style=\"color: white\">Installation reverted to Freeware mode – Get assistance <a href=\"https://www.ralvorix.com/license-update-required/\" target=\"_blank\" style=\"color: #ffffff; text-decoration: underline\">here</a></span>");
                        }
                        else
                        {
                            // The countdown variant keeps the assistance link in the same white
                            // span as the day count, so both sit in one inline run after the red
                            // 'License update required.' label.
                            __w.Write("<span style=\"color: white\">Reverting to Freeware mode within ");
                            __w.Write(license.GraceDaysLeft);
                            __w.Write(" days – Get assistance <a href=\"https://www.ralvorix.com/license-update-required/\" target=\"_blank\" style=\"color: #ffffff; text-decoration: underline\">here</a>.</span>");
                        }
                    }
                    // This closing div is shared by both sub-branches, trial and paid, so the
                    // wrapper opened at the start of the grace branch is always closed exactly
                    // once.
                    __w.Write("\n    </div>\n");
                }
                else if (license.Edition == LS.Enums.LicenseType.PremiumTrial)
                {
                    // An active trial that met none of the earlier conditions gets a white, not
                    // red, banner with its asset allowance and a purchase link.
                    __w.Write("\n    <div style=\"font-size: 13px;font-weight: bold;color:#FFFFFF;padding-left:8px;padding-top:10px; display: inline-block; margin-left: 10px; \">\n        <img width=\"16\" height=\"16\" align=\"absbottom\" alt=\"\" style=\"margin-right: 5px;\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/license_key.png\"> Trial license (");
                    // An asset count of 0 is shown as 'Unlimited', and any other value prints as
                    // the number. Example: Assets = 500 gives 'Trial license (500 assets).'
                    __w.Write(HttpUtility.HtmlEncode(license.Assets != 0 ? license.Assets.ToString() : "Unlimited"));
                    __w.Write(" assets). <span style=\"color: white\">Purchase Ralvorix <a href=\"https://www.ralvorix.com/purchase.aspx\" target=\"_blank\" style=\"color: #ffffff; text-decoration: underline\">here</a>.\n    </div>\n");
                }
                else if (license.AgentLicenseError > 0 && LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                {
                    // Agent-license problems are shown only to users with administrator
                    // permissions, and only when no earlier banner matched. AgentLicenseError must
                    // be greater than 0 to get here.
                    __w.Write("\n    <div style=\"font-size: 13px;font-weight: bold;color:#FFFFFF;padding-left:8px;padding-top:10px; display: inline-block; margin-left: 10px;\">\n        <img width=\"16\" height=\"16\" align=\"absbottom\" alt=\"\" style=\"margin-right: 5px;\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/license_key.png\">\n        <span style=\"color:#ff2a00\">\n            ");
                    // The value 1 gets the 'about to expire' text. Any other positive value, such
                    // as 2 or 3, gets the 'has expired' text, and both share the renewal link
                    // after them.
                    if (license.AgentLicenseError == 1)
                    {
                        __w.Write("\n                A helpdesk agent license is about to expire.    \n            ");
                    }
                    else
                    {
                        __w.Write("\n                A helpdesk agent license has expired.\n            ");
                    }
                    __w.Write("\n        </span>\n        Renew your license <a href=\"https://www.ralvorix.com/contact-sales/?customer=Current+Customer\" target=\"_blank\" style=\"color: #ffffff; text-decoration: underline\">here</a>.\n    </div>\n");
                }
                // The right-hand notifications area is absolutely positioned in the top bar. In
                // order, it holds: the executed warnings page, the administrator alert icon and
                // panel, the agent badges, and then the avatar block.
                __w.Write("\n    <div style=\"position: absolute; right: 5px; top: 0px;padding-top:6px; padding-right:5px;\" id=\"menunotifications\">\n       \n        ");
                // The warnings page is executed for every user, not only administrators. Like the
                // other Server.Execute calls, its output goes to the response rather than through
                // __w.
                this.Server.Execute(LS.General.PathPrefix() + "MainMaster/WarningsFeaturesInfo.aspx");
                // Only users with administrator permissions get the alert icon. Its badge number
                // is built up in notificationCount before any markup for it is written.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                {
                    // The badge starts with one per scan-server notification, then adds one for
                    // the asset-limit warning and one for the cloud entry. Example: 2
                    // notifications, over the asset limit, one cloud config row and no
                    // SyncServerDown entry give 2 + 1 + 1 = 4.
                    int notificationCount = hdcache.ScanServerNotifications.Count;
                    if (license.AboveAssetLimit(assetCount))
                    {
                        notificationCount++;
                    }
                    // The extra cloud count needs three things: at least one scan-server
                    // notification, none of them SyncServerDown, and at least one cloud config
                    // row. It does not read that row's Status.
                    if (hdcache.ScanServerNotifications.Count > 0 && !hdcache.ScanServerNotifications.Contains(ScanServerNotifications.SyncServerDown) && DsCloudConfig.Rows.Count > 0)
                    {
                        notificationCount++;
                    }
                    // The icon and panel are written if the install is over its asset limit, has
                    // any scan-server notification, or has a first cloud config row whose Status
                    // is in CloudConfigurationErrorStatuses. && binds tighter than ||, so the
                    // row-count and null checks guard only the cloud clause. They run before the
                    // Status cast, so an empty table never reaches Rows[0].
                    if (license.AboveAssetLimit(assetCount) || hdcache.ScanServerNotifications.Count > 0 || DsCloudConfig.Rows.Count > 0 && DsCloudConfig.Rows[0] != null && CloudConfigurationErrorStatuses.Contains((CloudConfigurationStatus)DsCloudConfig.Rows[0]["Status"]))
                    {
                        // The whole alert widget lives inside #scanservernotifications. When the
                        // test above fails, nothing with that ID is written at all.
                        __w.Write("\n               <div style=\"display: inline-block; margin-top: 4px; margin-right: 10px;\" id=\"scanservernotifications\">\n                <a href=\"#\" class=\"scanservernotifications\">\n                    <img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/alert.png\" align=\"absbottom\" alt=\"\" width=\"16\" height=\"16\"/>\n                    <span ");
                        // When the icon shows only because of the cloud status, notificationCount
                        // can still be 0. The span is then written hidden and empty rather than
                        // showing 0.
                        if (notificationCount == 0)
                        {
                            __w.Write("style=\"display: none;\"");
                        }
                        else
                        {
                            __w.Write(" style=\"margin-left: 1px;\" ");
                        }
                        __w.Write(">\n                        ");
                        // A zero count writes an empty string, so the hidden span holds no text;
                        // any positive count is written with int.ToString().
                        __w.Write(notificationCount > 0 ? notificationCount.ToString() : "");
                        // The drop-down panel starts hidden with a fixed minimum and maximum size.
                        // Its arrow is position: fixed at top 28px, right 257px, so it is placed
                        // relative to the viewport, not to the icon.
                        __w.Write("\n                    </span>\n                </a>\n                   <div style=\"min-width: 380px; max-height: 490px; background-color: #f2f2f2; border-radius:5px; display:none;\" id=\"scanservernotificationsdiv\">\n                <p class=\"rightmenuitemarrow\" style=\"background-image: url(");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/tarrow.png); width: 16px; height: 16px; display: block; position: fixed; top: 28px; right: 257px; padding: 0px; margin: 0px; border: none;\"></p>\n               \n                ");
                        // The panel is grouped by every value of the Notification.Category enum,
                        // in enum order. For each category it may write a header, the asset-limit
                        // card, the scan-server cards and a cloud card. The loop variable is typed
                        // object, so every use casts it back to the enum.
                        foreach (object category in Enum.GetValues(typeof(LS.Enums.Notification.Category)))
                        {
                            // A category header is written when the category is Notification and
                            // the install is over its asset limit, or when at least one
                            // scan-server notification carries that category. A category with
                            // neither gets no header from this test.
                            if ((LS.Enums.Notification.Category)category == LS.Enums.Notification.Category.Notification && license.AboveAssetLimit(assetCount) ||
                                hdcache.ScanServerNotifications.Where((Func<LS.Models.Notification, bool>)delegate(LS.Models.Notification x)
                                {
                                    return x.Category == (LS.Enums.Notification.Category)category;
                                }).Count() > 0)
                            {
                                // The header text is the category's GetDescription() value,
                                // HTML-encoded, on a white background to separate the groups.
                                __w.Write("\n                          <p style=\"background-color: #ffffff\">");
                                __w.Write(HttpUtility.HtmlEncode(((LS.Enums.Notification.Category)category).GetDescription()));
                                __w.Write("</p>   \n                         ");
                            }
                            // The asset-limit card is tied to the Notification category. It
                            // appears under that category's header and before any scan-server
                            // cards of the same category.
                            if ((LS.Enums.Notification.Category)category == LS.Enums.Notification.Category.Notification && license.AboveAssetLimit(assetCount))
                            {
                                // The card reuses the NotificationBorderError class, the same
                                // class a scan-server notification with Criticality 'Error' gets
                                // from the string join below.
                                __w.Write("\n                    <article>\n                        <table  id=\"aboveAssetLimitTable\" style=\"background-color: #f2f2f2; width: 100%; border-spacing: 5px; border-collapse: separate\">\n                            <tr>\n                                <td class=\"NotificationBorderError\">\n                                    <table style=\"width: 100%\">\n                                        <tr id=\"aboveassetlimitdetails\">\n                                            <td style=\"padding-top: 10px; padding-bottom: 10px\">\n                                                <img alt=\"\" src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/Error.png\" width=\"30\" height=\"30\" />\n                                            </td>\n                                            <td style=\"vertical-align: middle;\">\n                                                <dl>\n                                                    <dd class=\"notificationTitle\">\n                                                        <strong>Asset limit reached</strong>\n                                                    </dd>\n                                                    <dd class=\"notificationDescription\">You've reached your asset limit. To continue scanning, please upgrade your license.\n                                                    </dd>\n                                                </dl>\n                                            </td>\n                                            <td></td>\n                                        </tr>\n                                        <tr id=\"aboveassetlimitlinks\">\n                                            <td colspan=\"3\">\n                                                <table>\n                                                    <tr>\n                                                        <td>\n                                                            <table>\n                                                                <tr>\n                                                                    <td><a href=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("Configuration\" target=\"_blank\" class=\"btn\"><b>View license</b></a></td>\n                                                                    <td><a href=\"https://ralvorix.com/upgradelicense/limit");
                                // The upgrade link's path ends in 'limitexceeded' when
                                // Above10PercentOfAssetLimitMargin(assetCount) returns true, and
                                // in 'limitreached' otherwise. The two literals are HTML-encoded,
                                // which leaves them unchanged.
                                __w.Write(HttpUtility.HtmlEncode(license.Above10PercentOfAssetLimitMargin(assetCount) ? "exceeded" : "reached"));
                                __w.Write("?data=");
                                // FeatureWarningQuerystring becomes the data parameter after HTML
                                // encoding only. It is not URL-encoded here, so whatever it holds
                                // goes into the URL as is.
                                __w.Write(HttpUtility.HtmlEncode(FeatureWarningQuerystring));
                                __w.Write("\" target=\"_blank\" class=\"btn\"><b>Upgrade</b></a></td>\n                                                                </tr>\n                                                            </table>\n                                                        </td>\n                                                    </tr>\n                                                </table>\n                                            </td>\n                                        </tr>\n                                    </table>\n                                </td>\n                            </tr>\n                        </table>\n                    </article>\n                ");
                            }
                            // Each Where here re-enumerates hdcache.ScanServerNotifications with
                            // the same category predicate. It is used for the header test, this
                            // test and the list built below.
                            if (hdcache.ScanServerNotifications.Where((Func<LS.Models.Notification, bool>)delegate(LS.Models.Notification x)
                                {
                                    return x.Category == (LS.Enums.Notification.Category)category;
                                }).Count() > 0)
                            {
                                // Each category with matches gets its own scrolling article. The
                                // table opened here is closed by the literal after the loop,
                                // whether or not the inner count test passes.
                                __w.Write(" \n                    \n                <article style=\"overflow-y: auto; overflow-x: hidden;\">\n                    <table style=\"border-collapse: collapse; width: 100%;\">\n                        <tbody>\n                            ");
                                if (hdcache.ScanServerNotifications.Count > 0)
                                {
                                    // The matching notifications are copied into a new list sorted
                                    // by Title, ascending, using the default string comparer.
                                    // Later changes to the cache do not affect this copy.
                                    System.Collections.Generic.List<LS.Models.Notification> notifications = new System.Collections.Generic.List<LS.Models.Notification>(hdcache.ScanServerNotifications.Where((Func<LS.Models.Notification, bool>)delegate(LS.Models.Notification x)
                                    {
                                        return x.Category == (LS.Enums.Notification.Category)category;
                                    }).OrderBy((Func<LS.Models.Notification, string>)delegate(LS.Models.Notification x)
                                    {
                                        return x.Title;
                                    }));
                                    // The list is walked from the last index down, so cards appear
                                    // in descending title order. Example: titles B, A, C sort to
                                    // A, B, C and then render as C, B, A.
                                    for (int index = notifications.Count - 1; index > -1; index--)
                                    {
                                        // Every card is its own nested table with separated
                                        // borders. The cell class is completed on the next line
                                        // from the notification's Criticality.
                                        __w.Write("\n                                        <table style=\"background-color: #f2f2f2; width: 100%; border-spacing: 5px; border-collapse: separate\">\n                                            <tr>\n                                                <td class=\"NotificationBorder");
                                        // Criticality is appended to the literal class stem
                                        // NotificationBorder. Example: the value 'Error' yields
                                        // NotificationBorderError.
                                        __w.Write(HttpUtility.HtmlEncode(notifications[index].Criticality));
                                        __w.Write("\">\n                                                    <table style=\"width: 100%\">\n                                                        <tr id=\"serverErrorDetails\">\n                                                            <td style=\"padding-top: 10px; padding-bottom: 10px\">\n                                                                <img alt=\"\" src=\"");
                                        // Icon is used as the whole src, without PathPrefix, so it
                                        // has to be a URL that resolves on its own.
                                        __w.Write(HttpUtility.HtmlEncode(notifications[index].Icon));
                                        __w.Write("\" width=\"30\" height=\"30\" />\n                                                            </td>\n                                                            <td  style=\"vertical-align: middle;\">\n                                                                <dl>\n                                                                    <dd class=\"notificationTitle\">\n                                                                        <strong>");
                                        __w.Write(HttpUtility.HtmlEncode(notifications[index].Title));
                                        __w.Write("</strong>\n                                                                    </dd>\n                                                                    <dd class=\"notificationDescription\">\n                                                                        ");
                                        __w.Write(notifications[index].FullDescription);
                                        __w.Write("\n                                                                    </dd>\n                                                                </dl>\n                                                            </td>  \n                                                            <td>\n                                                            </td>\n                                                        </tr>\n                                                        <tr id=\"serverErrorLinks\">\n                                                            <td colspan=\"3\">\n                                                                <table>\n                                                                    <tr>\n                                                                        <td>\n                                                                            <table>\n                                                                                <tr>\n                                                                                    ");
                                        // The More info button appears only when KbUrl has
                                        // non-whitespace text, and View config only when MenuUrl
                                        // does. A notification with neither gets an empty link
                                        // row.
                                        if (!string.IsNullOrWhiteSpace(notifications[index].KbUrl))
                                        {
                                            __w.Write(" \n                                                                                        <td><a href=\"");
                                            __w.Write(HttpUtility.HtmlEncode(notifications[index].KbUrl));
                                            // When Tracking is true, '?data=' and the
                                            // feature-warning query string are appended straight
                                            // after KbUrl. A KbUrl that already carries a query
                                            // string therefore ends up with a second '?'.
                                            if (notifications[index].Tracking)
                                            {
                                                __w.Write("?data=");
                                                __w.Write(HttpUtility.HtmlEncode(FeatureWarningQuerystring));
                                            }
                                            __w.Write("\" target=\"_blank\" class=\"btn\"><b>More info</b></a></td>\n                                                                                    ");
                                        }
                                        if (!string.IsNullOrWhiteSpace(notifications[index].MenuUrl))
                                        {
                                            __w.Write("  \n                                                                                        <td><a href=\"");
                                            // MenuUrl is HTML-encoded and used as a full href, so
                                            // it is not prefixed with PathPrefix either.
                                            __w.Write(HttpUtility.HtmlEncode(notifications[index].MenuUrl));
                                            __w.Write("\" target=\"_blank\" class=\"btn\"><b>View config</b></a></td>\n                                                                                    ");
                                        }
                                        __w.Write("\n                                                                                </tr>\n                                                                            </table>\n                                                                        </td>\n                                                                    </tr>\n                                                                </table>\n                                                            </td>\n                                                        </tr>\n                                                    </table>\n                                                </td>\n                                            </tr>\n                                        </table>\n                        ");
                                    }
                                }
                                // Closes the tbody, table and article opened for this category's
                                // scan-server cards.
                                __w.Write("\n                        </tbody>\n                    </table>\n                </article>\n                    ");
                            }
                            // The cloud card is written under the Cloud category only. It also
                            // needs a first cloud config row whose Status is in the error set. It
                            // writes its own category header, separate from the header test at the
                            // top of the loop.
                            if ((LS.Enums.Notification.Category)category == LS.Enums.Notification.Category.Cloud && DsCloudConfig.Rows.Count > 0 && DsCloudConfig.Rows[0] != null && CloudConfigurationErrorStatuses.Contains((CloudConfigurationStatus)DsCloudConfig.Rows[0]["Status"]))
                            {
                                __w.Write("\n                                <p style=\"background-color: #ffffff\">");
                                __w.Write(HttpUtility.HtmlEncode(((LS.Enums.Notification.Category)category).GetDescription()));
                                // The card uses the NotificationBorderError class and the
                                // Error.png icon, the same look as the asset-limit card.
                                __w.Write("</p>   \n            \n                                <article style=\"overflow-y: auto; overflow-x: hidden;\">\n                                    <table style=\"border-collapse: collapse; width: 100%;\">\n                                        <tbody>\n                                            <table style=\"background-color: #f2f2f2; width: 100%; border-spacing: 5px; border-collapse: separate\">\n                                                <tr>\n                                                    <td class=\"NotificationBorderError\">\n                                                        <table style=\"width: 100%\">\n                                                            <tr id=\"cloudConfigErrorDetails\">\n                                                                <td style=\"padding-top: 10px; padding-bottom: 10px\">\n                                                                    <img alt=\"\" src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/Error.png\" width=\"30\" height=\"30\" />\n                                                                </td>\n                                                                <td style=\"vertical-align: middle;\">\n                                                                    <dl>\n                                                                        <dd class=\"notificationTitle\">\n                                                                            <strong>Configuration Error</strong>\n                                                                        </dd>\n                                                                        <dd class=\"notificationDescription\">\n                                                                            ");
                                // Every occurrence of 'ERROR: ' is removed from the feedback text
                                // before HTML encoding. Example: 'ERROR: Token rejected' is
                                // displayed as 'Token rejected'.
                                __w.Write(HttpUtility.HtmlEncode(DsCloudConfig.Rows[0]["FeedbackMessage"].ToString().Replace("ERROR: ", "")));
                                __w.Write("\n                                                                        </dd>\n                                                                    </dl>\n                                                                </td>  \n                                                                <td>\n                                                                </td>\n                                                            </tr>\n                                                            <tr id=\"cloudConfigErrorLinks\">\n                                                                <td colspan=\"3\">\n                                                                    <table>\n                                                                        <tr>\n                                                                            <td>\n                                                                                <table>\n                                                                                    <tr>\n                                                                                        <td>\n                                                                                            <a href=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("Configuration/");
                                // The route name literal goes through HtmlEncode, which leaves it
                                // unchanged. The same route segment is used for every link to the
                                // cloud linking page in this method.
                                __w.Write(HttpUtility.HtmlEncode("LinkWithCloudSite"));
                                __w.Write("/\" target=\"_blank\" class=\"btn\"><b>View config</b></a>\n                                                                                        </td>\n                                                                                    </tr>\n                                                                                </table>\n                                                                            </td>\n                                                                        </tr>\n                                                                    </table>\n                                                                </td>\n                                                            </tr>\n                                                    </table>\n                                                </td>\n                                            </tr>\n                                        </table>\n                                    </tbody>\n                                </table>\n                            </article>\n                     ");
                            }
                        }
                        // Closes the hidden panel and the #scanservernotifications wrapper. This
                        // sits inside the visibility test, so no empty wrapper is written when
                        // there is nothing to show.
                        __w.Write("\n                     </div>\n            </div>\n                ");
                    }
                }
                // The three agent badges (unassigned tickets, notifications, events) are written
                // only for helpdesk agents. Non-agents get none of these IDs in the page.
                if (LS.User.Current().IsAgent())
                {
                    __w.Write("\n            \n\n            <div style=\"display: inline-block; margin-top: 4px; margin-right: 10px;\" id=\"unassignedtickets\">\n                <a href=\"#\" class=\"unassignedtickets\"><img alt=\"unassignedtickets\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/full-star.png\" align=\"absbottom\" alt=\"\" width=\"16\" height=\"16\"/>\n                    <span ");
                    // With zero unassigned tickets, the count span is written hidden; any other
                    // count gets a 1px left margin instead.
                    if (hdcache.Unassigned.Count == 0)
                    {
                        __w.Write("style=\"display: none;\"");
                    }
                    else
                    {
                        __w.Write("style=\"margin-left: 1px;\"");
                    }
                    __w.Write(">\n                        ");
                    // A zero count writes an empty string. Otherwise the dictionary's Count is
                    // written, so the badge reflects the cache size at render time.
                    __w.Write(hdcache.Unassigned.Count > 0 ? hdcache.Unassigned.Count.ToString() : "");
                    __w.Write("\n                    </span>\n                </a>\n                <div style=\"display: none;border-radius:5px\" id=\"unassignedticketsdiv\">\n                    <p class=\"rightmenuitemarrow\" style=\"background-image: url(");
                    __w.Write(LS.General.PathPrefix());
                    // Each badge panel has its own fixed arrow offset: right 212px here, and 177px
                    // for both the notifications and the events panels.
                    __w.Write("images/tarrow.png); width: 16px; height: 16px; display: block; position: fixed; top: 28px; right: 212px; padding: 0px; margin: 0px; border: none;\"></p>\n                    <p>");
                    // Tr.Do is asked for the HTMLEncode variant of the translated label, so its
                    // output is written without a further HttpUtility call.
                    __w.Write(LS.Tr.Do("Unassigned tickets", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write(":</p>\n                    <div>\n                        <table cellpadding=\"1\" style=\"width: 100%;\">\n                            <tbody>\n                                ");
                    if (hdcache.Unassigned.Count > 0)
                    {
                        // Unassigned tickets are listed newest first. The cache values are copied
                        // to a list and ordered by Date, descending.
                        System.Collections.Generic.List<LS.Models.Helpdesk.UnassignedNotification> unassigned = hdcache.Unassigned.Values.ToList().OrderByDescending((Func<LS.Models.Helpdesk.UnassignedNotification, DateTime>)delegate(LS.Models.Helpdesk.UnassignedNotification x)
                        {
                            return x.Date;
                        }).ToList();
                        foreach (LS.Models.Helpdesk.UnassignedNotification ticket in unassigned)
                        {
                            // Each row carries the ticket ID twice: in rel as 'hdi||<id>', next to
                            // class popup, and in data-tid.
                            __w.Write("\n                                        <tr class=\"popup\" rel=\"hdi||");
                            __w.Write(ticket.TicketID);
                            __w.Write("\" data-tid=\"");
                            __w.Write(ticket.TicketID);
                            // The leading star image is the same full-star icon used on the badge,
                            // so every row matches the badge it came from.
                            __w.Write("\">\n                                            <td valign=\"top\"><img style=\"margin: 1px 7px 7px;\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            // The ticket link sits inside the popup row, so a click on it reaches
                            // both the link and the row unless a handler stops the event from
                            // bubbling.
                            __w.Write("images/full-star.png\" alt=\"New\"/></td>\n\t                                        <td width=\"100%\">\n\t                                            <a class=\"stoppropagation\" style=\"display: block;\" href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("helpdesk/Ticket.aspx?tid=");
                            __w.Write(ticket.TicketID);
                            __w.Write("\"><b style=\"width: 100%;\">#");
                            __w.Write(ticket.TicketID);
                            __w.Write(": ");
                            __w.Write(HttpUtility.HtmlEncode(ticket.Subject));
                            __w.Write("</b>\n\t                                            <div style=\"margin-top: 5px; color:");
                            __w.Write(ticket.TicketType.Color);
                            __w.Write(";\"><img align=\"absbottom\" alt=\"\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("helpdesk/icons/");
                            __w.Write(ticket.Icon);
                            __w.Write("\"/>&nbsp;");
                            __w.Write(HttpUtility.HtmlEncode(ticket.TicketType.Name));
                            __w.Write("</div>\n\t                                                <div style=\"font-size: 11px; margin-top: 5px;\">@");
                            // Ticket dates are formatted with the current user's DateTimeFormat
                            // pattern, so each viewer sees their own date style.
                            __w.Write(ticket.Date.ToString(LS.User.Current().DateTimeFormat));
                            // A 5px colored strip at the right shows the ticket priority. The dot
                            // inside uses the same color as the background, so only the strip is
                            // visible.
                            __w.Write("</div>\n\t                                            </a>\n\t                                        </td>\n\t                                        <td height=\"100%\"><div style=\"min-height: 56px; height: 100%; width: 5px; height: 100%; background-color: ");
                            __w.Write(ticket.Priority.Color);
                            __w.Write("; color: ");
                            __w.Write(ticket.Priority.Color);
                            __w.Write("; margin: 0px;\">.</div>\n\t                                        </td>\n                                        </tr>\n                                    ");
                        }
                    }
                    else
                    {
                        __w.Write("\n                                       <tr><td>");
                        // An empty cache yields a single translated 'No new tickets.' row instead
                        // of an empty table.
                        __w.Write(LS.Tr.Do("No new tickets", Tr.TranslationEncoding.HTMLEncode));
                        __w.Write(".</td></tr>\n                                   ");
                    }
                    // The notifications badge writes its count and a table. Apart from the 'No
                    // notifications.' row, this method writes no notification rows into that
                    // table.
                    __w.Write(" \n                            </tbody>\n                        </table>\n                    </div>\n                </div>\n            </div>\n            \n            <div style=\"display: inline-block; margin-top: 4px; margin-right: 10px;\" id=\"notifications\">\n                <a href=\"#\" class=\"notifications\"><img alt=\"notifications\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/notification.png\" align=\"absbottom\" alt=\"\" width=\"16\" height=\"16\"/>\n                    <span ");
                    // Unlike the unassigned badge, a nonzero count writes no style attribute at
                    // all, so the span's look comes only from the stylesheet.
                    if (hdcache.Notifications.Count == 0)
                    {
                        __w.Write("style=\"display: none;\"");
                    }
                    __w.Write(">");
                    // The count is the size of hdcache.Notifications at render time; zero writes
                    // an empty string.
                    __w.Write(hdcache.Notifications.Count > 0 ? hdcache.Notifications.Count.ToString() : "");
                    __w.Write("</span>\n                </a>\n\n                <div style=\"display: none;border-radius:5px\" id=\"notificationsdiv\">\n                    <p class=\"rightmenuitemarrow\" style=\"background-image: url(");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/tarrow.png); width: 16px; height: 16px; display: block; position: fixed; top: 28px; right: 177px; padding: 0px; margin: 0px; border: none;\"></p>\n                    <p>");
                    // The panel title is followed by a Clear all link with id
                    // clearallnotifications and href '#'. It has no page target of its own.
                    __w.Write(LS.Tr.Do("Notifications", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write(": <a style=\"float: right; margin-right: 10px; font-size: 12px; margin-top: -5px; color: #000000;\" href=\"#\" id=\"clearallnotifications\" class=\"btn\">");
                    __w.Write(LS.Tr.Do("Clear all", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</a></p>\n                    <div>\n                        <table cellpadding=\"0\" style=\"width: 100%; border-collapse: collapse;\">\n                            <tbody>\n                                ");
                    // The placeholder row is written only for an empty collection. For a non-empty
                    // one, the tbody is closed right away with no rows.
                    if (hdcache.Notifications.Count == 0)
                    {
                        __w.Write("\n                                    <tr><td style=\"padding-left: 5px\">");
                        __w.Write(LS.Tr.Do("No notifications", Tr.TranslationEncoding.HTMLEncode));
                        __w.Write(".</td></tr>  \n                                ");
                    }
                    __w.Write("\n                            </tbody>\n                        </table>\n                    </div>\n                </div>\n            </div>\n            \n            ");
                    // The events badge needs the Taskmanagement role as well as agent status.
                    // Without it, a hidden, empty #eventreminders div is written in its place.
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.Taskmanagement))
                    {
                        __w.Write("\n                <div style=\"display: inline-block; margin-top: 4px; margin-right: 10px;\" id=\"eventreminders\">\n                    <a href=\"#\" class=\"eventreminders\"><img alt=\"tasks\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/date-white.png\" align=\"absbottom\" alt=\"\" width=\"16\" height=\"16\"/>\n                        <span ");
                        // A zero reminder count hides the span. Any other count leaves the span
                        // without a style attribute, as with the notifications badge.
                        if (hdcache.EventReminders.Count == 0)
                        {
                            __w.Write("style=\"display: none;\"");
                        }
                        __w.Write(">");
                        // This arrow uses the same right: 177px offset as the notifications panel
                        // arrow.
                        __w.Write(hdcache.EventReminders.Count > 0 ? hdcache.EventReminders.Count.ToString() : "");
                        __w.Write("</span>\n                    </a>\n\n                <div style=\"display: none; opacity: 1;border-radius:5px\" id=\"eventremindersdiv\">\n                        <p class=\"rightmenuitemarrow\" style=\"background-image: url(");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/tarrow.png); width: 16px; height: 16px; display: block; position: fixed; top: 28px; right: 177px; padding: 0px; margin: 0px; border: none;\"></p>\n                        <p>");
                        __w.Write(LS.Tr.Do("Events", Tr.TranslationEncoding.HTMLEncode));
                        __w.Write(":</p>\n                        <div>\n                            <table cellpadding=\"0\" style=\"width: 100%;\">\n                                <tbody>\n                                    ");
                        if (hdcache.EventReminders.Count == 0)
                        {
                            __w.Write("\n                                            <tr><td style=\"padding-left: 5px\">");
                            __w.Write(LS.Tr.Do("No events", Tr.TranslationEncoding.HTMLEncode));
                            __w.Write("</td></tr>  \n                                    ");
                        }
                        // With no reminders this loop runs zero times and only the 'No events' row
                        // exists. With reminders, the placeholder is not written.
                        foreach (LS.Models.Helpdesk.EventNotification reminder in hdcache.EventReminders)
                        {
                            // Rows get CSS class reminder when ReminderTypes contains Reminder,
                            // and eventInfo otherwise. The same flag picks which of the two row
                            // layouts below is written.
                            string reminderClass = reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.Reminder) ? "reminder" : "eventInfo";
                            __w.Write("\n\t                                    <tr title=\"");
                            // The event title is written with HtmlAttributeEncode because it lands
                            // inside the title attribute. Elsewhere it is written with HtmlEncode
                            // as element text.
                            __w.Write(HttpUtility.HtmlAttributeEncode(reminder.Event.Title));
                            __w.Write("\" ");
                            // Removed events, with EventRemoved or RemovedCleared, are not
                            // clickable: they get class removedevent, a default cursor and no
                            // data-id or rel. Live events get popup, data-id and rel 'cal||<id>'.
                            if (!reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.EventRemoved) && !reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.RemovedCleared))
                            {
                                __w.Write("class=\"popup eventRow ");
                                // reminderClass is always one of two literals, so encoding it
                                // leaves it unchanged. It is combined with eventRow in both
                                // branches.
                                __w.Write(HttpUtility.HtmlEncode(reminderClass));
                                __w.Write("\" data-id=\"");
                                __w.Write(reminder.Event.EventID);
                                __w.Write("\" rel=\"cal||");
                                __w.Write(reminder.Event.EventID);
                                __w.Write("\"");
                            }
                            else
                            {
                                __w.Write("class=\"removedevent eventRow ");
                                __w.Write(HttpUtility.HtmlEncode(reminderClass));
                                __w.Write("\" style=\"cursor: default; background-color: #ffffff;\"");
                            }
                            __w.Write(">\n                                            <td valign=\"top\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/date");
                            // Icon choice: a non-reminder entry uses _delete for EventRemoved and
                            // _edit otherwise; a reminder uses _repeat for a repeating event and
                            // no suffix otherwise. A RemovedCleared entry without EventRemoved
                            // therefore gets _edit. Example: a reminder on a weekly event gives
                            // images/date_repeat.png.
                            __w.Write(!reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.Reminder) ? reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.EventRemoved) ? "_delete" : "_edit" : reminder.Event.IsRepeating ? "_repeat" : "");
                            __w.Write(".png\" align=\"absbottom\" width=\"16\" height=\"16\" style=\"padding-top: 1px;\"/></td>\n                                            <td style=\"padding-right: 7px;white-space: nowrap;\">\n                                                ");
                            // The edit link is opened only for live events. Both layouts below
                            // close it under the same condition, which keeps the anchor tags
                            // balanced.
                            if (!reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.EventRemoved) && !reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.RemovedCleared))
                            {
                                __w.Write("\n                                                    <a class=\"stoppropagation\" style=\"display: inline-block;vertical-align: middle; width: 310px;\" href=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("Calendar/Default.aspx?reid=");
                                // The edit link passes the event ID as reid together with edit=1
                                // to the calendar page.
                                __w.Write(reminder.Event.EventID);
                                __w.Write("&edit=1\">\n                                                ");
                            }
                            // Non-reminder entries, which are changes to an event, show title,
                            // start, change type, author and time, plus a clear button. Reminders
                            // use the other layout, with snooze and dismiss controls.
                            if (!reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.Reminder))
                            {
                                __w.Write("\n                                                    <div style=\"display: inline-block;max-width: 310px;width: 310px;vertical-align: middle\">\n                                                        <div>\n                                                            <b style=\"white-space: nowrap;text-overflow: ellipsis;max-width: 310px;overflow: hidden;display: inline-block;\">");
                                __w.Write(HttpUtility.HtmlEncode(reminder.Event.Title));
                                __w.Write("</b>\n                                                        </div>\n                                                        <div style=\"max-width: 310px;\">");
                                // All-day events show the start in DateFormat followed by the
                                // translated '(all day)'; other events use DateTimeFormat.
                                // Repeating events append ', ' and GetRepeatSummary(). Example: an
                                // all-day repeating event gives '<date> (all day), <summary>'.
                                __w.Write((reminder.Event.IsAllDay ? reminder.Event.Start.ToString(LS.User.Current().DateFormat) + " (" + LS.Tr.Do("all day", Tr.TranslationEncoding.HTMLEncode) + ")" : reminder.Event.Start.ToString(LS.User.Current().DateTimeFormat)) + (reminder.Event.IsRepeating ? ", " + reminder.Event.GetRepeatSummary() : ""));
                                __w.Write(" </div>\n                                                        <div style=\"max-width: 310px;white-space: normal\">\n                                                            <b style=\"color: #334499; font-weight: normal;\">\n                                                                ");
                                // TranslateReminderTypes() runs right before ReminderTypeString is
                                // read. The string is written only after this call, so these two
                                // lines must keep this order.
                                reminder.TranslateReminderTypes();
                                // The change-type text is HTML-encoded, then followed by the
                                // translated word 'by' and the author name.
                                __w.Write(HttpUtility.HtmlEncode(reminder.ReminderTypeString));
                                __w.Write(" ");
                                __w.Write(LS.Tr.Do("by", Tr.TranslationEncoding.HTMLEncode));
                                __w.Write(" ");
                                // A reminder with no User shows the translated word 'unknown';
                                // otherwise the user's Name is shown.
                                __w.Write(HttpUtility.HtmlEncode(reminder.User != null ? reminder.User.Name : LS.Tr.Do("unknown", Tr.TranslationEncoding.HTMLEncode)));
                                __w.Write(".       \n                                                            </b>\n                                                            <b style=\"color: #334499; font-weight: normal; font-size: 11px;\">\n                                                                @");
                                // ChangeDate is formatted with the viewer's DateTimeFormat, the
                                // same pattern used for ticket dates.
                                __w.Write(reminder.ChangeDate.ToString(LS.User.Current().DateTimeFormat));
                                __w.Write("\n                                                            </b>\n                                                        </div>\n                                                    </div>\n                                                    ");
                                // Closes the edit link opened above under the identical condition,
                                // before the clear button. That keeps the button outside the link.
                                if (!reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.EventRemoved) && !reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.RemovedCleared))
                                {
                                    __w.Write("\n                                                        </a>\n                                                    ");
                                }
                                // The clear button carries the event ID in data-id and the
                                // reminder ID in data-info, so one button identifies the exact
                                // reminder entry.
                                __w.Write("\n                                                    <div style=\"text-align: right; width: 70px; vertical-align: middle; display: inline-block\">\n                                                        <b class=\"btn checkevent\" style=\"display:inline-block;\" data-id=\"");
                                __w.Write(reminder.Event.EventID);
                                __w.Write("\" data-info=\"");
                                // ReminderID is written as is, with no encoding; it is the only
                                // per-reminder value on the button.
                                __w.Write(reminder.ReminderID);
                                __w.Write("\" title=\"clear\"><img alt=\"\" src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/tick.png\"/></b>\n                                                    </div>\n                                                ");
                            }
                            else
                            {
                                // In the reminder layout the title is capped at 300px, against
                                // 310px in the other layout, to leave room for the snooze row
                                // below it.
                                __w.Write("\n                                                    <b style=\"white-space: nowrap;text-overflow: ellipsis;max-width: 300px;overflow: hidden;display: inline-block;\">");
                                __w.Write(HttpUtility.HtmlEncode(reminder.Event.Title));
                                __w.Write("</b>\n                                                    <div style=\"max-width: 300px;\">");
                                __w.Write((reminder.Event.IsAllDay ? reminder.Event.Start.ToString(LS.User.Current().DateFormat) + " (" + LS.Tr.Do("all day", Tr.TranslationEncoding.HTMLEncode) + ")" : reminder.Event.Start.ToString(LS.User.Current().DateTimeFormat)) + (reminder.Event.IsRepeating ? ", " + reminder.Event.GetRepeatSummary() : ""));
                                __w.Write(" </div>\n                                                    <div style=\"max-width: 300px; ");
                                // The due text turns red once the event start is earlier than the
                                // current server time.
                                if (reminder.Event.Start < DateTime.Now)
                                {
                                    __w.Write("color: red;");
                                }
                                __w.Write("\">");
                                __w.Write(reminder.DueString);
                                __w.Write("</div>\n                                                    ");
                                // As in the other layout, the edit link is closed here only if it
                                // was opened, before the snooze controls are written.
                                if (!reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.EventRemoved) && !reminder.ReminderTypes.Contains(LS.Enums.EventInfoType.RemovedCleared))
                                {
                                    __w.Write("\n                                                        </a>\n                                                    ");
                                }
                                // Each reminder gets its own snooze select. Option values are
                                // minutes, and negative values are labelled as before the event
                                // start.
                                __w.Write("\n                                                    <div style=\"width: 383px;\">\n                                                        <select class=\"snoozeselect stylish\" style=\"width: 175px; float: left;\">\n                                                            ");
                                // The 5- and 10-minutes-before-start options are offered only
                                // while the event has not started yet. Their optgroup carries the
                                // class removableoptgroup.
                                if (reminder.Event.Start > DateTime.Now)
                                {
                                    __w.Write("\n                                                                <optgroup class=\"removableoptgroup\">\n                                                                    <option value=\"-5\">5 ");
                                    // The unit label is the translated 'minutes' lower-cased, so
                                    // the option text reads like '5 minutes before start'.
                                    __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                    __w.Write(" ");
                                    __w.Write(LS.Tr.Do("before start", Tr.TranslationEncoding.HTMLEncode));
                                    __w.Write("</option>\n                                                                    <option value=\"-10\">10 ");
                                    __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                    __w.Write(" ");
                                    __w.Write(LS.Tr.Do("before start", Tr.TranslationEncoding.HTMLEncode));
                                    __w.Write("</option>\n                                                                </optgroup>\n                                                            ");
                                }
                                // The later optgroups have a dashed label as a visual separator
                                // and hold only positive snooze times.
                                __w.Write("\n                                                            <optgroup label=\"--------------------\">\n                                                                <option value=\"5\">5 ");
                                __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                                <option value=\"10\">10 ");
                                __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                                <option value=\"15\">15 ");
                                __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                                <option value=\"30\">30 ");
                                __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                            </optgroup>\n                                                            <optgroup label=\"--------------------\">\n                                                                ");
                                // hours += hours doubles the value each pass: 1, 2, 4, 8. That
                                // gives options of 60, 120, 240 and 480 minutes. At 16 the test
                                // hours < 9 fails and the loop ends.
                                for (int hours = 1; hours < 9; hours += hours)
                                {
                                    __w.Write("\n                                                                    <option value=\"");
                                    // The option value is minutes (hours * 60) and the text is the
                                    // hour count. Example: hours = 4 gives value 240 with text '4
                                    // hours'.
                                    __w.Write(hours * 60);
                                    __w.Write("\">");
                                    __w.Write(hours);
                                    __w.Write(" ");
                                    __w.Write(LS.Tr.Do("hours", Tr.TranslationEncoding.HTMLEncode));
                                    __w.Write("</option>    \n                                                                ");
                                }
                                // After the hour steps come fixed minute values: 720 for half a
                                // day, 1440 to 5760 for one to four days, and 10080 and 20160 for
                                // one and two weeks.
                                __w.Write("\n                                                                <option value=\"720\">0.5 ");
                                __w.Write(LS.Tr.Do("days", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                            </optgroup>\n                                                            <optgroup label=\"--------------------\">\n                                                                <option value=\"1440\">1 ");
                                __w.Write(LS.Tr.Do("day", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                                <option value=\"2880\">2 ");
                                __w.Write(LS.Tr.Do("days", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                                <option value=\"4320\">3 ");
                                __w.Write(LS.Tr.Do("days", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                                <option value=\"5760\">4 ");
                                __w.Write(LS.Tr.Do("days", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                            </optgroup> \n                                                            <optgroup label=\"--------------------\">\n                                                                <option value=\"10080\">1 ");
                                __w.Write(LS.Tr.Do("week", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                __w.Write("</option>\n                                                                <option value=\"20160\">2 ");
                                __w.Write(LS.Tr.Do("weeks", Tr.TranslationEncoding.HTMLEncode).ToLower());
                                // The Snooze control is a div whose rel holds the event ID, not
                                // the reminder ID. The select it sits next to has no ID of its
                                // own.
                                __w.Write("</option>\n                                                            </optgroup>\n                                                        </select>\n                                                        <div style=\"margin-left: 5px; float: left;\" href=\"#\" rel=\"");
                                __w.Write(reminder.Event.EventID);
                                __w.Write("\" class=\"snoozeevent btn\"><b style=\"font-weight: normal;\">");
                                __w.Write(LS.Tr.Do("Snooze", Tr.TranslationEncoding.HTMLEncode));
                                // Dismiss is also a div with rel set to the event ID, floated
                                // right within the same 383px row.
                                __w.Write("</b></div>\n                                                        <div style=\"text-align: right; float: right;\">\n                                                            <div href=\"#\" rel=\"");
                                __w.Write(reminder.Event.EventID);
                                __w.Write("\" class=\"dismissevent btn\">\n                                                                <b style=\"font-weight: normal;\">");
                                __w.Write(LS.Tr.Do("Dismiss", Tr.TranslationEncoding.HTMLEncode));
                                __w.Write("</b>\n                                                            </div>\n                                                        </div>\n                                                    </div>\n                                                ");
                            }
                            __w.Write("\n                                            </td>\n                                            <td><div style=\"width: 10px;\">&nbsp;</div></td>\n                                        </tr>\n                                    ");
                        }
                        __w.Write("\n                                </tbody>\n                            </table>\n                        </div>\n                    </div>\n                </div>\n            ");
                    }
                    else
                    {
                        // Without Taskmanagement, an empty and hidden #eventreminders element is
                        // written, so the ID still exists in the page.
                        __w.Write("\n                <div style=\"display: none; margin-top: 8px; margin-right: 11px; width: 20px; visibility: hidden;\" id=\"eventreminders\"></div>\n            ");
                    }
                }
                // The avatar, the inactive marker, the display name and the user menu are written
                // for every signed-in user, after any agent badges.
                __w.Write("\n        <div style=\"display: inline-block;\">\n            <img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Thumbnail.aspx?user=");
                // The user name and domain are URL-encoded as query values and joined with &amp;,
                // the HTML-escaped form of & inside an attribute.
                __w.Write(HttpUtility.UrlEncode(LS.User.Current().UserName));
                __w.Write("&amp;domain=");
                // The size=22 parameter matches the 22 by 22 box the img is given below.
                __w.Write(HttpUtility.UrlEncode(LS.User.Current().UserDomain));
                __w.Write("&amp;size=22&amp;");
                // The image version string is appended as a bare query fragment after "&amp;",
                // probably so that a changed avatar gets a new URL.
                __w.Write(LS.WS.HelpdeskActions.GetUserImageVersion(LS.User.Current().UserId.ToString(), LS.User.Current().UserDomain, LS.User.Current().UserName));
                __w.Write("\" width=\"22\" height=\"22\" class=\"avatar\" style=\"float: left;\"/>\n            ");
                // Application state 'hdsetup' must hold a DataTable with at least one row, and its
                // disablehelpdesk column is cast straight to bool. With the helpdesk enabled and
                // the user Inactive, a red cross is drawn over the 22px avatar by positioning a
                // 24px image at left -24px.
                if (!(bool)((System.Data.DataTable)this.Application["hdsetup"]).Rows[0]["disablehelpdesk"] && LS.User.Current().Inactive)
                {
                    __w.Write("\n                <span style=\"position: relative; float: left;\"><img alt=\"I\" title=\"");
                    __w.Write(LS.Tr.Do("Inactive helpdesk agent", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/crossover_red.png\" style=\"position: absolute; left: -24px; top: 0px;\" width=\"24\" height=\"24\"/></span>    \n            ");
                }
                __w.Write("\n            <div style=\"float:left;margin-left:4px;padding-top:6px;\"> \n                <span style=\"color: #cccccc; float: left;\"><b>");
                // The display name is HTML-encoded, while the user name and domain above were
                // URL-encoded for the query.
                __w.Write(HttpUtility.HtmlEncode(LS.User.Current().Displayname));
                // The gear button has href '#' and is followed by the empty, hidden
                // #userdetailsdiv. The data-cy attribute gives the button a selector separate from
                // its ID.
                __w.Write("</b></span>\n                <a id=\"userdetails\" class=\"btn\" href=\"#\" data-cy=\"userdetails\"><img width=\"18\" height=\"18\" alt=\"\" src=\"");
                __w.Write(LS.General.PathPrefix());
                // Closes the first bar and opens the second, 33px bar. That bar holds the
                // scan-server flyouts and the main menu.
                __w.Write("images/gearb24.png\" align=\"absbottom\"/>&nbsp;<span class=\"unicodefont\">&#x25BE;</span></a>\n              <div id=\"userdetailsdiv\" style=\"display: none;\"></div>\n            </div>\n        </div>\n    </div>\n</div>\n\n<div class=\"topbar\" style=\"background-image: url(");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/bar2.png);background-repeat: repeat-x; height: 33px;\">\n<div>\n    ");
                if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled())
                {
                    // The per-server flyout tables are written only when there is more than one
                    // scan server. With one server the menu items link straight to their page, and
                    // no arrow icon is added.
                    if (ScanServers.Rows.Count > 1)
                    {
                        // The white filler div at left -9px holds dots written in white on white,
                        // so it takes up space without showing text.
                        __w.Write("\n            <div style=\"z-index: 1001\" id=\"scanningtargetstbl\">\n                <div style=\"color: #ffffff; background-color: #ffffff; position: absolute; left: -9px; top: 5px; height: 20px;\">\n                    .....\n                </div>\n                <table style=\"background-color: #ffffff; ");
                        // With more than seven servers every column table gets a fixed height of
                        // 150px, so all columns have the same height.
                        if (ScanServers.Rows.Count > 7)
                        {
                            __w.Write("height: 150px;");
                        }
                        __w.Write("\">\n                    ");
                        // serverIndex counts servers written so far, starting at 0, and drives
                        // both the column split and the padding.
                        int serverIndex = 0;
                        foreach (DataRow server in ScanServers.Rows)
                        {
                            // Rows are split into columns of seven. Before each server whose
                            // zero-based index is a nonzero multiple of 7, the current table is
                            // closed and a new one opened.
                            if (serverIndex != 0 && serverIndex % 7 == 0)
                            {
                                // Every new column table repeats the same height rule as the first
                                // one, so all columns match.
                                __w.Write("\n                            </table>\n                            <table style=\"background-color: #ffffff; ");
                                if (ScanServers.Rows.Count > 7)
                                {
                                    __w.Write("height: 150px;");
                                }
                                __w.Write("\">\n                        ");
                            }
                            __w.Write("\n                        <tr>\n                            <td>&nbsp;</td>\n                            <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/magnifier.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                            <td class=\"stippel\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Scanning/ScanningMethods/Default.aspx?server=");
                            // The server name is URL-encoded for the query and then HTML-encoded
                            // for the attribute. The visible text is HTML-encoded only.
                            __w.Write(HttpUtility.HtmlEncode(HttpUtility.UrlEncode(server["Servername"].ToString())));
                            __w.Write("\">");
                            __w.Write(HttpUtility.HtmlEncode(server["Servername"]));
                            __w.Write("</a></td>\n                            <td>&nbsp;</td>\n                        </tr> \n                    ");
                            serverIndex++;
                            // After the last server, and only when there are more than seven, the
                            // final column is padded with blank rows until the index reaches the
                            // next multiple of 7. Example: 10 servers leave index 10, so rows 10
                            // to 13 are padded and the second column also has 7 rows.
                            if (serverIndex == ScanServers.Rows.Count && ScanServers.Rows.Count > 7)
                            {
                                for (; serverIndex % 7 != 0; serverIndex++)
                                {
                                    __w.Write("\n                            <tr>\n                                <td>&nbsp;</td>\n                                <td>&nbsp;</td>\n                                <td>&nbsp;</td>\n                                <td>&nbsp;</td>\n                            </tr> \n                            ");
                                }
                            }
                        }
                        // Closes the last column table and the #scanningtargetstbl wrapper.
                        __w.Write("\n                </table> \n            </div> \n        ");
                    }
                    if (ScanServers.Rows.Count > 1)
                    {
                        // The asset radar table starts counting at 1 because its first row is the
                        // fixed 'All Scanservers' entry, so the first column split comes after six
                        // servers. Example: 10 servers give All plus 6 in the first column, then 4
                        // servers and 3 blank rows in the second.
                        int radarIndex = 1;
                        __w.Write("\n        <div style=\"z-index: 1001\" id=\"assetradartbl\">\n            <div style=\"color: #ffffff; background-color: #ffffff; position: absolute; left: -9px; top: 5px; height: 20px;\">\n                .....\n            </div>\n            <table style=\"background-color: #ffffff; ");
                        if (ScanServers.Rows.Count > 7)
                        {
                            __w.Write("height: 150px;");
                        }
                        __w.Write("\">\n                <tr>\n                    <td>&nbsp;</td>\n                    <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/magnifier.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                    <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        // The 'All Scanservers' row links to the radar page with no server
                        // parameter.
                        __w.Write("Scanning/AssetRadar/Default.aspx\">All Scanservers</a></td>\n                    <td>&nbsp;</td>\n                </tr>\n                ");
                        foreach (DataRow server in ScanServers.Rows)
                        {
                            // radarIndex starts at 1 and only increases, so the nonzero part of
                            // this test always holds here; the split depends only on the modulo.
                            if (radarIndex != 0 && radarIndex % 7 == 0)
                            {
                                __w.Write("\n                    </table>\n            <table style=\"background-color: #ffffff; ");
                                if (ScanServers.Rows.Count > 7)
                                {
                                    __w.Write("height: 150px;");
                                }
                                __w.Write("\">\n                ");
                            }
                            // Each server row links to the radar page with its URL-encoded name as
                            // the server parameter.
                            __w.Write("\n                <tr>\n                    <td>&nbsp;</td>\n                    <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/magnifier.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                    <td class=\"stippel\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Scanning/AssetRadar/Default.aspx?server=");
                            __w.Write(HttpUtility.HtmlEncode(HttpUtility.UrlEncode(server["Servername"].ToString())));
                            __w.Write("\">");
                            __w.Write(HttpUtility.HtmlEncode(server["Servername"]));
                            __w.Write("</a></td>\n                    <td>&nbsp;</td>\n                </tr> \n                ");
                            radarIndex++;
                            // Count + 1 accounts for the extra first row. With exactly seven
                            // servers, the second column holds one server plus six blank rows. No
                            // 150px height is set in that case, because the height test uses the
                            // plain server count.
                            if (radarIndex == ScanServers.Rows.Count + 1 && ScanServers.Rows.Count + 1 > 7)
                            {
                                for (; radarIndex % 7 != 0; radarIndex++)
                                {
                                    __w.Write("\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td>&nbsp;</td>\n                        <td>&nbsp;</td>\n                        <td>&nbsp;</td>\n                    </tr> \n                ");
                                }
                            }
                        }
                        // Closes the radar table and its wrapper. The log table that follows is
                        // written in the same pass under the same count test.
                        __w.Write("\n            </table> \n        </div> \n\n        ");
                        // The counter is reset to 1 because the log table also opens with an 'All
                        // Scanservers' row and follows the same column layout.
                        radarIndex = 1;
                        __w.Write("\n        <div style=\"z-index: 1001\" id=\"assetradarlogtbl\">\n            <div style=\"color: #ffffff; background-color: #ffffff; position: absolute; left: -9px; top: 5px; height: 20px;\">\n                .....\n            </div>\n            <table style=\"background-color: #ffffff; ");
                        if (ScanServers.Rows.Count > 7)
                        {
                            __w.Write("height: 150px;");
                        }
                        __w.Write("\">\n                <tr>\n                    <td>&nbsp;</td>\n                    <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/report.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                    <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        // The all-servers log link passes the report key, a title and
                        // @server=All+Scanservers in its query string.
                        __w.Write("Scanning/report.aspx?det=web50AssetRadarLogForAllServers&title=Asset+Radar+Log+For+All+Servers+&@server=All+Scanservers\">All Scanservers</a></td>\n                    <td>&nbsp;</td>\n                </tr>\n                ");
                        foreach (DataRow server in ScanServers.Rows)
                        {
                            if (radarIndex != 0 && radarIndex % 7 == 0)
                            {
                                __w.Write("\n                    </table>\n            <table style=\"background-color: #ffffff; ");
                                if (ScanServers.Rows.Count > 7)
                                {
                                    __w.Write("height: 150px;");
                                }
                                __w.Write("\">\n                ");
                            }
                            __w.Write("\n                <tr>\n                    <td>&nbsp;</td>\n                    <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/report.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                    <td class=\"stippel\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            // The server name is URL-encoded and then HTML-encoded twice: once for
                            // the title and once for @server. The HTML step only escapes
                            // characters such as & inside the attribute.
                            __w.Write("Scanning/report.aspx?det=web50AssetRadarLogForServer&title=Asset+Radar+Log+For+Server+");
                            __w.Write(HttpUtility.HtmlEncode(HttpUtility.UrlEncode(server["Servername"].ToString())));
                            __w.Write("+&@server=");
                            __w.Write(HttpUtility.HtmlEncode(HttpUtility.UrlEncode(server["Servername"].ToString())));
                            __w.Write("\">");
                            __w.Write(HttpUtility.HtmlEncode(server["Servername"]));
                            __w.Write("</a></td>\n                    <td>&nbsp;</td>\n                </tr> \n                ");
                            radarIndex++;
                            if (radarIndex == ScanServers.Rows.Count + 1 && ScanServers.Rows.Count + 1 > 7)
                            {
                                for (; radarIndex % 7 != 0; radarIndex++)
                                {
                                    __w.Write("\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td>&nbsp;</td>\n                        <td>&nbsp;</td>\n                        <td>&nbsp;</td>\n                    </tr> \n                ");
                                }
                            }
                        }
                        __w.Write("\n            </table> \n        </div> \n    ");
                    }
                    if (ScanServers.Rows.Count > 1)
                    {
                        // The server-log and server-options flyouts are written under one count
                        // test. Each uses the same seven-row column logic, with its own counter
                        // starting at 0.
                        __w.Write("\n        <div id=\"serverlogstbl\" style=\"z-index: 1001\">\n            <div style=\"color: #ffffff; background-color: #ffffff; position: absolute; left: -9px; top: 5px; height: 20px;\">\n                .....\n            </div>\n            <table style=\"background-color: #ffffff; float: left; ");
                        if (ScanServers.Rows.Count > 7)
                        {
                            __w.Write("height: 150px;");
                        }
                        __w.Write("\">\n                ");
                        // logIndex plays the same role as serverIndex in the scanning targets
                        // table.
                        int logIndex = 0;
                        foreach (DataRow server in ScanServers.Rows)
                        {
                            // Same split rule: a new floated column table before every seventh
                            // server after the first.
                            if (logIndex != 0 && logIndex % 7 == 0)
                            {
                                __w.Write("\n\t\t                </table>\n\t\t                <table style=\"background-color: #ffffff; float: left; ");
                                if (ScanServers.Rows.Count > 7)
                                {
                                    __w.Write("height: 150px;");
                                }
                                __w.Write("\">\n\t                ");
                            }
                            __w.Write("\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/serverlog.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Configuration/ServerLog/Default.aspx?server=");
                            __w.Write(HttpUtility.HtmlEncode(HttpUtility.UrlEncode(server["Servername"].ToString())));
                            __w.Write("\">");
                            __w.Write(HttpUtility.HtmlEncode(server["Servername"]));
                            __w.Write("</a></td>\n                        <td>&nbsp;</td>\n                    </tr> \n                ");
                            logIndex++;
                            // Padding runs only after the last server and only above seven
                            // servers, up to the next multiple of 7.
                            if (logIndex == ScanServers.Rows.Count && ScanServers.Rows.Count > 7)
                            {
                                for (; logIndex % 7 != 0; logIndex++)
                                {
                                    __w.Write("\n\t\t                <tr>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t                </tr> \n\t\t                ");
                                }
                            }
                        }
                        // The options flyout is written with display: none, unlike the log flyout
                        // before it.
                        __w.Write("\n            </table> \n        </div> \n        <div id=\"serveroptionstbl\" style=\"display: none;z-index: 1001\">\n            <div style=\"color: #ffffff; background-color: #ffffff; position: absolute; left: -9px; top: 5px; height: 20px;\">\n                .....\n            </div>\n            <table style=\"background-color: #ffffff; float: left; ");
                        if (ScanServers.Rows.Count > 7)
                        {
                            __w.Write("height: 150px;");
                        }
                        __w.Write("\">\n                ");
                        // optionsIndex starts at 0; there is no 'all servers' row in this table.
                        int optionsIndex = 0;
                        foreach (DataRow server in ScanServers.Rows)
                        {
                            if (optionsIndex != 0 && optionsIndex % 7 == 0)
                            {
                                __w.Write("\n\t\t                </table>\n\t\t                <table style=\"background-color: #ffffff; float: left; ");
                                if (ScanServers.Rows.Count > 7)
                                {
                                    __w.Write("height: 150px;");
                                }
                                __w.Write("\">\n\t                ");
                            }
                            __w.Write("\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/server.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Configuration/ServerOptions/Default.aspx?server=");
                            __w.Write(HttpUtility.HtmlEncode(HttpUtility.UrlEncode(server["Servername"].ToString())));
                            __w.Write("\">");
                            __w.Write(HttpUtility.HtmlEncode(server["Servername"]));
                            __w.Write("</a></td>\n                        <td>&nbsp;</td>\n                    </tr> \n                ");
                            optionsIndex++;
                            if (optionsIndex == ScanServers.Rows.Count && ScanServers.Rows.Count > 7)
                            {
                                for (; optionsIndex % 7 != 0; optionsIndex++)
                                {
                                    __w.Write("\n\t\t                <tr>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t                </tr> \n\t\t                ");
                                }
                            }
                        }
                        __w.Write("\n            </table> \n        </div> \n    ");
                    }
                    if (ScanServers.Rows.Count > 1)
                    {
                        // The e-mail alerts flyout is written hidden, and its filler element is
                        // anchored at bottom: 5px instead of top: 5px.
                        __w.Write("\n            <div id=\"Emailalertstbl\" style=\"display: none;z-index:1001\">\n            <div style=\"color: #ffffff; background-color: #ffffff; position: absolute; left: -9px; bottom: 5px; height: 20px;\">\n                .....\n            </div>\n            <table style=\"background-color: #ffffff; float: left; ");
                        if (ScanServers.Rows.Count > 7)
                        {
                            __w.Write("height: 150px;");
                        }
                        __w.Write("\">\n                ");
                        // alertIndex follows the same seven-per-column rule as the other
                        // per-server tables.
                        int alertIndex = 0;
                        foreach (DataRow server in ScanServers.Rows)
                        {
                            if (alertIndex != 0 && alertIndex % 7 == 0)
                            {
                                __w.Write("\n\t\t                </table>\n\t\t                <table style=\"background-color: #ffffff; float: left; ");
                                if (ScanServers.Rows.Count > 7)
                                {
                                    __w.Write("height: 150px;");
                                }
                                __w.Write("\">\n\t                ");
                            }
                            __w.Write("\n                    <tr>\n                        <td>&nbsp;</td>\n                        <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/email_error.png\" width=\"16\" height=\"16\" align=\"absbottom\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Configuration/Emailalerts/Default.aspx?server=");
                            __w.Write(HttpUtility.HtmlEncode(HttpUtility.UrlEncode(server["Servername"].ToString())));
                            __w.Write("\">");
                            __w.Write(HttpUtility.HtmlEncode(server["Servername"]));
                            __w.Write("</a></td>\n                        <td>&nbsp;</td>\n                    </tr> \n                ");
                            alertIndex++;
                            // Padding to the next multiple of 7 again applies only when there are
                            // more than seven servers.
                            if (alertIndex == ScanServers.Rows.Count && ScanServers.Rows.Count > 7)
                            {
                                for (; alertIndex % 7 != 0; alertIndex++)
                                {
                                    __w.Write("\n\t\t                <tr>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t\t                <td>&nbsp;</td>\n\t\t                </tr> \n\t\t                ");
                                }
                            }
                        }
                        __w.Write("\n            </table> \n        </div>\n    ");
                    }
                }
                // The main navigation list is 9999px wide with floated items, so the top-level
                // entries stay on one line however many are shown.
                __w.Write("\n    <div class=\"menuitemstext\">\n    <ul class=\"navmenu\" style=\"margin-left:0px; float: left; width: 9999px;\" id=\"mainlsmenu\">\n      <li class=\"maindropdown\" data-type=\"dashboard\" data-cy=\"dropdown-dashboard\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Default.aspx\"><span class=\"wspan\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/wh-dashboard.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Dashboard</span></a>\n        <div class=\"menubox\" style=\"display:none;\">\n            \n            <table border=\"0\" cellspacing=\"0\" cellpadding=\"2\" style=\"background-color:#fff\">\n                <tr>\n                    <td>  \n                        <div style=\"overflow-y: auto;\">\n                            <table border=\"0\" cellspacing=\"2\" cellpadding=\"0\" style=\"background-color:#fff\">\n                                <tr>\n                                    <td valign=\"top\">\n            \n                                        <table border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                                            ");
                // Each row of dsTabs becomes a Dashboard link to Default.aspx?tabid=<tabid>, with
                // the tab name HTML-encoded as the link text.
                foreach (DataRow tab in dsTabs.Rows)
                {
                    __w.Write("\n                                                <tr>\n                                                     <td align=\"left\" ><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/widget.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                                    <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Default.aspx?tabid=");
                    __w.Write(tab["tabid"]);
                    __w.Write("\" >");
                    __w.Write(HttpUtility.HtmlEncode(tab["tabname"]));
                    __w.Write("</a></td>\n                                                </tr>\n                                            ");
                }
                // Each top-level item is an li of class maindropdown. The item holds a link and a
                // hidden menubox div with that item's drop-down contents.
                __w.Write("\n                                        </table>\n                                    </td>\n                                </tr>\n                            </table>\n                        </div>\n                    </td>\n                </tr> \n            </table>\n            \n        </div>\n\n      </li>\n      <li class=\"maindropdown\" data-type=\"assets\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Assets.aspx\"><span class=\"wspan\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/wh-asset.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Assets</span></a>\n        <div class=\"menubox\" style=\"display:none;\">\n          <table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style=\"background-color:#fff\">\n            <tr>\n              <td valign=\"top\">");
                // The Assets section's create, import and edit-mode links need AssetManagement.
                // Every user sees the domain, type, group, location and state lists below it.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.AssetManagement))
                {
                    // The Assets section opens the left column of the Assets drop-down; the later
                    // sections in this cell are written whether or not it was.
                    __w.Write("<div class=\"menutopbox\">Assets</div>\n                <div style=\"padding:4px;\">\n                    <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                       <tr>\n                        <td width=\"10\" align=\"left\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/addtab.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("editasset.aspx?new=1\">New Asset</a></td>\n                      </tr>\n                      \n                      <tr>\n                        <td width=\"10\" align=\"left\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/addloc.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Map.aspx?new=1\">New Location</a></td>\n                      </tr>\n                      <tr>\n                        <td width=\"10\" align=\"left\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/report.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\">\n                            <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/report.aspx?det=web50nolocation&title=Assets%20without%20a%20location\">Assets without a location</a>\n                            <span class=\"lgr\">(");
                    // reportamounts[7] holds the count of assets without a location. Indexes 0 to
                    // 6 feed the status and issue rows in the Scanning menu.
                    __w.Write(reportamounts[7]);
                    __w.Write(")</span>\n                        </td>\n                    </tr> \n                    <tr>\n                        <td width=\"10\" align=\"left\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/runreport.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("AssetsImport.aspx\">Import Assets</a></td>\n                    </tr>\n                      <tr>\n                        <td width=\"10\" align=\"left\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/edit.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Assets.aspx?edit=1\">Editing Mode</a></td>\n                      </tr>\n                    </table>\n                </div>");
                }
                // The operational technology entry needs both the cloud-awareness toggle and
                // administrator permissions.
                if (FeatureTogglesProvider.IsCloudAwarenessEnabled && LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                {
                    // The entry is an anchor with href '#', class cloudInfo and a small 'New' tag;
                    // its rel is filled from the next call.
                    __w.Write("\n                  <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Operational Technology</div>\n                  <div style=\"padding:4px;\">\n                            <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                            <tr>\n                                <td>\n                                    <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                        <tr>\n                                            <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/ot12.png\" width=\"16\" height=\"16\"/></td>\n                                            <td class=\"stippel\"><a href=\"#\" class=\"cloudInfo\" rel=\"");
                    __w.Write(HttpUtility.HtmlEncode(CloudInfoType.Ot.Id));
                    __w.Write("\">OT Assets</a><span style=\"float: right; background-color: #D6EBF6; border-radius: 3px; padding: 1px 3px;\">New</span></td>\n                                        </tr>\n                                    </table>\n                                </td>\n                            </tr> \n                        </table>\n                    </div>\n                ");
                }
                // Domains, asset types, static groups, dynamic groups, IP locations and asset
                // states are each written as a list section from their own table.
                __w.Write("\n                <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Domains & Workgroups</div>\n                      \n                <div id=\"domainsMenu\" class=\"assetMenuItem\">\n                <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" style=\"padding:4px;\">\n                    ");
                foreach (DataRow domainRow in dsdomains.Rows)
                {
                    __w.Write("\n                    <tr>\n                    <td width=\"10\" align=\"left\" ><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/domain.gif\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/report.aspx?det=Web50getdomain&amp;@domain=");
                    // The domain is URL-encoded for both the @domain value and the title. Inside
                    // the attribute the separators are written as &amp;.
                    __w.Write(HttpUtility.UrlEncode(domainRow["domain"].ToString()));
                    __w.Write("&amp;title=Computers+in+");
                    __w.Write(HttpUtility.UrlEncode(domainRow["domain"].ToString()));
                    __w.Write("\" >");
                    // The visible domain name goes through MakeTextok before HTML encoding, while
                    // the URL parts use the raw column value.
                    __w.Write(HttpUtility.HtmlEncode(LS.General.MakeTextok(domainRow["domain"])));
                    __w.Write("</a> <span class=\"lgr\">(");
                    __w.Write(HttpUtility.HtmlEncode(domainRow["Total"]));
                    __w.Write(")</span></td>\n                    </tr>\n                    ");
                }
                // Asset types come from dsdevices. Each row supplies its 16px icon file name,
                // display name, type code and total.
                __w.Write("\n                </table>\n                </div>  \n                <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Asset Types</div>\n              \n                <div id=\"assetTypesMenu\" class=\"assetMenuItem\">\n                  <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" style=\"padding:4px;\">\n                    ");
                foreach (DataRow deviceRow in dsdevices.Rows)
                {
                    __w.Write("\n                        <tr>\n                          <td width=\"10\" align=\"left\" ><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/");
                    __w.Write(HttpUtility.HtmlEncode(deviceRow["Assettypeicon16"]));
                    __w.Write("\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                          <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/report.aspx?det=Web50getdevicebytype&amp;title=All+");
                    __w.Write(HttpUtility.HtmlEncode(deviceRow["AssetTypename"].ToString().Replace(' ', '+')));
                    __w.Write("+assets&amp;@devicetype=");
                    // The asset type code is HTML-encoded as the @devicetype value, and the type
                    // name becomes the link text.
                    __w.Write(HttpUtility.HtmlEncode(deviceRow["AssetType"]));
                    __w.Write("\">");
                    __w.Write(HttpUtility.HtmlEncode(deviceRow["AssetTypename"]));
                    __w.Write("</a> <span class=\"lgr\">(");
                    __w.Write(HttpUtility.HtmlEncode(deviceRow["Total"]));
                    __w.Write(")</span></td>\n                        </tr>\n                    ");
                }
                __w.Write("\n                  </table>\n                </div>\n              </td>\n              <td valign=\"top\" class=\"stipleft\">\n                ");
                if (LS.User.Current().IsInRole(LS.Enums.Permission.LsAgentMenuItem))
                {
                    __w.Write("\n                        <div class=\"menutopbox\">LsAgent</div>\n                        <div style=\"padding:4px;\">\n                            <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                                <tr>\n                                    <td>\n                                        <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                            <tr>\n                                                <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/lsagent_asset16.png\" width=\"16\" height=\"16\"/></td>\n                                                <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Assets/Echo/EchoAssets.aspx\">LsAgent Assets</a></td>\n                                            </tr>\n                                        </table>\n                                    </td>\n                                </tr> \n                            </table>\n                        </div>\n                    ");
                }
                // Users with Scanning see two extra report links in this column, one for assets
                // found by the radar and one for a second asset source.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.Scanning))
                {
                    __w.Write("\n                      <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Asset Radar</div>\n                      <div style=\"padding:4px;\">\n                          <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                              <tr>\n                                  <td>\n                                      <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                          <tr>\n                                              <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/magnifier.png\" width=\"16\" height=\"16\"/></td>\n                                              <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    // Both report links carry a pre-encoded title, '%3a' or '+', so the literal is
                    // already a valid query string.
                    __w.Write("Report/report.aspx?det=web50repallassetsdetectedbyassetradar&title=Assets%3a+Detected+by+Asset+Radar\">Asset Radar Assets</a></td>\n                                          </tr>\n                                      </table>\n                                  </td>\n                              </tr> \n                          </table>\n                      </div>\n                      <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">SCCM</div>\n                      <div style=\"padding:4px;\">\n                          <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                              <tr>\n                                  <td>\n                                      <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                          <tr>\n                                              <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/Sccm16.png\" width=\"16\" height=\"16\"/></td>\n                                              <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/report.aspx?det=web50SccmAssets&title=SCCM+Assets\">SCCM Assets</a></td>\n                                          </tr>\n                                      </table>\n                                  </td>\n                              </tr> \n                          </table>\n                      </div>\n                  ");
                }
                __w.Write(" \n                <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Asset Groups</div>\n                     \n                  <div id=\"assetGroupsMenu\" class=\"assetMenuItem\" style=\"padding:4px;\">\n                    <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                      ");
                foreach (DataRow groupRow in dsassetgroups.Rows)
                {
                    __w.Write("\n                      <tr>\n                        <td width=\"10\" align=\"left\" ><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/tag_green.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/report.aspx?det=web50getassetgroups&amp;@assetgroupid=");
                    // Static groups link by group ID, with the group name URL-encoded into the
                    // title and the total shown in parentheses.
                    __w.Write(HttpUtility.HtmlEncode(groupRow["assetgroupid"]));
                    __w.Write("&amp;title=Assets+in+");
                    // Here the title separator literal 'Assets+in+' is already plus-encoded; only
                    // the group name is run through UrlEncode.
                    __w.Write(HttpUtility.UrlEncode(groupRow["assetgroup"].ToString()));
                    __w.Write("\">");
                    __w.Write(HttpUtility.HtmlEncode(groupRow["assetgroup"]));
                    __w.Write("</a> <span class=\"lgr\">(");
                    __w.Write(groupRow["Total"]);
                    __w.Write(")</span></td>\n                      </tr>\n                      ");
                }
                // Dynamic groups come from dsassetgroupsDynamic. They link to the dynamicGroup
                // report by ID and show no total.
                __w.Write("\n                    </table>\n                  </div>\n                   <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Dynamic Groups</div>\n                     \n                  <div id=\"dynGroupsMenu\" class=\"assetMenuItem\" style=\"padding:4px;\">\n                    <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                      ");
                foreach (DataRow dynamicGroupRow in dsassetgroupsDynamic.Rows)
                {
                    __w.Write("\n                      <tr>\n                        <td width=\"10\" align=\"left\" ><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/tag_green.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/report.aspx?&det=dynamicGroup&@assetgroupid=");
                    __w.Write(HttpUtility.HtmlEncode(dynamicGroupRow["assetgroupid"]));
                    __w.Write("&amp;title=Assets in ");
                    __w.Write(HttpUtility.UrlEncode(dynamicGroupRow["assetgroup"].ToString()));
                    __w.Write("\">");
                    __w.Write(HttpUtility.HtmlEncode(dynamicGroupRow["assetgroup"]));
                    __w.Write("</a></td>\n                      </tr>\n                        \n                      ");
                }
                __w.Write("\n                    </table>\n                  </div>\n                    ");
                // The IP location list is queried during render. It counts assets whose custom
                // State is 1 and whose IP address is neither null nor empty, grouped by IPLocation
                // and sorted by name. The query runs on every render of the legacy header.
                DataTable ipLocations = LS.DB.ExecuteDataset("SELECT        tsysIPLocations.IPLocation, COUNT(tblAssets.AssetID) AS Total\n                    FROM            tblAssets JOIN\n                                                tblAssetCustom ON tblAssetCustom.AssetID = tblAssets.AssetID JOIN\n                                                tsysIPLocations ON tblAssets.LocationID = tsysIPLocations.LocationID\n                    WHERE        (tblAssetCustom.State = 1) AND (tblAssets.IPAddress <> '') AND (tblAssets.IPAddress IS NOT NULL)\n                    GROUP BY tsysIPLocations.IPLocation\n                    ORDER BY tsysIPLocations.IPLocation", true);
                __w.Write("\n                <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">IP Locations</div>\n                <div id=\"ipLocationsMenu\" class=\"assetMenuItem\" style=\"padding:4px;\">\n                  ");
                if (ipLocations.Rows.Count > 0)
                {
                    __w.Write("\n                  <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                    ");
                    // Each grouped location becomes one row with a network icon and its asset
                    // total.
                    foreach (DataRow ipLocationRow in ipLocations.Rows)
                    {
                        __w.Write("\n                    <tr>\n                      <td width=\"10\" align=\"left\" ><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/network.gif\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td align=\"left\" class=\"stippel\">");
                        // An empty location name becomes an 'Undefined' link with an empty
                        // @iplocation value. A DBNull value also lands here, because
                        // DBNull.ToString() returns an empty string.
                        if (ipLocationRow["iplocation"].ToString() == "")
                        {
                            __w.Write("\n                        <a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Report/report.aspx?det=web50get1IPlocation&amp;@iplocation=&amp;title=Assets+in+IP+Location+Undefined\">Undefined</a>\n                        ");
                        }
                        else
                        {
                            __w.Write("\n                        <a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Report/report.aspx?det=web50get1IPlocation&amp;@iplocation=");
                            // A named location is URL-encoded into both @iplocation and the title,
                            // and HTML-encoded as the link text.
                            __w.Write(HttpUtility.UrlEncode(ipLocationRow["iplocation"].ToString()));
                            __w.Write("&amp;title=Assets+in+IP+Location+");
                            __w.Write(HttpUtility.UrlEncode(ipLocationRow["iplocation"].ToString()));
                            __w.Write("\">");
                            __w.Write(HttpUtility.HtmlEncode(ipLocationRow["iplocation"]));
                            __w.Write("</a>\n                        ");
                        }
                        __w.Write("\n                        <span class=\"lgr\">(");
                        __w.Write(ipLocationRow["Total"]);
                        __w.Write(")</span></td>\n                    </tr>\n                    ");
                    }
                    __w.Write("\n                  </table>\n                  ");
                }
                __w.Write("\n                </div>\n            \n                <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Asset States</div>\n                <div id=\"assetStatesMenu\" class=\"assetMenuItem\" style=\"padding:4px;\">\n                  <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                    ");
                foreach (DataRow stateRow in dsstates.Rows)
                {
                    // A state is listed only when its Total parses to a number above 0. int.Parse
                    // throws if the column holds a value that is not an integer.
                    if (int.Parse(stateRow["Total"].ToString()) > 0)
                    {
                        __w.Write("\n                            <tr>\n                              <td width=\"10\" align=\"left\" ><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/tag_purple.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                              <td align=\"left\" class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Report/report.aspx?det=Web50getdevicebystate&amp;title=All+");
                        // The state name and the state value are both URL-encoded into the report
                        // query.
                        __w.Write(HttpUtility.UrlEncode(stateRow["Statename"].ToString()));
                        __w.Write("+assets&amp;@state=");
                        __w.Write(HttpUtility.UrlEncode(stateRow["State"].ToString()));
                        __w.Write("\">");
                        __w.Write(HttpUtility.HtmlEncode(stateRow["Statename"]));
                        __w.Write("</a> <span class=\"lgr\">(");
                        __w.Write(HttpUtility.HtmlEncode(stateRow["Total"]));
                        __w.Write(")</span></td>\n                            </tr>\n                    ");
                    }
                }
                // The Reports menu has fixed links first, then a search input and a 450px
                // scrolling list of every report in dsreports.
                __w.Write("\n                  </table>\n                </div>\n\n                </td>\n            </tr>\n          </table>\n        </div>\n      </li><li class=\"maindropdown\" data-type=\"reports\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Report/report.aspx?det=all\"><span class=\"wspan\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/wh-reports.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Reports</span></a>\n        <div class=\"menubox\" style=\"display:none;\">\n          <table border=\"0\" cellpadding=\"0\" cellspacing=\"0\" style=\"background-color:#fff\">\n            <tr>\n              <td valign=\"top\"><div style=\"padding-left:4px; padding-top:4px;\">\n                \n                <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                  <tr>\n                    <td align=\"center\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/report.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                    <td align=\"left\" class=\"stippel\" style=\"width: 100%;\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Report/report.aspx?det=all\">View All Reports</a></td>\n                  </tr>\n                  ");
                if (LS.User.Current().IsInRole(LS.Enums.Permission.CreateReports))
                {
                    __w.Write("\n                  <tr>\n                    <td align=\"center\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/report_add.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                    <td align=\"left\" class=\"stippel\" style=\"width: 100%;\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/editreport.aspx\">Create New Report</a></td>\n                    </tr>\n                  ");
                }
                __w.Write("\n                  <tr>\n                    <td align=\"center\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/Download-icon.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                    <td align=\"left\" class=\"stippel\" style=\"width: 100%;\"><a href=\"https://www.ralvorix.com/report/\" target=\"_blank\">Download More Reports</a></td>\n                  </tr>\n                  ");
                if (LS.User.Current().IsInRole(LS.Enums.Permission.CreateReports))
                {
                    __w.Write("\n                      <tr>\n                          <td align=\"center\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/database-info.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                          <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/DatabaseDocumentation.aspx\">Database Documentation</a></td>\n                      </tr>\n                  ");
                }
                __w.Write("\n                  <tr>\n                    <td align=\"center\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/history.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td align=\"left\" class=\"stippel\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Report/history.aspx\">Configuration History</a></td>\n                  </tr>\n                  <tr>\n                    <td align=\"center\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/clock.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                    <td align=\"left\" class=\"stippel\" ><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Report/report.aspx?det=changes&amp;page=software\" >Changes By Type</a></td>\n                  </tr>\n                </table>\n                \n                <table border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                  <tr>\n                    <td class=\"stippel\" style=\"padding-top: 4px;\" >\n                      <label style=\"float: left;\">Search: </label>\n                      <input type=\"text\" name=\"mainreportssearch\" id=\"mainreportssearch\" style=\"width: 270px;float: right;margin-right: 15px;\"/>\n                      </td>\n                    </tr>\n                  <tr>\n                    <td style=\"padding-right: 0px; padding-top: 0px;\">\n                      <div id=\"reportsonmenu\" style=\"overflow-y: scroll; height: 450px; overflow-x: hidden;\">\n                        <table class=\"widget2table\" id=\"mainreports\" border=\"0\" cellpadding=\"1\" cellspacing=\"0\" style=\"width: 330px;\">\n                          <tbody>\n                            ");
                // One row is written per report in dsreports, in the table's own order, with no
                // filtering here.
                foreach (DataRow reportRow in dsreports.Rows)
                {
                    __w.Write("\n                            <tr>\n                              <td width=\"15\" align=\"left\" valign=\"middle\" ><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/repsm.gif\" width=\"10\" height=\"10\" hspace=\"2\" style=\"margin-bottom:2px\"/></td>\n                              <td align=\"left\" valign=\"bottom\" class=\"allreportstd\" style=\"text-overflow: ellipsis; overflow: hidden;\"><a title=\"");
                    // The link tooltip combines the title and its total, for example 'Offline
                    // assets (12)'.
                    __w.Write(HttpUtility.HtmlEncode(reportRow["reporttitle"].ToString()));
                    __w.Write(" (");
                    __w.Write(reportRow["Total"]);
                    __w.Write(")\" style=\"text-overflow: ellipsis; white-space: nowrap;\" href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Report/report.aspx?det=");
                    // The det parameter is the row's Reportquery, URL-encoded. The title is
                    // URL-encoded for the query and HTML-encoded for the visible text.
                    __w.Write(HttpUtility.UrlEncode(reportRow["Reportquery"].ToString()));
                    __w.Write("&amp;title=");
                    __w.Write(HttpUtility.UrlEncode(reportRow["reporttitle"].ToString()));
                    __w.Write("\">");
                    __w.Write(HttpUtility.HtmlEncode(reportRow["reporttitle"]));
                    __w.Write("</a>&nbsp;<span class=\"lgr\">(");
                    __w.Write(reportRow["Total"]);
                    __w.Write(")</span></td>\n                              </tr>\n                            ");
                }
                // The Software top link opens the Windows software report, the same target as the
                // first entry inside its drop-down.
                __w.Write("\n                            </tbody>\n                          </table>\n                        </div>\n                      </td>\n                    </tr>\n                  </table>\n              </div></td>\n              </tr>\n          </table>\n        </div>\n      </li>\n \n       <li class=\"maindropdown\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Software/report.aspx?det=web50windowssoftware&title=Windows%20Software\"><span class=\"wspan\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/wh-software.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Software</span></a>\n         <div class=\"menubox\" style=\"display:none;\">\n           <table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style=\"background-color:#fff\">\n             <tr>\n               <td valign=\"top\"><div class=\"menutopbox\">Windows</div>\n                 <div style=\"padding:4px;\">\n                   <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                     <tr>\n                       <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/software.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                         <td class=\"stippel\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Software/report.aspx?det=web50windowssoftware&title=Windows%20Software\">Windows Software</a></td>\n                     </tr>\n                     ");
                // In each software section, license editing needs EditLicenses and license
                // compliance needs LicenseCompliance, checked separately.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.EditLicenses))
                {
                    __w.Write("\n                         <tr>\n                           <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/editlicense.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Software/licenses/softwarelicenses.aspx\">Edit Purchased Licenses</a></td>\n                         </tr>\n                       ");
                }
                if (LS.User.Current().IsInRole(LS.Enums.Permission.LicenseCompliance))
                {
                    __w.Write("\n                         <tr>\n                           <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/license.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Software/licenses/licensecalc.aspx\">License Compliance</a></td>\n                         </tr>\n                     ");
                }
                // Authorization is shown only to users with administrator permissions.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                {
                    __w.Write("\n                     <tr>\n                       <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/activexsoft.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Software/Authorization\">Authorization</a></td>\n                     </tr>\n                     ");
                }
                // The two platform sections that follow each have a single report link with no
                // role check.
                __w.Write("\n                   </table>\n                 </div>\n                 <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Linux</div>\n                 <div style=\"padding:4px;\">\n                   <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                     <tr>\n                       <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/disc-blue-linux.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Software/report.aspx?det=web50linuxsoftwaretotal&title=Linux%20Software\">Linux Software</a></td>\n                     </tr>\n                   </table>\n                 </div>\n                 <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Apple Mac</div>\n                 <div style=\"padding:4px;\">\n                   <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                     <tr>\n                       <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/disc-blue-mac.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Software/report.aspx?det=web50macsoftwaretotal&title=Apple%20Mac%20Software\"> Apple Mac Software</a></td>\n                     </tr>\n                   </table>\n                 </div>\n                   ");
                // The License Keys section needs AddKeyCertificateRoyalty. Within it, License Key
                // Settings also needs EditProductKey.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.AddKeyCertificateRoyalty))
                {
                    __w.Write("\n                 <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">License Keys</div>\n                 <div style=\"padding:4px;\">\n                   <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                       ");
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.AddKeyCertificateRoyalty))
                    {
                        __w.Write("\n                     <tr>\n                       <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/key.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Software/report.aspx?det=web50scannedlicensekeys&title=Scanned%20License%20Keys\">Scanned License Keys</a></td>\n                     </tr>\n                     ");
                    }
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.EditProductKey))
                    {
                        __w.Write("\n                     <tr>\n                       <td><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/application_key.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Software/ProductKeys\">License Key Settings</a></td>\n                     </tr>\n                     ");
                    }
                    __w.Write("\n                   </table>\n                 </div>\n                   ");
                }
                // The anti-virus report is shown to everyone; Anti-Virus Settings needs
                // administrator permissions.
                __w.Write("\n                   <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Anti-Virus</div>\n                   <div style=\"padding:4px;\">\n                       <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                           <tr>\n                               <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/tick-shield.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                               <td class=\"stippel\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Software/report.aspx?det=web50scannedantivirus&title=Scanned%20Anti-virus\">Scanned Anti-virus</a></td>\n                           </tr>\n                           ");
                if (LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                {
                    __w.Write("\n                               <tr>\n                                   <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/shield.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                   <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Software/Antivirus\">Anti-Virus Settings</a></td>\n                               </tr>\n                           ");
                }
                // The right column starts with operating systems, using the same EditLicenses and
                // LicenseCompliance checks as the left column.
                __w.Write("\n                       </table>\n                   </div>\n               </td>\n               <td valign=\"top\" class=\"stipleft\"><div class=\"menutopbox\">Operating Systems</div>\n                 <div style=\"padding:4px;\">\n                   <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                     <tr>\n                       <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/Windows16.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Software/report.aspx?det=web50scannedos&title=Scanned%20OS\">Scanned OS</a></td>\n                     </tr>\n                     ");
                if (LS.User.Current().IsInRole(LS.Enums.Permission.EditLicenses))
                {
                    __w.Write("\n                         <tr>\n                           <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/editlicense.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Software/licenses/windowslicenses.aspx\">Edit Purchased Licenses</a></td>\n                         </tr>\n                       ");
                }
                if (LS.User.Current().IsInRole(LS.Enums.Permission.LicenseCompliance))
                {
                    __w.Write("\n                         <tr>\n                           <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/license.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Software/licenses/licensecalcOS.aspx\">License Compliance</a></td>\n                         </tr>\n                     ");
                }
                // The SQL server section repeats the same three-link pattern: report, edit
                // licenses, compliance.
                __w.Write("\n                     </table>\n                 </div>\n                 <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">SQL Servers</div>\n                 <div style=\"padding:4px;\">\n                   <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                     <tr>\n                       <td><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/sqlserver16.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("Software/report.aspx?det=web50scannedqlservers&title=Scanned%20SQL%20Servers\">Scanned SQL Servers</a></td>\n                     </tr>\n                     ");
                if (LS.User.Current().IsInRole(LS.Enums.Permission.EditLicenses))
                {
                    __w.Write("\n                     <tr>\n                       <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/editlicense.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Software/licenses/sqllicenses.aspx\">Edit Purchased Licenses</a></td>\n                     </tr>\n                       ");
                }
                if (LS.User.Current().IsInRole(LS.Enums.Permission.LicenseCompliance))
                {
                    __w.Write("\n                     <tr>\n                       <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/license.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                       <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Software/licenses/licensecalcSQL.aspx\">License Compliance</a></td>\n                     </tr>\n                     ");
                }
                __w.Write("\n                     </table>\n                 </div>\n                    ");
                // The organization section appears only when the list has entries. It scrolls
                // after a height of 140px.
                if (Office365Organizations.Count > 0)
                {
                    __w.Write("\n                        <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">");
                    __w.Write(HttpUtility.HtmlEncode("Microsoft 365"));
                    __w.Write(" Organizations</div>\n                        <div style=\"padding:4px; max-height: 140px; overflow-x:hidden; overflow-y: auto;\">\n                            <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                ");
                    // Each organization row links to its page by TenantId, with the display name
                    // as text.
                    foreach (LS.Models.Office365.Office365Organization organization in Office365Organizations)
                    {
                        __w.Write("\n                                    <tr>\n                                        <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/office365_16.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                        <td class=\"stippel\">\n                                            <a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Software/OrganizationOffice365.aspx?tenantid=");
                        // The tenant ID is converted with ToString() and URL-encoded into the
                        // tenantid parameter.
                        __w.Write(HttpUtility.UrlEncode(organization.TenantId.ToString()));
                        __w.Write("\">");
                        __w.Write(HttpUtility.HtmlEncode(organization.Displayname));
                        __w.Write("</a>\n                                        </td>\n                                    </tr>\n                                ");
                    }
                    __w.Write("\n                            </table>\n                        </div>\n                    ");
                }
                // The server section from ExchangeServers likewise appears only when the list is
                // non-empty and scrolls after 140px.
                if (ExchangeServers.Count > 0)
                {
                    __w.Write("\n                       <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Exchange Servers</div>\n                       <div style=\"padding:4px; max-height: 140px; overflow-x:hidden; overflow-y: auto;\">\n                           <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                               ");
                    // Each server row links to its asset page by AssetId, with fixed parameters
                    // maindet=exchange and subdet=server.
                    foreach (LS.Models.Exchange.ExchangeServer exchangeServer in ExchangeServers)
                    {
                        __w.Write("\n                                   <tr>\n                                       <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/exchange16.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\" style=\"margin-top: -2px;\"/></td>\n                                       <td class=\"stippel\">\n                                           <a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("AssetExchange.aspx?assetid=");
                        __w.Write(HttpUtility.HtmlEncode(exchangeServer.AssetId));
                        __w.Write("&maindet=exchange&subdet=server\">");
                        __w.Write(HttpUtility.HtmlEncode(exchangeServer.Name));
                        __w.Write("</a>\n                                       </td>\n                                   </tr>\n                               ");
                    }
                    __w.Write("\n                           </table>\n                       </div>\n                    ");
                }
                __w.Write("\n                </td>\n             </tr>\n           </table>\n         </div>\n        </li>\n     \n            <li class=\"maindropdown\" id=\"scanningMenuItem\"><a href=\"");
                // The Scanning top link depends on the role: users with Scanning go to the
                // scanning methods page, everyone else to the 'Scanned in last 7 days' report.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.Scanning))
                {
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/ScanningMethods/");
                }
                else
                {
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50scannedinlast7days&title=Scanned+in+last+7+days");
                }
                // Both branches above write a complete href value, so the attribute is closed here
                // for either case.
                __w.Write("\"><span class=\"wspan\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/wh-scanning.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Scanning</span></a>\n            <div id=\"scanningmenubox\" class=\"menubox\" style=\"display:none;\">\n           <table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style=\"background-color:#fff\">\n             <tr>\n               <td valign=\"top\">\n                   ");
                // The Scanning Options block needs Scanning or EditScanningCredentials, and each
                // link inside checks its own role.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.Scanning) || LS.User.Current().IsInRole(LS.Enums.Permission.EditScanningCredentials))
                {
                    __w.Write("\n                   <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Scanning Options</div>\n                     <div style=\"padding:4px;\">\n                       <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                        ");
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.Scanning))
                    {
                        __w.Write("\n                        <tr class=\"scanningtargetsmenuitem\">\n                           <td><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/magnifier.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                            <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Scanning/ScanningMethods/\" style=\"float:left\">Scanning Targets</a>");
                        // The arrow icon is added only with more than one scan server, the same
                        // rule that writes the #scanningtargetstbl flyout.
                        if (ScanServers.Rows.Count > 1)
                        {
                            __w.Write("<img alt=\"\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                        }
                        __w.Write("</td>\n                         </tr>\n                        ");
                    }
                    // Scanning Credentials can appear on its own, for users who have
                    // EditScanningCredentials without Scanning.
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.EditScanningCredentials))
                    {
                        __w.Write("\n                         <tr>\n                           <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/key.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                             <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Scanning/Credentials/\">Scanning Credentials</a></td>\n                         </tr>\n                        ");
                    }
                    __w.Write("\n                         </table>\n                       </div>\n                    ");
                }
                // The data selection and OID scanning links need EditCustomScanning.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.EditCustomScanning))
                {
                    __w.Write("\n                         <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Data Selection</div>\n                         <div style=\"padding:4px;\">\n                           <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                             <tr>\n                               <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/magnifier_zoom_in.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                               <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/CustomScanning\">File &amp; Registry Scanning</a></td>\n                             </tr>\n                             <tr>\n                               <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/lastseen.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                               <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/Itemwaittime\">Scanned Item Interval</a></td>\n                             </tr>\n                               <tr>\n                                   <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/performance.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                   <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/PerformanceScanning\">Performance Scanning</a></td>\n                               </tr>\n                       </table>\n                       </div>\n                       \n                       <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Custom OID Scanning</div>\n                       <div style=\"padding:4px;\">\n                            <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                                <tr>\n                                    <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/node-design.png\" width=\"16\" height=\"16\"/></td>\n                                    <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/CustomOidScanning/\">OID Scanning Targets</a></td>\n                                </tr>\n                                <tr>\n                                    <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/node.png\" width=\"16\" height=\"16\"/></td>\n                                    <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/CustomOidScanning/MibBrowser.aspx\">MIB Importer</a></td>\n                                </tr>\n                                <tr>\n                                    <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/nodes.png\" width=\"16\" height=\"16\"/></td>\n                                    <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/CustomOidScanning/OidExplorer.aspx\">MIB Library</a></td>\n                                </tr>\n                            </table>\n                       </div>\n                   ");
                }
                // The radar section, with its settings row and log row, needs Scanning. Both rows
                // get arrows only for more than one server.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.Scanning))
                {
                    __w.Write("\n                            <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Asset Radar</div>\n                            <div style=\"padding:2px;\">\n                                <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                                    <tr>\n                                        <td>\n                                            <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                                <tr class=\"assetradarmenuitem\">\n                                                    <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/magnifier.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                                    <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/AssetRadar/\" style=\"float:left\">Compatibility & Settings</a>");
                    // The arrow icon again follows the more-than-one-server rule that writes the
                    // #assetradartbl flyout.
                    if (ScanServers.Rows.Count > 1)
                    {
                        __w.Write("<img alt=\"\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                    }
                    __w.Write("</td>\n                                                </tr>\n                                                <tr class=\"assetradarlogmenuitem\">\n                                                    <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/report.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                                    <td class=\"stippel\">\n                                                        <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50AssetRadarLogFor");
                    __w.Write(HttpUtility.HtmlEncode((ScanServers.Rows.Count > 1) ? "AllServers" : "Server"));
                    __w.Write("&title=Asset+Radar+Log+For+");
                    __w.Write((ScanServers.Rows.Count > 1) ? "All+Servers" : "Server+" + HttpUtility.UrlEncode(ScanServers.Rows[0]["Servername"].ToString()) + "+");
                    __w.Write("&@server=");
                    // With more than one server, the log link targets all servers. Otherwise it
                    // reads Rows[0], which runs whenever the count is 1 or less, so ScanServers
                    // must hold at least one row.
                    __w.Write((ScanServers.Rows.Count > 1) ? "All+Scanservers" : HttpUtility.UrlEncode(ScanServers.Rows[0]["Servername"].ToString()));
                    __w.Write("\" style=\"float:left\">Asset Radar Logs</a>");
                    // The log row's arrow, like the others, appears only when the
                    // #assetradarlogtbl flyout was written.
                    if (ScanServers.Rows.Count > 1)
                    {
                        __w.Write("<img alt=\"\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                    }
                    __w.Write("                                                    </td>\n                                                </tr>\n                                            </table>\n                                        </td>\n                                    </tr> \n                                </table>\n                            </div>\n                        ");
                }
                // The agent scanning and relay configuration links need LsAgentMenuItem.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.LsAgentMenuItem))
                {
                    __w.Write("\n                            <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">LsAgent</div>\n                            <div style=\"padding:4px;\">\n                                <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                                    <tr>\n                                        <td>\n                                            <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                                <tr>\n                                                    <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/lsagent16.png\" width=\"16\" height=\"16\"/></td>\n                                                    <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/Echo/\">LsAgent Scanning</a></td>\n                                                </tr>\n                                                <tr>\n                                                    <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/lsagent_gear16.png\" width=\"16\" height=\"16\"/></td>\n                                                    <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/Echo/RelayConfiguration.aspx\">Relay Configuration</a></td>\n                                                </tr>\n                                            </table>\n                                        </td>\n                                    </tr> \n                                </table>\n                            </div>\n                        ");
                }
                __w.Write("\n                    </td>\n                    <td valign=\"top\" class=\"stipleft\">\n                        \n                        <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Scanning Status</div>\n                     <div style=\"padding:4px;\">\n                       <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                           ");
                // Scanning Queue needs Scanning. The status rows after it are shown to every user.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.Scanning))
                {
                    __w.Write("\n                             <tr>\n                               <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/queue.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                               <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/ScanningQueue\">Scanning Queue</a></td>\n                             </tr>\n                           ");
                }
                __w.Write("\n                         <tr>\n                           <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/report.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\">\n                            ");
                // Each status and issue row links to its report only when its count is nonzero; a
                // zero count shows greyed text with (0). The index map is: 0 last 7 days, 1 last
                // 24 hours, 2 never scanned OS, 3 DNS errors, 4 access denied, 5 offline or
                // firewall, 6 other issues.
                if (reportamounts[0] == 0)
                {
                    __w.Write("\n                                <span style=\"color: #999;\">Scanned in last 7 days (0)</span>\n                            ");
                }
                else
                {
                    __w.Write("\n                                <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50scannedinlast7days&title=Scanned+in+last+7+days\">Scanned in last 7 days</a>\n                                <span class=\"lgr\">(");
                    __w.Write(reportamounts[0]);
                    __w.Write(")</span>\n                            ");
                }
                __w.Write("\n                           </td>\n                         </tr>\n                         <tr>\n                           <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/report.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\">\n                            ");
                // The 24-hour row follows the same zero-or-link rule, using reportamounts[1].
                if (reportamounts[1] == 0)
                {
                    __w.Write("\n                                <span style=\"color: #999;\">Scanned in last 24 hours (0)</span>\n                            ");
                }
                else
                {
                    __w.Write("\n                                <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50scannedinlast24hours&title=Scanned+in+last+24+hours\">Scanned in last 24 hours</a>\n                                <span class=\"lgr\">(");
                    __w.Write(reportamounts[1]);
                    __w.Write(")</span>\n                            ");
                }
                __w.Write("\n                           </td>\n                         </tr>\n                         </table>\n                       </div>\n                       \n                       <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Scanning Issues</div>\n                         <div style=\"padding:4px;\">\n                           <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                             <tr>\n                               <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                               <td class=\"stippel\">\n                                ");
                // The issue rows style their zero case with class lgr, while the two status rows
                // above use an inline grey color. All four issue rows after this one follow the
                // same pattern with indexes 3 to 6.
                if (reportamounts[2] == 0)
                {
                    __w.Write("\n                                    <span class=\"lgr\">Never scanned OS (0)</span>\n                                ");
                }
                else
                {
                    __w.Write("\n                                    <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50neverscannedOS&title=Never+scanned+OS\">Never scanned OS</a>\n                                    <span class=\"lgr\">(");
                    __w.Write(reportamounts[2]);
                    __w.Write(")</span>\n                                ");
                }
                __w.Write("\n                                </td>\n                             </tr>\n                             <tr>\n                                <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\">\n                                ");
                if (reportamounts[3] == 0)
                {
                    __w.Write("\n                                    <span class=\"lgr\">DNS errors (0)</span>\n                                ");
                }
                else
                {
                    __w.Write("\n                                    <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50dnserrors&title=DNS+errors\">DNS errors</a>\n                                    <span class=\"lgr\">(");
                    __w.Write(reportamounts[3]);
                    __w.Write(")</span>\n                                ");
                }
                __w.Write("\n                                </td>\n                             </tr>\n                             <tr>\n                                <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\">\n                                ");
                if (reportamounts[4] == 0)
                {
                    __w.Write("\n                                    <span class=\"lgr\">Access denied issues (0)</span>\n                                ");
                }
                else
                {
                    __w.Write("\n                                    <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50accessdeniederrors&title=Access+denied+issues\">Access denied issues</a>\n                                    <span class=\"lgr\">(");
                    __w.Write(reportamounts[4]);
                    __w.Write(")</span>\n                                ");
                }
                __w.Write("\n                                </td>\n                             </tr>\n                             <tr>\n                                <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\">\n                                ");
                if (reportamounts[5] == 0)
                {
                    __w.Write("\n                                    <span class=\"lgr\">Offline or firewall issues (0)</span>\n                                ");
                }
                else
                {
                    __w.Write("\n                                    <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50offlineorfirewalled&title=Offline+or+firewall+issues\">Offline or firewall issues</a>\n                                    <span class=\"lgr\">(");
                    __w.Write(reportamounts[5]);
                    __w.Write(")</span>\n                                ");
                }
                __w.Write("\n                                </td>\n                             </tr>\n                             <tr>\n                               <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/bugsmall.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                <td class=\"stippel\">\n                                ");
                if (reportamounts[6] == 0)
                {
                    __w.Write("\n                                    <span class=\"lgr\">Other scanning issues (0)</span>\n                                ");
                }
                else
                {
                    __w.Write("\n                                    <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Scanning/report.aspx?det=web50otherscanningerrors&title=Other+scanning+issues\">Other scanning issues</a>\n                                    <span class=\"lgr\">(");
                    __w.Write(reportamounts[6]);
                    __w.Write(")</span>\n                                ");
                }
                // Closes the issue table, the right column and the whole Scanning drop-down.
                __w.Write("\n                                </td>\n                             </tr>\n                             </table>\n                           </div> \n                    </td>\n               </tr>\n           </table>\n         </div>\n        </li>\n\n            ");
                // The Helpdesk menu is written only when disablehelpdesk in the first hdsetup row
                // is false, the same cast and row used for the inactive marker.
                if (!(bool)((System.Data.DataTable)this.Application["hdsetup"]).Rows[0]["disablehelpdesk"])
                {
                    __w.Write("\n              <li class=\"maindropdown\">\n                  <a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("helpdesk/\"><span class=\"wspan\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/headphones-white-16.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>");
                    __w.Write(LS.Tr.Do("Helpdesk", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</span></a>\n                <div class=\"menubox\" style=\"display:none;\">\n                  <table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style=\"background-color:#fff\">\n                    <tr>\n                        <td valign=\"top\" class=\"stipleft\">\n                            <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">");
                    // Every helpdesk label passes through Tr.Do, unlike the English literals in
                    // the other menus.
                    __w.Write(LS.Tr.Do("Helpdesk Search", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</div>\n                                <div style=\"padding:4px;\">\n                                    <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                                        <tr>\n                                            <td style=\"position: relative;\">\n                                                <input type=\"text\" id=\"ticketsearchinmenu\" style=\"width: 150px; padding-right: 30px;\" class=\"stylish\"/>\n                                                <a id=\"ticketsearchbtninmenu\" style=\"float: right; margin-right: 7px; position: absolute; left: 132px; top: 4px; cursor: pointer;\"><img width=\"16\" height=\"16\" align=\"absbottom\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/searchicon.png\" alt=\"\"></a>\n                                                <label id=\"ticketsearcherrinmenu\" style=\"display: none; padding: 3px 5px; color: #ff0000; position: absolute; top: 25px; left: 85px; background-color: #ffffff; border: solid 1px #cccccc; border-radius: 3px; box-shadow: 1px 1px 1px #aaa;\">");
                    // The hidden 'Empty!' label belongs to the in-menu ticket search box and sits
                    // below it.
                    __w.Write(LS.Tr.Do("Empty", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("!</label>\n                                            </td>\n                                        </tr>\n                                    </table>\n                                </div>\n                            <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">");
                    __w.Write(LS.Tr.Do("Helpdesk", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</div>\n                            <div style=\"padding:4px; max-height: 500px; overflow-y: auto; overflow-x: hidden; padding-right: 20px;\">\n                                <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                    <tr>\n                                        <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/startnew16.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                        <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("helpdesk/NewTicket.aspx?tid=");
                    // The New Ticket link's tid comes from the session object 'newticket'. The
                    // value is cast to Dictionary<string, object> and then to int, so a missing
                    // key throws KeyNotFoundException.
                    __w.Write(HttpUtility.HtmlEncode((int)((Dictionary<string, object>)LS.User.Current().SessionObjects)["newticket"]));
                    __w.Write("\">");
                    __w.Write(LS.Tr.Do("New Ticket", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</a></td>\n                                    </tr>\n                                    <tr>\n                                        <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    // Go To Ticket is an anchor with href '#' and id gototicket, with no page
                    // target of its own.
                    __w.Write("images/layout--arrow.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                        <td class=\"stippel\"><a href=\"#\" id=\"gototicket\">");
                    __w.Write(LS.Tr.Do("Go To Ticket", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</a></td>\n                                    </tr>\n                            </table>\n                        </div>\n                        <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">");
                    __w.Write(LS.Tr.Do("View Tickets", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</div>\n                         <div style=\"padding:4px;\">\n                           <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                                ");
                    // Non-agents get a single My Tickets link. Agents get one link per saved
                    // filter tab, then a New Tab link.
                    if (!LS.User.Current().IsAgent())
                    {
                        __w.Write("\n                                <tr>\n                                    <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/bookmark.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                                    <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("helpdesk/Tickets.aspx\">");
                        __w.Write(LS.Tr.Do("My Tickets", Tr.TranslationEncoding.HTMLEncode));
                        __w.Write("</a></td>\n                                </tr>\n                                ");
                    }
                    else
                    {
                        // The user's tab dictionary is enumerated while holding a Monitor on
                        // TabsLock, in the same Enter / try / finally form as a lock statement.
                        // lockTaken becomes true only when Enter takes the lock, and Exit runs
                        // only in that case. Any code that locks the same object therefore cannot
                        // change the tabs mid-loop.
                        object tabsLock = null;
                        bool lockTaken = false;
                        try
                        {
                            // The lock object is captured into tabsLock when it is entered, so the
                            // finally block exits the same object even if Current() later returns
                            // something else.
                            Monitor.Enter(tabsLock = LS.User.Current().TabsLock, ref lockTaken);
                            Dictionary<int, DataRow> tabs = LS.User.Current().Tabs;
                            // Tabs are written in the dictionary's enumeration order, each keyed
                            // by its integer filter tab ID.
                            foreach (KeyValuePair<int, DataRow> filterTab in tabs)
                            {
                                __w.Write("\n                                            <tr class=\"hdfiltermenuitem\" data-id=\"");
                                __w.Write(filterTab.Key);
                                __w.Write("\">\n                                                <td width=\"16\"><img width=\"16\" height=\"16\" src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/");
                                // A tab whose filterid is non-empty and greater than 0 uses the
                                // open-book icon, and an empty or non-positive filterid uses the
                                // plain bookmark. The empty check runs first, so int.Parse never
                                // sees an empty string.
                                __w.Write((filterTab.Value["filterid"].ToString() != "" && int.Parse(filterTab.Value["filterid"].ToString()) > 0) ? "book-open-bookmark.png" : "bookmark.png");
                                __w.Write("\" alt=\"\"/></td>\n                                                <td class=\"stippel\"><a href=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("helpdesk/Tickets.aspx?fid=");
                                // The tab key is both the row's data-id and the fid value of the
                                // Tickets page link.
                                __w.Write(filterTab.Key);
                                __w.Write("\">");
                                // A title of exactly '0' is shown as the translated 'New tab'; any
                                // other title is HTML-encoded.
                                __w.Write((filterTab.Value["title"].ToString() == "0") ? LS.Tr.Do("New tab", Tr.TranslationEncoding.HTMLEncode) : HttpUtility.HtmlEncode(filterTab.Value["title"].ToString()));
                                __w.Write("</a></td>  \n                                            </tr>   \n                                        ");
                            }
                        }
                        finally
                        {
                            // Runs even if writing a row throws, so the lock is released on every
                            // path where it was taken.
                            if (lockTaken) Monitor.Exit(tabsLock);
                        }
                        __w.Write("\n                                    <tr>\n                                        <td width=\"16\"><img width=\"11\" height=\"11\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        // The New Tab link asks the Tickets page for newtab=1. It is written after
                        // the lock is released, since it reads no tab data.
                        __w.Write("images/plus.png\" alt=\"\" style=\"margin-left: 2px;\"/></td>\n                                        <td class=\"stippel\"><a class=\"newtablink\"href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("helpdesk/Tickets.aspx?newtab=1\">");
                        __w.Write(LS.Tr.Do("New Tab", Tr.TranslationEncoding.HTMLEncode));
                        __w.Write("</a></td>\n                                    </tr>\n                                ");
                    }
                    __w.Write("\n                           </table>\n                         </div>\n                      </td>\n                      ");
                    // Last-viewed tickets get their own column only when lasttickets has entries.
                    if (lasttickets.Count > 0)
                    {
                        __w.Write("\n                        <td valign=\"top\" class=\"stipleft\">\n                             <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC; min-width: 115px;\">");
                        __w.Write(LS.Tr.Do("Last Viewed Tickets", Tr.TranslationEncoding.HTMLEncode));
                        __w.Write("</div>\n                             <div style=\"padding:4px;\">\n                               <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                                    ");
                        // The keys are copied into an array so each position can be paired with
                        // lasttickets[ticketIndex], read by the same integer index. Both must
                        // follow the same order for each ID to match its icon and subject.
                        object[] ticketIds = new object[lasttickets.Keys.Count];
                        lasttickets.Keys.CopyTo(ticketIds, 0);
                        // Walking from the last index down to 0 lists the entries in reverse of
                        // stored order. Example: keys 5, 9, 12 render as #12, #9, #5.
                        for (int ticketIndex = lasttickets.Keys.Count - 1; ticketIndex > -1; ticketIndex--)
                        {
                            __w.Write("\n                                        <tr>\n                                            <td width=\"16\"><img width=\"16\" height=\"16\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("helpdesk/icons/");
                            // Each value is a string array. Element 0 is the icon file name under
                            // helpdesk/icons, and element 1 is the subject, used for both the
                            // tooltip and the link text.
                            __w.Write(((string[])lasttickets[ticketIndex])[0]);
                            __w.Write("\" alt=\"\"/></td>\n                                            <td class=\"stippel\"><a style=\"display: block; white-space: nowrap; max-width:300px; overflow: hidden; text-overflow: ellipsis;\" title=\"");
                            __w.Write(HttpUtility.HtmlEncode(((string[])lasttickets[ticketIndex])[1]));
                            __w.Write("\" href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("helpdesk/ticket.aspx?tid=");
                            __w.Write(ticketIds[ticketIndex]);
                            __w.Write("\">#");
                            __w.Write(ticketIds[ticketIndex]);
                            __w.Write(":&nbsp;");
                            __w.Write(HttpUtility.HtmlEncode(((string[])lasttickets[ticketIndex])[1]));
                            __w.Write("</a></td>\n                                        </tr>\n                                    ");
                        }
                        __w.Write("\n                               </table>\n                             </div>   \n                        </td>\n                      ");
                    }
                    __w.Write("\n                    </tr>\n                  </table>\n                </div>\n              </li>\n            ");
                }
                // The knowledge base item is always written, and it is hidden with display: none
                // only when kbenabled is false and the user lacks administrator permissions.
                __w.Write("\n             <li class=\"maindropdown\" id=\"kbmenuli\" ");
                if (!kbenabled && !LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                {
                    __w.Write("style=\"display: none;\"");
                }
                __w.Write(">\n                ");
                // The item's contents come from an executed page with action=kbmenuli, so this
                // method writes only the li wrapper.
                this.Server.Execute(LS.General.PathPrefix() + "Knowledgebase/KnowledgebasePageActions.aspx?action=kbmenuli");
                __w.Write("\n             </li>\n        ");
                // Calendar needs both agent status and Taskmanagement; New event also needs
                // NewEvent.
                if (LS.User.Current().IsAgent() && LS.User.Current().IsInRole(LS.Enums.Permission.Taskmanagement))
                {
                    __w.Write("\n            <li class=\"maindropdown\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Calendar/Default.aspx\"><span class=\"wspan\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/wh-calendar.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>");
                    __w.Write(LS.Tr.Do("Calendar", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</span></a>\n             <div class=\"menubox\" style=\"display:none;\">\n               <table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style=\"background-color:#fff\">\n                 <tr>\n                   <td valign=\"top\">  \n                     <div style=\"padding:4px;\">\n                       <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                         \n                         <tr>\n                           <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/calendar_view_day.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Calendar/Default.aspx?view=agendaDay\">");
                    __w.Write(LS.Tr.Do("Today", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</a></td>\n                         </tr>\n                         <tr>\n                           <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/calendar_view_month.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Calendar/Default.aspx?view=agendaWeek\">");
                    __w.Write(LS.Tr.Do("This week", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</a></td>\n                         </tr>\n                         <tr>\n                           <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/calendar_view_month.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Calendar/Default.aspx?view=month\">");
                    __w.Write(LS.Tr.Do("This month", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</a></td>\n                         </tr>\n                         <tr>\n                           <td><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/cal.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Calendar/Default.aspx?view=list\">");
                    __w.Write(LS.Tr.Do("Agenda", Tr.TranslationEncoding.HTMLEncode));
                    __w.Write("</a></td>\n                         </tr>\n                         ");
                    // New event is the only calendar link with its own role check. The four view
                    // links are shown to every calendar user.
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.NewEvent))
                    {
                        __w.Write("\n                         <tr>\n                           <td><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/cal_add.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                           <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Calendar/Default.aspx?new=1\">");
                        __w.Write(LS.Tr.Do("New event", Tr.TranslationEncoding.HTMLEncode));
                        __w.Write("</a></td>\n                         </tr>\n                         ");
                    }
                    __w.Write("\n                         </table>\n                       </div>   \n          \n                  </td>\n                   </tr>\n               </table>\n             </div>\n            </li>\n       ");
                }
                // The Deployment menu needs RemoteInstaller.
                if (LS.User.Current().IsInRole(LS.Enums.Permission.RemoteInstaller))
                {
                    __w.Write("\n           <li class=\"maindropdown\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("deployment/\"><span class=\"wspan\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/wh-deployment.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Deployment</span></a>\n         <div class=\"menubox\" style=\"display:none;\"><table border=\"0\" cellspacing=\"0\" cellpadding=\"2\" style=\"background-color:#fff\">\n      <tr>\n        <td>  \n          <table border=\"0\" cellspacing=\"2\" cellpadding=\"0\" style=\"background-color:#fff\">\n            <tr>\n              <td valign=\"top\">\n                <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\" style=\"background-color:#fff\" id=\"deploymentmenu\">\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/package.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("deployment/\">Deployment packages</a></td>\n                    </tr>\n\n                    <tr>\n                      <td align=\"center\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/clock_yellow.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("deployment/deploymentSchedules.aspx\" >Scheduled deployments</a></td>\n                    </tr>\n                    <tr>\n                      <td align=\"center\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/lock.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td align=\"left\" class=\"stippel\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("deployment/packageshares.aspx\">Security options</a></td>\n                    </tr>\n                    ");
                    // Any count other than one gives every server its own deployment log link, and
                    // no links at all for zero servers. Exactly one server gives a single
                    // 'Deployment logs' link built from Rows[0].
                    if (ScanServers.Rows.Count != 1)
                    {
                        foreach (DataRow server in ScanServers.Rows)
                        {
                            __w.Write("\n                        <tr>\n                            <td width=\"16\" style=\"vertical-align: top;\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/serverlog.png\" width=\"16\" height=\"16\"/></td>\n                            <td class=\"stippel\" style=\"max-width: 150px;overflow: hidden;text-overflow: ellipsis\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Report/report.aspx?det=web50deploymentLogs&title=");
                            // The title joins 'Deployment logs: ' with the server name and
                            // URL-encodes the whole string. Example: server SRV1 gives
                            // 'Deployment+logs%3a+SRV1'.
                            __w.Write(HttpUtility.UrlEncode("Deployment logs: " + server["ServerName"]));
                            __w.Write("&@Servername=");
                            __w.Write(HttpUtility.UrlEncode(server["ServerName"].ToString()));
                            __w.Write("\">");
                            __w.Write(HttpUtility.HtmlEncode(server["ServerName"]));
                            __w.Write("</a></td>\n                        </tr>\n                    ");
                        }
                    }
                    else
                    {
                        // The single-server row shows the fixed text 'Deployment logs' instead of
                        // the server name.
                        __w.Write("\n                        <tr>\n                        <td width=\"16\" style=\"vertical-align: top;\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/serverlog.png\" width=\"16\" height=\"16\"/></td>\n                        <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Report/report.aspx?det=web50deploymentLogs&title=");
                        __w.Write(HttpUtility.UrlEncode("Deployment logs: " + ScanServers.Rows[0]["ServerName"]));
                        __w.Write("&@Servername=");
                        __w.Write(HttpUtility.UrlEncode(ScanServers.Rows[0]["ServerName"].ToString()));
                        __w.Write("\">Deployment logs</a></td>\n                    </tr>\n                    ");
                    }
                    __w.Write("\n                    \n                </table>\n              \n              </td>\n            </tr>\n          </table>\n          </td>\n          </tr>\n          </table>\n        </div>\n        </li>\n        ");
                }
                if (LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions) || LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                {
                    __w.Write("  <li class=\"maindropdown\" id=\"configMenuItem\"><a href=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("Configuration/");
                    __w.Write(LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions) ? "" : "MainPage/");
                    __w.Write("\"><span class=\"wspan\"><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/wh-configuration.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Configuration</span></a>\n        <div id=\"configmenubox\" class=\"menubox\" style=\"display:none;\">\n          <table border=\"0\" cellspacing=\"0\" cellpadding=\"0\" style=\"background-color:#fff\">\n            <tr>\n              <td valign=\"top\">\n              ");
                    // Installation settings hold the license page and the cloud linking page, both
                    // for administrators.
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                    {
                        __w.Write("\n              <div class=\"menutopbox\">Installation Settings</div>\n                <div style=\"padding:4px;\">\n                  <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/license_key.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        // The data-cy attribute gives this link a selector separate from its href.
                        __w.Write("Configuration\" data-cy=\"configuration-yourralvorixlicense\">Your Ralvorix License</a></td>\n                    </tr>\n                    <tr>\n                        <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/Cloud-Scanning-Icon-48x48.png\" align=\"absbottom\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/");
                        __w.Write(HttpUtility.HtmlEncode("LinkWithCloudSite"));
                        __w.Write("\">");
                        // The link text is the shared constant CloudPlatformMenuItem, also used on
                        // the unlinked cloud button at the end of the menu.
                        __w.Write(HttpUtility.HtmlEncode(LS.Utility.Constants.CloudPlatformMenuItem));
                        __w.Write("</a></td>\n                    </tr>\n                  </table>\n                </div>\n                ");
                    }
                    // Helpdesk settings list eight fixed configuration links with no further role
                    // checks.
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                    {
                        __w.Write("\n                <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Helpdesk Settings </div>\n                <div style=\"padding:4px;\">\n                  <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/bank--pencil.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/MainPage\">News Page</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/setup.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/HelpdeskSetup\">General Settings</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/email_edit.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/HelpdeskEmail\">E-mail Settings</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/layout.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/TicketContent\">Ticket Content</a></td>\n                    </tr>\n                    \n                    <tr>\n                      <td width=\"16\"><img width=\"16\" height=\"16\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/palette.png\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/HelpdeskLook\"> Look &amp; Feel</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img width=\"16\" height=\"16\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/multigear.png\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/Api/HelpdeskApi.aspx\">Ticket API</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img width=\"16\" height=\"16\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/link-comp.png\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/TicketTransfer/TicketTransfer.aspx\" id=\"tickettransfer\">Import Tickets</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img width=\"16\" height=\"16\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/translate.png\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/Translations/Translations.aspx\" id=\"translations\">Translations</a></td>\n                    </tr>\n                  </table>\n                </div> \n                ");
                    }
                    // Security settings carry three fixed links, then two cloud links when the
                    // cloud-awareness toggle is on.
                    if (LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                    {
                        __w.Write("  \n                <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Security Settings</div>\n                <div style=\"padding:4px;\">\n                  <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                    <tr>\n                      <td><img width=\"16\" height=\"16\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/user2.png\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/HelpdeskUsers\">User Access &amp; Roles</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/page_white_world.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/WebUsers\">Website Settings</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/shield.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/PrivacyOptions\">Privacy Settings</a></td>\n                    </tr>\n                    ");
                        if (FeatureTogglesProvider.IsCloudAwarenessEnabled)
                        {
                            __w.Write("\n                        <tr>\n                            <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/lock_login.png\" width=\"16\" height=\"16\"/></td>\n                            <td class=\"stippel\"><a href=\"");
                            // The SSO and MFA hrefs come from GetCloudUrl with the linked site
                            // name, or with '#' when there is no CloudConfigOverView. Their rel
                            // holds the type ID next to class cloudInfo.
                            __w.Write(CloudInfoType.Sso.GetCloudUrl(CloudConfigOverView == null ? "#" : CloudConfigOverView.SiteName));
                            __w.Write("\" class=\"cloudInfo\" rel=\"");
                            __w.Write(HttpUtility.HtmlEncode(CloudInfoType.Sso.Id));
                            __w.Write("\">SSO settings</a><span style=\"float: right; background-color: #D6EBF6; border-radius: 3px; padding: 1px 3px;\">New</span></td>\n                        </tr>\n                        <tr>\n                            <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/lock_login.png\" width=\"16\" height=\"16\"/></td>\n                            <td class=\"stippel\"><a href=\"");
                            __w.Write(CloudInfoType.Mfa.GetCloudUrl(CloudConfigOverView == null ? "#" : CloudConfigOverView.SiteName));
                            __w.Write("\" class=\"cloudInfo\" rel=\"");
                            __w.Write(HttpUtility.HtmlEncode(CloudInfoType.Mfa.Id));
                            __w.Write("\">MFA settings</a><span style=\"float: right; background-color: #D6EBF6; border-radius: 3px; padding: 1px 3px;\">New</span></td>\n                        </tr>\n                    ");
                        }
                        __w.Write("\n                  </table>\n                </div>\n                ");
                        // The integrations and public API links also need the cloud-awareness
                        // toggle and use the same GetCloudUrl pattern.
                        if (FeatureTogglesProvider.IsCloudAwarenessEnabled)
                        {
                            __w.Write("\n                    <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Integrations & API</div>\n                    <div style=\"padding:4px;\">\n                        <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\" >\n                            <tr>\n                                <td>\n                                    <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                                        <tr>\n                                            <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/cloudcomp16_orange.png\" width=\"16\" height=\"16\"/></td>\n                                            <td class=\"stippel\"><a href=\"");
                            __w.Write(CloudInfoType.Integrations.GetCloudUrl(CloudConfigOverView == null ? "#" : CloudConfigOverView.SiteName));
                            __w.Write("\" class=\"cloudInfo\" rel=\"");
                            __w.Write(HttpUtility.HtmlEncode(CloudInfoType.Integrations.Id));
                            __w.Write("\">Integrations</a><span style=\"float: right; background-color: #D6EBF6; border-radius: 3px; padding: 1px 3px;\">New</span></td>\n                                        </tr>\n                                        <tr>\n                                            <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/cloudcomp16_orange.png\" width=\"16\" height=\"16\"/></td>\n                                            <td class=\"stippel\"><a href=\"");
                            __w.Write(CloudInfoType.PublicApi.GetCloudUrl(CloudConfigOverView == null ? "#" : CloudConfigOverView.SiteName));
                            __w.Write("\" class=\"cloudInfo\" rel=\"");
                            __w.Write(HttpUtility.HtmlEncode(CloudInfoType.PublicApi.Id));
                            __w.Write("\">Public API</a><span style=\"float: right; background-color: #D6EBF6; border-radius: 3px; padding: 1px 3px;\">New</span></td>\n                                        </tr>\n                                    </table>\n                                </td>\n                            </tr> \n                        </table>\n                    </div>\n                  ");
                        }
                        __w.Write("\n              </td>\n              <td valign=\"top\" class=\"stipleft\">\n              <div class=\"menutopbox\">Scanning Setup</div>\n                <div style=\"padding:4px;\">\n                  <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                      ");
                        // The General scanning setup item needs the productivity-displays toggle.
                        if (Ralvorix.FeatureToggles.FeatureTogglesProvider.IsProductivityDisplaysEnabled)
                        {
                            __w.Write("\n                          <tr class=\"scanningsetupgeneralmenuitem\">\n                              <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/server.png\" width=\"16\" height=\"16\" /></td>\n                              <td class=\"stippel\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Configuration/ScanningSetupGeneral/\" style=\"float: left;\">General</a></td>\n                          </tr>\n                      ");
                        }
                        __w.Write("\n                    <tr class=\"serveroptionsmenuitem\">\n                        <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/server.png\" width=\"16\" height=\"16\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/ServerOptions/\" style=\"float: left;\">Server Options</a>");
                        // Row classes serveroptionsmenuitem, serverlogmenuitem and
                        // Emailalertsmenuitem share their stem with the flyout IDs written
                        // earlier. Their arrows follow the same more-than-one-server rule.
                        if (ScanServers.Rows.Count > 1)
                        {
                            __w.Write("<img alt=\"\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                        }
                        __w.Write("</td>\n                    </tr>\n                    <tr class=\"serverlogmenuitem\">\n                        <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/serverlog.png\" width=\"16\" height=\"16\" /></td>\n                        <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/ServerLog/\" style=\"float: left;\">Server Log</a>");
                        // As with Server Options, the Server Log arrow appears only when the
                        // #serverlogstbl flyout exists.
                        if (ScanServers.Rows.Count > 1)
                        {
                            __w.Write("<img alt=\"\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                        }
                        __w.Write("</td>\n                    </tr>\n                    ");
                        if (LS.User.Current().IsInRole(LS.Enums.Permission.EditDatabasesTable))
                        {
                            __w.Write("\n                        <tr>\n                            <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/database.png\" width=\"16\" height=\"16\" /></td>\n                            <td><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Configuration/DatabaseOptions/\">Database Tables</a></td>\n                        </tr>\n                    ");
                        }
                        if (Ralvorix.FeatureToggles.FeatureTogglesProvider.IsSyncOtDataToClassicEnabled && !cloudConfigurationController.GetHasCloudConfiguration())
                        {
                            __w.Write("\n                      <tr>\n                          <td width=\"16\"><img src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/link16.png\" width=\"16\" height=\"16\" /></td>\n                          <td class=\"stippel\"><a href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Configuration/HubLinkOverview/\" style=\"float: left;\">Discovery Hub Links</a></td>\n                      </tr>\n                    ");
                        }
                        __w.Write("\n                  </table>\n                </div>\n              <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Asset Management</div>\n                <div style=\"padding:4px;\">\n                  <table width=\"100%\" border=\"0\" cellpadding=\"2\" cellspacing=\"0\">\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/tag_green.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("configuration/AssetGroups\">Asset Groups</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/page_white_wrench.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/AssetPages\">Asset Pages</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/user.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/UserPages\">User Pages</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/mapping.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/AssetMapping\">Asset Mapping</a></td>\n                    </tr>\n                    <tr>\n                        <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/relationalmapping.png\" width=\"16\" height=\"16\"/></td>\n                        <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/RelationalMapping/\" id=\"a1\">Relational Mapping</a></td>\n                    </tr>\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/widget.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td ><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/Widgets\">Widgets</a></td>\n                    </tr>\n                  </table>\n                </div>\n                <div class=\"menutopbox\" style=\"border-top:1px solid #CCCCCC;\">Reports &amp; Alerts</div>\n                <div style=\"padding:4px;\">\n                  <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\">\n                    <tr>\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/alertreport.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        // Report Options comes first in this section, then e-mail alerts and
                        // in-app notifications.
                        __w.Write("configuration/Reports\">Report Options</a></td>\n                    </tr>\n                    <tr class=\"Emailalertsmenuitem\">\n                      <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/email_error.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                      <td class=\"stippel\"><a style=\"float: left;\" href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/Emailalerts\">E-mail Alerts</a>");
                        // The E-mail Alerts arrow pairs with the hidden #Emailalertstbl flyout,
                        // written under the same count test.
                        if (ScanServers.Rows.Count > 1)
                        {
                            __w.Write("<img alt=\"\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/arrow_right.png\" style=\"float: right; font-size: 16px; opacity: 0.7;\"/>");
                        }
                        __w.Write("</td>\n                    </tr>\n                    <tr class=\"Notificationsmenuitem\">\n                        <td width=\"16\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/bell_bright.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                        <td class=\"stippel\"><a style=\"float: left;\" href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/Notifications\">In-app Notifications</a></td>\n                    </tr>\n                  </table>\n                </div>\n              ");
                    }
                    __w.Write("\n              </td>\n            </tr>\n          </table>\n        </div>\n      </li>");
                }
                if ((FeatureTogglesProvider.IsCloudAwarenessEnabled && LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions)) ||
                    (FeatureTogglesProvider.IsRiskInsightsDashboardEnabled && LS.User.Current().IsInRole(LS.Enums.Permission.AccessRiskInsightsDashboard)))
                {
                    __w.Write("\n        <li class=\"maindropdown\">\n            <a href=\"");
                    // Risk Insights shows for cloud-aware administrators, or for users with
                    // AccessRiskInsightsDashboard while that dashboard toggle is on. It has no
                    // drop-down box, only a cloudInfo link and a 'New' tag.
                    __w.Write(CloudInfoType.SecurityInsights.GetCloudUrl(CloudConfigOverView == null ? "#" : CloudConfigOverView.SiteName));
                    __w.Write("\" class=\"cloudInfo\" rel=\"");
                    __w.Write(HttpUtility.HtmlEncode(CloudInfoType.SecurityInsights.Id));
                    __w.Write("\">\n                <span class=\"wspan\" style=\"padding-right: 0px;\">\n                    <img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/wh-security-sm.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Risk Insights\n                </span>\n            </a>\n            <span style=\"background-color: #D6EBF6; border-radius: 3px; padding: 0px 3px;\">New</span>\n        </li>\n    ");
                }
                __w.Write("\n\n      <li class=\"maindropdown\"><a href=\"https://community.ralvorix.com\" target=\"_blank\"><span class=\"wspan\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/Community.png\" width=\"12\" height=\"12\" border=\"0\" style=\"margin-right:4px;vertical-align: middle;\"/>Community</span></a>\n         <div class=\"menubox\" style=\"display:none;\"><table border=\"0\" cellspacing=\"0\" cellpadding=\"2\" style=\"background-color:#fff\">\n  <tr>\n    <td>  \n          <table border=\"0\" cellspacing=\"2\" cellpadding=\"0\" style=\"background-color:#fff\">\n            <tr>\n              <td valign=\"top\">\n  \n                    <table width=\"100%\" border=\"0\" cellspacing=\"0\" cellpadding=\"2\" style=\"background-color:#fff\">\n                        <tr>\n                          <td align=\"center\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/community2.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                          <td align=\"left\" class=\"stippel\"><a href=\"https://community.ralvorix.com/t5/forums/filteredbylabelpage/board-id/Ralvorix_General_Forum/label-name/custom%20actions\" target=\"_blank\">Custom actions</a></td>\n                        </tr>\n                        <tr>\n                          <td width=\"16\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/community2.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                          <td align=\"left\" class=\"stippel\"><a href=\"https://community.ralvorix.com\" target=\"_blank\">Forum</a></td>\n                        </tr>\n                        <tr>\n                          <td align=\"center\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/community2.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                          <td align=\"left\" class=\"stippel\"><a href=\"https://community.ralvorix.com/t5/forums/filteredbylabelpage/board-id/DeploymentPackages/label-name/share(d)%20packages\" target=\"_blank\">Installer packages</a></td>\n                        </tr>\n                        <tr>\n                          <td align=\"center\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/community2.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                          <td align=\"left\" class=\"stippel\"><a href=\"http://www.ralvorix.com/kb/\" target=\"_blank\">Knowledge base</a></td>\n                        </tr>\n                        \n                        <tr>\n                          <td align=\"center\"><img src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/community2.png\" width=\"16\" height=\"16\" alt=\"\"/></td>\n                          <td align=\"left\" class=\"stippel\"><a href=\"https://www.ralvorix.com/report/\" target=\"_blank\">Report library</a></td>\n                        </tr>\n                    </table>\n              </td>\n            </tr>\n          </table></td></tr></table>\n        </div>\n    </li>\n    <li>\n        <div style=\"width: 80px;\">&nbsp;</div>\n    </li>\n    </ul>\n    ");
                if (LS.User.Current().IsInRole(LS.Enums.Permission.AdministratorPermissions))
                {
                    __w.Write("\n        <div class=\"menu__cloudcontainer\">\n        ");
                    // Administrators get a linked overview when CloudConfigOverView exists, and a
                    // link-to-cloud button with an info tooltip otherwise.
                    if (CloudConfigOverView != null)
                    {
                        __w.Write("\n            <a class=\"menu__linktocloud menu__linktocloud--linked\" href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/");
                        __w.Write(HttpUtility.HtmlEncode("LinkWithCloudSite"));
                        __w.Write("\">\n                <img alt=\"\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/cloudcomp16_orange.png\" width=\"16\" height=\"16\"/>\n                <span>");
                        __w.Write(HttpUtility.HtmlEncode(LS.Utility.Constants.CloudPlatformMenuOverviewItem));
                        __w.Write("</span>\n            </a>\n            <div class=\"menu__infoicon-container\">\n                <div class=\"menu__infoicon-tooltip menu__infoicon-tooltip--linked\">\n                    <div>\n                        <table class=\"menu__linked-overview\">\n                            <tbody>\n                                <tr>\n                                    <td><b>");
                        __w.Write(HttpUtility.HtmlEncode("Cloud site"));
                        __w.Write(" name:</b></td>\n                                    <td><a href=\"https://app.ralvorix.com/");
                        __w.Write(HttpUtility.UrlEncode(CloudConfigOverView.SiteName));
                        __w.Write("\" target=\"_blank\">");
                        __w.Write(HttpUtility.HtmlEncode(CloudConfigOverView.SiteName));
                        __w.Write("</a></td>\n                                </tr>\n                                <tr>\n                                    <td><b>Installation:</b></td>\n                                    <td>");
                        // The installation name is HTML-encoded as plain cell text.
                        __w.Write(HttpUtility.HtmlEncode(CloudConfigOverView.InstallationName));
                        __w.Write("</td>\n                                </tr>\n                                <tr>\n                                    <td><b>Sync server:</b></td>\n                                    <td>\n                                        <span class=\"menu__linked-overview-iconcell\">\n                                            <img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/Scanserver-");
                        __w.Write(HttpUtility.HtmlEncode(CloudConfigOverView.SyncServerStatus ? "up" : "down"));
                        __w.Write(".png\" alt=\"\" width=\"16\" height=\"16\" />\n                                            <span style=\"margin-left: 8px;\">");
                        __w.Write(HttpUtility.HtmlEncode(CloudConfigOverView.SyncServer));
                        __w.Write("</span>\n                                        </span>\n                                    </td>\n                                </tr>\n                                <tr>\n                                    <td><b>Sync status:</b></td>\n                                    <td>\n                                        <span class=\"menu__linked-overview-iconcell\">\n                                            <img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/Syncstatus-");
                        // SyncServerStatus true gives Scanserver-up.png, and false gives the down
                        // image. Only SyncStatus.Connected gives Syncstatus-up.png and green text;
                        // every other status is shown in red.
                        __w.Write(HttpUtility.HtmlEncode(CloudConfigOverView.Status == SyncStatus.Connected ? "up" : "down"));
                        __w.Write(".png\" alt=\"\" width=\"16\" height=\"16\"/>\n                                            <span style=\"margin-left: 8px; color: ");
                        __w.Write(HttpUtility.HtmlEncode(CloudConfigOverView.Status == SyncStatus.Connected ? "#27c686" : "#ff5f3d"));
                        __w.Write("\">");
                        // The status text is the enum name from ToString(), HTML-encoded.
                        __w.Write(HttpUtility.HtmlEncode(CloudConfigOverView.Status.ToString()));
                        __w.Write("</span>\n                                        </span>\n                                    </td>\n                                </tr>\n                            </tbody>\n                        </table>\n                    </div>\n                    <a href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/");
                        __w.Write(HttpUtility.HtmlEncode("LinkWithCloudSite"));
                        __w.Write("\" class=\"btn\" alt=\"\" width=\"16\" height=\"16\" align=\"absbottom\">&nbsp;View More</a>\n                    <div class=\"menu__infoicon-tooltip-hover\"></div>\n                    <div class=\"menu__infoicon-tooltip-arrow\"></div>\n                </div>\n            </div>\n        ");
                    }
                    else
                    {
                        // In the unlinked state, the button links to the cloud linking page and an
                        // info icon opens the tooltip text.
                        __w.Write("\n        <a class=\"menu__linktocloud\" href=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("Configuration/");
                        __w.Write(HttpUtility.HtmlEncode("LinkWithCloudSite"));
                        __w.Write("\">\n            <img alt=\"\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/cloudcomp16_orange.png\" width=\"16\" height=\"16\"/>\n            <span>");
                        __w.Write(HttpUtility.HtmlEncode(LS.Utility.Constants.CloudPlatformMenuItem));
                        __w.Write("</span>\n        </a>\n        <div class=\"menu__infoicon-container\">\n            <img class=\"menu__infoicon\" src=\"");
                        __w.Write(LS.General.PathPrefix());
                        // The tooltip text is static apart from the encoded word 'Cloud'.
                        __w.Write("images/unkown16-white.png\" alt=\"\" width=\"16\" height=\"16\"/>\n            <div class=\"menu__infoicon-tooltip\">\n                <div>\n                    <p>You can extend Ralvorix capabilities by linking this installation with a ");
                        __w.Write(HttpUtility.HtmlEncode("Cloud"));
                        __w.Write(" site. Click <b><a href=\"https://www.ralvorix.com/cloud/\" target=\"_blank\">here</a></b>\n                            to have an introduction about our Cloud product.</p>\n                    <p><b>For an optimal link, <a href=\"https://app.ralvorix.com/\" target=\"_blank\">login</a> to your cloud console and make sure you have a site created.</b></p>\n                    <p><b>If you don't have an account, <a href=\"https://app.ralvorix.com/\" target=\"_blank\">register</a> and create a site.</b></p>\n                </div>\n                <div class=\"menu__infoicon-tooltip-hover\"></div>\n                <div class=\"menu__infoicon-tooltip-arrow\"></div>\n            </div>\n        </div>\n        ");
                    }
                    __w.Write("\n        </div>\n    ");
                }
                // Closes the menu container, the second bar and the wrappers opened in the legacy
                // header.
                __w.Write("\n\n    </div>   \n</div></div></div>\n");
            }
            // The page content is the first child control of parameterContainer, rendered into __w
            // after whichever header was produced. A container with no children throws here.
            parameterContainer.Controls[0].RenderControl(__w);
            // Closes #minwidth, then writes two hidden info balloon containers and a hidden
            // template snooze select. The template uses the same option values as the per-reminder
            // selects.
            __w.Write("\n    </div>\n    <div id=\"infoBalloon\" style=\"display: none;\">\n        <div style=\"width: 16px; height: 16px; position: fixed\"></div>\n        <p style=\"padding: 0px 10px; font-family: Helvetica; float: left;\"></p>\n    </div>\n    <div id=\"infoBalloonImage\" style=\"max-width: 570px; position: fixed; display: none; z-index:1001; background-color: white; border: 1px solid #016799; box-shadow: 0 4px 8px #888888;\">\n        <div style=\"width: 16px; height: 16px; position: fixed\"></div>\n        <p style=\"padding: 0px 10px; font-family: Helvetica; float: left;\"></p>\n    </div>\n    <select id=\"snoozeselect\" style=\"display: none;\" class=\"stylish\">\n        <optgroup class=\"removableoptgroup\">\n            <option value=\"-5\">5 ");
            __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write(" ");
            __w.Write(LS.Tr.Do("before start", Tr.TranslationEncoding.HTMLEncode));
            __w.Write("</option>\n            <option value=\"-10\">10 ");
            __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write(" ");
            __w.Write(LS.Tr.Do("before start", Tr.TranslationEncoding.HTMLEncode));
            __w.Write("</option>\n        </optgroup>\n        <optgroup label=\"--------------------\">\n            <option value=\"5\">5 ");
            __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n            <option value=\"10\">10 ");
            __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n            <option value=\"15\">15 ");
            __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n            <option value=\"30\">30 ");
            __w.Write(LS.Tr.Do("minutes", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n        </optgroup>\n        <optgroup label=\"--------------------\">\n            ");
            // This is the same doubling loop as the reminder select: 1, 2, 4 and 8 hours become
            // 60, 120, 240 and 480 minutes. Here the 'hours' label is lower-cased.
            for (int snoozeHours = 1; snoozeHours < 9; snoozeHours += snoozeHours)
            {
                __w.Write("\n                <option value=\"");
                __w.Write(snoozeHours * 60);
                __w.Write("\">");
                __w.Write(snoozeHours);
                __w.Write(" ");
                __w.Write(LS.Tr.Do("hours", Tr.TranslationEncoding.HTMLEncode).ToLower());
                __w.Write("</option>    \n            ");
            }
            __w.Write("\n            <option value=\"720\">0.5 ");
            __w.Write(LS.Tr.Do("days", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n        </optgroup>\n        <optgroup label=\"--------------------\">\n            <option value=\"1440\">1 ");
            __w.Write(LS.Tr.Do("day", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n            <option value=\"2880\">2 ");
            __w.Write(LS.Tr.Do("days", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n            <option value=\"4320\">3 ");
            __w.Write(LS.Tr.Do("days", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n            <option value=\"5760\">4 ");
            __w.Write(LS.Tr.Do("days", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n        </optgroup>\n        <optgroup label=\"--------------------\">\n            <option value=\"10080\">1 ");
            __w.Write(LS.Tr.Do("week", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n            <option value=\"20160\">2 ");
            __w.Write(LS.Tr.Do("weeks", Tr.TranslationEncoding.HTMLEncode).ToLower());
            __w.Write("</option>\n        </optgroup>\n    </select>\n    ");
            // The inactive-agent notice is written while the helpdesk is enabled, the user is
            // inactive and the session has no 'inactiveagenterror' entry. This method only reads
            // that entry.
            if (!(bool)((System.Data.DataTable)this.Application["hdsetup"]).Rows[0]["disablehelpdesk"] && LS.User.Current().Inactive && this.Session["inactiveagenterror"] == null)
            {
                // The notice is a fixed-position box at top 40px, right 10px, with z-index 1001,
                // so it sits above the page independent of scrolling.
                __w.Write("\n        <div id=\"inactiveagenterror\" style=\"position: fixed; top: 40px; right:10px; padding: 10px; border-radius: 3px; background-color: #ffffff; color: #ff0000; cursor: pointer; box-shadow: 0 4px 8px #888888; border: 1px solid #b6b6b6; z-index: 1001;\">\n            \n            <span style=\"float: left; margin-left: 4px;\">");
                __w.Write(LS.Tr.Do("You are currently an inactive helpdesk agent", Tr.TranslationEncoding.HTMLEncode));
                __w.Write(".</span><br class=\"clear\"/>\n            <table>\n                <tr>\n                    <td><img width=\"16\" height=\"16\" src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/evinformation.png\" alt=\"\" align=\"absbottom\" style=\"float: left; margin-top: 2px;\"></td>\n                    <td><span style=\"color: #000000; float: left; margin-top: 2px;\"><a href=\"https://community.ralvorix.com/t5/billing-related-questions/you-are-currently-an-inactive-helpdesk-agent/ta-p/64416\" target=\"_blank\">");
                __w.Write(LS.Tr.Do("Click here", Tr.TranslationEncoding.HTMLEncode));
                __w.Write("</a> ");
                __w.Write(LS.Tr.Do("to resolve this notification", Tr.TranslationEncoding.HTMLEncode));
                __w.Write(".</span></td>\n                </tr>\n            </table>\n            <br class=\"clear\"/>\n            <a href=\"#\" class=\"btn\" style=\"margin-left: 3px;\">");
                // The OK control is an anchor with href '#' and class btn, with no target of its
                // own.
                __w.Write(LS.Tr.Do("OK", Tr.TranslationEncoding.HTMLEncode));
                __w.Write("</a>\n        </div>\n    ");
            }
            // Focus moves to #q as the page loads. In modernized mode this method writes no #q
            // box.
            __w.Write("\n<script type=\"text/javascript\">\n    $('#q').trigger('focus');\n</script>\n    ");
        }
    }
}
