using System.Data;
using PrineMex.BL.Echo;
using PrineMex.Domain.Echo;
using PrineMex.Domain.Scanning;

namespace PrineMex.IBL;

/// <summary>Handles the agents' requests and scans (implemented by EchoManager).</summary>
public interface IEchoManager
{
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
