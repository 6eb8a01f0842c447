using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Filter;
using log4net.Repository.Hierarchy;
using Microsoft.Data.Sqlite;
using PrineMex.BL;
using PrineMex.Config;
using PrineMex.IBL;
using PrineMex.Jobs;
using PrineMex.Utilities.Jobs;
using Xunit;

namespace Tests.Service;

/// <summary>
/// The service's log lines of one test: those logged in its flow, by the test and by the tasks and threads that it
/// starts (they inherit the flow), not what other tests log at the same time.
/// </summary>
internal sealed class TestLog : IDisposable
{
    private readonly MemoryAppender appender = new();

    public TestLog()
    {
        var flow = Guid.NewGuid().ToString();
        LogicalThreadContext.Properties["test"] = flow;
        appender.AddFilter(new PropertyFilter { Key = "test", StringToMatch = flow });
        appender.AddFilter(new DenyAllFilter());
        BasicConfigurator.Configure(LogManager.GetRepository(typeof(PrineMex.PrineMex).Assembly), appender);
    }

    public override string ToString() => string.Join("\n", appender.GetEvents().Select(e => e.RenderedMessage));

    /// <summary>Waits (a minute at most) until a line holds the text.</summary>
    public bool WaitFor(string text) => SpinWait.SpinUntil(() => ToString().Contains(text), TimeSpan.FromMinutes(1));

    public void Dispose()
    {
        // A new PrineMex, which reads the service's log configuration, has removed it already.
        var root = ((Hierarchy)LogManager.GetRepository(typeof(PrineMex.PrineMex).Assembly)).Root;
        if (root.Appenders.Contains(appender))
        {
            root.RemoveAppender(appender);
        }
    }
}

/// <summary>
/// The scanning service's own start path (PrineMex.Start → ServiceStart) on a new database. Tests
/// that use the service's container or DB.Instance join the collection "ServiceDatabase", so that
/// they do not run at the same time.
/// </summary>
[Collection("ServiceDatabase")]
public class StartTests
{
    private static object Scalar(string db, string sql)
    {
        using var conn = new SqliteConnection("Data Source=" + db);
        conn.Open();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        return cmd.ExecuteScalar();
    }

    [Fact]
    public async Task StartsOnANewDatabaseThenAgainWithoutRecreatingIt()
    {
        var db = Path.Combine(Directory.CreateTempSubdirectory("prinemex").FullName, "prinemex.db");
        PrineMex.DiContainer.GetInstance<ScanConfiguration>().ConnectionString = "Data Source=" + db;
        var server = Environment.MachineName.ToLowerInvariant();
        // A table left by an older schema gets the columns added since; this server listens on a free port.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Scalar(db, "CREATE TABLE tsysASServers (Servername NVARCHAR(150) NOT NULL PRIMARY KEY, Listenport INT NOT NULL DEFAULT 9524)");
        Scalar(db, $"INSERT INTO tsysASServers (Servername, Listenport) VALUES ('{server}', {port})");

        object installKey = null;
        using var firstLog = await StartCheckAndStop(log =>
        {
            Assert.Contains("New database: creating the schema", log.ToString());
            Assert.Contains("Service started successfully", log.ToString());
            Assert.Equal(server, Scalar(db, "SELECT Servername FROM tsysASServers"));
            Assert.Equal(10L, Scalar(db, "SELECT Threads FROM tsysASServers"));
            Assert.Equal(1L, Scalar(db, "SELECT COUNT(1) FROM tsysEchoRelayConfig"));
            Assert.DoesNotContain("going to check negotiated terms", log.ToString());
            // The service's outgoing TLS connections refuse a server certificate that fails its checks.
            Assert.False(System.Net.ServicePointManager.ServerCertificateValidationCallback(null, null, null, System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors));
            installKey = Scalar(db, "SELECT AssetState FROM tsysConfig");

            // The stop path frees this server's scan slots.
            Scalar(db, $"INSERT INTO tsysCurrentScans (AssetUnique, ScanServer) VALUES ('a', '{server}')");
        });
        Assert.Equal(0L, Scalar(db, "SELECT COUNT(1) FROM tsysCurrentScans"));
        // Without a licence the first start's scan of this computer is refused at the asset limit.
        Assert.Equal(0L, Scalar(db, "SELECT COUNT(1) FROM tblAssets"));
        Assert.Contains("Stopping service", firstLog.ToString());

        // The next start comes after an upgrade, on an installation with negotiated terms.
        Scalar(db, "UPDATE tsysConfig SET ServiceVersion = '0.9', NegotiatedTerms = 'terms'");
        Scalar(db, "UPDATE tsysASServers SET EnableAssetRecognition = 1");
        Scalar(db, "INSERT INTO tblDeviceRecognition (MacAddress) VALUES ('00:11:22:33:44:55')");
        Scalar(db, $"INSERT INTO tsysCloudConfiguration (SiteName, SyncServer) VALUES ('site', '{server}')");
        using var againLog = await StartCheckAndStop(log =>
        {
            Assert.Contains("Service started successfully", log.ToString());
            Assert.DoesNotContain("creating the schema", log.ToString());
            Assert.Equal(installKey, Scalar(db, "SELECT AssetState FROM tsysConfig"));
            Assert.Equal(1L, Scalar(db, "SELECT COUNT(1) FROM tsysASServers"));
            Assert.Equal(1L, Scalar(db, "SELECT COUNT(1) FROM tsysEchoRelayConfig"));
            Assert.Equal(0L, Scalar(db, "SELECT EnableAssetRecognition FROM tsysASServers"));
            Assert.Equal(0L, Scalar(db, "SELECT COUNT(1) FROM tblDeviceRecognition"));
            Assert.Contains("License does not allow recognition", log.ToString());
            Assert.Equal(0L, Scalar(db, "SELECT COUNT(1) FROM tsysCloudConfiguration"));
            Assert.NotEqual("0.9", Scalar(db, "SELECT ServiceVersion FROM tsysConfig"));
        });
    }

    /// <summary>
    /// Starts a service and checks it with its own log lines, then stops it, also when a check fails, once the dispatch
    /// job has taken the scan of this computer that its start queued: the stop waits for that scan, so that none is
    /// left to run on the next test's database.
    /// </summary>
    private static async Task<TestLog> StartCheckAndStop(Action<TestLog> checks)
    {
        var service = new PrineMex.PrineMex();
        var log = new TestLog();
        try
        {
            await service.Start();
            checks(log);
        }
        finally
        {
            var queue = (ScanProgressManager)PrineMex.DiContainer.GetInstance<IScanProgressManager>();
            SpinWait.SpinUntil(() => queue.Count == 0, TimeSpan.FromMinutes(1));
            service.Stop();
        }

        return log;
    }
}

/// <summary>The scanning data API (started behind the IsSyncOtDataToClassicEnabled toggle).</summary>
public class ScanningDataApiTests
{
    [Fact]
    public async Task RefusesUnsupportedApiVersionsAndStopsListening()
    {
        var dir = Directory.CreateTempSubdirectory("prinemex-cert").FullName;
        var password = await PrineMex.Service.ServiceStart.EnsureCommunicationCertificate(dir, "server");
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        var api = await PrineMex.Service.ServiceStart.StartScanningDataApi(Path.Combine(dir, "server.pfx"), password, port,
            Array.Empty<string>());
        using var client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, _) => true });
        HttpResponseMessage Get(string version)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, $"https://127.0.0.1:{port}/");
            request.Headers.Add("api-version", version);
            return client.Send(request);
        }

        try
        {
            Assert.Equal(System.Net.HttpStatusCode.BadRequest, Get("2.0.0").StatusCode);
            Assert.Equal(System.Net.HttpStatusCode.NotFound, Get("1.0.0").StatusCode);
        }
        finally
        {
            await api.StopAsync();
        }

        Assert.ThrowsAny<HttpRequestException>(() => Get("1.0.0"));
    }
}
