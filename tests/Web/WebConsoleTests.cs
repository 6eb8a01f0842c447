using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Web;

/// <summary>
/// The web console behind its host (start-web.sh / stop-web.sh) on a free port, with its own run
/// folder and a database created from the schema script as the service creates it.
/// </summary>
public sealed class WebHost : IDisposable
{
    public static readonly string Root = FindRoot();
    public readonly string RunDir = Path.Combine(Root, "run", "test-" + Guid.NewGuid().ToString("N")[..8]);
    public readonly Uri Base;
    /// <summary>The host's database file (the schema made; rows may be added by a test).</summary>
    public string Database => Path.Combine(RunDir, "prinemex.db");

    public WebHost()
    {
        Directory.CreateDirectory(RunDir);
        CreateDatabase(Database);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Run("start-web.sh", port.ToString());
        Base = new Uri($"http://127.0.0.1:{port}/");
        using var client = Client();
        for (var until = DateTime.Now.AddSeconds(90); ; Thread.Sleep(500))
        {
            try
            {
                if (client.GetAsync("login.aspx").Result.StatusCode == HttpStatusCode.OK) break;
            }
            catch (AggregateException) when (DateTime.Now < until) { }
            if (DateTime.Now >= until) throw new TimeoutException("the web console did not answer");
        }
    }

    // The service's own start creates the database (ScanConfiguration.InitDatabase, Schema.sql).
    private static void CreateDatabase(string file)
    {
        var db = new PrineMex.DL.Infrastructure.DB();
        using var connection = db.NewDbConnection("Data Source=" + file);
        db.OpenConn(connection);
        new PrineMex.Config.ScanConfiguration { ThisServer = "localhost" }.InitDatabase(connection, db);
    }

    private void Run(string script, params string[] args)
    {
        var start = new ProcessStartInfo("bash") { WorkingDirectory = Root };
        start.ArgumentList.Add(Path.Combine(Root, script));
        foreach (var arg in args) start.ArgumentList.Add(arg);
        start.Environment["WEB_RUN_DIR"] = RunDir;
        start.Environment["PRINEMEX_DB"] = Database;
        using var process = Process.Start(start)!;
        process.WaitForExit();
    }

    public HttpClient Client(CookieContainer? cookies = null) =>
        new(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = cookies ?? new CookieContainer() }) { BaseAddress = Base };

    /// <summary>The page's text; the answer must be 200 (its text is shown when it isn't).</summary>
    public static async Task<string> Get(HttpClient client, string url)
    {
        var response = await client.GetAsync(url);
        string body = await response.Content.ReadAsStringAsync();
        Assert.True(response.StatusCode == HttpStatusCode.OK, body);
        return body;
    }

    /// <summary>A client signed in as the built-in admin (saved first as at first run, when not yet).</summary>
    public async Task<HttpClient> AdminClient()
    {
        var client = Client();
        await client.PostAsync("Firstrun/FirstRunActions.aspx?action=saveadmincredentials", new FormUrlEncodedContent(new Dictionary<string, string>
            { ["adminAccountUsername"] = "admin", ["adminAccountPassword"] = "Secret12345", ["winUsername"] = "", ["winUserAsAdminCheckbox"] = "false" }));
        var signIn = await client.PostAsync("login.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = "admin", ["password"] = "Secret12345" }));
        if (signIn.StatusCode != HttpStatusCode.Found) throw new InvalidOperationException("sign-in failed");
        return client;
    }

    public void Dispose()
    {
        Run("stop-web.sh");
        Directory.Delete(RunDir, true);
    }

    private static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start-web.sh"))) dir = Path.GetDirectoryName(dir)!;
        return dir;
    }
}

public class WebConsoleTests : IClassFixture<WebHost>
{
    private readonly WebHost host;

    public WebConsoleTests(WebHost host) => this.host = host;

    private static FormUrlEncodedContent Form(params (string, string)[] values) =>
        new(values.Select(v => new KeyValuePair<string, string>(v.Item1, v.Item2)));

    private static FormUrlEncodedContent Credentials(string username, string password) =>
        Form(("adminAccountUsername", username), ("adminAccountPassword", password), ("winUsername", ""), ("winUserAsAdminCheckbox", "false"));

    [Fact]
    public async Task FirstRunCredentialsThenSignInOpensThePages()
    {
        using var anonymous = host.Client();
        const string save = "Firstrun/FirstRunActions.aspx?action=saveadmincredentials";
        var empty = await (await anonymous.PostAsync(save, Credentials("admin", ""))).Content.ReadAsStringAsync();
        Assert.Contains("\"passwordError\":\"This field cannot be empty.\"", empty);
        var saved = await (await anonymous.PostAsync(save, Credentials("admin", "Secret12345"))).Content.ReadAsStringAsync();
        Assert.Equal("{\"Error\":false,\"Emsg\":\"\",\"ReturnValues\":{\"usernameError\":null,\"passwordError\":null,\"winUserError\":null}}", saved);

        var wrong = await anonymous.PostAsync("login.aspx", Form(("username", "admin"), ("password", "Secret12346")));
        Assert.Equal(HttpStatusCode.OK, wrong.StatusCode);
        Assert.Contains("The user name or password is incorrect.", await wrong.Content.ReadAsStringAsync());
        // Once set, the credentials can't be set again by someone who is not signed in.
        Assert.Contains("\"Error\":true", await (await anonymous.PostAsync(save, Credentials("other", "Secret12345"))).Content.ReadAsStringAsync());

        using var admin = host.Client();
        var signIn = await admin.PostAsync("login.aspx?ReturnUrl=%2freport.aspx%3fa%3d1", Form(("username", "admin"), ("password", "Secret12345")));
        Assert.Equal(HttpStatusCode.Found, signIn.StatusCode);
        Assert.Equal("/report.aspx?a=1", signIn.Headers.Location!.OriginalString);

        var report = await admin.GetAsync("report.aspx?a=1&b=2");
        Assert.Equal(HttpStatusCode.Found, report.StatusCode);
        Assert.Equal("/Report/report.aspx?a=1&b=2", report.Headers.Location!.OriginalString);
        var platform = await admin.GetAsync("configuration/ITAssetDataPlatform/Default.aspx");
        Assert.Equal(HttpStatusCode.Found, platform.StatusCode);
        Assert.Equal("/configuration/LinkWithCloudSite/Default.aspx", platform.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task SignedOutVisitorIsSentToSignIn()
    {
        using var client = host.Client();
        var response = await client.GetAsync("configuration/ITAssetDataPlatform/Default.aspx");
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.Equal("/login.aspx?ReturnUrl=%2fconfiguration%2fITAssetDataPlatform%2fDefault.aspx", response.Headers.Location!.OriginalString);
    }

    [Theory]
    [InlineData("css/style.aspx", "url(\"/images/Windows16.png\")")]
    [InlineData("css/design-tokens.css.aspx", "url(/fonts/Inter-Regular.ttf)")]
    [InlineData("css/Knowledgebase.css.aspx", "url(\"/images/file.gif\")")]
    [InlineData("css/firstrun-admincredentials.css.aspx", "url('/images/check-circle.png')")]
    // The helpdesk page: the classic menu's height (71) + 64, and the menu bar's height for ?aa=1.
    [InlineData("css/helpdesk.master.css.aspx?aa=1", "margin-top: 135px", "height: 41px;")]
    [InlineData("css/main.master.css.aspx?webversion=1.0.0.0", "#Maincontent { margin-top: 71px; }")]
    public async Task CssPagesServeCssWithTheirValuesFilled(string url, params string[] expected)
    {
        using var client = host.Client();
        var response = await client.GetAsync(url);
        Assert.Equal("text/css", response.Content.Headers.ContentType!.MediaType);
        var css = await response.Content.ReadAsStringAsync();
        foreach (var value in expected)
        {
            Assert.Contains(value, css);
        }
    }
}
