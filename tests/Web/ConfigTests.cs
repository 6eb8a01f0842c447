using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

using static Tests.Web.WebHost;

namespace Tests.Web;

/// <summary>The configuration pages: server options, auto-update tables, mail reports, cloud link, editor upload.</summary>
// A test runs a service job on DB.Instance.
[Collection("ServiceDatabase")]
public class ConfigTests : IClassFixture<WebHost>
{
    private readonly WebHost host;

    public ConfigTests(WebHost host) => this.host = host;

    private object Sql(string sql)
    {
        using var connection = new SqliteConnection("Data Source=" + host.Database);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        return command.ExecuteScalar();
    }

    private static async Task<string> Post(HttpClient client, string url, IEnumerable<KeyValuePair<string, string>> form) =>
        await (await client.PostAsync(url, new FormUrlEncodedContent(form))).Content.ReadAsStringAsync();

    [Fact]
    public async Task ServerOptionsAreSavedAndReadBackAndAnEmptyDayCountIsRefused()
    {
        Sql("INSERT OR IGNORE INTO tsysASServers (Servername) VALUES ('OPTSERVER')");
        using var admin = await host.AdminClient();
        string page = await Get(admin, "configuration/ServerOptions/Default.aspx?server=OPTSERVER");
        // The page's fields as it shows them (posted under their ids), with the history cleanup switched on at 30 days.
        var form = Regex.Matches(page, "<input type=\"text\" value=\"([^\"]*)\" name=\"[^\"]*\" id=\"([^\"]*)\"").ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value);
        form["servername"] = "OPTSERVER";
        form["DELHIST"] = "on";
        form["DELHISTDAYS"] = "30";
        const string save = "configuration/ServerOptions/ServerOptionsActions.aspx?action=saveserveroptions";
        Assert.Equal("{\"Error\":false,\"Emsg\":\"\"}", await Post(admin, save, form));

        page = await Get(admin, "configuration/ServerOptions/Default.aspx?server=OPTSERVER");
        Assert.Contains("<input id=\"DELHIST\" type=\"checkbox\" name=\"ctl00$MainContent$DELHIST\" checked=\"checked\" />", page);
        Assert.Contains("value=\"30\" name=\"ctl00$MainContent$DELHISTDAYS\"", page);

        form["DELHISTDAYS"] = "90";
        form["DELCOMPDAYS"] = "";
        Assert.Equal("{\"Error\":true,\"Emsg\":\"DELCOMPDAYS: This field cannot be empty.\"}", await Post(admin, save, form));
        Assert.Equal(30L, Sql("SELECT DELHISTDAYS FROM tsysASServers WHERE Servername = 'OPTSERVER'"));
    }

    [Fact]
    public async Task AUserWithoutThePermissionIsSentAway()
    {
        using var admin = await host.AdminClient();
        Sql("INSERT OR IGNORE INTO tsysWebUsers (Username, PasswordHash, IsAdmin) SELECT 'nonadmin', PasswordHash, 0 FROM tsysWebUsers WHERE Username = 'admin'");
        using var user = host.Client();
        await Post(user, "login.aspx", new Dictionary<string, string> { ["username"] = "nonadmin", ["password"] = "Secret12345" });
        var response = await user.GetAsync("configuration/ServerOptions/Default.aspx");
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Equal("/noaccess.aspx?failed=1&permissions=ConfigureRalvorix", response.Headers.Location!.OriginalString);
        Assert.Contains("<b>ConfigureRalvorix</b>", await Get(user, response.Headers.Location.OriginalString.TrimStart('/')));
    }

    [Fact]
    public async Task AutoUpdateTablesShowTheAvailableUpdatesAndTheHistory()
    {
        Sql("INSERT OR IGNORE INTO tsysASServers (Servername) VALUES ('UPDSERVER')");
        using var admin = await host.AdminClient();
        string tables = await Get(admin, "configuration/ServerOptions/AutoUpdateTables.aspx?server=UPDSERVER");
        Assert.Contains("No updates are available for installation.", tables);
        Assert.Contains("No auto-updates have been installed on this scan server yet.", tables);
        Assert.Matches("id=\"autoupdateinstallupdates\"[^>]*disabled", tables);

        Sql(@"INSERT INTO tsysAutoUpdate (Version, Description, Date) VALUES ('9.1.0.2', 'Update 9.1', '2026-12-01 10:00:00');
            INSERT INTO tsysASServerAutoUpdates (Servername, Version, Status) VALUES ('UPDSERVER', '9.1.0.2', 4);
            INSERT INTO tsysAutoUpdateHistory (ScanServer, Date, Version, Description, Status) VALUES ('UPDSERVER', '2026-11-15 09:00:00', '9.0.0.5', 'Update 9.0', 2);");
        tables = await Get(admin, "configuration/ServerOptions/AutoUpdateTables.aspx?server=UPDSERVER");
        Assert.Contains("<td>9.1.0.2</td>", tables);
        Assert.Contains("style=\"color: red\">Failed, reverted", tables);
        Assert.DoesNotMatch("id=\"autoupdateinstallupdates\"[^>]*disabled", tables);
    }

    [Fact]
    public async Task AMailReportIsAddedToTheMailedReports()
    {
        Sql("INSERT INTO tsysreports (Reportquery, Reporttitle, Sendmail) VALUES ('cfgrep1', 'Assets without antivirus', 0), ('cfgrep2', 'Old assets', NULL)");
        using var admin = await host.AdminClient();
        Assert.Contains("<option value=\"cfgrep1\">Assets without antivirus</option>", await Get(admin, "configuration/Emailalerts/Mailreports.aspx"));
        Assert.Contains("The report was added", await Post(admin, "configuration/Emailalerts/Mailreports.aspx", new Dictionary<string, string> { ["__EVENTTARGET"] = "", ["report"] = "cfgrep1" }));

        string list = await Get(admin, "configuration/Emailalerts/Mailreports.aspx");
        Assert.DoesNotContain("cfgrep1", list);
        Assert.Contains("cfgrep2", list);
        Assert.Contains("<td title=\"cfgrep1\">Assets without antivirus</td>", await Get(admin, "configuration/Emailalerts/Emailactions.aspx"));
    }

    [Fact]
    public async Task TheCloudLinkDialogAsksForACodeAndAnswersThatTheCloudCantBeReached()
    {
        using var admin = await host.AdminClient();
        const string link = "configuration/LinkWithCloudSite/LinkWithCloudSiteActions.aspx?action=linkwithcode";
        Assert.Contains("name=\"displayName\"", await Get(admin, link));
        Assert.Equal("{\"Error\":true,\"Emsg\":\"The cloud can't be reached from this server.\"}",
            await Post(admin, link, new Dictionary<string, string> { ["code"] = "NO-SUCH-CODE", ["displayName"] = "Main" }));
    }

    [Fact]
    public async Task TheIntegrationSummaryAsksOnlyAnUnlinkedInstallationToLink()
    {
        using var admin = await host.AdminClient();
        const string summary = "configuration/IntegrationSummary.aspx";
        Assert.Contains("Link this installation with a cloud site", await Get(admin, summary));
        Sql("INSERT INTO tsysCloudConfiguration (SiteName) VALUES ('site')");
        try
        {
            Assert.DoesNotContain("Link this installation with a cloud site", await Get(admin, summary));
        }
        finally
        {
            Sql("DELETE FROM tsysCloudConfiguration");
        }
    }

    [Fact]
    public async Task AnEditorImageIsSavedUnderUserFiles()
    {
        using var admin = await host.AdminClient();
        const string upload = "cleditor/CleditorActions.aspx?action=imgupload&in=imgfile&bn=imgbutton";
        Assert.Contains("<input id=\"imgfile\" name=\"imgfile\" type=\"file\"", await Get(admin, upload));
        var image = new MultipartFormDataContent { { new ByteArrayContent("GIF89a"u8.ToArray()), "imgfile", "picture.gif" } };
        string url = await (await admin.PostAsync(upload, image)).Content.ReadAsStringAsync();
        Assert.Matches("^/UserFiles/[0-9a-f]{32}\\.gif$", url);
        Assert.Equal("GIF89a", await Get(admin, url.TrimStart('/')));
        File.Delete(Path.Combine(WebHost.Root, "site", url.TrimStart('/')));
    }

    [Fact]
    public async Task TheInstallDialogSetsTheTriggerAndAWarrantyCheckEndsFailedAfterTheServiceJobRuns()
    {
        Sql("INSERT OR IGNORE INTO tsysASServers (Servername) VALUES ('WARRSERVER')");
        using var admin = await host.AdminClient();
        const string actions = "configuration/ServerOptions/ServerOptionsActions.aspx?server=WARRSERVER&action=";
        Assert.Contains("id=\"manualUpdateForm\"", await Get(admin, actions + "autoupdateinstallupdates"));
        // Its OK posts its form (an empty view state) to the same action.
        Assert.Equal("{\"Error\":false,\"Emsg\":\"\"}", await Post(admin, actions + "autoupdateinstallupdates", new Dictionary<string, string> { ["__VIEWSTATE"] = "" }));
        Assert.Equal(1L, Sql("SELECT IsAutoUpdateTriggeredByUser FROM tsysASServers WHERE Servername = 'WARRSERVER'"));

        var server = new Dictionary<string, string> { ["servername"] = "WARRSERVER" };
        await Post(admin, actions + "startwarrantyprerequisitechecks", server);
        Assert.Equal("{\"Error\":false,\"Emsg\":\"\",\"ReturnValue\":\"\"}", await Post(admin, actions + "checkwarrantyprerequisiteresults", server));
        PrineMex.DL.Infrastructure.DB.Instance.ConnectionString = "Data Source=" + host.Database;
        PrineMex.Service.ServiceStart.ScanConfig = new PrineMex.Config.ScanConfiguration { ThisServer = "WARRSERVER" };
        var job = new PrineMex.LECServiceAgent.BL.Jobs.WarrantyPrerequisitesJob();
        job.Execute(new PrineMex.Utilities.Jobs.JobExecutionResultEventArgs(job));
        Assert.Equal("{\"Error\":false,\"Emsg\":\"\",\"ReturnValue\":\"1\"}", await Post(admin, actions + "checkwarrantyprerequisiteresults", server));
    }
}
