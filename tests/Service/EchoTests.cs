using System.IO.Compression;
using Microsoft.Data.Sqlite;
using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using Xunit;

namespace Tests.Service;

/// <summary>A new service database with its schema and this server's agent settings (DB.Instance and the container point at it).</summary>
internal sealed class ServiceDb
{
    public string File { get; } = Path.Combine(Directory.CreateTempSubdirectory("prinemex").FullName, "prinemex.db");

    public ServiceDb()
    {
        var scanConfig = PrineMex.DiContainer.GetInstance<ScanConfiguration>();
        scanConfig.ConnectionString = DB.Instance.ConnectionString = "Data Source=" + File;
        using var conn = DB.Instance.NewDbConnection();
        DB.Instance.OpenConn(conn);
        scanConfig.InitDatabase(conn, DB.Instance);
        // What the service keeps in memory of its database (unique-table ids, last imported events) belongs to the last one.
        foreach (var cache in typeof(ScanConfiguration).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                     .Select(f => f.GetValue(scanConfig)).OfType<System.Collections.IDictionary>())
        {
            cache.Clear();
        }

        Exec($"INSERT INTO tsysEchoRelayConfig VALUES ('{Guid.NewGuid()}', '{Guid.NewGuid()}', '{Guid.NewGuid()}', 'server', '2026-01-01')");
        Exec($"INSERT INTO tsysEchoGroups VALUES ('{Guid.NewGuid()}', 'Default', 1, 0, 'server', '2026-01-01')");
        scanConfig.ThisServer ??= Environment.MachineName.ToLowerInvariant();
        Exec($"INSERT INTO tsysASServers (Servername) VALUES ('{scanConfig.ThisServer}')");
        scanConfig.TsysAsServersCache.Update(conn, scanConfig.ThisServer);
    }

    public object Exec(string sql)
    {
        using var conn = new SqliteConnection("Data Source=" + File);
        conn.Open();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        return cmd.ExecuteScalar();
    }

    public static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>The agents' endpoint (ServiceStart's HTTP listener → EchoManager) and the relay (RelayJob → EchoManager).</summary>
[Collection("ServiceDatabase")]
public class EchoTests
{
    internal const string LinuxScan =
        "{\"ScanResultType\":\"Linux\",\"LsAgentVersion\":\"10.1.0.0\",\"MacAddresses\":[\"00:50:56:AA:BB:01\",\"\"],\"HostName\":\"web01\",\"IpAddress\":\"127.0.0.21\",\"Model\":\"KVM\",\"SerialNumber\":\"SN-1\"}";

    internal static async Task<string> Post(int port, string action, Guid assetKey, string file = null, string scheme = "http")
    {
        using var client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (_, _, _, _) => true });
        var form = new MultipartFormDataContent
        {
            { new StringContent(action), "Action" }, { new StringContent(assetKey.ToString()), "AssetKey" },
            { new StringContent("Linux"), "OperatingSystem" },
        };
        if (file != null)
        {
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(file)), "FileData", "scan.json");
        }

        var response = await client.PostAsync($"{scheme}://127.0.0.1:{port}/", form);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task AnAgentGetsItsConfigurationAndItsLinuxScanBecomesALinkedAsset()
    {
        var db = new ServiceDb();
        var port = ServiceDb.FreePort();
        var listener = await PrineMex.Service.ServiceStart.StartHttpListener(port, true, db.File + ".certs");
        var agent = Guid.NewGuid();
        try
        {
            var config = await Post(port, "GetConfig", agent);
            Assert.Contains((string)db.Exec("SELECT AgentKey FROM tsysEchoRelayConfig"), config);
            Assert.Contains((string)db.Exec("SELECT Id FROM tsysEchoGroups"), config);

            await Post(port, "ScanData", agent, LinuxScan);
        }
        finally
        {
            await listener.StopAsync();
        }

        Assert.Equal(@"web01|11|127.0.0.21\1|00:50:56:AA:BB:01|10.1.0.0", db.Exec("SELECT AssetName || '|' || Assettype || '|' || AssetUnique || '|' || Mac || '|' || LsAgentVersionDirect FROM tblAssets"));
        Assert.Equal("KVM|SN-1", db.Exec("SELECT Model || '|' || Serialnumber FROM tblAssetCustom"));
        Assert.Equal(1L, db.Exec($"SELECT AssetID FROM tsysEchoAssets WHERE Id = '{agent}'"));
        Assert.Equal("LsAgent", db.Exec("SELECT Username FROM tblAssetScannedCredentials WHERE AssetID = 1"));
        Assert.Equal(1L, db.Exec("SELECT COUNT(1) FROM tblDeviceFingerPrint WHERE MacAddress = '00:50:56:AA:BB:01'"));
    }

    [Fact]
    public void TheRelayJobSavesAnAgentsScanThatCameThroughTheRelayAndTakesItsUploadsOff()
    {
        var db = new ServiceDb();
        var relay = Directory.CreateTempSubdirectory("relay").FullName;
        var agent = Guid.NewGuid();
        using (var gzip = new GZipStream(File.Create(Path.Combine(relay, agent.ToString())), CompressionMode.Compress))
        {
            gzip.Write(System.Text.Encoding.UTF8.GetBytes(LinuxScan));
        }

        File.WriteAllText(Path.Combine(relay, Guid.NewGuid().ToString()), LinuxScan);
        Environment.SetEnvironmentVariable("RELAY_DIR", relay);
        try
        {
            var job = PrineMex.DiContainer.GetInstance<PrineMex.Jobs.RelayJob>();
            job.Execute(new PrineMex.Utilities.Jobs.JobExecutionResultEventArgs(job));
        }
        finally
        {
            Environment.SetEnvironmentVariable("RELAY_DIR", null);
        }

        Assert.Equal("web01|10.1.0.0|", db.Exec("SELECT AssetName || '|' || LsAgentVersionThroughRelay || '|' || IFNULL(LsAgentVersionDirect, '') FROM tblAssets"));
        Assert.Equal(1L, db.Exec($"SELECT AssetID FROM tsysEchoAssets WHERE Id = '{agent}'"));
        Assert.Empty(Directory.GetFiles(relay));
    }
}
