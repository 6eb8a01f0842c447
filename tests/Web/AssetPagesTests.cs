using System.Net;
using Microsoft.Data.Sqlite;
using Xunit;

using static Tests.Web.WebHost;

namespace Tests.Web;

/// <summary>
/// The asset pages on a database with a Windows asset (1), a Linux asset (2), an OT asset (3) with two
/// bus configurations and a location (4) with a picture, on whose map asset 1 is placed. The map test
/// also saves an agent's Linux scan with the service's code (hence the service's collection).
/// </summary>
[Collection("ServiceDatabase")]
public class AssetPagesTests : IClassFixture<WebHost>
{
    private readonly WebHost host;
    private static readonly object Seeded = new();

    // A 40x30 JPEG, the location's picture.
    private const string Picture = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAgGBgcGBQgHBwcJCQgKDBQNDAsLDBkSEw8UHRofHh0aHBwgJC4nICIsIxwcKDcpLDAxNDQ0Hyc5PTgyPC4zNDL/2wBDAQkJCQwLDBgNDRgyIRwhMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjL/wAARCAAeACgDASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwDutX1f+yvJ/ceb5m7+PbjGPY+tZn/CX/8ATj/5F/8AsaPF/wDy5/8AA/8A2WuYrWc5KVkc1KlCUE2jp/8AhL/+nH/yL/8AY101eZV6bV05N3uZ14RjawUUUVoYFHUdKg1PyvPeRfLzjYQOuPUH0qh/wilj/wA9bn/vpf8ACt2ik4p7lKpJKyZhf8IpY/8APW5/76X/AArdoooUUthSnKW4UUUUxH//2Q==";

    public AssetPagesTests(WebHost host)
    {
        this.host = host;
        lock (Seeded)
        {
            using var connection = new SqliteConnection("Data Source=" + host.Database);
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT COUNT(1) FROM tblAssets WHERE AssetID = 4";
            if (Convert.ToInt32(command.ExecuteScalar()) > 0) return;
            command.CommandText = @"
INSERT INTO tsysAssetTypes (AssetType, AssetTypename, AssetTypeIcon16, AssetTypeIcon48) VALUES (210, 'PLC', 'plc16.png', 'plc48.png'), (66, 'Location', 'location16.png', 'location48.png');
INSERT INTO tblAssets (AssetID, AssetUnique, AssetName, Assettype, Firstseen, Lastseen, Lasttried, Scanned) VALUES
 (1, 'WIN01', 'WIN01', -1, '2026-12-01 08:00:00', '2026-12-12 09:30:00', '2026-12-12 09:30:00', 16), (2, 'LNX01', 'LNX01', 11, '2026-12-02 08:00:00', '2026-12-11 10:00:00', NULL, 0),
 (3, 'PLC01', 'PLC01', 210, '2026-12-03 08:00:00', NULL, NULL, 0), (4, 'Office', 'Office', 66, '2026-12-04 08:00:00', NULL, NULL, 0);
INSERT INTO tblIndirectScans (AssetID, ScannedById, Lastscan) VALUES (1, 5, '2026-12-10 07:00:00');
INSERT INTO tsysWaittime (CFGcode, CFGname, Waitdays, Mode) VALUES (1, 'BIOS', 7, 0), (2, 'USERS', 1, 5);
INSERT INTO TsysLastscan (AssetID, CFGcode, lasttime, Scantime) VALUES (1, 1, '2026-12-12 09:30:00', 1.25);
INSERT INTO tblAssetRelations (Id, ParentAssetID, ChildAssetID) VALUES (1, 4, 1), (2, 4, 2);
INSERT INTO tblAssetMapPositions (RelationID, Position) VALUES (1, '120;80'), (2, '-1;-1');
INSERT INTO tblSNMPOids (AssetID, Oid, Name, Value) VALUES (2, '1.3.6.1.2.1.1.5.0', 'sysName', 'lnx01');
INSERT INTO tblOTModule (Id, AssetID, BusConfigId, Name, PositionInBusConfig) VALUES (1, 3, NULL, 'CPU 1516', 0), (2, NULL, 1, 'DI 16x24VDC', 1), (3, NULL, 2, 'Drive 7', 1);
INSERT INTO tblOTBusConfig (Id, ModuleId, [Index], Name, MaxSize, [Type], ModuleStartIndex) VALUES (1, 1, 0, 'Rack 0', 4, 0, 1), (2, 1, 1, 'DeviceNet 1', 0, 1, 0);
INSERT INTO tblOTModuleExtendedInformation (ModuleId, [Key], [Value]) VALUES (2, 'Input delay', '3 ms');
INSERT INTO tblAssetScanErrors (AssetID, ErrorText) VALUES (2, 'SSH: access denied');
INSERT INTO tblAssetGroups (AssetGroupID, AssetGroup) VALUES (1, 'Servers'), (2, 'Plant');
INSERT INTO tblAssetGroupLink (AssetID, AssetGroupID) VALUES (1, 1), (2, 2);
INSERT OR IGNORE INTO tsysASServers (Servername) VALUES ('SCANSERVER1');";
            command.ExecuteNonQuery();
            Directory.CreateDirectory(Path.Combine(WebHost.Root, "site", "assetpictures"));
            File.WriteAllBytes(Path.Combine(WebHost.Root, "site", "assetpictures", "4.jpg"), Convert.FromBase64String(Picture));
        }
    }

    [Fact]
    public async Task ScanTimeTabShowsWhenEachScanReachedTheAsset()
    {
        using var admin = await host.AdminClient();
        string windows = await Get(admin, "Asset/AssetScanTime.aspx?AssetID=1");
        Assert.Contains("<h1>WIN01</h1>", windows);
        Assert.Contains("<strong>Last successful scan:</strong>&nbsp;</td><td align=\"left\" class=\"stippel\"><div>2026-12-12 09:30:00</div>", windows);
        Assert.Contains("<strong>Vmware:</strong>&nbsp;</td><td align=\"left\" class=\"stippel\"><div>2026-12-10 07:00:00</div>", windows);
        Assert.Matches(@"bios\s*</td>\s*<td[^>]*>\s*7\s", windows);
        Assert.Matches(@"users\s*</td>\s*<td[^>]*>\s*Disabled", windows);
        Assert.DoesNotContain("id=\"showNotScannedTargets\" checked", windows);
        await admin.PostAsync("AssetActions.aspx?action=showNotScannedTargets&value=1", null);
        Assert.Contains("id=\"showNotScannedTargets\" checked", await Get(admin, "Asset/AssetScanTime.aspx?AssetID=1"));
        string linux = await Get(admin, "Asset/AssetScanTime.aspx?AssetID=2");
        Assert.Contains("(1 scan issues)", linux);
        Assert.Contains("Scan issue found, please check", linux);
        Assert.DoesNotContain("Scan Items", linux);
    }

    [Fact]
    public async Task LocationAndMapShowThePictureWithThePlacedAssets()
    {
        using var admin = await host.AdminClient();
        string location = await Get(admin, "location.aspx?AssetID=1");
        Assert.Contains("/assetpictures/4.jpg?ddd=", location);
        Assert.Matches("data-left=\"120\" data-top=\"80\"[^>]*data-relation=\"1\" title=\"WIN01\"", location);
        Assert.Contains("<div id=\"items\"><div data-relation=\"2\">", location);
        Assert.Contains("This asset is not placed on a location.", await Get(admin, "location.aspx?AssetID=3"));

        string map = await Get(admin, "Map.aspx?AssetID=4");
        Assert.Contains("<span class=\"bigt\" >Office</span>", map);
        Assert.Contains("title=\"WIN01\"", map);
        Assert.Contains("Ralvorix | New location", await Get(admin, "Map.aspx?new=1"));
        Assert.Contains("Missing asset ID.", await Get(admin, "Map.aspx?AssetID=999"));

        // A scanned asset: an agent's Linux scan saved by the service into the console's database.
        var scanConfig = PrineMex.DiContainer.GetInstance<PrineMex.Config.ScanConfiguration>();
        scanConfig.ConnectionString = PrineMex.DL.Infrastructure.DB.Instance.ConnectionString = "Data Source=" + host.Database;
        PrineMex.DiContainer.GetInstance<PrineMex.IBL.IEchoManager>().SaveEchoFile(System.Text.Encoding.UTF8.GetBytes(Tests.Service.EchoTests.LinuxScan),
            Guid.NewGuid(), PrineMex.Domain.Echo.LsAgentScanSource.Direct);
        using var connection = new SqliteConnection("Data Source=" + host.Database);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = "SELECT AssetID FROM tblAssets WHERE AssetName = 'web01'";
        Assert.Contains("<span class=\"bigt\" >web01</span>", await Get(admin, $"Map.aspx?AssetID={command.ExecuteScalar()}"));
    }

    [Fact]
    public async Task OtBusConfigurationsAndOidsOfAnAsset()
    {
        using var admin = await host.AdminClient();
        string master = await Get(admin, "assetOIDs.aspx?AssetID=3");
        Assert.Contains("Asset/Ot/BusConfigs.aspx?moduleId=1", master);
        Assert.Contains("<tr><td>1.3.6.1.2.1.1.5.0</td><td>sysName</td><td>lnx01</td>", await Get(admin, "assetOIDs.aspx?AssetID=2"));

        string bus = await Get(admin, "Asset/Ot/BusConfigs.aspx?moduleId=1");
        Assert.Contains("data-bus-config-id=\"1\"", bus);
        Assert.Contains("data-bus-config-id=\"2\"", bus);
        Assert.Contains("<div class=\"moduleName\">DI 16x24VDC</div>", bus);
        Assert.Contains("<div class=\"moduleName\">Drive 7</div>", bus);
        Assert.Contains("\\\"Key\\\":\\\"Input delay\\\",\\\"Value\\\":\\\"3 ms\\\"", bus);
    }

    [Fact]
    public async Task ThumbnailIsTheAssetPictureScaled()
    {
        using var admin = await host.AdminClient();
        var response = await admin.GetAsync("thumbnail.aspx?AssetID=4&size=16");
        Assert.Equal("image/jpeg", response.Content.Headers.ContentType!.MediaType);
        byte[] jpeg = await response.Content.ReadAsByteArrayAsync();
        int sof = Enumerable.Range(1, jpeg.Length - 1).First(i => jpeg[i - 1] == 0xFF && jpeg[i] == 0xC0) + 4;
        Assert.Equal((12, 16), (jpeg[sof] << 8 | jpeg[sof + 1], jpeg[sof + 2] << 8 | jpeg[sof + 3]));
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("thumbnail.aspx?AssetID=1")).StatusCode);
    }

    [Fact]
    public async Task AssetListForAUserLimitedToOneGroup()
    {
        using var admin = await host.AdminClient();
        string all = await Get(admin, "Assets.aspx");
        Assert.Contains("js/main.master.js.aspx?", all);
        Assert.Contains("<option>WIN01</option>", all);
        Assert.Contains("<option value=\"11\">Linux</option>", all);
        Assert.DoesNotContain("<option value=\"210\">", all);

        using (var connection = new SqliteConnection("Data Source=" + host.Database))
        {
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = @"INSERT INTO tsysWebUsers (Username, PasswordHash, IsAdmin) SELECT u.Name, PasswordHash, 0 FROM tsysWebUsers, (SELECT 'plant' AS Name UNION SELECT 'servers') u WHERE Username = 'admin' AND NOT EXISTS (SELECT 1 FROM tsysWebUsers WHERE Username = u.Name);
                INSERT INTO tsysWebUserAssetGroups (UserId, AssetGroupID) SELECT UserId, CASE Username WHEN 'plant' THEN 2 ELSE 1 END FROM tsysWebUsers WHERE Username IN ('plant', 'servers');";
            command.ExecuteNonQuery();
        }
        async Task<string> AssetsPageOf(string username)
        {
            using var user = host.Client();
            var signIn = await user.PostAsync("login.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = username, ["password"] = "Secret12345" }));
            Assert.Equal(HttpStatusCode.Found, signIn.StatusCode);
            return await Get(user, "Assets.aspx");
        }
        // Only the Plant group's asset (2) has a scan issue: that group's user is told, the Servers group's user is not.
        Assert.Contains("id=\"scanningissues\"", await AssetsPageOf("plant"));
        Assert.DoesNotContain("id=\"scanningissues\"", await AssetsPageOf("servers"));
    }
}
