using PrineMex.Logging;

namespace PrineMex.Utilities.Jobs;

/// <summary>
/// Runs each job on a background thread of its own: once at the start when the job asks for it,
/// then each time its interval (as the job left it after its last run) has passed.
/// </summary>
public class JobRunner : IJobRunner
{
    private readonly CancellationTokenSource _stop = new();
    private readonly List<Thread> _threads = new();

    public void AddJobs(IEnumerable<IJobDefinition> jobs)
    {
        foreach (var job in jobs)
        {
            if (job == null)
            {
                continue;
            }

            var thread = new Thread(() =>
            {
                Run(job);
                (job as IDisposable)?.Dispose();
            }) { IsBackground = true, Name = job.Name };
            Logger.LogSection(LogSection.Jobs, LogLevel.Debug,
                $"Job {job.Name} added, interval {job.Interval}{(job.TriggerOnStartup ? ", runs at startup" : "")}");
            lock (_threads)
            {
                if (job is not JobDefinition { LongRunning: true })
                {
                    _threads.Add(thread);
                }

                thread.Start();
            }
        }
    }

    /// <summary>
    /// Stops the jobs and waits for their runs in progress and for what a job waits for when it is
    /// disposed (the dispatch job's scans), so that no work of the service goes on against its
    /// database. A long-running job's run is a loop of its own (the cleanup's daily one) and is not waited for.
    /// </summary>
    public void StopJobs()
    {
        _stop.Cancel();
        lock (_threads)
        {
            _threads.ForEach(t => t.Join());
        }
    }

    private void Run(IJobDefinition job)
    {
        var token = PrineMexLifetime.Token;
        if (!job.TriggerOnStartup && Wait(job.Interval, token))
        {
            return;
        }

        while (!_stop.IsCancellationRequested && !token.IsCancellationRequested)
        {
            var args = new JobExecutionResultEventArgs(job);
            var before = job.Interval;
            try
            {
                job.Execute(args);
            }
            catch (Exception ex)
            {
                args.ReturnStatus = JobReturnStatus.Failed;
                args.Exception = ex;
                Logger.LogSection(LogSection.Jobs, LogLevel.Error, ex, $"Job {job.Name} failed");
            }

            Logger.LogSection(LogSection.Jobs, LogLevel.Debug,
                args.ReturnStatus == JobReturnStatus.Success && before != job.Interval
                    ? $"Job {job.Name} ran, interval changed from {before} to {job.Interval}"
                    : $"Job {job.Name} ran ({args.ReturnStatus}), next run in {job.Interval}");

            if (Wait(job.Interval, token))
            {
                return;
            }
        }
    }

    /// <summary>Waits one interval; true when the runner or the service was stopped meanwhile.</summary>
    private bool Wait(TimeSpan interval, CancellationToken token)
    {
        var index = WaitHandle.WaitAny(new[] { _stop.Token.WaitHandle, token.WaitHandle },
            interval < TimeSpan.Zero ? TimeSpan.Zero : interval);
        return index != WaitHandle.WaitTimeout;
    }
}
