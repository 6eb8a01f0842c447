namespace PrineMex.Deployment;

/// <summary>The deployments waiting for the package deployer.</summary>
public class PackageDeploymentQueues
{
    public object PackageScheduleListLock { get; } = new object();

    public List<object> PackageScheduleList { get; } = new List<object>();
}
