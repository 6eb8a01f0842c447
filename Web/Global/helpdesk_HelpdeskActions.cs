using System;
using System.Data;
using System.Web;
using LS;
using Newtonsoft.Json;

/// <summary>
/// Code-behind of ~/helpdesk/HelpdeskActions.aspx: the helpdesk actions that the console's scripts
/// call (?action=…). Each writes its answer and ends the response.
/// </summary>
public class helpdesk_HelpdeskActions : NoViewStatePage, System.Web.SessionState.IRequiresSessionState
{
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        LS.User user = LS.User.Current();
        string answer;
        switch ((Request["action"] ?? "").ToLower())
        {
            case "jumptoticket":
                // The dialog asks a ticket number; its form comes back here with "ticketid".
                if (Request.Form["ticketid"] == null)
                {
                    answer = "<form><label for=\"ticketid\">" + Tr.Do("Ticket nr", Tr.TranslationEncoding.HtmlEncode) + "</label> <input type=\"text\" id=\"ticketid\" name=\"ticketid\" class=\"stylish\" autofocus=\"autofocus\"/></form>";
                    break;
                }
                int ticketId;
                bool found = int.TryParse(Request.Form["ticketid"].Trim().TrimStart('#'), out ticketId)
                    && Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(*) FROM htblticket WHERE ticketid = @tid", DB.NewDBParameter("@tid", ticketId))) > 0;
                answer = JsonConvert.SerializeObject(new { Error = !found, Emsg = found ? ticketId.ToString() : Tr.Do("Ticket not found", Tr.TranslationEncoding.HtmlEncode) });
                break;
            case "dismissevent":
                DB.ExecuteNonQuery(@"INSERT INTO htbleventinfochecks (InfoID, userid)
                    SELECT InfoID, userid FROM htblscheduleinfo i WHERE i.eventid = @eid AND i.userid = @uid
                    AND NOT EXISTS (SELECT 1 FROM htbleventinfochecks c WHERE c.InfoID = i.InfoID)",
                    DB.NewDBParameter("@eid", Convert.ToInt32(Request["eid"])), DB.NewDBParameter("@uid", user.UserId));
                answer = "";
                break;
            case "notificationschecked":
                // The agent opened the notification list: the history notifications it shows are checked (HdCache leaves them out).
                DB.ExecuteNonQuery(@"INSERT INTO htblnotificationschecked (histid, userid)
                    SELECT h.histid, @uid FROM htblhistory h JOIN htblticket t ON t.ticketid = h.ticketid
                    WHERE t.agentid = @uid AND NOT EXISTS (SELECT 1 FROM htblnotificationschecked c WHERE c.histid = h.histid AND c.userid = @uid)",
                    DB.NewDBParameter("@uid", user.UserId));
                answer = "";
                break;
            case "submitemail":
                if (Request.Form["email"] == null)
                {
                    answer = "<form><p>" + Tr.Do("Please enter your e-mail address", Tr.TranslationEncoding.HtmlEncode) + "</p><input type=\"email\" name=\"email\" class=\"stylish\"/></form>";
                    break;
                }
                string email = Request.Form["email"].Trim();
                bool taken = Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(*) FROM tsysWebUsers WHERE Email = @email AND UserId <> @uid",
                    DB.NewDBParameter("@email", email), DB.NewDBParameter("@uid", user.UserId))) > 0;
                if (!taken)
                {
                    DB.ExecuteNonQuery("UPDATE tsysWebUsers SET Email = @email WHERE UserId = @uid", DB.NewDBParameter("@email", email), DB.NewDBParameter("@uid", user.UserId));
                }
                answer = JsonConvert.SerializeObject(new { AddedRows = new[] { new[] { taken ? "-2" : user.UserId.ToString(), email } } });
                break;
            case "getcustfields":
                // The custom fields of the ticket type, as rows of the ticket form, with the ticket's values.
                DataTable fields = DB.ExecuteDataset(@"SELECT f.hdcustomfieldid, f.name, f.required, v.data FROM htblcustomfields f
                    LEFT JOIN htblticketcustomfield v ON v.hdcustomfieldid = f.hdcustomfieldid AND v.ticketid = @tid
                    WHERE f.tickettypeid = @typeid ORDER BY f.name", true,
                    DB.NewDBParameter("@tid", Convert.ToInt32(Request["ticketid"] ?? "0")), DB.NewDBParameter("@typeid", Convert.ToInt32(Request["typeid"] ?? "0")));
                answer = "";
                foreach (DataRow field in fields.Rows)
                {
                    string id = field["hdcustomfieldid"].ToString();
                    answer += "<tr class=\"customfield\" data-cfid=\"" + id + "\"><td valign=\"top\"><label for=\"c_" + id + "\">" + HttpUtility.HtmlEncode(field["name"]) + " : </label></td>"
                        + "<td><input class=\"editfield stylish" + (Convert.ToBoolean(field["required"]) ? " req" : "") + "\" data-type=\"0\" id=\"c_" + id + "\" name=\"c_" + id + "\" value=\"" + HttpUtility.HtmlAttributeEncode(field["data"].ToString()) + "\"/></td></tr>";
                }
                break;
            default:
                Response.StatusCode = 400;
                answer = "Unknown action";
                break;
        }
        Response.Write(answer);
        Response.End();
    }
}
