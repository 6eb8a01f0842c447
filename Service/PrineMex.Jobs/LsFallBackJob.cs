using PrineMex.Interfaces;
using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Expires the fallback entries that got no result file within 20 minutes.</summary>
public class LsFallBackJob : JobDefinition
{
    private readonly IPushScanning _pushScanning;

    public LsFallBackJob(IPushScanning pushScanning) : base(TimeSpan.FromMinutes(1))
    {
        _pushScanning = pushScanning;
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        _pushScanning.ScanFallBack();
        e.ReturnStatus = JobReturnStatus.Success;
    }
}
