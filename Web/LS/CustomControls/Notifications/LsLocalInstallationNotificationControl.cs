using System.Web;
using LS.Models;

namespace LS.CustomControls.Notifications
{
    /// <summary>A notification card of the modern top bar, written out through ToString.</summary>
    public class LsLocalInstallationNotificationControl
    {
        public LocalInstallationNotification InstallationNotification { get; set; }
        public string ID { get; set; }

        public override string ToString()
        {
            LocalInstallationNotification n = InstallationNotification;
            string links = "";
            if (!string.IsNullOrWhiteSpace(n.KbUrl))
            {
                links += "<a class=\"btn\" target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode(n.KbUrl) + "\">" + HttpUtility.HtmlEncode(n.CustomKbUrlTitle ?? Tr.Do("More info")) + "</a> ";
            }
            if (!string.IsNullOrWhiteSpace(n.MenuUrl))
            {
                links += "<a class=\"btn\" href=\"" + General.PathPrefix() + HttpUtility.HtmlAttributeEncode(n.MenuUrl) + "\">" + HttpUtility.HtmlEncode(n.CustomMenuUrlTitle ?? Tr.Do("Go to settings")) + "</a>";
            }
            return "<div" + (string.IsNullOrEmpty(ID) ? "" : " id=\"" + HttpUtility.HtmlAttributeEncode(ID) + "\"") + " class=\"localInstallationNotification NotificationBorder" + n.Criticality + "\">"
                + "<img alt=\"\" src=\"" + General.PathPrefix() + "images/" + HttpUtility.HtmlAttributeEncode(n.Icon) + "\" width=\"24\" height=\"24\"/>"
                + "<div class=\"notificationTitle\"><strong>" + HttpUtility.HtmlEncode(n.Title) + "</strong></div>"
                + "<div class=\"notificationDescription\">" + n.Description + "</div>"
                + "<div class=\"notificationLinks\">" + links + "</div></div>";
        }
    }
}
