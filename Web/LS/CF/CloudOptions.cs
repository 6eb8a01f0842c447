using System;
using System.Data;
using System.Linq;
using System.Web;
using CloudSiteStandIn;
using LS.Models.Cloud;
using LS.Models.ViewModels;
using Newtonsoft.Json;

namespace LS.CF
{
    /// <summary>
    /// The installation's link with a cloud site (tsysCloudConfiguration): the data of the link dialogs
    /// of configuration/LinkWithCloudSite/LinkWithCloudSiteActions.aspx and the actions they post,
    /// each answered with {Error, Emsg}. The cloud is the stand-in CloudSiteStandIn.CloudSite.
    /// </summary>
    public static class CloudOptions
    {
        private const string Unreachable = "The cloud can't be reached from this server.";

        public static CloudOptionsViewModel LoadActions()
        {
            HttpContext context = HttpContext.Current;
            DataTable configuration = DB.ExecuteDataset("SELECT SiteName, InstallationName, FeedbackMessage FROM tsysCloudConfiguration");
            var model = new CloudOptionsViewModel { Action = context.Request["action"], HasCloudConfiguration = configuration.Rows.Count > 0 };
            if (model.HasCloudConfiguration)
            {
                model.SiteName = configuration.Rows[0]["SiteName"].ToString();
                model.InstallationName = configuration.Rows[0]["InstallationName"].ToString();
                model.FeedbackMessage = Convert.ToString(configuration.Rows[0]["FeedbackMessage"]);
            }
            if (context.Request.HttpMethod == "POST")
            {
                context.Response.ContentType = "text/plain";
                context.Response.Write(JsonConvert.SerializeObject(Do(model, context.Request)));
                context.Response.End();
            }
            return model;
        }

        private static object Do(CloudOptionsViewModel model, HttpRequest request)
        {
            switch (model.Action)
            {
                case "checkprerequisites":
                    return CloudSite.IsReachable() ? Ok("") : Refused(Unreachable);
                case "linkwithcode":
                    if (model.HasCloudConfiguration)
                    {
                        return Refused("This installation is already linked with cloud site " + model.SiteName + ".");
                    }
                    string name = (request.Form["displayName"] ?? "").Trim();
                    if (name == "")
                    {
                        return Refused("Please enter a name for this installation.");
                    }
                    if (!CloudSite.IsReachable())
                    {
                        return Refused(Unreachable);
                    }
                    CloudSite site = CloudSite.FindByLinkCode(request.Form["code"]);
                    if (site == null)
                    {
                        return Refused("The link code is not valid.");
                    }
                    object syncServer = DB.ExecuteScalar("SELECT Servername FROM tsysASServers ORDER BY Servername");
                    DB.ExecuteNonQuery("INSERT INTO tsysCloudConfiguration (Status, SiteName, InstallationName, SyncServer, SyncServerStatus, SyncStatus) VALUES (@status, @site, @name, @server, 1, @sync)",
                        DB.NewDBParameter("@status", (int)CloudConfigurationStatus.Linked), DB.NewDBParameter("@site", site.Name),
                        DB.NewDBParameter("@name", name), DB.NewDBParameter("@server", syncServer ?? DBNull.Value),
                        DB.NewDBParameter("@sync", (int)SyncStatus.Connected));
                    return Ok("This installation is linked with cloud site " + site.Name + ".");
                case "linkwithemail":
                    if (!CloudSite.IsReachable())
                    {
                        return Refused(Unreachable);
                    }
                    return CloudSite.FindByAccount(request.Form["email"]).Any()
                        ? Ok("The link codes of your cloud sites were sent to " + request.Form["email"] + ".")
                        : Refused("No cloud account has this e-mail address.");
                case "confirmunlinkinstallation":
                    DB.ExecuteNonQuery("DELETE FROM tsysCloudConfiguration");
                    return Ok("This installation is no longer linked with a cloud site.");
                case "confirmretryinitialpush":
                    DB.ExecuteNonQuery("UPDATE tsysCloudConfiguration SET Status = @status, FeedbackMessage = NULL",
                        DB.NewDBParameter("@status", (int)CloudConfigurationStatus.Linked));
                    return Ok("");
                default:
                    return Refused("Unknown action.");
            }
        }

        private static object Ok(string message)
        {
            return new { Error = false, Emsg = message };
        }

        private static object Refused(string message)
        {
            return new { Error = true, Emsg = message };
        }
    }
}
