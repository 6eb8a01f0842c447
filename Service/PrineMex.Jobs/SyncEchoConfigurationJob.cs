using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Synchronizes the agents' configuration.</summary>
public class SyncEchoConfigurationJob : JobDefinition
{
    public SyncEchoConfigurationJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
