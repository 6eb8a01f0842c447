using System.Collections;
using System.Configuration;
using Microsoft.Data.Sqlite;
using PrineMex.BL;
using PrineMex.Config;
using PrineMex.DL;
using PrineMex.DL.Infrastructure;
using PrineMex.IBL;
using PrineMex.Jobs;
using PrineMex.Utilities.Jobs;
using Xunit;

namespace Tests.Service;

/// <summary>A new service database in a temp folder, with this server's row; DB.Instance points at it.</summary>
internal sealed class CleanupDatabase
{
    public CleanupDatabase()
    {
        Path = System.IO.Path.Combine(Directory.CreateTempSubdirectory("prinemex-clean").FullName, "prinemex.db");
        DB.Instance.ConnectionString = "Data Source=" + Path;
        ScanConfig = PrineMex.DiContainer.GetInstance<ScanConfiguration>();
        ScanConfig.ThisServer ??= Environment.MachineName.ToLowerInvariant();
        ScanConfig.ConnectionString = DB.Instance.ConnectionString;
        using var conn = DB.Instance.NewDbConnection();
        ScanConfig.InitDatabase(conn, DB.Instance);
        Run($"INSERT OR IGNORE INTO tsysASServers (Servername) VALUES ('{ScanConfig.ThisServer}')");
    }

    public string Path { get; }

    public ScanConfiguration ScanConfig { get; }

    /// <summary>Sets this server's options and reads them into the cache as the service does.</summary>
    public void Options(string assignments)
    {
        Run($"UPDATE tsysASServers SET {assignments}");
        using var conn = DB.Instance.NewDbConnection();
        DB.Instance.OpenConn(conn);
        ScanConfig.TsysAsServersCache.Update(conn, ScanConfig.ThisServer);
    }

    public object Run(string sql)
    {
        using var conn = new SqliteConnection("Data Source=" + Path);
        conn.Open();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        return cmd.ExecuteScalar();
    }

    public long Count(string table, string where = "1=1") => (long)Run($"SELECT COUNT(1) FROM {table} WHERE {where}");

    public static string DaysAgo(int days) => DateTime.Now.AddDays(-days).ToString("yyyy-MM-dd HH:mm:ss");

    public int Asset(string name, int daysNotSeen, string ip = null, bool preventCleanup = false, string domain = "corp.local")
    {
        Run($"INSERT INTO tblAssets (AssetUnique, AssetName, Domain, Assettype, IPAddress, Lastseen) VALUES ('{domain}\\{name}', '{name}', '{domain}', -1, {(ip == null ? "NULL" : $"'{ip}'")}, '{DaysAgo(daysNotSeen)}')");
        var id = Convert.ToInt32(Run("SELECT MAX(AssetID) FROM tblAssets"));
        Run($"INSERT INTO tblAssetCustom (AssetID, State, PreventCleanup) VALUES ({id}, 1, {(preventCleanup ? 1 : 0)})");
        return id;
    }
}

[Collection("ServiceDatabase")]
public class CleanupTests
{
    [Fact]
    public void CleanUpJobDeletesOldDataAsTheServerOptionsSay()
    {
        var db = new CleanupDatabase();
        db.Options("DELHIST = 1, DELHISTDAYS = 30, DELEVENTDAYS = 30, DELCOMP = 1, DELCOMPDAYS = 30, NACOMP = 1, NACOMPDAYS = 30, " +
                   "DelWindowsClusterLogsDays = -1, DELSYSLOGDAYS = 0");
        var unseenIpAsset = db.Asset("printer", 60, ip: "127.0.0.9");
        var seenIpAsset = db.Asset("switch", 1, ip: "127.0.0.8");
        var keptIpAsset = db.Asset("router", 60, ip: "127.0.0.7", preventCleanup: true);
        var unseenWindows = db.Asset("pc-old", 60);
        db.Run($"INSERT INTO tblIntuneDevice (AssetID) VALUES ({unseenIpAsset})");
        foreach (var days in new[] { 60, 1 })
        {
            db.Run($"INSERT INTO tblBIOShist (AssetID, lastchanged) VALUES ({seenIpAsset}, '{CleanupDatabase.DaysAgo(days)}')");
            db.Run($"INSERT INTO tblntlog (AssetID, TimeGenerated) VALUES ({seenIpAsset}, '{CleanupDatabase.DaysAgo(days)}')");
            db.Run($"INSERT INTO tsyserrors (added) VALUES ('{CleanupDatabase.DaysAgo(days)}')");
            db.Run($"INSERT INTO tblNotification (Title, ExpirationDate) VALUES ('n', '{CleanupDatabase.DaysAgo(days - 30)}')");
            db.Run($"INSERT INTO tblWindowsClusterLog (TimeGenerated) VALUES ('{CleanupDatabase.DaysAgo(days)}')");
        }

        // With LAPS on, a day count of 0 (the default) turns its step off: a credential that expired yesterday stays.
        db.Run($"INSERT INTO tblLapsCredential (AssetID, ExpirationDate) VALUES ({seenIpAsset}, '{CleanupDatabase.DaysAgo(1)}')");
        SetAppSetting("IsLapsEnabled", "true");

        var job = new CleanUpJob(PrineMex.DiContainer.GetInstance<ICleanup>());
        try
        {
            using var log = new TestLog();
            // The job's pass, then the wait for its next daily slot, which the test ends.
            var thread = new Thread(() =>
            {
                try
                {
                    job.Execute(new JobExecutionResultEventArgs(job));
                }
                catch (ThreadInterruptedException)
                {
                }
            }) { IsBackground = true };
            thread.Start();
            Assert.True(log.WaitFor("Cleanup complete"));
            thread.Interrupt();
            thread.Join();
        }
        finally
        {
            SetAppSetting("IsLapsEnabled", null);
        }

        Assert.Equal(1, db.Count("tblBIOShist"));
        Assert.Equal(1, db.Count("tblntlog"));
        Assert.Equal(0, db.Count("tblAssets", $"AssetID = {unseenIpAsset}"));
        Assert.Equal(0, db.Count("tblIntuneDevice"));
        Assert.Equal(2, db.Count("tblAssets", $"AssetID IN ({seenIpAsset}, {keptIpAsset})"));
        Assert.Equal(2L, (long)db.Run($"SELECT State FROM tblAssetCustom WHERE AssetID = {unseenWindows}"));
        Assert.Equal(1L, (long)db.Run($"SELECT State FROM tblAssetCustom WHERE AssetID = {seenIpAsset}"));
        Assert.Equal(2, db.Count("tsyserrors"));
        Assert.Equal(1, db.Count("tblNotification"));
        Assert.Equal(0, db.Count("tblWindowsClusterLog"));
        Assert.Equal(1, db.Count("tblLapsCredential"));
    }

    [Fact]
    public void AssetsMissingFromTheirReachableDomainAreRemovedWithTheirLinkedRows()
    {
        var db = new CleanupDatabase();
        var adsiDataFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(db.Path)!, "ad.json");
        File.WriteAllText(adsiDataFile, """
            [ { "distinguishedName": "DC=corp,DC=local", "objectClass": ["top", "domainDNS"] },
              { "distinguishedName": "CN=PC1,CN=Computers,DC=corp,DC=local", "objectClass": "computer", "sAMAccountName": "PC1$" } ]
            """);
        var inAd = db.Asset("PC1", 1);
        var notInAd = db.Asset("PC2", 1);
        var unreachable = db.Asset("PC3", 1, domain: "other.local");
        db.Run($"UPDATE tblAssets SET Mac = 'AA' WHERE AssetID = {notInAd}");
        db.Run($"INSERT INTO tblVmwareGuest (AssetID) VALUES ({notInAd})");
        db.Run("INSERT INTO tblVmwareGuestNetwork (GuestId) SELECT GuestID FROM tblVmwareGuest");
        db.Run("INSERT INTO tblDeviceFingerPrint (MacAddress) VALUES ('AA')");
        var cleanup = PrineMex.DiContainer.GetInstance<ICleanup>();
        var previous = Environment.GetEnvironmentVariable("ADSI_DATA_FILE");
        Environment.SetEnvironmentVariable("ADSI_DATA_FILE", adsiDataFile);
        try
        {
            var unavailable = new Hashtable { ["workgroup"] = string.Empty };
            using var conn = DB.Instance.NewDbConnection();
            DB.Instance.OpenConn(conn);

            cleanup.RemoveMachinesNotInAd(conn, unavailable, true);
        }
        finally
        {
            Environment.SetEnvironmentVariable("ADSI_DATA_FILE", previous);
        }

        Assert.Equal(1, db.Count("tblAssets", $"AssetID = {inAd}"));
        Assert.Equal(0, db.Count("tblAssets", $"AssetID = {notInAd}"));
        Assert.Equal(0, db.Count("tblAssetCustom", $"AssetID = {notInAd}"));
        Assert.Equal(1, db.Count("tblAssets", $"AssetID = {unreachable}"));
        Assert.Equal(0, db.Count("tblVmwareGuestNetwork"));
        Assert.Equal(0, db.Count("tblDeviceFingerPrint"));

        // By its unique name, counted in batches of 100.
        using (var conn = DB.Instance.NewDbConnection())
        {
            Assert.Equal(1, cleanup.DeleteByAssetUnique(conn, "other.local\\PC3"));
            Assert.Equal(0, cleanup.DeleteByAssetUnique(conn, "no such asset"));
        }

        Assert.Equal(0, db.Count("tblAssets", $"AssetID = {unreachable}"));
    }

    /// <summary>Sets (null: removes) an app setting of the test host's config, as the service's app.config would hold it.</summary>
    private static void SetAppSetting(string key, string value)
    {
        var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        config.AppSettings.Settings.Remove(key);
        if (value != null)
        {
            config.AppSettings.Settings.Add(key, value);
        }

        config.Save();
        ConfigurationManager.RefreshSection("appSettings");
    }

    [Fact]
    public void DuplicateCleanupIsRefusedWithoutALicenceAndRemovesDuplicatesBehindIt()
    {
        var db = new CleanupDatabase();
        for (var i = 0; i < 3; i++)
        {
            db.Run("INSERT INTO tblSoftware (AssetID, softID, softwareVersion) VALUES (1, 7, '1.0')");
        }

        db.Run("INSERT INTO tblSoftware (AssetID, softID, softwareVersion) VALUES (1, 7, '2.0')");
        db.Run("INSERT INTO tblMacApplications (AssetID, ApplicationID, Version) VALUES (2, 3, '1'), (2, 3, '1')");
        SetAppSetting("SoftwareAndSoftwareHistoryCleanUpDisabled", "0");
        var job = PrineMex.DiContainer.GetInstance<global::Service.Jobs.DuplicateCleanupJob>();
        db.Run("UPDATE tsysConfig SET FirstRun = 0");
        try
        {
            job.Execute(new JobExecutionResultEventArgs(job));
            Assert.Equal(4, db.Count("tblSoftware"));
            Assert.Equal(TimeSpan.FromHours(1), job.Interval);

            // Behind the check, as the licensed branch calls it.
            Assert.Equal(3, PrineMex.DiContainer.GetInstance<PrineMex.IBL.DatabaseCleaning.IDuplicatesCleanup>().CleanUp());
        }
        finally
        {
            SetAppSetting("SoftwareAndSoftwareHistoryCleanUpDisabled", null);
        }

        Assert.Equal(2, db.Count("tblSoftware"));
        Assert.Equal(1, db.Count("tblMacApplications"));
    }
}
