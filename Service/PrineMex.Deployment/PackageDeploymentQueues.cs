using PrineMex.Domain.Deployment;

namespace PrineMex.Deployment;

/// <summary>
/// The deployments of this server: queued for the deployer (PackageScheduleList), and started and
/// watched by the monitor (PackageProcessList, with their next poll in DeploymentProcessPriorityQueue).
/// </summary>
public class PackageDeploymentQueues
{
    public object PackageScheduleListLock { get; } = new object();

    public List<DeploymentPackage> PackageScheduleList { get; } = new List<DeploymentPackage>();

    public object PackageProcessListLock { get; } = new object();

    public List<DeploymentPackage> PackageProcessList { get; } = new List<DeploymentPackage>();

    public object DeploymentProcessPriorityQueueLock { get; } = new object();

    public DeploymentPriorityQueue DeploymentProcessPriorityQueue { get; } = new DeploymentPriorityQueue();
}

/// <summary>Packages by the time (ticks of the database clock) of their next poll, earliest first.</summary>
public class DeploymentPriorityQueue
{
    private readonly PriorityQueue<DeploymentPackage, long> _queue = new();

    public int Count => _queue.Count;

    public void Add(long ticks, DeploymentPackage package) => _queue.Enqueue(package, ticks);

    public KeyValuePair<long, DeploymentPackage>? Peek() =>
        _queue.TryPeek(out var package, out var ticks) ? new KeyValuePair<long, DeploymentPackage>(ticks, package) : null;

    public KeyValuePair<long, DeploymentPackage>? Pop() =>
        _queue.TryDequeue(out var package, out var ticks) ? new KeyValuePair<long, DeploymentPackage>(ticks, package) : null;
}

/// <summary>Runs the monitor's deployment tasks.</summary>
public interface ITaskHandler
{
    void AddTask(System.Threading.Tasks.Task task);
}

public class TaskHandler : ITaskHandler
{
    public void AddTask(System.Threading.Tasks.Task task) => task.Start();
}
