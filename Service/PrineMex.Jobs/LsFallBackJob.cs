using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Expires stale fallback entries.</summary>
public class LsFallBackJob : JobDefinition
{
    public LsFallBackJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
