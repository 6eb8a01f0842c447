namespace PrineMex.Utilities.Jobs;

/// <summary>A job that the job runner runs again and again, <see cref="Interval"/> apart.</summary>
public interface IJobDefinition
{
    string Name { get; }

    TimeSpan Interval { get; set; }

    bool TriggerOnStartup { get; set; }

    void Execute(JobExecutionResultEventArgs e);
}

public abstract class JobDefinition : IJobDefinition
{
    protected JobDefinition(TimeSpan interval) : this(interval, null, false)
    {
    }

    /// <param name="name">The job's name in the log; null gives the class name.</param>
    /// <param name="longRunning">The job gets a thread of its own.</param>
    protected JobDefinition(TimeSpan interval, string name, bool longRunning)
    {
        Interval = interval;
        Name = name ?? GetType().Name;
        LongRunning = longRunning;
    }

    public string Name { get; }

    public bool LongRunning { get; }

    /// <summary>Read by the runner after each run, so a job changes its own pace by setting it.</summary>
    public TimeSpan Interval { get; set; }

    /// <summary>Runs the job once straight away instead of one interval after the start.</summary>
    public bool TriggerOnStartup { get; set; }

    public abstract void Execute(JobExecutionResultEventArgs e);
}

public enum JobReturnStatus
{
    None,
    Success,
    Failed,
}

public class JobExecutionResultEventArgs : EventArgs
{
    public JobExecutionResultEventArgs(IJobDefinition job)
    {
        Job = job;
    }

    public IJobDefinition Job { get; }

    public JobReturnStatus ReturnStatus { get; set; }

    public Exception Exception { get; set; }
}

public interface IJobRunner
{
    void AddJobs(IEnumerable<IJobDefinition> jobs);

    void StopJobs();
}
