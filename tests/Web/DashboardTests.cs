using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;
using Xunit;

using static Tests.Web.WebHost;

namespace Tests.Web;

/// <summary>
/// The web console with a news feed served on 127.0.0.1 (NEWS_FEED_URL points the news widget at it; set
/// before the host starts).
/// </summary>
public sealed class DashboardHost : IDisposable
{
    public readonly HttpListener Feed = new();
    public readonly WebHost Host;

    public DashboardHost()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string address = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
        listener.Stop();
        Feed.Prefixes.Add(address);
        Feed.Start();
        Task.Run(async () =>
        {
            byte[] rss = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>News</title>"
                + "<item><title>Release 12 is out</title><link>http://127.0.0.1/r12</link><description>What is new.</description></item></channel></rss>");
            while (Feed.IsListening)
            {
                var context = await Feed.GetContextAsync();
                await context.Response.OutputStream.WriteAsync(rss);
                context.Response.Close();
            }
        });
        Environment.SetEnvironmentVariable("NEWS_FEED_URL", address + "blog-rss.aspx");
        Host = new WebHost();
    }

    public void Dispose()
    {
        Host.Dispose();
        Feed.Close();
    }
}

/// <summary>
/// The admin's dashboard tab holding one of each widget (chart of a report view, virtualisation overview,
/// news, Azure AD user departments), and another user's tab.
/// </summary>
public class DashboardTests : IClassFixture<DashboardHost>
{
    private readonly DashboardHost dashboard;
    private static readonly object Seeded = new();

    public DashboardTests(DashboardHost dashboard) => this.dashboard = dashboard;

    private async Task<HttpClient> Admin()
    {
        var admin = await dashboard.Host.AdminClient();
        lock (Seeded)
        {
            using var connection = new SqliteConnection("Data Source=" + dashboard.Host.Database);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT COUNT(1) FROM tsysWebTabs";
            if (Convert.ToInt32(command.ExecuteScalar()) > 0) return admin;
            command.CommandText = @"
INSERT INTO tsysWebTabs (tabid, userid, tabname) SELECT 1, UserId, 'Overview' FROM tsysWebUsers WHERE Username = 'admin';
INSERT INTO tsysWebTabs (tabid, userid, tabname) VALUES (2, 999, 'Someone else''s');
INSERT INTO tsysWebTabControls (tabcontrolid, tabid, WidgetID, roworder) VALUES (1, 1, 1, 0), (2, 1, 2, 1), (3, 1, 3, 2), (4, 1, 4, 3);
INSERT INTO tsysWebControlSettings (tabcontrolid, setting, value) VALUES (1, 'report', 'web50ostypes');
CREATE VIEW web50ostypes AS SELECT 'Windows' AS OS, 3 AS Total UNION ALL SELECT 'Linux', 2;
INSERT INTO tsysreports (Reportquery, Reporttitle) VALUES ('web50ostypes', 'Assets by OS');
INSERT INTO tblAssets (AssetID, AssetUnique, AssetName) VALUES (1, 'VC01', 'VC01'), (2, 'ESX01', 'ESX01'), (3, 'ESX02', 'ESX02'), (4, 'WEB01', 'WEB01');
INSERT INTO tblVmwareVcenters (VcenterID, AssetID) VALUES (1, 1);
INSERT INTO tblVmwareInfo (VmwareID, AssetID, VcenterID) VALUES (1, 2, 1), (2, 3, 1);
INSERT INTO tblVmwareGuest (AssetID, HostID, Name) VALUES (4, 1, NULL), (NULL, 2, 'db-guest');
INSERT INTO tblVmwareNetwork (HostID, Name) VALUES (1, 'VM Network');
INSERT INTO tblVmwareDatastores (HostID, Name) VALUES (2, 'datastore2');
INSERT INTO tblAzureAdUser (Department) VALUES ('Sales'), ('Sales'), ('Finance');
INSERT OR IGNORE INTO tsysASServers (Servername) VALUES ('SCANSERVER1');";
            command.ExecuteNonQuery();
        }
        return admin;
    }

    [Fact]
    public async Task TabShowsItsWidgetsWithTheirData()
    {
        using var admin = await Admin();
        string tab = await Get(admin, "Default.aspx?tabid=1");
        Assert.Contains(">Overview</h1>", tab);
        Assert.Contains("$.plot('#w1_chart', [{\"label\":\"Assets by OS\",\"data\":[[0,3.0],[1,2.0]]}], {\"series\": {\"bars\"", tab);
        Assert.Contains("\"xaxis\": {\"ticks\": [[-0.5,\"\"],[0,\"Windows\"],[1,\"Linux\"],[1.5,\"\"]]", tab);
        Assert.Contains("<summary>VC01 (2 hosts)</summary>", tab);
        Assert.Contains("<strong>ESX01</strong>\n            <div>Guests: WEB01</div><div>Networks: VM Network</div><div>Storage: </div>", tab);
        Assert.Contains("<div>Guests: db-guest</div>", tab);
        Assert.Contains("<tr><td>Sales</td><td>2</td></tr><tr><td>Finance</td><td>1</td></tr>", tab);
        Assert.Contains("This dashboard tab is not yours.", await Get(admin, "Default.aspx?tabid=2"));
    }

    [Fact]
    public async Task ChartSettingsAreSavedForTheWidget()
    {
        using var admin = await Admin();
        await admin.PostAsync("Default.aspx?tabid=1", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["w1$report"] = "web50ostypes", ["w1$charttype"] = "line", ["w1$txtshowtop"] = "1", ["w1$txtheight"] = "250",
            ["w1$drplegendposition"] = "sw", ["w1$chkdatatable"] = "on", ["w1$save"] = "Save Settings",
        }));
        string tab = await Get(admin, "Default.aspx?tabid=1");
        Assert.Contains("<div id=\"w1_chart\" class=\"chart\" style=\"height:250px\"></div>", tab);
        Assert.Contains("[{\"label\":\"Assets by OS\",\"data\":[[0,3.0]]}], {\"series\": {\"lines\"", tab);
        Assert.Contains("\"legend\": {\"show\":false,\"position\":\"sw\"}", tab);
        Assert.Matches(@"<td>Windows</td><td>3</td>\s*</tr>\s*</table>", tab);
        Assert.Contains("value=\"1\" size=\"3\" name=\"w1$txtshowtop\"", tab);
    }

    [Fact]
    public async Task NewsWidgetShowsTheFeedThenItsErrorWhenUnreachable()
    {
        using var admin = await Admin();
        Assert.Contains("<a href=\"http://127.0.0.1/r12\" target=\"_blank\">Release 12 is out</a>", await Get(admin, "Default.aspx?tabid=1"));
        dashboard.Feed.Stop();
        Assert.Contains("<div class=\"widgeterror\">The news feed could not be read: ", await Get(admin, "Default.aspx?tabid=1"));
    }
}
