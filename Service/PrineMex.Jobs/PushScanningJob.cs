using PrineMex.Interfaces;
using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Imports the agents' queued Windows scans (one per run, every ten seconds) and, once a minute, the scan files in import\.</summary>
public class PushScanningJob : JobDefinition
{
    private readonly IPushScanning _pushScanning;

    public PushScanningJob(IPushScanning pushScanning) : base(TimeSpan.FromSeconds(10))
    {
        _pushScanning = pushScanning;
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        _pushScanning.PushIt();
        e.ReturnStatus = JobReturnStatus.Success;
    }
}
