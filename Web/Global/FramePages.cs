using System;
using System.Web;
using System.Web.UI;
using LS;

/// <summary>
/// ~/EmailCapture.aspx, executed at the top of every main master page: asks a user who has no
/// e-mail address for one (saved through helpdesk/HelpdeskActions.aspx?action=submitemail).
/// </summary>
public class EmailCapture : NoViewStatePage
{
    protected override void Render(HtmlTextWriter writer)
    {
        LS.User user = LS.User.Current();
        if (!string.IsNullOrEmpty(Convert.ToString(DB.ExecuteScalar("SELECT Email FROM tsysWebUsers WHERE UserId = @uid", DB.NewDBParameter("@uid", user.UserId)))))
        {
            return;
        }
        writer.Write("<div id=\"emailCaptureOverlay\" class=\"ui-widget-overlay\" style=\"position: fixed; z-index: 1000; opacity: 1; background: rgba(0, 0, 0, 0.5);\"><form id=\"emailCaptureForm\" style=\"background: #fff; width: 320px; margin: 15% auto; padding: 15px;\">"
            + "<p>" + Tr.Do("Please enter your e-mail address", Tr.TranslationEncoding.HtmlEncode) + "</p>"
            + "<input type=\"email\" name=\"email\" class=\"stylish\" required=\"required\"/> <input type=\"submit\" class=\"btn\" value=\"" + Tr.Do("OK", Tr.TranslationEncoding.HtmlEncode) + "\"/></form></div>"
            + "<script type=\"text/javascript\">$(document).on('submit', '#emailCaptureForm', function () { $.post('" + General.PathPrefix()
            + "helpdesk/HelpdeskActions.aspx?action=submitemail', $(this).serialize(), function () { $('#emailCaptureOverlay').hide(); }); return false; });</script>");
    }
}

/// <summary>~/Knowledgebase/KnowledgebasePageActions.aspx: the actions that the main master calls.</summary>
public class Knowledgebase_KnowledgebasePageActions : NoViewStatePage
{
    protected override void Render(HtmlTextWriter writer)
    {
        switch (Request["action"])
        {
            case "kbmenuli":
                // The knowledge base item of the main menu.
                writer.Write("<a href=\"" + General.PathPrefix() + "Knowledgebase/Default.aspx\"><span class=\"wspan\">"
                    + Tr.Do("Knowledge base", Tr.TranslationEncoding.HtmlEncode) + "</span></a>");
                break;
            default:
                Response.StatusCode = 400;
                writer.Write("Unknown action");
                break;
        }
    }
}

/// <summary>
/// ~/helpdesk/RefreshCache.aspx, which the main master's heartbeat reads: the top bar's data as JSON
/// (the same as MainMaster/MenuNotifications.aspx shows).
/// </summary>
public class helpdesk_RefreshCache : MainMaster_MenuNotifications
{
    protected override void Render(HtmlTextWriter writer)
    {
        Response.ContentType = "application/json";
        writer.Write(Newtonsoft.Json.JsonConvert.SerializeObject(new
        {
            ViewModel.HdCache.TabTicketCount,
            ViewModel.HdCache.Notifications,
            ViewModel.HdCache.Unassigned,
            ViewModel.HdCache.EventReminders,
            ViewModel.HdCache.ScanServerNotifications,
            ViewModel.AssetCount,
            AboveAssetLimit = ViewModel.License.AboveAssetLimit(ViewModel.AssetCount),
            ViewModel.DsCloudConfig,
            BuildingIndex = false,
        }));
    }
}

/// <summary>
/// ~/CachedPageCheck.aspx: a page shown from the browser's cache asks whether its user is still
/// signed in ("0"); a signed-out visitor is sent to sign in by the site's authorization instead.
/// </summary>
public class CachedPageCheck : NoViewStatePage
{
    protected override void Render(HtmlTextWriter writer)
    {
        LS.User.Current();
        writer.Write("0");
    }
}

/// <summary>~/helpdesk/SessionHeartbeat.ashx: keeps the session of a user who is not an agent alive.</summary>
public class helpdesk_SessionHeartbeat : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState
{
    public bool IsReusable => true;

    public void ProcessRequest(HttpContext context)
    {
        context.Response.ContentType = "text/plain";
    }
}
