using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using LS.Models;
using Newtonsoft.Json;

namespace LS.CF
{
    /// <summary>
    /// configuration/ServerOptions/ServerOptionsActions.aspx: the data of its dialogs (GET, by action)
    /// and the actions that the server options page posts, each answered with {Error, Emsg[, ReturnValue]}.
    /// </summary>
    public static class ServerOptionsActions
    {
        public static void Load(ref List<ScanServer> fetchers, ref string action, ref int scanServerCount, ref string currentServerName,
            ref string version, ref DateRange autoUpdateMaintenanceWindow, ref string serverName, ref bool serviceDown,
            ref List<ScanServer> scanServers, ref ScanServer warrantyTracker)
        {
            HttpRequest request = HttpContext.Current.Request;
            action = request["action"];
            scanServers = DatabaseServer.ScanServers();
            fetchers = scanServers;
            scanServerCount = scanServers.Count;
            serverName = DatabaseServer.RequestedServer(scanServers);
            currentServerName = serverName;
            string server = serverName ?? "";
            autoUpdateMaintenanceWindow = DatabaseServer.MaintenancePeriod(DatabaseServer.ServerRow(serverName));
            version = Convert.ToString(DB.ExecuteScalar("SELECT MAX(Version) FROM tsysASServerAutoUpdates WHERE Servername = @server AND Status = @status",
                DB.NewDBParameter("@server", server), DB.NewDBParameter("@status", (int)Enums.AutoUpdateStatus.Available)));
            object tracker = DB.ExecuteScalar("SELECT Servername FROM tsysASServers WHERE IsWarrantyTracker = 1 AND Servername <> @server", DB.NewDBParameter("@server", server));
            warrantyTracker = tracker == null ? null : scanServers.FirstOrDefault(s => s.ServerName == tracker.ToString());

            if (request.HttpMethod != "POST")
            {
                return;
            }
            object result = Do(action, request, server);
            if (result == null)
            {
                return;
            }
            HttpResponse response = HttpContext.Current.Response;
            // startwarrantyprerequisitechecks' caller reads the reply as an object, the others parse the text.
            response.ContentType = action == "startwarrantyprerequisitechecks" ? "application/json" : "text/plain";
            response.Write(JsonConvert.SerializeObject(result));
            response.End();
        }

        private static object Do(string action, HttpRequest request, string server)
        {
            switch (action)
            {
                case "saveserveroptions":
                    string error = DatabaseServer.Save(request.Form);
                    return new { Error = error != null, Emsg = error ?? "" };
                case "addautoupdatefetcher":
                    DB.ExecuteNonQuery("UPDATE tsysASServers SET IsAutoUpdateFetcher = CASE WHEN Servername = @fetcher THEN 1 ELSE 0 END",
                        DB.NewDBParameter("@fetcher", request.Form["Fetcher"] ?? ""));
                    return new { Error = false, Emsg = "" };
                case "autoupdateinstallupdates":
                    DB.ExecuteNonQuery("UPDATE tsysASServers SET IsAutoUpdateTriggeredByUser = 1 WHERE Servername = @server OR @all = 1",
                        DB.NewDBParameter("@server", server), DB.NewDBParameter("@all", request.Form["chkManuallyUpdateAllServers"] == "on" ? 1 : 0));
                    return new { Error = false, Emsg = "" };
                case "autoupdatemaintenanceperiod":
                    TimeSpan start, end;
                    if (!TimeSpan.TryParseExact(request.Form["txtMaintenancePeriodeStart"] ?? "", @"hh\:mm", null, out start)
                        || !TimeSpan.TryParseExact(request.Form["txtMaintenancePeriodeEnd"] ?? "", @"hh\:mm", null, out end)
                        || (end - start + TimeSpan.FromDays(1)).TotalMinutes % 1440 < 60)
                    {
                        return new { Error = true, Emsg = "Please select a period of at least one hour." };
                    }
                    DB.ExecuteNonQuery("UPDATE tsysASServers SET AutoUpdateMaintenanceStart = @start, AutoUpdateMaintenanceEnd = @end WHERE Servername = @server OR @all = 1",
                        DB.NewDBParameter("@start", (int)start.TotalMinutes), DB.NewDBParameter("@end", (int)end.TotalMinutes),
                        DB.NewDBParameter("@server", server), DB.NewDBParameter("@all", request.Form["chkAllServers"] == "on" ? 1 : 0));
                    return new { Error = false, Emsg = "" };
                case "startwarrantyprerequisitechecks":
                    // The scan server checks its Internet connection and writes the result (0 ok, 1 failed).
                    DB.ExecuteNonQuery("UPDATE tsysASServers SET WarrantyPrerequisitesResult = NULL WHERE Servername = @server", DB.NewDBParameter("@server", server));
                    return new { Error = false, Emsg = "" };
                case "checkwarrantyprerequisiteresults":
                    object value = DB.ExecuteScalar("SELECT WarrantyPrerequisitesResult FROM tsysASServers WHERE Servername = @server", DB.NewDBParameter("@server", server));
                    return new { Error = false, Emsg = "", ReturnValue = value == null || value == DBNull.Value ? "" : value.ToString() };
                default:
                    return null;
            }
        }
    }
}
