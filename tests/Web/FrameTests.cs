using System.Net;
using Microsoft.Data.Sqlite;
using Xunit;

using static Tests.Web.WebHost;

namespace Tests.Web;

/// <summary>The console's frame: main master scripts, top-bar notifications, hardware tab menu, helpdesk actions.</summary>
public partial class FrameTests : IClassFixture<WebHost>
{
    private readonly WebHost host;

    public FrameTests(WebHost host) => this.host = host;

    private void Sql(string sql)
    {
        using var connection = new SqliteConnection("Data Source=" + host.Database);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        command.ExecuteNonQuery();
    }

    [Fact]
    public async Task MainMasterFramesAPageWithTheMenusTheUserMayUse()
    {
        // A content page on ~/main.master, as the console's pages are (laid out for this test only).
        string page = "FrameTest" + Guid.NewGuid().ToString("N")[..8] + ".aspx";
        string file = Path.Combine(WebHost.Root, "site", page);
        File.WriteAllText(file, "<%@ Page Language=\"C#\" MasterPageFile=\"~/main.master\" %>\n"
            + "<asp:Content ContentPlaceHolderID=\"MainContent\" runat=\"server\"><p id=\"framedcontent\">Framed</p></asp:Content>");
        try
        {
            using var admin = await host.AdminClient();
            Sql(@"INSERT OR IGNORE INTO tsysASServers (Servername) VALUES ('SCANSERVER1');
                INSERT INTO tsysWebUsers (Username, PasswordHash, IsAdmin, IsAgent) SELECT 'viewer', PasswordHash, 0, 0 FROM tsysWebUsers WHERE Username = 'admin';
                INSERT INTO tsysWebUserPermissions (UserId, Permission) SELECT UserId, 'scanning' FROM tsysWebUsers WHERE Username = 'viewer';
                INSERT INTO tsysWebUsers (Username, IsAdmin) VALUES ('<i>Ann</i>', 0);
                INSERT INTO htblticket (ticketid, subject, date, agentid) SELECT 91, '<b>Toner</b>', '2026-01-04 10:00:00', UserId FROM tsysWebUsers WHERE Username = 'admin';
                INSERT INTO htblhistory (ticketid, userid, date, typeid) SELECT 91, UserId, '2026-01-04 10:05:00', 1 FROM tsysWebUsers WHERE Username = '<i>Ann</i>';");
            string framed = await Get(admin, page);
            Assert.Contains("<p id=\"framedcontent\">Framed</p>", framed);
            // A notification's ticket subject and actor name are shown as text, not markup.
            Assert.Contains("#91: &lt;b&gt;Toner&lt;/b&gt;", framed);
            Assert.Contains("<b>&lt;i&gt;Ann&lt;/i&gt;", framed);
            Assert.Contains("js/main.master.js.aspx?canconfigure=1&agent=1", framed);
            Assert.Contains("Your license key with order reference number  is invalid.", framed);
            Assert.Contains("Configuration</span>", framed);
            Assert.Contains("id=\"unassignedtickets\"", framed);

            using var viewer = host.Client();
            var signIn = await viewer.PostAsync("login.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = "viewer", ["password"] = "Secret12345" }));
            Assert.Equal(HttpStatusCode.Found, signIn.StatusCode);
            framed = await Get(viewer, page);
            Assert.Contains("<p id=\"framedcontent\">Framed</p>", framed);
            Assert.Contains("js/main.master.js.aspx?canconfigure=0&agent=0", framed);
            Assert.Contains("Scanning Options</div>", framed);
            Assert.DoesNotContain("Configuration</span>", framed);
            Assert.DoesNotContain("Deployment</span>", framed);
            Assert.DoesNotContain("id=\"unassignedtickets\"", framed);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public async Task ScriptsRenderWithTheUsersValues()
    {
        using var admin = await host.AdminClient();
        string main = await Get(admin, "js/main.master.js.aspx?canconfigure=1&agent=1&servers=2&webversion=9.8.7");
        Assert.Contains("var thisw = \"9.8.7\";", main);
        Assert.Contains("'YYYY-MM-DD HH:mm'", main);
        // A direct visit without the master's query string still gets the script.
        Assert.Contains("var CloudConfigurationErrorStatuses = [5, 8, 9];", await Get(admin, "js/main.master.js.aspx"));
        Assert.Contains("var curu = '1';", await Get(admin, "js/Client.master.js.aspx"));
        Assert.Contains("new moment(value, \"YYYY-MM-DD\", true)", await Get(admin, "js/helpdesk.master.js.aspx?agent=1"));
    }

    [Fact]
    public async Task MenuNotificationsListsTheUsersNotificationsTicketsAndReminders()
    {
        using var admin = await host.AdminClient();
        string empty = await Get(admin, "MainMaster/MenuNotifications.aspx");
        Assert.Contains("No new tickets.", empty);
        Assert.DoesNotContain("hdi||", empty);

        Sql(@"INSERT INTO tsysWebUsers (Username, IsAdmin) VALUES ('helper', 0);
            INSERT INTO htblticket (ticketid, subject, date, agentid) VALUES (71, 'Printer jammed', '2026-01-02 10:00:00', NULL), (72, 'Mail down', '2026-01-02 11:00:00', 1);
            INSERT INTO htblhistory (ticketid, userid, date, typeid) VALUES (72, (SELECT UserId FROM tsysWebUsers WHERE Username = 'helper'), '2026-01-02 11:05:00', 1);
            INSERT INTO htblevents (eventid, title, start) VALUES (5, 'Server maintenance', '2099-01-01 09:00:00');
            INSERT INTO htblscheduleinfo (eventid, userid, infotype, datechanged) VALUES (5, 1, 0, '2026-01-02 12:00:00');
            INSERT INTO tblNotification (Category, Criticality, Title, FullDescription) VALUES (3, 2, 'Scan server stopped', 'The service is not running.');");
        string full = await Get(admin, "MainMaster/MenuNotifications.aspx");
        Assert.Contains("#71: Printer jammed", full);
        Assert.Contains("Scan server stopped", full);
        Assert.Contains("Server maintenance", full);
        // The heartbeat reads the same as JSON.
        string refresh = await Get(admin, "helpdesk/RefreshCache.aspx");
        Assert.Contains("\"Unassigned\":{\"71\":{\"TicketID\":71,\"Subject\":\"Printer jammed\"", refresh);
        Assert.Contains("\"Title\":\"Server maintenance\"", refresh);

        var dismiss = await admin.PostAsync("helpdesk/HelpdeskActions.aspx?action=dismissevent", new FormUrlEncodedContent(new Dictionary<string, string> { ["eid"] = "5" }));
        Assert.Equal(HttpStatusCode.OK, dismiss.StatusCode);
        Assert.DoesNotContain("Server maintenance", await Get(admin, "MainMaster/MenuNotifications.aspx"));

        var jump = await admin.PostAsync("helpdesk/HelpdeskActions.aspx?action=jumptoticket", new FormUrlEncodedContent(new Dictionary<string, string> { ["ticketid"] = "#72" }));
        Assert.Equal("{\"Error\":false,\"Emsg\":\"72\"}", await jump.Content.ReadAsStringAsync());
        jump = await admin.PostAsync("helpdesk/HelpdeskActions.aspx?action=jumptoticket", new FormUrlEncodedContent(new Dictionary<string, string> { ["ticketid"] = "999" }));
        Assert.Contains("\"Error\":true", await jump.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task HardwareConfigMenuShowsTheTabsOfTheAssetsType()
    {
        Sql("INSERT INTO tblSccmAsset (AssetId) VALUES (41);");
        using var admin = await host.AdminClient();
        string windows = await Get(admin, "HardwareConfigMenu.aspx?assetid=41&win=1&lin=0&maindet=disk");
        Assert.Contains("hardware.aspx?maindet=windows", windows);
        Assert.Contains("Asset/SCCM/SccmConfig.aspx", windows);
        Assert.Contains("class=\"selected\">Disk</a>", windows);
        string linux = await Get(admin, "HardwareConfigMenu.aspx?assetid=42&lin=1&win=0");
        Assert.Contains("hardwarelinux.aspx?maindet=System", linux);
        Assert.DoesNotContain("hardware.aspx?", linux);
        Assert.DoesNotContain("SccmConfig.aspx", linux);
    }

    [Fact]
    public async Task ChangingTheAdminCredentialsKeepsTheAdminsRow()
    {
        using var admin = await host.AdminClient();
        Sql("INSERT INTO tsysWebUsers (Username, IsAdmin) VALUES ('taken', 0);");
        using var connection = new SqliteConnection("Data Source=" + host.Database);
        connection.Open();
        using var read = connection.CreateCommand();
        read.CommandText = "SELECT UserId FROM tsysWebUsers WHERE Username = 'admin' AND IsBuiltIn = 1";
        object id = read.ExecuteScalar()!;
        FormUrlEncodedContent Credentials(string username) => new(new Dictionary<string, string>
            { ["adminAccountUsername"] = username, ["adminAccountPassword"] = "Secret12345", ["winUsername"] = "", ["winUserAsAdminCheckbox"] = "false" });
        const string save = "Firstrun/FirstRunActions.aspx?action=saveadmincredentials";

        // A name that another user has is refused; the admin stays as he was and may still change his credentials.
        Assert.Contains("\"Error\":true", await (await admin.PostAsync(save, Credentials("taken"))).Content.ReadAsStringAsync());
        Assert.Contains("\"Error\":false", await (await admin.PostAsync(save, Credentials("admin"))).Content.ReadAsStringAsync());
        Assert.Equal(id, read.ExecuteScalar());
    }

    [Fact]
    public async Task CheckedNotificationsLeaveTheTopBar()
    {
        using var admin = await host.AdminClient();
        Sql(@"INSERT INTO htblticket (ticketid, subject, date, agentid) SELECT 81, 'Disk full', '2026-01-03 10:00:00', UserId FROM tsysWebUsers WHERE Username = 'admin';
            INSERT INTO htblhistory (ticketid, userid, date, typeid) VALUES (81, 0, '2026-01-03 10:05:00', 1);");
        Assert.Contains("\"Subject\":\"Disk full\"", await Get(admin, "helpdesk/RefreshCache.aspx"));
        // Posted as the master's script posts it when the list is opened.
        var check = await admin.PostAsync("helpdesk/helpdeskactions.aspx?action=notificationschecked", null);
        Assert.Equal(HttpStatusCode.OK, check.StatusCode);
        Assert.DoesNotContain("\"Subject\":\"Disk full\"", await Get(admin, "helpdesk/RefreshCache.aspx"));
    }

    [Fact]
    public async Task VisibilityScriptsThatMainMasterNamesAreServed()
    {
        using var client = host.Client();
        foreach (string part in new[] { "fallback", "core", "timers" })
        {
            Assert.Contains("Visibility", await Get(client, "js/visibility." + part + ".js"));
        }
    }
}
