using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Echo;
using PrineMex.Domain.Scanning;
using PrineMex.IBL;
using PrineMex.IBL.Credentials;

namespace PrineMex.BL.Echo;

/// <summary>The configuration that an agent gets: the relay key, its group and the client version to run.</summary>
public class LsAgentConfigManager : ILsAgentConfigManager
{
    public LsAgentConfig CreateConfig(Guid agentKey, Guid groupKey, string clientVersion) =>
        new LsAgentConfig { AgentKey = agentKey, GroupKey = groupKey, ClientVersion = clientVersion };
}

/// <summary>The agents' Windows scans that EchoManager queued for PushScanner (one queue per service).</summary>
public class PushWaitQueueManager : IPushWaitQueueManager
{
    public object LockPushWaitQueue { get; } = new object();

    public Queue<LsScanInfo> PushWaitQueue { get; } = new Queue<LsScanInfo>();
}

/// <summary>Which credential (user) an asset was last scanned with (tblAssetScannedCredentials).</summary>
public partial class ScannedCredentialsManager : IScannedCredentialsManager
{
    public void SaveCustomScannedCredential(ScanningAsset asset, string user, IDbConnection conn)
    {
        var parameters = new[]
        {
            DB.Instance.NewDBParameter("@id", asset.AssetIdNumeric), DB.Instance.NewDBParameter("@user", user),
            DB.Instance.NewDBParameter("@now", DateTime.Now),
        };
        if (DB.Instance.ExecuteNonQuery(conn, "UPDATE tblAssetScannedCredentials SET Username = @user, LastScanned = @now WHERE AssetID = @id", parameters) == 0)
        {
            DB.Instance.ExecuteNonQuery(conn, "INSERT INTO tblAssetScannedCredentials (AssetID, Username, LastScanned) VALUES (@id, @user, @now)",
                parameters.Select(p => DB.Instance.NewDBParameter(p.ParameterName, p.Value)).ToArray());
        }
    }
}
