// The stand-in jobs' common base (CloudJobs.cs, UnwrittenJobs.cs beside it): registered like every
// job, a stand-in runs on its interval and does nothing.
namespace PrineMex.Utilities.Jobs;

public abstract class StandInJob(TimeSpan interval) : JobDefinition(interval)
{
    public override void Execute(JobExecutionResultEventArgs e)
    {
    }
}
