using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Sends the assets of a new installation to recognition.</summary>
public class RecognitionNewInstallDispatchJob : JobDefinition
{
    public RecognitionNewInstallDispatchJob() : base(TimeSpan.FromMinutes(10))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 9.
    }
}
