using Xunit;

namespace Tests.Service;

/// <summary>With the scanning data API on the listen port (IsSyncOtDataToClassicEnabled), the API answers the agents.</summary>
[Collection("ServiceDatabase")]
public class AgentApiTests
{
    [Fact]
    public async Task TheScanningDataApiAnswersAnAgentsConfigurationRequest()
    {
        var db = new ServiceDb();
        var dir = db.File + ".certs";
        var port = ServiceDb.FreePort();
        var password = await PrineMex.Service.ServiceStart.EnsureCommunicationCertificate(dir, "server");
        var api = await PrineMex.Service.ServiceStart.StartScanningDataApi(Path.Combine(dir, "server.pfx"), password, port, []);
        try
        {
            var config = await EchoTests.Post(port, "GetConfig", Guid.NewGuid(), scheme: "https");
            Assert.Contains((string)db.Exec("SELECT AgentKey FROM tsysEchoRelayConfig"), config);
        }
        finally
        {
            await api.StopAsync();
        }
    }
}
