using PrineMex.Interfaces;
using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Moves the result files of fallback scans into import\ (PushScanner does it at most once a minute).</summary>
public class GetScanFallBackFileJob : JobDefinition
{
    private readonly IPushScanning _pushScanning;

    public GetScanFallBackFileJob(IPushScanning pushScanning) : base(TimeSpan.FromMinutes(1))
    {
        _pushScanning = pushScanning;
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        _pushScanning.GetScanFallBackFile();
        e.ReturnStatus = JobReturnStatus.Success;
    }
}
