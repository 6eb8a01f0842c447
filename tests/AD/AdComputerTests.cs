using PrineMex.Config;
using PrineMex.DL.Infrastructure;
using System.DirectoryServices;
using Xunit;

namespace Tests.AD;

/// <summary>AdComputer: an AD computer read from the directory (the ADSI stand-in's data file), linked to its asset.</summary>
[Collection("ServiceDatabase")]
public class AdComputerTests
{
    private const string DataFile = """
        [
          { "distinguishedName": "DC=example,DC=local", "objectClass": ["top", "domain", "domainDNS"] },
          { "distinguishedName": "CN=Domain Computers,CN=Users,DC=example,DC=local", "objectClass": ["top", "group"], "primaryGroupToken": 515 },
          { "distinguishedName": "CN=PC01,OU=Workstations,DC=example,DC=local", "objectClass": ["top", "computer"], "cn": "PC01",
            "objectGUID": "3f2504e0-4f89-11d3-9a0c-0305e82c3301", "userAccountControl": 4098, "primaryGroupID": 515, "location": "Ghent" },
          { "distinguishedName": "CN=2024-05-01T10:00:00-00:00{6A3F9B1E-1C2D-4E5F-8A9B-0C1D2E3F4A5B},CN=PC01,OU=Workstations,DC=example,DC=local",
            "objectClass": ["top", "msFVE-RecoveryInformation"], "msFVE-RecoveryPassword": "111111-222222-333333-444444-555555-666666-777777-888888" },
          { "distinguishedName": "CN=2024-06-01T10:00:00-00:00{7A3F9B1E-1C2D-4E5F-8A9B-0C1D2E3F4A5B},CN=PC01,OU=Workstations,DC=example,DC=local",
            "objectClass": ["top", "msFVE-RecoveryInformation"], "msFVE-RecoveryPassword": "%LONG%" },
          { "distinguishedName": "CN=PC02,OU=Workstations,DC=example,DC=local", "objectClass": ["top", "computer"], "cn": "PC02" }
        ]
        """;

    [Fact]
    public void ComputerWithAnAssetIsWrittenWithItsOuStateAndRecoveryKeys()
    {
        var dir = Directory.CreateTempSubdirectory("prinemex-ad").FullName;
        File.WriteAllText(Path.Combine(dir, "ad.json"), DataFile.Replace("%LONG%", new string('1', 257)));
        Environment.SetEnvironmentVariable("ADSI_DATA_FILE", Path.Combine(dir, "ad.json"));
        DB.Instance.ConnectionString = "Data Source=" + Path.Combine(dir, "ad.db");
        PrineMex.Service.ServiceStart.ScanConfig = new ScanConfiguration { SiteId = "1" };
        using var conn = DB.Instance.NewDbConnection();
        PrineMex.Service.ServiceStart.ScanConfig.InitDatabase(conn, DB.Instance);
        DB.Instance.ExecuteNonQuery(conn, @"INSERT INTO tblAssets (AssetUnique) VALUES ('example\PC01\1')");

        var computers = new DirectorySearcher(new DirectoryEntry("LDAP://example.local"), "(objectCategory=computer)").FindAll()
            .Cast<SearchResult>().Select(r => new AdComputer(r.GetDirectoryEntry(), "example", null)).ToList();

        Assert.Equal(new[] { true, false }, computers.Select(c => c.Write(conn)));
        Assert.Equal("CN=Domain Computers,CN=Users,DC=example,DC=local", Assert.Single(computers[0].Parents));
        var row = DB.Instance.ExecuteDataset(conn, "SELECT c.AssetID, c.OU, c.IsEnabled, c.Location, c.ObjectGUID, k.RecoveryKey "
            + "FROM tblADComputers c JOIN tblADBitLockerRecoveryKeys k ON k.ADObjectID = c.ADObjectID").Rows.Cast<System.Data.DataRow>().Single();
        Assert.Equal(1, Convert.ToInt32(row["AssetID"]));
        Assert.Equal("OU=Workstations,DC=example,DC=local", row["OU"]);
        Assert.False(Convert.ToBoolean(row["IsEnabled"]));
        Assert.Equal("Ghent", row["Location"]);
        Assert.Equal("3f2504e0-4f89-11d3-9a0c-0305e82c3301", row["ObjectGUID"]);
        Assert.Equal("111111-222222-333333-444444-555555-666666-777777-888888", row["RecoveryKey"]);
    }
}
