using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using PrineMex.Jobs;
using Xunit;

namespace Tests.AD;

/// <summary>The AD scan job against the ADSI stand-in's example data file.</summary>
[Collection("ServiceDatabase")]
public class AdsiScheduleJobTests
{
    [Fact]
    public void WritesTheComputersOfTheDomainWithTheirOuAndRecoveryKeys()
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "snmpd.sh"))) root = Path.GetDirectoryName(root)!;
        // The example data with a recovery key too long to keep (257 characters) and a computer without an asset (PC03).
        var dir = Directory.CreateTempSubdirectory("prinemex-adsi").FullName;
        File.WriteAllText(Path.Combine(dir, "ad.json"), File.ReadAllText(Path.Combine(root, "stubs/System.DirectoryServices/directory.example.json")).TrimEnd()[..^1] + """
            , { "distinguishedName": "CN=2024-06-01T10:00:00-00:00{7A3F9B1E-1C2D-4E5F-8A9B-0C1D2E3F4A5B},CN=PC01,OU=Workstations,DC=example,DC=local",
                "objectClass": ["top", "msFVE-RecoveryInformation"], "msFVE-RecoveryPassword": "%LONG%" },
              { "distinguishedName": "CN=PC03,OU=Workstations,DC=example,DC=local", "objectClass": ["top", "computer"], "cn": "PC03", "name": "PC03" } ]
            """.Replace("%LONG%", new string('1', 257)));
        Environment.SetEnvironmentVariable("ADSI_DATA_FILE", Path.Combine(dir, "ad.json"));
        DB.Instance.ConnectionString = "Data Source=" + Path.Combine(dir, "ad.db");
        PrineMex.Service.ServiceStart.ScanConfig = new ScanConfiguration { SiteId = "1" };
        using var conn = DB.Instance.NewDbConnection();
        PrineMex.Service.ServiceStart.ScanConfig.InitDatabase(conn, DB.Instance);
        DB.Instance.ExecuteNonQuery(conn, @"INSERT INTO tblAssets (AssetUnique) VALUES ('example\PC01\1'), ('example\PC02\1')");
        DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tsysAdsiDomains (DnsName, NetBiosName) VALUES ('example.local', 'example')");

        new AdsiScheduleJob(DB.Instance).Execute(null);
        // A stored relation that the directory does not have (PC01 under PC02) goes on the next run.
        DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tblADObjectRelations (ChildADObjectID, ParentADObjectID) "
            + "SELECT c.ADObjectID, p.ADObjectID FROM tblADObjects c, tblADObjects p WHERE c.Name = 'PC01' AND p.Name = 'PC02'");
        new AdsiScheduleJob(DB.Instance).Execute(null);

        string Rows(string sql) => string.Join("; ", DB.Instance.ExecuteDataset(conn, sql).Rows.Cast<System.Data.DataRow>()
            .Select(r => string.Join(",", r.ItemArray)));
        Assert.Equal("PC01,OU=Workstations,DC=example,DC=local; PC02,OU=Workstations,DC=example,DC=local", Rows(
            "SELECT c.Name, p.DistinguishedName FROM tblADObjectRelations r JOIN tblADObjects c ON c.ADObjectID = r.ChildADObjectID "
            + "JOIN tblADObjects p ON p.ADObjectID = r.ParentADObjectID ORDER BY c.Name"));
        Assert.Equal("1,True; 2,False", Rows("SELECT AssetID, IsEnabled FROM tblADComputers ORDER BY AssetID"));
        Assert.Empty(Rows("SELECT Name FROM tblADObjects WHERE Name = 'PC03'"));
        Assert.Equal("OU=Workstations,DC=example,DC=local,Ghent,3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            Rows("SELECT OU, Location, ObjectGUID FROM tblADComputers WHERE AssetID = 1"));
        Assert.Equal("PC01,111111-222222-333333-444444-555555-666666-777777-888888", Rows(
            "SELECT o.Name, k.RecoveryKey FROM tblADBitLockerRecoveryKeys k JOIN tblADObjects o ON o.ADObjectID = k.ADObjectID"));
    }
}
