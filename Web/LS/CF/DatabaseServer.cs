using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS.Models;

namespace LS.CF
{
    /// <summary>
    /// A scan server's options (its row of tsysASServers): read for the server options page
    /// (configuration/ServerOptions/Default.aspx?server=) and saved from it. The cleanup of the
    /// service reads the same columns.
    /// </summary>
    public static class DatabaseServer
    {
        // The page's option controls and the columns that hold them.
        private static readonly Dictionary<string, string> Columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ConcurrentThreads", "Threads" },
            { "IPscanThreads", "IPThreads" },
            { "DELSCCMCOMPDAYS", "DelSccmDataDays" },
            { "chkscanevwarning", "ScanEventLogWarning" },
            { "chkscanevinformation", "ScanEventLogInformation" },
            { "chkscanevsuccess", "ScanEventLogSuccess" },
            { "chkscanevfailure", "ScanEventLogFailure" },
            { "fallbackScanning", "DoFallbackScanning" },
        };

        private static readonly string[] CheckBoxes =
        {
            "MAKEACTIVE", "NACOMP", "DELCOMP", "NonActiveAssetRadarComp", "DelAssetRadarComp", "NonActiveAssetRadarCompUnknownOnly",
            "DelAssetRadarCompUnknownOnly", "RMADCOMP", "NAADCOMP", "RMDICOMP", "NADICOMP", "DELSCCMCOMP", "RMADUSER", "RMDIUSER",
            "RemoveNotFoundAdGroups", "RemoveNotFoundAzureAdUsers", "RemoveDisabledAzureAdUsers", "RemoveNotFoundAzureAdGroups", "DELHIST",
            "enableProxy", "enableProxyAuth", "chkscanevwarning", "chkscanevinformation", "chkscanevsuccess", "chkscanevfailure",
            "UseFileEncryption", "renamedComputerDetection", "renamedComputerDetectionWithoutMac", "fallbackScanning",
        };

        private static readonly string[] Numbers =
        {
            "NACOMPDAYS", "DELCOMPDAYS", "NonActiveAssetRadarCompDays", "DelAssetRadarDays", "NonActiveAssetRadarCompUnknownOnlyDays",
            "DelAssetRadarCompUnknownOnlyDays", "DELSCCMCOMPDAYS", "DELHISTDAYS", "DELEVENTDAYS", "DELSYSLOGDAYS", "DELLOGONINFO",
            "DELUptimeDays", "DELDEPLOYMENTLOGDAYS", "delconfigurationlogdays", "delloginlogdays", "delPerformanceCounterDays",
            "delWindowsClusterLogsDays", "delHyperVLogsDays", "DelAssetRadarLogDays", "UniTableCleanupDays", "DelLapsDays", "KEEPSCANLOGSDAYS",
            "proxyPort", "ProxyTimeout", "Listenport", "ConcurrentThreads", "IPscanThreads", "MaxDeploymentThreads", "NumberOfDevicesToSetInterfaceAsUplink",
        };

        private static readonly string[] Texts = { "proxyName", "proxyLogin", "proxyDomain" };

        private static string Column(string control)
        {
            string column;
            return Columns.TryGetValue(control, out column) ? column : control;
        }

        /// <summary>The scan servers, by name.</summary>
        internal static List<ScanServer> ScanServers()
        {
            return DB.ExecuteDataset("SELECT Servername, IsAutoUpdateFetcher FROM tsysASServers ORDER BY Servername").Rows.Cast<DataRow>()
                .Select(row => new ScanServer { ServerName = row["Servername"].ToString(), IsAutoUpdateFetcher = Convert.ToBoolean(row["IsAutoUpdateFetcher"]) })
                .ToList();
        }

        /// <summary>The server asked for (?server= or the posted servername), else the first one.</summary>
        internal static string RequestedServer(List<ScanServer> servers)
        {
            string name = HttpContext.Current.Request["server"] ?? HttpContext.Current.Request["servername"];
            ScanServer server = servers.FirstOrDefault(s => string.Equals(s.ServerName, name, StringComparison.OrdinalIgnoreCase)) ?? servers.FirstOrDefault();
            return server == null ? null : server.ServerName;
        }

        internal static DataRow ServerRow(string serverName)
        {
            DataTable table = DB.ExecuteDataset("SELECT * FROM tsysASServers WHERE Servername = @server", true, DB.NewDBParameter("@server", serverName ?? ""));
            return table.Rows.Count == 0 ? null : table.Rows[0];
        }

        internal static DateRange MaintenancePeriod(DataRow row)
        {
            return new DateRange
            {
                Start = TimeSpan.FromMinutes(row == null ? 0 : Convert.ToInt32(row["AutoUpdateMaintenanceStart"])),
                End = TimeSpan.FromMinutes(row == null ? 0 : Convert.ToInt32(row["AutoUpdateMaintenanceEnd"])),
            };
        }

        /// <summary>
        /// Fills the server options page: the server asked for with its options in the page's option
        /// controls, the scan servers, the update fetcher and the auto-update settings.
        /// </summary>
        public static void Load(ref string serverName, ref List<ScanServer> servers, ref string fetcher, ref bool serverDown,
            ref bool areAutoUpdatesEnabled, ref DateRange autoUpdateMaintenancePeriod, ref int autoUpdateHistoryCount, ref bool hasCloudConfiguration)
        {
            servers = ScanServers();
            serverName = RequestedServer(servers);
            ScanServer fetcherServer = servers.FirstOrDefault(s => s.IsAutoUpdateFetcher);
            fetcher = fetcherServer == null ? null : fetcherServer.ServerName;
            DataRow row = ServerRow(serverName);
            areAutoUpdatesEnabled = row != null && Convert.ToInt32(row["AutoUpdateType"]) != 0;
            autoUpdateMaintenancePeriod = MaintenancePeriod(row);
            autoUpdateHistoryCount = Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(*) FROM tsysAutoUpdateHistory WHERE ScanServer = @server", DB.NewDBParameter("@server", serverName ?? "")));
            hasCloudConfiguration = new Controllers.CloudConfigurationController(new DAL.CloudConfigurationRepository()).GetHasCloudConfiguration();
            var page = HttpContext.Current.Handler as Page;
            if (row == null || page == null)
            {
                return;
            }
            // The option controls are in main.master's MainContent.
            Control content = page.Master.FindControl("MainContent");
            foreach (string id in CheckBoxes)
            {
                var box = content.FindControl(id) as CheckBox;
                if (box != null)
                {
                    box.Checked = Convert.ToBoolean(row[Column(id)]);
                }
            }
            foreach (string id in Numbers.Concat(Texts))
            {
                var box = content.FindControl(id) as TextBox;
                if (box != null)
                {
                    box.Text = id == "KEEPSCANLOGSDAYS" ? Math.Max(0, Convert.ToInt32(row["ScanHistoryDays"])).ToString() : Convert.ToString(row[Column(id)]);
                }
            }
            // Scan history: a positive ScanHistoryDays keeps that many days, -1 deletes it all (as the cleanup reads it).
            int scanHistoryDays = Convert.ToInt32(row["ScanHistoryDays"]);
            SetChecked(content, "KEEPSCANLOGS", scanHistoryDays > 0);
            SetChecked(content, "DELETESCANLOGS", scanHistoryDays == -1);
            var hash = content.FindControl("proxyhash") as Literal;
            if (hash != null && !string.IsNullOrEmpty(Convert.ToString(row["proxyPassword"])))
            {
                hash.Text = "********";
            }
        }

        private static void SetChecked(Control content, string id, bool value)
        {
            var box = content.FindControl(id) as CheckBox;
            if (box != null)
            {
                box.Checked = value;
            }
        }

        /// <summary>
        /// Saves the options posted by the server options page for the server named in the form.
        /// Returns the error that refuses them (a number left empty or not a whole number), or null.
        /// </summary>
        internal static string Save(System.Collections.Specialized.NameValueCollection form)
        {
            string serverName = form["servername"];
            if (ServerRow(serverName) == null)
            {
                return "Unknown scan server.";
            }
            var sets = new List<string>();
            var parameters = new List<DbParameter> { DB.NewDBParameter("@server", serverName) };
            foreach (string id in Numbers)
            {
                string value = (form[id] ?? "").Trim();
                int number;
                if (value == "" && id == "NumberOfDevicesToSetInterfaceAsUplink")
                {
                    // Optional: empty leaves the service's own threshold.
                    Set(sets, parameters, id, DBNull.Value);
                    continue;
                }
                if (value == "")
                {
                    return id + ": This field cannot be empty.";
                }
                if (!int.TryParse(value, out number) || number < (id.EndsWith("LogsDays") ? -1 : 0))
                {
                    return id + ": Please enter a whole number.";
                }
                if (id != "KEEPSCANLOGSDAYS")
                {
                    Set(sets, parameters, Column(id), number);
                }
            }
            foreach (string id in CheckBoxes)
            {
                Set(sets, parameters, Column(id), IsChecked(form[id]));
            }
            foreach (string id in Texts)
            {
                Set(sets, parameters, Column(id), form[id] ?? "");
            }
            if (!string.IsNullOrEmpty(form["proxyPassword"]))
            {
                Set(sets, parameters, "proxyPassword", form["proxyPassword"]);
            }
            Set(sets, parameters, "ScanHistoryDays", IsChecked(form["DELETESCANLOGS"]) ? -1 : IsChecked(form["KEEPSCANLOGS"]) ? int.Parse(form["KEEPSCANLOGSDAYS"].Trim()) : 0);
            DB.ExecuteNonQuery("UPDATE tsysASServers SET " + string.Join(", ", sets) + " WHERE Servername = @server", parameters.ToArray());
            return null;
        }

        private static bool IsChecked(string value)
        {
            return value == "on" || value == "true" || value == "1";
        }

        private static void Set(List<string> sets, List<DbParameter> parameters, string column, object value)
        {
            string name = "@p" + parameters.Count;
            sets.Add(column + " = " + name);
            parameters.Add(DB.NewDBParameter(name, value));
        }
    }
}
