using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Ralvorix.FeatureToggles;
using LS;
using LS.CustomControls.Notifications;
using LS.Enums;
using LS.Extensions;
using LS.Utility;

namespace ASP
{


    public class mainmaster_menunotifications_aspx : global::MainMaster_MenuNotifications, System.Web.IHttpHandler
    {

        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(mainmaster_menunotifications_aspx __ctrl)
        {
            __ctrl.EnableViewState = false;
            this.InitializeCulture();
            __ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__Render__control1));
        }

        private void __Render__control1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer)
        {
            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && FeatureTogglesProvider.IsUiNotificationsEnabled)
            {
                __w.Write("\n    <script type=\"text/javascript\">\n" +
                    "        $('document').ready(function () {\n" +
                    "            $('.menuHistoryNotificationItem').each(function () {\n" +
                    "                $(this).html(makeTicketHistoryItem(parseInt($(this).attr('data-typeid')), $(this).attr('data-action'), $(this).attr('data-actionname'), $(this).attr('data-type'), $(this).attr('data-iconcolor'), '', '', $(this).attr('data-rulename')));\n" +
                    "            });\n" +
                    "        });\n" +
                    "    </script>                           \n");
            }
            __w.Write("\n<div id=\"menunotifications\">\n    ");

            if (LS.User.Current().IsInRole(Permission.Admin))
            {
                this.Server.Execute(General.PathPrefix() + "MainMaster/WarningsFeaturesInfo.aspx");
            }

            if (LS.User.Current().IsInRole(Permission.HelpDeskAdvancedRead))
            {
                int scanServerNotificationCount = ViewModel.HdCache.ScanServerNotifications.Count;
                if (ViewModel.License.AboveAssetLimit(ViewModel.AssetCount))
                {
                    scanServerNotificationCount++;
                }

                if (ViewModel.HdCache.ScanServerNotifications.Count > 0 && !ViewModel.HdCache.ScanServerNotifications.Contains(ScanServerNotifications.SyncServerDown) && ViewModel.DsCloudConfig.Count > 0)
                {
                    scanServerNotificationCount++;
                }
                if (ViewModel.License.AboveAssetLimit(ViewModel.AssetCount) || ViewModel.HdCache.ScanServerNotifications.Count > 0 || ViewModel.DsCloudConfig.Count > 0 && ViewModel.CloudConfigurationErrorStatuses.Contains(ViewModel.DsCloudConfig[0].Status))
                {
                    __w.Write("\n            <div style=\"display: inline-block; margin-top: 4px; margin-right: 10px;\" id=\"scanservernotifications\">\n" +
                        "            <a href=\"#\" class=\"scanservernotifications\">\n" +
                        "                <img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/alert.png\" align=\"absbottom\" alt=\"\" width=\"16\" height=\"16\"/>\n" +
                        "                <span ");
                    if (scanServerNotificationCount == 0)
                    {
                        __w.Write("style=\"display: none;\"");
                    }
                    else
                    {
                        __w.Write(" style=\"margin-left: 1px;\" ");
                    }
                    __w.Write(">\n                    ");
                    __w.Write(scanServerNotificationCount > 0 ? scanServerNotificationCount.ToString() : "");
                    __w.Write("\n                </span>\n" +
                        "            </a>\n" +
                        "                <div style=\"min-width: 380px; max-height: 490px; background-color: #f2f2f2; border-radius:5px; display:none;\" id=\"scanservernotificationsdiv\">\n" +
                        "            <p class=\"rightmenuitemarrow\" style=\"background-image: url(");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/tarrow.png); width: 16px; height: 16px; display: block; position: fixed; top: 40px; right: 257px; padding: 0px; margin: 0px; border: none;\"></p>\n" +
                        "            ");
                    bool classApplied = false;
                    if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                    {
                        if (ViewModel.DsCloudConfig.Count == 0 || !ViewModel.CloudConfigurationErrorStatuses.Contains(ViewModel.DsCloudConfig[0].Status))
                        {
                            if (ViewModel.HdCache.ScanServerNotifications.Count == 0 && !ViewModel.License.AboveAssetLimit(ViewModel.AssetCount))
                            {
                                __w.Write("\n                <p id=\"noInstallationStatusesParagraph\">Installation status</p>\n" +
                                    "                <table cellpadding=\"0\" style=\"width: 100%;\"\">\n" +
                                    "                    <tbody>\n" +
                                    "                        <tr id=\"noInstallationStatusAlertsRow\">\n" +
                                    "                            <td colspan=\"3\">\n" +
                                    "                                <div><img src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/no-errors.png\" width=\"24\" height=\"24\"/></div>\n" +
                                    "                                <div style=\"margin-bottom: 3px;\"><b>No installation status alerts</b></div>\n" +
                                    "                                <div>You don't have any installation status alerts.</div>\n" +
                                    "                            </td>\n" +
                                    "                        </tr>\n" +
                                    "                    </tbody>\n" +
                                    "                </table>\n" +
                                    "            ");
                            }
                        }
                    }

                    foreach (Notification.Category category in Enum.GetValues(typeof(Notification.Category)).Cast<Notification.Category>())
                    {
                        if ((category == Notification.Category.License && ViewModel.License.AboveAssetLimit(ViewModel.AssetCount)) || ViewModel.HdCache.ScanServerNotifications.Where(x => x.Category == category).Count() > 0)
                        {
                            __w.Write("\n                    <p ");
                            if (classApplied)
                            {
                                __w.Write("style=\"background-color: transparent; border-bottom: none; padding-top: 4px; padding-bottom: 4px;\"");
                            }
                            __w.Write(">");
                            __w.Write(HttpUtility.HtmlEncode(category.GetDescription()));
                            __w.Write("</p>   \n                    ");
                            classApplied = true;
                        }

                        if (category == Notification.Category.License && ViewModel.License.AboveAssetLimit(ViewModel.AssetCount))
                        {
                            __w.Write("\n                <article>\n" +
                                "                    <table id=\"aboveAssetLimitTable\" style=\"width: 100%;");
                            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write(" border-spacing: 5px; border-collapse: separate; background-color: #f2f2f2;");
                            }
                            __w.Write("\">\n                        ");
                            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write(new LsLocalInstallationNotificationControl { InstallationNotification = new LS.Models.LocalInstallationNotification
                                {
                                    Title = "Asset limit reached",
                                    Icon = "Error.png",
                                    Description = "You've reached your asset limit. To continue scanning, please upgrade your license.",
                                    MenuUrl = "Configuration/",
                                    CustomMenuUrlTitle = "View license",
                                    KbUrl = $"https://ralvorix.com/upgradelicense/limit{(ViewModel.License.Above10PercentOfAssetLimitMargin(ViewModel.AssetCount) ? "exceeded" : "reached")}?data={ViewModel.FeatureWarningQuerystring}",
                                    CustomKbUrlTitle = "Upgrade",
                                    Criticality = Notification.Criticality.Error,
                                } ,ID = "aboveassetlimitdetails"}
                                );
                                __w.Write("\n                        ");
                            }
                            else
                            {
                                __w.Write("\n                            <tr>\n" +
                                    "                                <td class=\"NotificationBorderError\">\n" +
                                    "                                    <table style=\"width: 100%\">\n" +
                                    "                                        <tr id=\"aboveassetlimitdetails\">\n" +
                                    "                                            <td style=\"padding-top: 10px; padding-bottom: 10px\">\n" +
                                    "                                                <img alt=\"\" src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/Error.png\" width=\"30\" height=\"30\" />\n" +
                                    "                                            </td>\n" +
                                    "                                            <td style=\"vertical-align: middle;\">\n" +
                                    "                                                <dl>\n" +
                                    "                                                    <dd class=\"notificationTitle\">\n" +
                                    "                                                        <strong>Asset limit reached</strong>\n" +
                                    "                                                    </dd>\n" +
                                    "                                                    <dd class=\"notificationDescription\">You've reached your asset limit. To continue scanning, please upgrade your license.\n" +
                                    "                                                    </dd>\n" +
                                    "                                                </dl>\n" +
                                    "                                            </td>\n" +
                                    "                                            <td></td>\n" +
                                    "                                        </tr>\n" +
                                    "                                        <tr id=\"aboveassetlimitlinks\">\n" +
                                    "                                            <td colspan=\"3\">\n" +
                                    "                                                <table>\n" +
                                    "                                                    <tr>\n" +
                                    "                                                        <td>\n" +
                                    "                                                            <table>\n" +
                                    "                                                                <tr>\n" +
                                    "                                                                    <td><a href=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("Configuration\" target=\"_blank\" class=\"btn\"><b>View license</b></a></td>\n" +
                                    "                                                                    <td><a href=\"https://ralvorix.com/upgradelicense/limit");
                                __w.Write(HttpUtility.HtmlEncode(ViewModel.License.Above10PercentOfAssetLimitMargin(ViewModel.AssetCount) ? "exceeded" : "reached"));
                                __w.Write("?data=");
                                __w.Write(HttpUtility.HtmlEncode(ViewModel.FeatureWarningQuerystring));
                                __w.Write("\" target=\"_blank\" class=\"btn\"><b>Upgrade</b></a></td>\n" +
                                    "                                                                </tr>\n" +
                                    "                                                            </table>\n" +
                                    "                                                        </td>\n" +
                                    "                                                    </tr>\n" +
                                    "                                                </table>\n" +
                                    "                                            </td>\n" +
                                    "                                        </tr>\n" +
                                    "                                    </table>\n" +
                                    "                                </td>\n" +
                                    "                            </tr>\n" +
                                    "                        ");
                            }
                            __w.Write("\n                    </table>\n" +
                                "                </article>\n" +
                                "            ");
                        }

                        if (ViewModel.HdCache.ScanServerNotifications.Where(x => x.Category == category).Count() > 0)
                        {
                            __w.Write("       \n            <article style=\"overflow-y: auto; overflow-x: hidden;\">\n" +
                                "                <table style=\" width: 100%;");
                            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write(" border-collapse: separate;");
                            }
                            __w.Write("\">\n                    <tbody>\n                        ");
                            if (ViewModel.HdCache.ScanServerNotifications.Count > 0)
                            {
                                var notifications = new List<LS.Models.Notification>(ViewModel.HdCache.ScanServerNotifications.Where(x => x.Category == category).OrderBy(x => x.Title));
                                for (int i = notifications.Count - 1; i > -1; i--)
                                {
                                    if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                                    {
                                        var fileNameArr = notifications[i].Icon.Split('/');
                                        __w.Write(new LsLocalInstallationNotificationControl { InstallationNotification = new LS.Models.LocalInstallationNotification
                                        {
                                            Title = notifications[i].Title,
                                            Icon = fileNameArr[fileNameArr.Length - 1],
                                            Description = notifications[i].FullDescription,
                                            MenuUrl = notifications[i].MenuUrl.Length > 0 && notifications[i].MenuUrl[0] == '/' ? notifications[i].MenuUrl.Substring(1) : notifications[i].MenuUrl,
                                            KbUrl = notifications[i].KbUrl,
                                            Criticality = notifications[i].Criticality
                                        }});
                                        __w.Write("\n                                    ");
                                    }
                                    else
                                    {
                                        __w.Write("\n                                        <table style=\"background-color: #f2f2f2; width: 100%; border-spacing: 5px; border-collapse: separate\">\n" +
                                            "                                            <tr>\n" +
                                            "                                                <td class=\"NotificationBorder");
                                        __w.Write(HttpUtility.HtmlEncode(notifications[i].Criticality));
                                        __w.Write("\">\n                                                    <table style=\"width: 100%\">\n" +
                                            "                                                        <tr id=\"serverErrorDetails\">\n" +
                                            "                                                            <td style=\"padding-top: 10px; padding-bottom: 10px\">\n" +
                                            "                                                                <img alt=\"\" src=\"");
                                        __w.Write(HttpUtility.HtmlEncode(notifications[i].Icon));
                                        __w.Write("\" width=\"30\" height=\"30\" />\n" +
                                            "                                                            </td>\n" +
                                            "                                                            <td  style=\"vertical-align: middle;\">\n" +
                                            "                                                                <dl>\n" +
                                            "                                                                    <dd class=\"notificationTitle\">\n" +
                                            "                                                                        <strong>");
                                        __w.Write(HttpUtility.HtmlEncode(notifications[i].Title));
                                        __w.Write("</strong>\n" +
                                            "                                                                    </dd>\n" +
                                            "                                                                    <dd class=\"notificationDescription\">\n" +
                                            "                                                                        ");
                                        __w.Write(notifications[i].FullDescription);
                                        __w.Write("\n                                                                    </dd>\n" +
                                            "                                                                </dl>\n" +
                                            "                                                            </td>  \n" +
                                            "                                                            <td>\n" +
                                            "                                                            </td>\n" +
                                            "                                                        </tr>\n" +
                                            "                                                        <tr id=\"serverErrorLinks\">\n" +
                                            "                                                            <td colspan=\"3\">\n" +
                                            "                                                                <table>\n" +
                                            "                                                                    <tr>\n" +
                                            "                                                                        <td>\n" +
                                            "                                                                            <table>\n" +
                                            "                                                                                <tr>\n" +
                                            "                                                                                    ");
                                        if (!string.IsNullOrWhiteSpace(notifications[i].KbUrl))
                                        {
                                            __w.Write(" \n                                                                                        <td><a href=\"");
                                            __w.Write(HttpUtility.HtmlEncode(notifications[i].KbUrl));
                                            if (notifications[i].Tracking)
                                            {
                                                __w.Write("?data=");
                                                __w.Write(HttpUtility.HtmlEncode(ViewModel.FeatureWarningQuerystring));
                                            }
                                            __w.Write("\" target=\"_blank\" class=\"btn\"><b>More info</b></a></td>\n" +
                                                "                                                                                    ");
                                        }
                                        if (!string.IsNullOrWhiteSpace(notifications[i].MenuUrl))
                                        {
                                            __w.Write("  \n                                                                                        <td><a href=\"");
                                            __w.Write(HttpUtility.HtmlEncode(notifications[i].MenuUrl));
                                            __w.Write("\" target=\"_blank\" class=\"btn\"><b>View config</b></a></td>\n" +
                                                "                                                                                    ");
                                        }
                                        __w.Write("\n                                                                                </tr>\n" +
                                            "                                                                            </table>\n" +
                                            "                                                                        </td>\n" +
                                            "                                                                    </tr>\n" +
                                            "                                                                </table>\n" +
                                            "                                                            </td>\n" +
                                            "                                                        </tr>\n" +
                                            "                                                    </table>\n" +
                                            "                                                </td>\n" +
                                            "                                            </tr>\n" +
                                            "                                        </table>\n" +
                                            "                                    ");
                                    }
                                }
                            }
                            __w.Write("\n                    </tbody>\n" +
                                "                </table>\n" +
                                "            </article>\n" +
                                "                ");
                        }

                        if ((category == Notification.Category.CloudManagement && ViewModel.DsCloudConfig.Count > 0 && ViewModel.CloudConfigurationErrorStatuses.Contains(ViewModel.DsCloudConfig[0].Status)))
                        {
                            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write(new LsLocalInstallationNotificationControl { InstallationNotification = new LS.Models.LocalInstallationNotification
                                {
                                    Title = "Configuration Error",
                                    Icon = "Error.png",
                                    Description = ViewModel.DsCloudConfig[0].FeedbackMessage.Replace("ERROR: ", ""),
                                    MenuUrl = "Configuration/LinkWithCloudSite/",
                                    Criticality = Notification.Criticality.Error,
                                }});
                                __w.Write("\n                        ");
                            }
                            else
                            {
                                __w.Write("\n                            <article style=\"overflow-y: auto; overflow-x: hidden;\">\n" +
                                    "                                <table style=\"border-collapse: collapse; width: 100%;\">\n" +
                                    "                                    <tbody>\n" +
                                    "                                        <table style=\"background-color: #f2f2f2; width: 100%; border-spacing: 5px; border-collapse: separate\">\n" +
                                    "                                            <tr>\n" +
                                    "                                                <td class=\"NotificationBorderError\">\n" +
                                    "                                                    <table style=\"width: 100%\">\n" +
                                    "                                                        <tr id=\"cloudConfigErrorDetails\">\n" +
                                    "                                                            <td style=\"padding-top: 10px; padding-bottom: 10px\">\n" +
                                    "                                                                <img alt=\"\" src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/Error.png\" width=\"30\" height=\"30\" />\n" +
                                    "                                                            </td>\n" +
                                    "                                                            <td style=\"vertical-align: middle;\">\n" +
                                    "                                                                <dl>\n" +
                                    "                                                                    <dd class=\"notificationTitle\">\n" +
                                    "                                                                        <strong>Configuration Error</strong>\n" +
                                    "                                                                    </dd>\n" +
                                    "                                                                    <dd class=\"notificationDescription\">\n" +
                                    "                                                                        ");
                                __w.Write(HttpUtility.HtmlEncode(ViewModel.DsCloudConfig[0].FeedbackMessage.Replace("ERROR: ", "")));
                                __w.Write("\n                                                                    </dd>\n" +
                                    "                                                                </dl>\n" +
                                    "                                                            </td>  \n" +
                                    "                                                            <td>\n" +
                                    "                                                            </td>\n" +
                                    "                                                        </tr>\n" +
                                    "                                                        <tr id=\"cloudConfigErrorLinks\">\n" +
                                    "                                                            <td colspan=\"3\">\n" +
                                    "                                                                <table>\n" +
                                    "                                                                    <tr>\n" +
                                    "                                                                        <td>\n" +
                                    "                                                                            <table>\n" +
                                    "                                                                                <tr>\n" +
                                    "                                                                                    <td>\n" +
                                    "                                                                                        <a href=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("Configuration/");
                                __w.Write("LinkWithCloudSite");
                                __w.Write("/\" target=\"_blank\" class=\"btn\"><b>View config</b></a>\n" +
                                    "                                                                                    </td>\n" +
                                    "                                                                                </tr>\n" +
                                    "                                                                            </table>\n" +
                                    "                                                                        </td>\n" +
                                    "                                                                    </tr>\n" +
                                    "                                                                </table>\n" +
                                    "                                                            </td>\n" +
                                    "                                                        </tr>\n" +
                                    "                                                    </table>\n" +
                                    "                                                </td>\n" +
                                    "                                            </tr>\n" +
                                    "                                        </table>\n" +
                                    "                                    </tbody>\n" +
                                    "                                </table>\n" +
                                    "                            </article>\n" +
                                    "                        ");
                            }
                        }
                    }
                    __w.Write("\n            </div>\n        </div>\n            ");
                }
            }

            if (LS.User.Current().IsAgent())
            {
                __w.Write("\n        \n\n        <div style=\"display: inline-block; margin-top: 4px; margin-right: 10px;\" id=\"unassignedtickets\">\n" +
                    "            <a href=\"#\" class=\"unassignedtickets\"><img alt=\"unassignedtickets\" src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/full-star.png\" align=\"absbottom\" alt=\"\" width=\"16\" height=\"16\"/>\n" +
                    "                <span ");
                if (ViewModel.HdCache.Unassigned.Count == 0)
                {
                    __w.Write("style=\"display: none;\"");
                }
                else
                {
                    __w.Write("style=\"margin-left: 1px;\"");
                }
                __w.Write(">\n                    ");
                __w.Write(ViewModel.HdCache.Unassigned.Count > 0 ? ViewModel.HdCache.Unassigned.Count.ToString() : "");
                __w.Write("\n                </span>\n" +
                    "            </a>\n" +
                    "            <div style=\"display: none;border-radius:5px\" id=\"unassignedticketsdiv\">\n" +
                    "                <p class=\"rightmenuitemarrow\" style=\"background-image: url(");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/tarrow.png); width: 16px; height: 16px; display: block; position: fixed; top: 40px; right: 212px; padding: 0px; margin: 0px; border: none;\"></p>\n" +
                    "                <p>");
                __w.Write(LS.Tr.Do("Unassigned tickets", LS.Tr.TranslationEncoding.Html));
                __w.Write("</p>\n" +
                    "                <div>\n" +
                    "                    <table cellpadding=\"1\" style=\"width: 100%;\">\n" +
                    "                        <tbody>\n" +
                    "                            ");
                if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                {
                    __w.Write("\n                                    <tr id=\"noUnassignedTicketsRow\" ");
                    if (ViewModel.HdCache.Unassigned.Count > 0)
                    {
                        __w.Write("style=\"display: none;\"");
                    }
                    __w.Write(">\n                                        <td colspan=\"3\">\n" +
                        "                                            <div><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/no-events.png\" width=\"24\" height=\"24\"/></div>\n" +
                        "                                            <div style=\"margin-bottom: 3px;\"><b>");
                    __w.Write(LS.Tr.Do("No new tickets", LS.Tr.TranslationEncoding.Html));
                    __w.Write("</b></div>\n" +
                        "                                            <div>");
                    __w.Write(LS.Tr.Do("You don't have any new tickets", LS.Tr.TranslationEncoding.Html));
                    __w.Write(".</div>\n" +
                        "                                        </td>\n" +
                        "                                    </tr>  \n" +
                        "                            ");
                }
                if (ViewModel.HdCache.Unassigned.Count > 0)
                {
                    var unassignedTickets = ViewModel.HdCache.Unassigned.Values.ToList().OrderByDescending(x => x.Date).ToList();
                    foreach (var unassigned in unassignedTickets)
                    {
                        __w.Write("\n                                    <tr class=\"popup\" rel=\"hdi||");
                        __w.Write(unassigned.TicketID);
                        __w.Write("\" data-tid=\"");
                        __w.Write(unassigned.TicketID);
                        __w.Write("\">\n                                        ");
                        if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                        {
                            __w.Write("\n                                            <td valign=\"top\" title=\"");
                            __w.Write(HttpUtility.HtmlEncode(unassigned.Priority.Name));
                            __w.Write("\">\n                                                <span class=\"coloredDot\" style=\"color: ");
                            __w.Write(unassigned.Priority.Color);
                            __w.Write("; background: ");
                            __w.Write(unassigned.Priority.Color);
                            __w.Write(";\"></span>\n" +
                                "                                            </td>\n" +
                                "\t                                        <td width=\"100%\">\n" +
                                "\t                                            <a class=\"stoppropagation\" style=\"display: block;\" href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("helpdesk/Ticket.aspx?tid=");
                            __w.Write(unassigned.TicketID);
                            __w.Write("\">\n                                                    <b style=\"width: 100%;\">#");
                            __w.Write(unassigned.TicketID);
                            __w.Write(": ");
                            __w.Write(HttpUtility.HtmlEncode(unassigned.Subject));
                            __w.Write("</b>\n" +
                                "\t                                                <div style=\"margin-top: 6px;\">\n" +
                                "                                                        <span>");
                            __w.Write(LS.Tr.Do("type", LS.Tr.TranslationEncoding.Html));
                            __w.Write(":&nbsp;</span>\n" +
                                "                                                        <span style=\"color:");
                            __w.Write(unassigned.TicketType.Color);
                            __w.Write(";\"><img align=\"absbottom\" alt=\"\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("helpdesk/icons/");
                            __w.Write(unassigned.Icon);
                            __w.Write("\"/>&nbsp;");
                            __w.Write(HttpUtility.HtmlEncode(unassigned.TicketType.Name));
                            __w.Write("</span>\n" +
                                "\t                                                </div>\n" +
                                "\t                                                <div style=\"margin-top: 4px;\">\n" +
                                "                                                        ");
                            __w.Write(LS.Tr.Do("created", LS.Tr.TranslationEncoding.Html));
                            __w.Write(":&nbsp;");
                            __w.Write(unassigned.Date.ToString(LS.User.Current().DateTimeFormat));
                            __w.Write("\n\t                                                </div>\n" +
                                "\t                                            </a>\n" +
                                "\t                                        </td>\n" +
                                "\t                                        <td height=\"100%\">&nbsp;</td>\n" +
                                "                                        ");
                        }
                        else
                        {
                            __w.Write("\n                                            <td valign=\"top\"><img style=\"margin: 1px 7px 7px;\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("images/full-star.png\" alt=\"New\"/></td>\n" +
                                "\t                                        <td width=\"100%\">\n" +
                                "\t                                            <a class=\"stoppropagation\" style=\"display: block;\" href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("helpdesk/Ticket.aspx?tid=");
                            __w.Write(unassigned.TicketID);
                            __w.Write("\"><b style=\"width: 100%;\">#");
                            __w.Write(unassigned.TicketID);
                            __w.Write(": ");
                            __w.Write(HttpUtility.HtmlEncode(unassigned.Subject));
                            __w.Write("</b>\n" +
                                "\t                                            <div style=\"margin-top: 5px; color:");
                            __w.Write(unassigned.TicketType.Color);
                            __w.Write(";\"><img align=\"absbottom\" alt=\"\" src=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("helpdesk/icons/");
                            __w.Write(unassigned.Icon);
                            __w.Write("\"/>&nbsp;");
                            __w.Write(HttpUtility.HtmlEncode(unassigned.TicketType.Name));
                            __w.Write("</div>\n" +
                                "\t                                                <div style=\"font-size: 11px; margin-top: 5px;\">@");
                            __w.Write(unassigned.Date.ToString(LS.User.Current().DateTimeFormat));
                            __w.Write("</div>\n" +
                                "\t                                            </a>\n" +
                                "\t                                        </td>\n" +
                                "\t                                        <td height=\"100%\"><div style=\"min-height: 56px; height: 100%; width: 5px; height: 100%; background-color: ");
                            __w.Write(unassigned.Priority.Color);
                            __w.Write("; color: ");
                            __w.Write(unassigned.Priority.Color);
                            __w.Write("; margin: 0px;\">.</div>\n" +
                                "\t                                        </td>\n" +
                                "                                        ");
                        }
                        __w.Write("\n                                    </tr>\n" +
                            "                                ");
                    }
                }
                else if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                {
                    __w.Write("\n                                <tr><td>");
                    __w.Write(LS.Tr.Do("No new tickets", LS.Tr.TranslationEncoding.Html));
                    __w.Write(".</td></tr>\n" +
                        "                            ");
                }
                __w.Write(" \n                        </tbody>\n" +
                    "                    </table>\n" +
                    "                </div>\n" +
                    "            </div>\n" +
                    "        </div>\n" +
                    "        \n" +
                    "        <div style=\"display: inline-block; margin-top: 4px; margin-right: 10px;\" id=\"notifications\">\n" +
                    "            <a href=\"#\" class=\"notifications\"><img alt=\"notifications\" src=\"");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/notification.png\" align=\"absbottom\" alt=\"\" width=\"16\" height=\"16\"/>\n" +
                    "                <span ");
                if (ViewModel.HdCache.Notifications.Count == 0)
                {
                    __w.Write("style=\"display: none;\"");
                }
                __w.Write(">");
                __w.Write(ViewModel.HdCache.Notifications.Count > 0 ? ViewModel.HdCache.Notifications.Count.ToString() : "");
                __w.Write("</span>\n" +
                    "            </a>\n" +
                    "\n" +
                    "            <div style=\"display: none;border-radius:5px\" id=\"notificationsdiv\">\n" +
                    "                <p class=\"rightmenuitemarrow\" style=\"background-image: url(");
                __w.Write(LS.General.PathPrefix());
                __w.Write("images/tarrow.png); width: 16px; height: 16px; display: block; position: fixed; top: 40px; right: 177px; padding: 0px; margin: 0px; border: none;\"></p>\n" +
                    "                <p>\n" +
                    "                    ");
                __w.Write(LS.Tr.Do("Notifications", LS.Tr.TranslationEncoding.Html));
                __w.Write("\n                    ");
                if (ViewModel.HdCache.Notifications.Count > 0)
                {
                    if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                    {
                        __w.Write("\n                            <a style=\"float: right; margin-right: 10px; font-size: 12px; color: var(--global-neutral-90); font-weight: 400;\" href=\"#\" id=\"clearallnotifications\">");
                        __w.Write(LS.Tr.Do("Clear all", LS.Tr.TranslationEncoding.Html));
                        __w.Write("</a>\n                        ");
                    }
                    else
                    {
                        __w.Write("\n                            <a style=\"float: right; margin-right: 10px; font-size: 12px; margin-top: -5px; color: #000000;\" href=\"#\" id=\"clearallnotifications\" class=\"btn\">");
                        __w.Write(LS.Tr.Do("Clear all", LS.Tr.TranslationEncoding.Html));
                        __w.Write("</a>\n                        ");
                    }
                }
                __w.Write("\n                </p>\n" +
                    "                <div style=\"width: 100%;\">\n" +
                    "                    <table cellpadding=\"0\" style=\"width: 100%;\">\n" +
                    "                        <tbody>\n" +
                    "                            ");
                if ((!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) && ViewModel.HdCache.Notifications.Count == 0)
                {
                    __w.Write("\n                                <tr><td style=\"padding-left: 5px\">");
                    __w.Write(LS.Tr.Do("No notifications", LS.Tr.TranslationEncoding.Html));
                    __w.Write(".</td></tr>  \n" +
                        "                            ");
                }
                else if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                {
                    __w.Write("\n                                <tr id=\"noNotificationsRow\" ");
                    if (ViewModel.HdCache.Notifications.Count > 0)
                    {
                        __w.Write("style=\"display: none;\"");
                    }
                    __w.Write(">\n                                    <td colspan=\"3\">\n" +
                        "                                        <div><img src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/no-notifications.png\" width=\"24\" height=\"24\"/></div>\n" +
                        "                                        <div style=\"margin-bottom: 3px;\"><b>");
                    __w.Write(LS.Tr.Do("No notifications", LS.Tr.TranslationEncoding.Html));
                    __w.Write("</b></div>\n" +
                        "                                        <div>");
                    __w.Write(LS.Tr.Do("You don't have any new notifications", LS.Tr.TranslationEncoding.Html));
                    __w.Write(".</div>\n" +
                        "                                    </td>\n" +
                        "                                </tr>\n" +
                        "                                ");
                    if (LS.User.Current().IsAgent() && ViewModel.HdCache.Notifications.Count > 0)
                    {
                        var ticketIds = new List<int>();
                        var count = 1;
                        foreach (var notification in ViewModel.HdCache.Notifications.Values.ToList().OrderByDescending(x => x.Date).ToList())
                        {
                            if (count <= 200 && !ticketIds.Contains(notification.TicketID))
                            {
                                if (notification.UserID == LS.User.Current().UserId)
                                    ticketIds.Add(notification.TicketID);
                                else
                                {
                                    __w.Write("\n                                        <tr class=\"popup\" rel=\"hdi||");
                                    __w.Write(notification.TicketID);
                                    __w.Write("\" data-tid=\"");
                                    __w.Write(notification.TicketID);
                                    __w.Write("\">\n                                            <td valign=\"top\" title=\"");
                                    __w.Write(HttpUtility.HtmlEncode(notification.PriorityName));
                                    __w.Write("\">\n                                                <span class=\"coloredDot\" style=\"color: ");
                                    __w.Write(notification.PriorityColor);
                                    __w.Write("; background: ");
                                    __w.Write(notification.PriorityColor);
                                    __w.Write(";\"></span>\n" +
                                        "                                            </td>\n" +
                                        "\t                                        <td width=\"100%\">\n" +
                                        "\t                                            <a class=\"stoppropagation\" style=\"display: block;\" href=\"");
                                    __w.Write(LS.General.PathPrefix());
                                    __w.Write("helpdesk/Ticket.aspx?tid=");
                                    __w.Write(notification.TicketID);
                                    __w.Write("\">\n                                                    <b style=\"width: 100%;\">#");
                                    __w.Write(notification.TicketID);
                                    __w.Write(": ");
                                    __w.Write(HttpUtility.HtmlEncode(notification.Subject));
                                    __w.Write("</b>\n" +
                                        "                                                    <div style=\"margin-top: 6px;\">\n" +
                                        "                                                        ");
                                    __w.Write(notification.TypeID == 19 ? LS.Tr.Do("dispatching rule", LS.Tr.TranslationEncoding.Html) : LS.Tr.Do("User", LS.Tr.TranslationEncoding.Html));
                                    __w.Write(":&nbsp;");
                                    __w.Write(HttpUtility.HtmlEncode(notification.Name));
                                    __w.Write("\n\t                                                </div>\n" +
                                        "\t                                                <div style=\"margin-top: 4px;\" class=\"menuHistoryNotificationItem\" data-typeid=\"");
                                    __w.Write(HttpUtility.HtmlEncode(notification.TypeID));
                                    __w.Write("\" data-action=\"");
                                    __w.Write(HttpUtility.HtmlEncode(notification.Action));
                                    __w.Write("\" data-actionname=\"");
                                    __w.Write(HttpUtility.HtmlEncode(notification.ActionName));
                                    __w.Write("\" data-type=\"");
                                    __w.Write(HttpUtility.HtmlEncode(notification.Type));
                                    __w.Write("\" data-iconcolor=\"");
                                    __w.Write(HttpUtility.HtmlEncode(notification.IconColor));
                                    __w.Write("\" data-rulename=\"");
                                    __w.Write(HttpUtility.HtmlEncode(notification.RuleName));
                                    __w.Write("\"></div>\n" +
                                        "                                                    <div class=\"notificationhistoryid\">");
                                    __w.Write(notification.HistoryID);
                                    __w.Write("</div>\n" +
                                        "\t                                                <div style=\"margin-top: 4px;\">\n" +
                                        "                                                        ");
                                    __w.Write(LS.Tr.Do("Date", LS.Tr.TranslationEncoding.Html));
                                    __w.Write(":&nbsp;");
                                    __w.Write(notification.Date.ToString(LS.User.Current().DateTimeFormat));
                                    __w.Write("\n\t                                                </div>\n" +
                                        "\t                                            </a>\n" +
                                        "\t                                        </td>\n" +
                                        "                                            <td valign=\"top\">\n" +
                                        "\t                                            <img alt=\"\" src=\"");
                                    __w.Write(LS.General.PathPrefix());
                                    __w.Write("images/close.png\" width=\"16\" height=\"16\" class=\"notificationcheck\" title=\"");
                                    __w.Write(HttpUtility.HtmlEncode(LS.Tr.Do("Dismiss", LS.Tr.TranslationEncoding.Html)));
                                    __w.Write("\"/>&nbsp;\n" +
                                        "                                            </td>\n" +
                                        "                                        </tr>\n" +
                                        "                                    ");
                                    count++;
                                }
                            }
                        }
                    }
                }
                __w.Write("\n                        </tbody>\n" +
                    "                    </table>\n" +
                    "                </div>\n" +
                    "            </div>\n" +
                    "        </div>\n" +
                    "        \n" +
                    "        ");

                if (LS.User.Current().IsInRole(Permission.Projects))
                {
                    __w.Write("\n            <div style=\"display: inline-block; margin-top: 4px; margin-right: 10px;\" id=\"eventreminders\">\n" +
                        "                <a href=\"#\" class=\"eventreminders\"><img alt=\"tasks\" src=\"");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/date-white.png\" align=\"absbottom\" alt=\"\" width=\"16\" height=\"16\"/>\n" +
                        "                    <span ");
                    if (ViewModel.HdCache.EventReminders.Count == 0)
                    {
                        __w.Write("style=\"display: none;\"");
                    }
                    __w.Write(">");
                    __w.Write(ViewModel.HdCache.EventReminders.Count > 0 ? ViewModel.HdCache.EventReminders.Count.ToString() : "");
                    __w.Write("</span>\n" +
                        "                </a>\n" +
                        "\n" +
                        "            <div style=\"display: none; opacity: 1;border-radius:5px\" id=\"eventremindersdiv\">\n" +
                        "                    <p class=\"rightmenuitemarrow\" style=\"background-image: url(");
                    __w.Write(LS.General.PathPrefix());
                    __w.Write("images/tarrow.png); width: 16px; height: 16px; display: block; position: fixed; top: 40px; right: 177px; padding: 0px; margin: 0px; border: none;\"></p>\n" +
                        "                    <p>");
                    __w.Write(LS.Tr.Do("Events", LS.Tr.TranslationEncoding.Html));
                    __w.Write("</p>\n" +
                        "                    <div>\n" +
                        "                        <table cellpadding=\"0\" style=\"width: 100%;\">\n" +
                        "                            <tbody>\n" +
                        "                                ");
                    if ((!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled) && ViewModel.HdCache.EventReminders.Count == 0)
                    {
                        __w.Write("\n                                        <tr><td style=\"padding-left: 5px\">");
                        __w.Write(LS.Tr.Do("No events", LS.Tr.TranslationEncoding.Html));
                        __w.Write("</td></tr>  \n" +
                            "                                ");
                    }
                    if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                    {
                        __w.Write("\n                                        <tr id=\"noEventsRow\" ");
                        if (ViewModel.HdCache.EventReminders.Count > 0)
                        {
                            __w.Write("style=\"display: none;\"");
                        }
                        __w.Write(">\n                                            <td colspan=\"3\">\n" +
                            "                                                <div><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/no-events.png\" width=\"24\" height=\"24\"/></div>\n" +
                            "                                                <div style=\"margin-bottom: 3px;\"><b>");
                        __w.Write(LS.Tr.Do("No events", LS.Tr.TranslationEncoding.Html));
                        __w.Write("</b></div>\n" +
                            "                                                <div>");
                        __w.Write(LS.Tr.Do("You don't have any event notifications", LS.Tr.TranslationEncoding.Html));
                        __w.Write(".</div>\n" +
                            "                                            </td>\n" +
                            "                                        </tr>  \n" +
                            "                                ");
                    }
                    foreach (var eventReminder in ViewModel.HdCache.EventReminders)
                    {
                        var eventWithClass = eventReminder.ReminderTypes.Contains(EventInfoType.Reminder) ? "reminder" : "eventInfo";
                        __w.Write("\n\t                                <tr title=\"");
                        __w.Write(HttpUtility.HtmlAttributeEncode(eventReminder.Event.Title));
                        __w.Write("\" ");
                        if (!eventReminder.ReminderTypes.Contains(EventInfoType.EventRemovalInfo) && !eventReminder.ReminderTypes.Contains(EventInfoType.EventCreationInfo))
                        {
                            __w.Write("class=\"popup eventRow ");
                            __w.Write(HttpUtility.HtmlEncode(eventWithClass));
                            __w.Write("\" data-id=\"");
                            __w.Write(eventReminder.Event.EventID);
                            __w.Write("\" rel=\"cal||");
                            __w.Write(eventReminder.Event.EventID);
                            __w.Write("\"");
                        }
                        else
                        {
                            __w.Write("class=\"removedevent eventRow ");
                            __w.Write(HttpUtility.HtmlEncode(eventWithClass));
                            __w.Write("\" style=\"cursor: default; background-color: #ffffff;\"");
                        }
                        __w.Write(">\n                                        <td valign=\"top\"><img src=\"");
                        __w.Write(LS.General.PathPrefix());
                        __w.Write("images/date");
                        __w.Write(!eventReminder.ReminderTypes.Contains(EventInfoType.Reminder) ? eventReminder.ReminderTypes.Contains(EventInfoType.EventRemovalInfo) ? "_delete" : "_edit" :
                            eventReminder.Event.IsRepeating ? "_repeat" : "");
                        __w.Write(".png\" align=\"absbottom\" width=\"12\" height=\"12\" style=\"padding-top: 3px;\"/></td>\n" +
                            "                                        <td style=\"padding-right: 7px;white-space: nowrap;\">\n" +
                            "                                            ");
                        if (!eventReminder.ReminderTypes.Contains(EventInfoType.EventRemovalInfo) && !eventReminder.ReminderTypes.Contains(EventInfoType.EventCreationInfo))
                        {
                            __w.Write("\n                                                <a class=\"stoppropagation\" style=\"display: inline-block;vertical-align: middle; width: 310px; ");
                            if (ApplicationProperties.IsUiModernizationEnabled() && FeatureTogglesProvider.IsUiNotificationsEnabled && eventReminder.ReminderTypes.Contains(EventInfoType.Reminder))
                            {
                                __w.Write("margin-bottom: 8px;");
                            }
                            __w.Write("\" href=\"");
                            __w.Write(LS.General.PathPrefix());
                            __w.Write("Calendar/Default.aspx?reid=");
                            __w.Write(eventReminder.Event.EventID);
                            __w.Write("&edit=1\">\n                                            ");
                        }
                        if (!eventReminder.ReminderTypes.Contains(EventInfoType.Reminder))
                        {
                            __w.Write("\n                                                <div style=\"display: inline-block;max-width: 310px;width: 310px;vertical-align: middle\">\n" +
                                "                                                    <div>\n" +
                                "                                                        <b style=\"white-space: nowrap;text-overflow: ellipsis;max-width: 310px;overflow: hidden;display: inline-block;\">");
                            __w.Write(HttpUtility.HtmlEncode(eventReminder.Event.Title));
                            __w.Write("</b>\n" +
                                "                                                    </div>\n" +
                                "                                                    <div style=\"max-width: 310px;\">");
                            __w.Write((eventReminder.Event.IsAllDay ? eventReminder.Event.Start.ToString(LS.User.Current().DateFormat) + " (" + LS.Tr.Do("all day", LS.Tr.TranslationEncoding.Html) + ")" : eventReminder.Event.Start.ToString(LS.User.Current().DateTimeFormat))
                                + (eventReminder.Event.IsRepeating ? ", " + eventReminder.Event.GetRepeatSummary() : ""));
                            __w.Write(" </div>\n                                                    ");
                            if (ApplicationProperties.IsUiModernizationEnabled() && FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write("\n                                                        <div style=\"max-width: 310px; white-space: normal; margin-top: 6px;\">\n" +
                                    "                                                            ");
                                __w.Write(HttpUtility.HtmlEncode(LS.Tr.Do("User", LS.Tr.TranslationEncoding.Html)));
                                __w.Write(":&nbsp;");
                                __w.Write(HttpUtility.HtmlEncode(eventReminder.User != null ? eventReminder.User.Name : LS.Tr.Do("unknown", LS.Tr.TranslationEncoding.Html)));
                                __w.Write("\n                                                        </div>\n" +
                                    "                                                        <div style=\"max-width: 310px; white-space: normal;\">\n" +
                                    "                                                            ");
                                eventReminder.TranslateReminderTypes();
                                __w.Write(HttpUtility.HtmlEncode(eventReminder.ReminderTypeString));
                                __w.Write("\n                                                        </div>\n" +
                                    "                                                        <div style=\"max-width: 310px; white-space: normal;\">\n" +
                                    "                                                            ");
                                __w.Write(HttpUtility.HtmlEncode(LS.Tr.Do("Date", LS.Tr.TranslationEncoding.Html)));
                                __w.Write(":&nbsp;");
                                __w.Write(eventReminder.ChangeDate.ToString(LS.User.Current().DateTimeFormat));
                                __w.Write("\n                                                        </div>\n" +
                                    "                                                    ");
                            }
                            else
                            {
                                __w.Write("\n                                                        <div style=\"max-width: 310px;white-space: normal\">\n" +
                                    "                                                            <b style=\"color: #334499; font-weight: normal;\">\n" +
                                    "                                                                ");
                                eventReminder.TranslateReminderTypes();
                                __w.Write(HttpUtility.HtmlEncode(eventReminder.ReminderTypeString));
                                __w.Write(" ");
                                __w.Write(LS.Tr.Do("by", LS.Tr.TranslationEncoding.Html));
                                __w.Write(" ");
                                __w.Write(HttpUtility.HtmlEncode(eventReminder.User != null ? eventReminder.User.Name : LS.Tr.Do("unknown", LS.Tr.TranslationEncoding.Html)));
                                __w.Write(".       \n" +
                                    "                                                            </b>\n" +
                                    "                                                            <b style=\"color: #334499; font-weight: normal; font-size: 11px;\">\n" +
                                    "                                                                @");
                                __w.Write(eventReminder.ChangeDate.ToString(LS.User.Current().DateTimeFormat));
                                __w.Write("\n                                                            </b>\n" +
                                    "                                                        </div>\n" +
                                    "                                                    ");
                            }
                            __w.Write("\n                                                </div>\n" +
                                "                                                ");
                            if (!eventReminder.ReminderTypes.Contains(EventInfoType.EventRemovalInfo) && !eventReminder.ReminderTypes.Contains(EventInfoType.EventCreationInfo))
                            {
                                __w.Write("\n                                                    </a>\n" +
                                    "                                                ");
                            }
                            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write("\n                                                    <div style=\"text-align: right; width: 70px; vertical-align: middle; display: inline-block\">\n" +
                                    "                                                        <b class=\"btn checkevent\" style=\"display:inline-block;\" data-id=\"");
                                __w.Write(eventReminder.Event.EventID);
                                __w.Write("\" data-info=\"");
                                __w.Write(eventReminder.ReminderID);
                                __w.Write("\" title=\"clear\"><img alt=\"\" src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/tick.png\"/></b>\n" +
                                    "                                                    </div>\n" +
                                    "                                                ");
                            }
                        }
                        else
                        {
                            __w.Write("\n                                                <b style=\"white-space: nowrap;text-overflow: ellipsis;max-width: 300px;overflow: hidden;display: inline-block;\">");
                            __w.Write(HttpUtility.HtmlEncode(eventReminder.Event.Title));
                            __w.Write("</b>\n" +
                                "                                                <div style=\"max-width: 300px;\">");
                            __w.Write((eventReminder.Event.IsAllDay ? eventReminder.Event.Start.ToString(LS.User.Current().DateFormat) + " (" + LS.Tr.Do("all day", LS.Tr.TranslationEncoding.Html) + ")" : eventReminder.Event.Start.ToString(LS.User.Current().DateTimeFormat))
                                + (eventReminder.Event.IsRepeating ? ", " + eventReminder.Event.GetRepeatSummary() : ""));
                            __w.Write(" </div>\n" +
                                "                                                <div style=\"max-width: 300px; margin-top: 6px; ");
                            if (eventReminder.Event.Start < DateTime.Now)
                            {
                                __w.Write("color: red;");
                            }
                            __w.Write("\">");
                            __w.Write(eventReminder.DueString);
                            __w.Write("</div>\n                                                ");
                            if (!eventReminder.ReminderTypes.Contains(EventInfoType.EventRemovalInfo) && !eventReminder.ReminderTypes.Contains(EventInfoType.EventCreationInfo))
                            {
                                __w.Write("\n                                                    </a>\n" +
                                    "                                                ");
                            }
                            __w.Write("\n                                                <div ");
                            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write("style=\"width: 383px;\"");
                            }
                            __w.Write(">\n                                                    ");
                            if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write("\n                                                        <div href=\"#\" rel=\"");
                                __w.Write(eventReminder.Event.EventID);
                                __w.Write("\" class=\"snoozeevent\">\n" +
                                    "                                                            ");
                                __w.Write(LS.Tr.Do("Snooze", LS.Tr.TranslationEncoding.Html));
                                __w.Write("\n                                                        </div>\n" +
                                    "                                                    ");
                            }
                            __w.Write("\n                                                    <select class=\"snoozeselect\" style=\"width: 175px; ");
                            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write("float: left;");
                            }
                            __w.Write("\">\n                                                        ");
                            if (eventReminder.Event.Start > DateTime.Now)
                            {
                                __w.Write("\n                                                            <optgroup class=\"removableoptgroup\">\n" +
                                    "                                                                <option value=\"-5\" selected=\"selected\">5 ");
                                __w.Write(LS.Tr.Do("minutes", LS.Tr.TranslationEncoding.Html).ToLower());
                                __w.Write(" ");
                                __w.Write(LS.Tr.Do("before start", LS.Tr.TranslationEncoding.Html));
                                __w.Write("</option>\n" +
                                    "                                                                <option value=\"-10\">10 ");
                                __w.Write(LS.Tr.Do("minutes", LS.Tr.TranslationEncoding.Html).ToLower());
                                __w.Write(" ");
                                __w.Write(LS.Tr.Do("before start", LS.Tr.TranslationEncoding.Html));
                                __w.Write("</option>\n" +
                                    "                                                            </optgroup>\n" +
                                    "                                                        ");
                            }
                            __w.Write("\n                                                        <optgroup label=\"--------------------\">\n" +
                                "                                                            <option value=\"5\">5 ");
                            __w.Write(LS.Tr.Do("minutes", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                            <option value=\"10\">10 ");
                            __w.Write(LS.Tr.Do("minutes", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                            <option value=\"15\">15 ");
                            __w.Write(LS.Tr.Do("minutes", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                            <option value=\"30\">30 ");
                            __w.Write(LS.Tr.Do("minutes", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                        </optgroup>\n" +
                                "                                                        <optgroup label=\"--------------------\">\n" +
                                "                                                            ");
                            for (var i = 1; i < 9; i += i)
                            {
                                __w.Write("\n                                                                <option value=\"");
                                __w.Write(i * 60);
                                __w.Write("\">");
                                __w.Write(i);
                                __w.Write(" ");
                                __w.Write(LS.Tr.Do("hours", LS.Tr.TranslationEncoding.Html));
                                __w.Write("</option>    \n" +
                                    "                                                            ");
                            }
                            __w.Write("\n                                                            <option value=\"720\">0.5 ");
                            __w.Write(LS.Tr.Do("days", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                        </optgroup>\n" +
                                "                                                        <optgroup label=\"--------------------\">\n" +
                                "                                                            <option value=\"1440\">1 ");
                            __w.Write(LS.Tr.Do("day", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                            <option value=\"2880\">2 ");
                            __w.Write(LS.Tr.Do("days", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                            <option value=\"4320\">3 ");
                            __w.Write(LS.Tr.Do("days", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                            <option value=\"5760\">4 ");
                            __w.Write(LS.Tr.Do("days", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                        </optgroup> \n" +
                                "                                                        <optgroup label=\"--------------------\">\n" +
                                "                                                            <option value=\"10080\">1 ");
                            __w.Write(LS.Tr.Do("week", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                            <option value=\"20160\">2 ");
                            __w.Write(LS.Tr.Do("weeks", LS.Tr.TranslationEncoding.Html).ToLower());
                            __w.Write("</option>\n" +
                                "                                                        </optgroup>\n" +
                                "                                                    </select>\n" +
                                "                                                    ");
                            if (!LS.Utility.ApplicationProperties.IsUiModernizationEnabled() || !Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                            {
                                __w.Write("                                                    \n" +
                                    "                                                        <div style=\"margin-left: 5px; float: left;\" href=\"#\" rel=\"");
                                __w.Write(eventReminder.Event.EventID);
                                __w.Write("\" class=\"snoozeevent btn\"><b style=\"font-weight: normal;\">");
                                __w.Write(LS.Tr.Do("Snooze", LS.Tr.TranslationEncoding.Html));
                                __w.Write("</b></div>\n" +
                                    "                                                        <div style=\"text-align: right; float: right;\">\n" +
                                    "                                                            <div href=\"#\" rel=\"");
                                __w.Write(eventReminder.Event.EventID);
                                __w.Write("\" class=\"dismissevent btn\">\n" +
                                    "                                                                <b style=\"font-weight: normal;\">");
                                __w.Write(LS.Tr.Do("Dismiss", LS.Tr.TranslationEncoding.Html));
                                __w.Write("</b>\n" +
                                    "                                                            </div>\n" +
                                    "                                                        </div>\n" +
                                    "                                                    ");
                            }
                            __w.Write("\n                                                </div>\n" +
                                "                                            ");
                        }
                        __w.Write("\n                                        </td>\n" +
                            "                                        <td valign=\"top\">\n" +
                            "                                            <div style=\"width: 10px;\">\n" +
                            "                                                ");
                        if (LS.Utility.ApplicationProperties.IsUiModernizationEnabled() && Ralvorix.FeatureToggles.FeatureTogglesProvider.IsUiNotificationsEnabled)
                        {
                            if (!eventReminder.ReminderTypes.Contains(EventInfoType.Reminder))
                            {
                                __w.Write("\n                                                        <img alt=\"\" src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/close.png\" width=\"16\" height=\"16\" data-id=\"");
                                __w.Write(eventReminder.Event.EventID);
                                __w.Write("\" data-info=\"");
                                __w.Write(eventReminder.ReminderID);
                                __w.Write("\" class=\"checkevent\" title=\"");
                                __w.Write(HttpUtility.HtmlEncode(LS.Tr.Do("Dismiss", LS.Tr.TranslationEncoding.Html)));
                                __w.Write("\"/>\n                                                    ");
                            }
                            else
                            {
                                __w.Write("\n                                                        <img src=\"");
                                __w.Write(LS.General.PathPrefix());
                                __w.Write("images/close.png\" width=\"16\" height=\"16\" rel=\"");
                                __w.Write(eventReminder.Event.EventID);
                                __w.Write("\" class=\"dismissevent\" title=\"");
                                __w.Write(HttpUtility.HtmlEncode(LS.Tr.Do("Dismiss", LS.Tr.TranslationEncoding.Html)));
                                __w.Write("\"/>\n                                                    ");
                            }
                        }
                        __w.Write("\n                                                &nbsp;\n" +
                            "                                            </div>\n" +
                            "                                        </td>\n" +
                            "                                    </tr>\n" +
                            "                                ");
                    }
                    __w.Write("\n                            </tbody>\n" +
                        "                        </table>\n" +
                        "                    </div>\n" +
                        "                </div>\n" +
                        "            </div>\n" +
                        "        ");
                }
                else
                {
                    __w.Write("\n            <div style=\"display: none; margin-top: 8px; margin-right: 11px; visibility: hidden;\" id=\"eventreminders\"></div>\n" +
                        "        ");
                }
            }
            __w.Write("\n</div>\n");
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(__fileDependencies);
            this.Request.ValidateInput();
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode()
        {
            return -1584146341;
        }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(global::System.Web.HttpContext context)
        {
            base.ProcessRequest(context);
        }


        private static bool @__initialized;

        private static object @__fileDependencies;

        [global::System.Diagnostics.DebuggerNonUserCode()]
        public mainmaster_menunotifications_aspx()
        {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/MainMaster/MenuNotifications.aspx";
            if ((global::ASP.mainmaster_menunotifications_aspx.@__initialized == false))
            {
                dependencies = new string[2];
                dependencies[0] = "~/MainMaster/MenuNotifications.aspx";
                dependencies[1] = "~/MainMaster/MenuNotifications.aspx.cs";
                global::ASP.mainmaster_menunotifications_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.mainmaster_menunotifications_aspx.@__initialized = true;
            }
        }
    }
}
