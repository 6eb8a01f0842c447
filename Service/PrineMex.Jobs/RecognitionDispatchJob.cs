using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Sends queued assets to recognition.</summary>
public class RecognitionDispatchJob : JobDefinition
{
    public RecognitionDispatchJob() : base(TimeSpan.FromMinutes(1))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
