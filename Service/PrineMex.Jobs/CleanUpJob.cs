using PrineMex.IBL;
using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>
/// Runs the daily cleanup of old data. CleanUp() runs a pass, then waits for its next daily slot
/// itself and never returns, so it keeps the job's own thread (started once, at startup): a
/// long-running job, which the job runner's stop does not wait for.
/// </summary>
public class CleanUpJob : JobDefinition
{
    private readonly ICleanup _cleanup;

    public CleanUpJob(ICleanup cleanup) : base(TimeSpan.FromHours(1), null, true)
    {
        _cleanup = cleanup ?? throw new ArgumentNullException(nameof(cleanup));
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e) => _cleanup.CleanUp();
}
