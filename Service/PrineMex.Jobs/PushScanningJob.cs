using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Imports push and agent scan files.</summary>
public class PushScanningJob : JobDefinition
{
    public PushScanningJob() : base(TimeSpan.FromMinutes(1))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
