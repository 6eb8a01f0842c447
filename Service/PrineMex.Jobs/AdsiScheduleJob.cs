using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Runs the Active Directory scans that are due.</summary>
public class AdsiScheduleJob : JobDefinition
{
    public AdsiScheduleJob() : base(TimeSpan.FromMinutes(5))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 13.
    }
}
