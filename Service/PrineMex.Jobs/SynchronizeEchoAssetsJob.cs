using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Synchronizes the agents' assets.</summary>
public class SynchronizeEchoAssetsJob : JobDefinition
{
    public SynchronizeEchoAssetsJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
