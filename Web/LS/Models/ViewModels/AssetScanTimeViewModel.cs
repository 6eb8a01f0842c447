using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using LS.Enums;
using LS.Models.Assets;

namespace LS.Models.ViewModels
{
    /// <summary>
    /// The asset's scan times tab: when each scan method last reached the asset (DsAsset, from the
    /// asset master), its indirect scans, the last credential-free recognition and its scan items.
    /// </summary>
    public class AssetScanTimeViewModel
    {
        public DataTable DsAsset { get; private set; }
        public DataTable DsLsClient { get; private set; } = new DataTable();
        public DataTable DsScanTime { get; private set; } = new DataTable();
        public List<IndirectScan> IndirectScans { get; private set; } = new List<IndirectScan>();
        public AssetType AssetType { get; private set; }
        public DateTime? LastAssetChangeLog { get; private set; }
        /// <summary>The user's choice, kept by the page's checkbox in the cookie of that name.</summary>
        public bool ShowNotScannedTargets { get; private set; }

        public AssetScanTimeViewModel(DataTable dsAsset)
        {
            DsAsset = dsAsset;
            HttpCookie cookie = HttpContext.Current.Request.Cookies["showNotScannedTargets"];
            ShowNotScannedTargets = cookie != null && cookie.Value == "1";
            if (dsAsset.Rows.Count == 0)
            {
                return;
            }
            DataRow asset = dsAsset.Rows[0];
            object id = asset["AssetID"];
            AssetType = (AssetType)Convert.ToInt32(asset["Assettype"]);
            DsLsClient = DB.ExecuteDataset("SELECT LatestLsPushVersion AS LatestLspushVersion FROM tsysConfig");
            DsScanTime = DB.ExecuteDataset("SELECT TsysLastscan.lasttime, tsysWaittime.CFGname, tsysWaittime.Mode, tsysWaittime.Waitdays, TsysLastscan.Scantime FROM tsysWaittime"
                + " LEFT JOIN TsysLastscan ON TsysLastscan.CFGcode = tsysWaittime.CFGcode AND TsysLastscan.AssetID = @id ORDER BY tsysWaittime.CFGname", true, DB.NewDBParameter("@id", id));
            IndirectScans = global::Utils.DataTableToList<IndirectScan>(DB.ExecuteDataset("SELECT ScannedById, Lastscan FROM tblIndirectScans WHERE AssetID = @id", true, DB.NewDBParameter("@id", id)));
            // Credential-free device recognition: the last change that recognition made to the asset.
            object changed = DB.ExecuteScalar("SELECT MAX(Changed) FROM tblAssetChangeLog WHERE AssetID = @id AND Source = 2", DB.NewDBParameter("@id", id));
            LastAssetChangeLog = changed == null || changed == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(changed);
        }

        public bool IsWindows => AssetType == AssetType.Windows;
        public bool IsWindowsOrLinuxOrMac => IsWindows || AssetType == AssetType.Linux || AssetType == AssetType.Mac;
        public bool HasSummaryData => HasAny("Firstseen", "Lastseen", "Lasttried");
        public bool HasDirectAgentlessData => LastAssetChangeLog.HasValue || HasAny("Lastscheduled", "LastActiveScan", "LastAssetRadarScan", "LastIPScan", "LastWorkgroupScan", "Lasttriggered", "AzureAd");
        public bool HasIndirectAgentlessData => IndirectScans.Any(x => x.Lastscan.HasValue) || HasAny("Intune", "AirWatch", "ChromeOs", "HypervGuest", "VmwareGuest", "VmwareEsxi", "AwsInstance", "AwsContainer", "Azure", "LastSccmScan", "Citrix");
        public bool HasLimitedAgentlessData => HasAny("LastPerformanceScan");
        public bool HasAgentData => HasAny("LastLsPush", "LastLsAgentDirect", "LastLsAgentThroughRelay", "LastLsFallBack");

        private bool HasAny(params string[] columns)
        {
            return DsAsset.Rows.Count > 0 && columns.Any(c => DsAsset.Rows[0][c] != DBNull.Value);
        }

        public string HiddenIfTrue(bool hidden)
        {
            return hidden ? "hidden" : string.Empty;
        }

        /// <summary>"hidden" when none of the values (column values or indirect scans) holds a date.</summary>
        public string HiddenIfEmpty(object[] values)
        {
            return Latest(values).HasValue ? string.Empty : "hidden";
        }

        /// <summary>The latest date among the values in the user's format, or "Never".</summary>
        public string GetDateOrNever(object[] values)
        {
            DateTime? latest = Latest(values);
            return latest.HasValue ? latest.Value.ToString(User.Current().DateFormat + " HH:mm:ss") : "Never";
        }

        private static DateTime? Latest(object[] values)
        {
            DateTime? latest = null;
            foreach (object value in values)
            {
                DateTime? date = value is IndirectScan ? ((IndirectScan)value).Lastscan : value is DateTime ? (DateTime)value : (DateTime?)null;
                if (date.HasValue && (!latest.HasValue || date > latest))
                {
                    latest = date;
                }
            }
            return latest;
        }
    }
}
