using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Runs the daily cleanup of old data.</summary>
public class CleanUpJob : JobDefinition
{
    public CleanUpJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 10.
    }
}
