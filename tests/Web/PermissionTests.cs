using System.Net;
using Xunit;

namespace Tests.Web;

/// <summary>A user's rights (tsysWebUserPermissions) decide the pages and menus of the frame (on the frame tests' host).</summary>
public partial class FrameTests
{
    [Fact]
    public async Task AUserSeesTheMenusOfTheRightsHeHoldsAndIsToldWhichRightAPageNeeds()
    {
        using (var admin = await host.AdminClient())
        {
            Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("js/jquery-3.6.0.min.js")).StatusCode);
        }
        Sql(@"INSERT INTO tsysWebUsers (Username, PasswordHash, IsAdmin, IsAgent) SELECT u.Name, PasswordHash, 0, 0 FROM tsysWebUsers, (SELECT 'mapper' AS Name UNION SELECT 'nobody') u WHERE Username = 'admin';
            INSERT INTO tsysWebUserPermissions (UserId, Permission) SELECT UserId, 'assets' FROM tsysWebUsers WHERE Username = 'mapper';");
        using var mapper = host.Client();
        await mapper.PostAsync("login.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = "mapper", ["password"] = "Secret12345" }));
        var map = await mapper.GetAsync("Map.aspx?new=1");
        Assert.Equal(HttpStatusCode.OK, map.StatusCode);
        string framed = await map.Content.ReadAsStringAsync();
        Assert.Contains("Assets</span>", framed);
        Assert.DoesNotContain("Configuration</span>", framed);
        Assert.DoesNotContain("/Scanning/ScanningMethods/", framed);

        using var nobody = host.Client();
        await nobody.PostAsync("login.aspx", new FormUrlEncodedContent(new Dictionary<string, string> { ["username"] = "nobody", ["password"] = "Secret12345" }));
        var refused = await nobody.GetAsync("Map.aspx?new=1");
        Assert.Equal(HttpStatusCode.Found, refused.StatusCode);
        Assert.Contains("<b>Assets</b>", await nobody.GetStringAsync(refused.Headers.Location));
    }
}
