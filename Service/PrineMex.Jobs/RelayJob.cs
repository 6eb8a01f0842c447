using PrineMex.IBL;
using PrineMex.Logging;
using PrineMex.Utilities.Jobs;
using RelayStandIn;

namespace PrineMex.Jobs;

/// <summary>Takes the agents' scans that came through the relay (stand-in: stubs/Relay) and saves them as relay scans.</summary>
public class RelayJob : JobDefinition
{
    private readonly IEchoManager _echoManager;

    public RelayJob(IEchoManager echoManager) : base(TimeSpan.FromMinutes(1))
    {
        _echoManager = echoManager;
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        foreach (var upload in Relay.WaitingUploads())
        {
            try
            {
                _echoManager.ProcessEchoScan(upload.Download(), upload.AssetKey, upload.UploadDate);
            }
            catch (Exception ex)
            {
                Logger.LogSection(LogSection.LSAgent, LogLevel.Always, ex, $"Cannot read the relay upload of LsAgent AssetKey:{upload.AssetKey}", LoggingType.Standard);
            }

            upload.Remove();
        }

        e.ReturnStatus = JobReturnStatus.Success;
    }
}
