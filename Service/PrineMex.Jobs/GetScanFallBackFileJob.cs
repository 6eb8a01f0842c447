using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Collects the scan fallback files.</summary>
public class GetScanFallBackFileJob : JobDefinition
{
    public GetScanFallBackFileJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
