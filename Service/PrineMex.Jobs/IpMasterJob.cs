using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>Starts the IP scan threads of the IP ranges that are due.</summary>
public class IpMasterJob : JobDefinition
{
    public IpMasterJob() : base(TimeSpan.FromMinutes(1))
    {
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        // Joined to its work by issue 13.
    }
}
