using System.Reflection;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;
using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Scanning;
using PrineMex.Interfaces;
using PrineMex.Threading;
using PrineMex.Utilities.BaseClasses;
using Xunit;

namespace Tests.Service;

/// <summary>
/// The Windows scan (ComputerScanner with its registry, software and file-version scanners) of a
/// stand-in computer described by a data file, on a new database for each case.
/// </summary>
[Collection("ServiceDatabase")]
public class ScanTests
{
    private const string Uninstall = @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

    /// <summary>The stand-in's example data file (README), for a computer of the given name.</summary>
    private static JsonObject Computer(string name)
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "build.sh")))
        {
            dir = Path.GetDirectoryName(dir)!;
        }

        return JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "stubs", "WindowsComputer", "example-computer.json")).Replace("COMPUTERNAME", name))!.AsObject();
    }

    private sealed class Run
    {
        public string Dir = Directory.CreateTempSubdirectory("prinemex-scan").FullName;

        public object Scalar(string sql)
        {
            using var conn = new SqliteConnection("Data Source=" + Path.Combine(Dir, "prinemex.db"));
            conn.Open();
            using var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }
    }

    /// <summary>A new database as the service makes it, with a credential and the registry value, file and licence key to scan.</summary>
    private static Run NewDatabase()
    {
        var run = new Run();
        Environment.SetEnvironmentVariable("WINDOWS_STANDIN_DIR", run.Dir);
        var scanConfig = PrineMex.DiContainer.GetInstance<ScanConfiguration>();
        scanConfig.ConnectionString = DB.Instance.ConnectionString = "Data Source=" + Path.Combine(run.Dir, "prinemex.db");
        scanConfig.ThisServer = "scanserver";
        using (var conn = DB.Instance.NewDbConnection())
        {
            DB.Instance.OpenConn(conn);
            scanConfig.InitDatabase(conn, DB.Instance);
            scanConfig.TsysAsServersCache.Update(conn, "scanserver");
        }

        run.Scalar("INSERT INTO tsysASServers (Servername) VALUES ('scanserver')");
        run.Scalar(@"INSERT INTO tsysCredentials (CredName, Username, Password, CredType) VALUES ('scan', 'CORP\scanner', 'pw', 0)");
        run.Scalar(@"INSERT INTO tsysRegistry (Rootkey, Regpath, Regvalue) VALUES ('HKEY_LOCAL_MACHINE', 'SOFTWARE\Contoso\Editor', 'Channel')");
        run.Scalar(@"INSERT INTO tsysFiles (FilePath) VALUES ('%programfiles%\Contoso\editor.exe')");
        run.Scalar(@"INSERT INTO tsysSerials (Product, Registry, Registryvalue, Serialtype) VALUES ('Contoso Editor', 'SOFTWARE\Contoso\Editor', 'LicenseKey', 3)");
        using (var conn = DB.Instance.NewDbConnection())
        {
            DB.Instance.OpenConn(conn);
            scanConfig.TsysAsServersCache.Update(conn, "scanserver");
        }

        return run;
    }

    private static ScanningAsset Asset(string name) => new()
    {
        AssetName = name, Domain = "CORP", AssetUnique = $@"CORP\{name}\1", ScanMethod = ScanMethod.Wmi, LoggedOn = DateTime.Now,
    };

    private static object Call(object scanner, string method, params object[] args) =>
        scanner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(scanner, args)!;

    /// <summary>
    /// The scan behind the licence check: what ScanOneComputer does once the asset limit lets it on
    /// (RunNormalScan with the asset's wait times and credentials, then ReleaseScan).
    /// </summary>
    private static bool Scan(ScanningAsset asset)
    {
        var scanConfig = PrineMex.DiContainer.GetInstance<ScanConfiguration>();
        asset.TblWaitTime = scanConfig.TsysWaitTime.GetData().ToDictionary(x => x.TableType.ToString(), x => x);
        asset.Credentials.AddAll(scanConfig.CredentialManager.GetAllCredentialsForAsset(asset, asset.OldIpAddress, false));
        var scanner = PrineMex.DiContainer.GetInstance<IComputerScanning>();
        using var conn = DB.Instance.NewDbConnection();
        DB.Instance.OpenConn(conn);
        var scanned = (bool)Call(scanner, "RunNormalScan", asset, conn);
        Call(scanner, "ReleaseScan", asset);
        return scanned;
    }

    [Fact]
    public void ScansTheComputerAndWritesWhatItFound()
    {
        var run = NewDatabase();
        File.WriteAllText(Path.Combine(run.Dir, "ws1.json"), Computer("WS1").ToJsonString());
        run.Scalar(@"INSERT INTO tsysCurrentScans (AssetUnique, ScanServer) VALUES ('CORP\WS1\1', 'scanserver')");

        Scan(Asset("WS1"));

        Assert.Equal("10.0.19045", run.Scalar("SELECT OScode FROM tblAssets"));
        Assert.Equal(-1L, run.Scalar("SELECT Assettype FROM tblAssets"));
        Assert.Equal(4L, run.Scalar("SELECT ScannedBy & 4 FROM tblAssets WHERE Lastseen IS NOT NULL AND Lasttried IS NOT NULL"));
        Assert.Equal("SN-123|PC-1|Contoso", run.Scalar("SELECT Serialnumber || '|' || Model || '|' || Manufacturer FROM tblAssetCustom"));
        Assert.Equal("Editor 2.1,Viewer 1.0", run.Scalar(
            "SELECT group_concat(u.softwareName || ' ' || s.softwareVersion) FROM (SELECT * FROM tblSoftware s JOIN tblSoftwareUni u ON u.SoftID = s.softID ORDER BY u.softwareName) s JOIN tblSoftwareUni u ON u.SoftID = s.softID"));
        Assert.Equal("Contoso Editor:ABCDE-12345", run.Scalar("SELECT Product || ':' || ProductKey FROM tblSerialnumber"));
        Assert.Equal("stable", run.Scalar(@"SELECT Value FROM tblRegistry WHERE Regkey = 'HKEY_LOCAL_MACHINE\SOFTWARE\Contoso\Editor' AND Valuename = 'Channel'"));
        Assert.Equal("2.1.0.7", run.Scalar("SELECT FileVersion FROM tblFileVersions WHERE Found = 1"));
        Assert.Equal(@"Z:|\\fileserver\share", run.Scalar("SELECT Driveletter || '|' || RemotePath FROM tblMappedDrives"));
        Assert.Equal(7000L, run.Scalar("SELECT Eventcode FROM tblntlog"));
        Assert.Equal(7L, run.Scalar("SELECT COUNT(1) FROM TsysLastscan WHERE CFGcode IN (101, 102, 103, 104, 106, 107, 110)"));
        Assert.Equal(0L, run.Scalar("SELECT COUNT(1) FROM tsysCurrentScans"));
    }

    [Fact]
    public void RescanWithAProgramRemovedDeletesItAndWritesItsHistory()
    {
        var run = NewDatabase();
        var data = Computer("WS2");
        var file = Path.Combine(run.Dir, "ws2.json");
        File.WriteAllText(file, data.ToJsonString());
        Scan(Asset("WS2"));
        data["registry"]!.AsObject().Remove(Uninstall + "Viewer");
        File.WriteAllText(file, data.ToJsonString());
        File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddSeconds(5));
        var lastTried = run.Scalar("SELECT Lasttried FROM tblAssets");

        // Without a licence the database is over its asset limit: the rescan is refused before it starts.
        PrineMex.DiContainer.GetInstance<IComputerScanning>().ScanOneComputer(new ThreadInfo { ScanningAsset = Asset("WS2") });
        Assert.Equal(lastTried, run.Scalar("SELECT Lasttried FROM tblAssets"));

        // The rescan itself, behind the licence check.
        Assert.True(Scan(Asset("WS2")));

        Assert.Equal("Editor", run.Scalar("SELECT group_concat(u.softwareName) FROM tblSoftware s JOIN tblSoftwareUni u ON u.SoftID = s.softID"));
        Assert.Equal("Viewer:2", run.Scalar("SELECT u.softwareName || ':' || h.Action FROM tblSoftwareHist h JOIN tblSoftwareUni u ON u.SoftID = h.softID"));
    }

    [Fact]
    public void UnreachableComputerAndRefusedCredentialsRecordTheScanErrors()
    {
        // No data file: the computer does not answer (RPC server unavailable).
        var run = NewDatabase();
        Scan(Asset("WS-GONE"));
        Assert.Equal(@"1:CORP\scanner", run.Scalar("SELECT ErrorType || ':' || ErrorText FROM tblAssetScanErrors"));
        Assert.Equal(0L, run.Scalar("SELECT Assettype FROM tblAssets"));

        // The computer takes other credentials than the scan's.
        run = NewDatabase();
        var data = Computer("WS3");
        data["credentials"]![0]!["password"] = "other";
        File.WriteAllText(Path.Combine(run.Dir, "ws3.json"), data.ToJsonString());
        Scan(Asset("WS3"));
        Assert.Equal(@"1:CORP\scanner", run.Scalar("SELECT ErrorType || ':' || ErrorText FROM tblAssetScanErrors"));
        Assert.Equal(0L, run.Scalar("SELECT COUNT(1) FROM tblSoftware"));
    }
}
