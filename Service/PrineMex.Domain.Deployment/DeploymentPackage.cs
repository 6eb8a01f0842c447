using System.Security;
using PrineMex.Domain.Scanning;

namespace PrineMex.Domain.Deployment;

/// <summary>Under which account a package's steps run on the asset (tsysPackages.RunMode).</summary>
public enum ExecutionMode
{
    SystemAccount,
    DeploymentCredential,
    LoggedOnUser,
}

/// <summary>One deployment of a package (tsysPackages) to one asset, queued by its schedule (tsysPackageSchedule).</summary>
public class DeploymentPackage
{
    public DeploymentPackage()
    {
    }

    /// <summary>A copy with the same values (the asset and the step list are shared).</summary>
    public DeploymentPackage(DeploymentPackage package)
    {
        foreach (var property in typeof(DeploymentPackage).GetProperties().Where(p => p.CanWrite))
        {
            property.SetValue(this, property.GetValue(package));
        }
    }

    /// <summary>This deployment's id: the name of its scheduled task and of its result key on the asset.</summary>
    public string Guid { get; set; }

    public int PackageID { get; set; }

    public string PackageName { get; set; }

    public int PackageScheduleID { get; set; }

    public string ScheduleName { get; set; }

    /// <summary>The share that the package runs from (\\server\share).</summary>
    public string SharePath { get; set; }

    public string Executor { get; set; }

    public string Destination { get; set; }

    public ExecutionMode ExecutionMode { get; set; }

    public bool IsVisible { get; set; } = true;

    public ScanningAsset ThisScanningAsset { get; set; }

    /// <summary>How often the monitor has polled the asset for the result.</summary>
    public int Loops { get; set; }

    public string Version { get; set; }

    public string UserName { get; set; }

    public SecureString Password { get; set; }

    public string CredShowName { get; set; }

    public string ShareUserName { get; set; }

    public int StepCount { get; set; }

    /// <summary>The command of each step, by step number.</summary>
    public Dictionary<int, string> CommandDic { get; set; } = new Dictionary<int, string>();

    /// <summary>Seconds that the asset is given to report a result.</summary>
    public int Timeout { get; set; }

    public bool Rescan { get; set; }

    /// <summary>0: none, 1: shut down, 2: restart, after the deployment.</summary>
    public int ShutDown { get; set; }

    public int ShutDownTime { get; set; }
}
