using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LS;
using LS.Controllers;
using LS.DAL;
using LS.Enums;
using LS.Models.Cloud;
using LS.Models.Exchange;
using LS.Models.Helpdesk;
using LS.Models.Office365;

/// <summary>
/// Code-behind of ~/main.master, the frame of the console's pages: loads what the header, the
/// menus and the alert dropdowns show (ASP.main_master writes them).
/// </summary>
public class main : MasterPage
{
    public HtmlForm serverform;
    public PlaceHolder metatags;
    public HtmlHead master_Head;
    public ContentPlaceHolder HeadContent;
    public ContentPlaceHolder MainContent;

    public bool ShowLicenseWarning;
    public bool HasNotifications;
    public bool Updatecheck;
    public bool sendData;
    public bool showrolechanges;
    public bool SQLServer;
    public bool IISServer;
    public bool ShowCloudIntroduction;
    public bool kbenabled;
    public string OS = Environment.OSVersion.ToString();
    public string DotNetVersion = Environment.Version.ToString();
    public string webversion;
    public string FeatureWarningQuerystring;

    public License license;
    public object serviceversions;
    public int assetCount;
    /// <summary>Rows of the scanning reports 0-6 (see the Scanning menu) and of the assets without a location (7).</summary>
    public int[] reportamounts = new int[8];

    public DataTable ScanServers;
    public DataTable hdSettings;
    public DataTable DsCloudConfig;
    public DataTable dsTabs;
    public DataTable dsdomains;
    public DataTable dsdevices;
    public DataTable dsassetgroups;
    public DataTable dsassetgroupsDynamic;
    public DataTable dsstates;
    public DataTable dsreports;

    public HdCache hdcache;
    public Dictionary<int, HDShortcut> hdshortcuts = new Dictionary<int, HDShortcut>();
    public List<CloudConfigurationStatus> CloudConfigurationErrorStatuses = CloudConfigurationController.ErrorStatuses;
    public List<Office365Organization> Office365Organizations = new List<Office365Organization>();
    public List<ExchangeServer> ExchangeServers = new List<ExchangeServer>();
    /// <summary>The user's last viewed tickets, oldest first: ticket id → { icon, subject }.</summary>
    public OrderedDictionary lasttickets = new OrderedDictionary();
    public CloudConfigOverview CloudConfigOverView;
    public CloudConfigurationController cloudConfigurationController = new CloudConfigurationController(new CloudConfigurationRepository());

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        LS.User user = LS.User.Current();
        license = (License)CacheController.GetFromCache(CacheItem.License);
        webversion = General.GetWebversion(false);
        if (Application["hdsetup"] == null)
        {
            // The application's state that the frame reads, set once.
            Application["webversion"] = webversion;
            Application["LanguageUpdate"] = webversion;
            Application["banner"] = "";
            Application["hdsetup"] = DB.ExecuteDataset("SELECT disablehelpdesk FROM htblsettings");
        }
        SQLServer = DB.IsSqlServer;

        ScanServers = DB.ExecuteDataset("SELECT Servername, IsAutoUpdateFetcher FROM tsysASServers ORDER BY Servername");
        serviceversions = DB.ExecuteDataset("SELECT Servername, Version FROM tsysASServers ORDER BY Servername");
        hdSettings = DB.ExecuteDataset("SELECT shortcuts, kbenabled, kbagentonly FROM htblsettings");
        kbenabled = Convert.ToBoolean(hdSettings.Rows[0]["kbenabled"]);
        foreach (DataRow row in DB.ExecuteDataset("SELECT ShortcutID, Code FROM htblshortcuts").Rows)
        {
            hdshortcuts[Convert.ToInt32(row["ShortcutID"])] = new HDShortcut { ShortcutID = Convert.ToInt32(row["ShortcutID"]), Code = row["Code"].ToString() };
        }
        hdcache = HdCache.Load(user);
        if (user.IsAgent() && Session["agentconfig"] == null)
        {
            // The agent's own settings (whether their keyboard shortcuts are on).
            Session["agentconfig"] = DB.ExecuteDataset("SELECT Shortcuts AS shortcuts FROM tsysWebUsers WHERE UserId = @uid", true, DB.NewDBParameter("@uid", user.UserId));
        }

        DsCloudConfig = cloudConfigurationController.GetCloudConfiguration();
        CloudConfigOverView = cloudConfigurationController.GetOverview();

        assetCount = GetAssetCount();
        user.SessionObjects["assetcount"] = assetCount;
        FeatureWarningQuerystring = GetFeatureWarningQuerystring(license, assetCount);
        string[] reports = { "web50scannedinlast7days", "web50scannedinlast24hours", "web50neverscannedOS", "web50dnserrors",
            "web50accessdeniederrors", "web50offlineorfirewalled", "web50otherscanningerrors", "web50nolocation" };
        for (int i = 0; i < reports.Length; i++)
        {
            reportamounts[i] = ReportCount(reports[i]) ?? 0;
        }

        dsTabs = DB.ExecuteDataset("SELECT tabid, tabname FROM tsysWebTabs WHERE userid = @uid ORDER BY taborder, tabid", true, DB.NewDBParameter("@uid", user.UserId));
        dsdomains = DB.ExecuteDataset("SELECT Domain AS domain, COUNT(*) AS Total FROM tblAssets a JOIN tblAssetCustom c ON c.AssetID = a.AssetID WHERE c.State = 1 AND Domain IS NOT NULL AND Domain <> '' GROUP BY Domain ORDER BY Domain");
        dsdevices = DB.ExecuteDataset(@"SELECT t.AssetTypeIcon16 AS Assettypeicon16, t.AssetTypename, t.AssetType, COUNT(*) AS Total
            FROM tblAssets a JOIN tblAssetCustom c ON c.AssetID = a.AssetID JOIN tsysAssetTypes t ON t.AssetType = a.Assettype
            WHERE c.State = 1 GROUP BY t.AssetTypeIcon16, t.AssetTypename, t.AssetType ORDER BY t.AssetTypename");
        dsassetgroups = DB.ExecuteDataset(@"SELECT g.AssetGroupID AS assetgroupid, g.AssetGroup AS assetgroup, COUNT(l.AssetID) AS Total
            FROM tblAssetGroups g LEFT JOIN tblAssetGroupLink l ON l.AssetGroupID = g.AssetGroupID
            WHERE g.Dynamic = 0 GROUP BY g.AssetGroupID, g.AssetGroup ORDER BY g.AssetGroup");
        dsassetgroupsDynamic = DB.ExecuteDataset("SELECT AssetGroupID AS assetgroupid, AssetGroup AS assetgroup FROM tblAssetGroups WHERE Dynamic = 1 ORDER BY AssetGroup");
        dsstates = DB.ExecuteDataset(@"SELECT s.State, s.Statename, COUNT(c.AssetID) AS Total FROM tblState s LEFT JOIN tblAssetCustom c ON c.State = s.State
            GROUP BY s.State, s.Statename ORDER BY s.Statename");
        dsreports = DB.ExecuteDataset("SELECT Reporttitle AS reporttitle, Reportquery FROM tsysreports ORDER BY Reporttitle");
        dsreports.Columns.Add("Total", typeof(int));
        foreach (DataRow row in dsreports.Rows)
        {
            row["Total"] = (object)ReportCount(row["Reportquery"].ToString()) ?? DBNull.Value;
        }

        foreach (DataRow row in DB.ExecuteDataset("SELECT TenantId, Displayname FROM tblO365Organization ORDER BY Displayname").Rows)
        {
            Office365Organizations.Add(new Office365Organization { TenantId = Guid.Parse(row["TenantId"].ToString()), Displayname = row["Displayname"].ToString() });
        }
        foreach (DataRow row in DB.ExecuteDataset("SELECT e.AssetID, a.AssetName FROM tblExchangeServer e JOIN tblAssets a ON a.AssetID = e.AssetID ORDER BY a.AssetName").Rows)
        {
            ExchangeServers.Add(new ExchangeServer { AssetId = Convert.ToInt32(row["AssetID"]), Name = row["AssetName"].ToString() });
        }
        foreach (DataRow row in DB.ExecuteDataset(@"SELECT v.ticketid, y.icon, t.subject FROM htbllastviewed v JOIN htblticket t ON t.ticketid = v.ticketid
            LEFT JOIN htbltickettypes y ON y.tickettypeid = t.tickettypeid WHERE v.userid = @uid ORDER BY v.viewed", true, DB.NewDBParameter("@uid", user.UserId)).Rows)
        {
            lasttickets[row["ticketid"]] = new[] { row["icon"].ToString(), row["subject"].ToString() };
        }
    }

    /// <summary>Active assets, as the licence counts them.</summary>
    public static int GetAssetCount()
    {
        return Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(*) FROM tblAssets a JOIN tblAssetCustom c ON c.AssetID = a.AssetID WHERE c.State = 1"));
    }

    /// <summary>The licence data that the upgrade links carry (base64 of a query string).</summary>
    public static string GetFeatureWarningQuerystring(License license, int assetCount)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes("pid=" + license.OrderReference + "&email=" + license.Orderedby
            + "&licensetype=" + license.Edition + "&assetlimit=" + license.Assets + "&assetcount=" + assetCount));
    }

    /// <summary>Rows of a report's view; null when the view is not in this database.</summary>
    private static int? ReportCount(string view)
    {
        try
        {
            return Convert.ToInt32(DB.ExecuteScalar("SELECT COUNT(*) FROM [" + view.Replace("]", "]]") + "]"));
        }
        catch (Exception)
        {
            return null;
        }
    }
}
