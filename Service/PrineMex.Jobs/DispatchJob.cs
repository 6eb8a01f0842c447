using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Hands queued assets to computer scan threads.</summary>
public class DispatchJob : JobDefinition
{
    public DispatchJob() : base(TimeSpan.FromSeconds(30))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 8.
    }
}
