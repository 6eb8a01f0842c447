using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Fills the recognition queue.</summary>
public class RecognitionFillQueueJob : JobDefinition
{
    public RecognitionFillQueueJob() : base(TimeSpan.FromMinutes(10))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
