using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Takes the agents' scans that came through the relay.</summary>
public class RelayJob : JobDefinition
{
    public RelayJob() : base(TimeSpan.FromMinutes(1))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
