using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LS.Enums;
using LS.Models;

namespace LS.WS
{
    /// <summary>
    /// The auto-update panel of the server options (AutoUpdateTables.aspx?server=): the updates
    /// available to the scan servers, those installed before, and the update fetcher's state.
    /// </summary>
    public static class AutoUpdateData
    {
        public static void Load(ref List<ScanServer> servers, ref List<AutoUpdate> availableUpdates, ref List<AutoUpdateHistory> autoUpdateHistory,
            ref bool disableTriggerCheckUpdatesButton, ref bool disableTriggerAutoUpdateButton, ref bool fetcherServerDown, ref string fetcherServerName,
            ref bool checkCriticalUpdates, ref bool checkNonCriticalUpdates, ref string lastTimeCheckedForUpdates, ref string autoUpdateFeedbackMessage,
            ref bool fetchingUpdates)
        {
            string dateFormat = User.Current().DateTimeFormat;
            servers = CF.DatabaseServer.ScanServers();
            string server = CF.DatabaseServer.RequestedServer(servers);
            DataRow row = CF.DatabaseServer.ServerRow(server);

            availableUpdates = DB.ExecuteDataset(@"SELECT u.Version, u.Description, u.Date, u.IsManualInstallationRequired, s.Servername, s.Status
                FROM tsysASServerAutoUpdates s JOIN tsysAutoUpdate u ON u.Version = s.Version WHERE s.Status <> @installed ORDER BY u.Date DESC, s.Servername",
                true, DB.NewDBParameter("@installed", (int)AutoUpdateStatus.Installed)).Rows.Cast<DataRow>()
                .Select((r, i) => new AutoUpdate
                {
                    Id = i + 1,
                    Version = r["Version"].ToString(),
                    Description = Convert.ToString(r["Description"]),
                    DateInUserFormat = Format(r["Date"], dateFormat),
                    IsManualInstallationRequired = Convert.ToBoolean(r["IsManualInstallationRequired"]),
                    ScanServer = r["Servername"].ToString(),
                    Status = (AutoUpdateStatus)Convert.ToInt32(r["Status"]),
                }).ToList();
            autoUpdateHistory = DB.ExecuteDataset("SELECT TOP 10 Id, ScanServer, Date, Version, Description, Status FROM tsysAutoUpdateHistory ORDER BY Date DESC, Id DESC")
                .Rows.Cast<DataRow>()
                .Select(r => new AutoUpdateHistory
                {
                    Id = Convert.ToInt32(r["Id"]),
                    Version = Convert.ToString(r["Version"]),
                    Description = Convert.ToString(r["Description"]),
                    DateInUserFormat = Format(r["Date"], dateFormat),
                    ScanServer = r["ScanServer"].ToString(),
                    Status = (AutoUpdateStatus)Convert.ToInt32(r["Status"]),
                }).ToList();

            ScanServer fetcher = servers.FirstOrDefault(s => s.IsAutoUpdateFetcher);
            DataRow fetcherRow = fetcher == null ? null : CF.DatabaseServer.ServerRow(fetcher.ServerName);
            fetcherServerName = fetcher == null ? null : fetcher.ServerName;
            fetcherServerDown = false;
            fetchingUpdates = fetcherRow != null && Convert.ToBoolean(fetcherRow["IsFetchingUpdates"]);
            lastTimeCheckedForUpdates = fetcherRow == null ? null : Format(fetcherRow["LastUpdateCheck"], dateFormat);
            autoUpdateFeedbackMessage = fetcherRow == null ? null : Convert.ToString(fetcherRow["AutoUpdateFeedbackMessage"]);
            checkCriticalUpdates = row != null && Convert.ToInt32(row["AutoUpdateType"]) != 0;
            checkNonCriticalUpdates = checkCriticalUpdates;
            disableTriggerCheckUpdatesButton = fetcher == null || fetchingUpdates;
            disableTriggerAutoUpdateButton = row == null || Convert.ToBoolean(row["IsAutoUpdateInstalling"]) || Convert.ToBoolean(row["IsAutoUpdateTriggeredByUser"])
                || !availableUpdates.Any(u => u.ScanServer == server && u.Status == AutoUpdateStatus.Available);
        }

        private static string Format(object date, string format)
        {
            return date == null || date == DBNull.Value ? "" : Convert.ToDateTime(date).ToString(format);
        }
    }
}
