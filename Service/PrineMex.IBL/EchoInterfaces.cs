using System.Data;
using PrineMex.BL.Echo;
using PrineMex.Domain.Echo;
using PrineMex.Domain.Scanning;

namespace PrineMex.IBL;

/// <summary>Handles the agents' requests and scans (implemented by EchoManager).</summary>
public interface IEchoManager
{
    RequestVariable FillVariables(Stream inputStream, string userHostAddress);

    LsAgentConfig GetEchoConfig(Guid assetKey, global::PrineMex.BL.Echo.Enums.OperatingSystemFamily operatingSystem);

    byte[] GetInstallerFile(global::PrineMex.BL.Echo.Enums.OperatingSystemFamily operatingSystem);

    LsScanInfo SaveEchoFile(byte[] scanFile, Guid assetId, LsAgentScanSource lsAgentScanSource);

    bool ProcessEchoScan(byte[] scanFile, Guid assetId, DateTime scanDate);

    EchoAsset LinkLsAgentAsset(LsScanInfo echoAssetInfo, int assetId, Ralvorix.EF.Toolkit.IDbContext dbContext);

    void UpdateLsAgentAsset(EchoAsset lsAgentAsset, Ralvorix.EF.Toolkit.IDbContext dbContext);

    EchoAssetStatus GetEchoAssetStatus(Guid echoAssetId, Ralvorix.EF.Toolkit.IDbContext dbContext);
}

public interface ILsAgentConfigManager
{
    LsAgentConfig CreateConfig(Guid agentKey, Guid groupKey, string clientVersion);
}

/// <summary>The agents' Windows scans waiting for the push scanner.</summary>
public interface IPushWaitQueueManager
{
    object LockPushWaitQueue { get; }

    Queue<LsScanInfo> PushWaitQueue { get; }
}
