using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Checks what asset recognition needs.</summary>
public class RecognitionPrerequisitesJob : JobDefinition
{
    public RecognitionPrerequisitesJob() : base(TimeSpan.FromHours(1))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
