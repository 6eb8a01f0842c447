using PrineMex.BL;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;

namespace PrineMex.Deployment;

/// <summary>Starts the queued package deployments (filled in with the deployment work, issue 11).</summary>
public class PackageDeployer
{
    public void CheckPackageDeployer(IDB db, IScanConfig scanConfig, IFolderConnecter folderConnecter, IDateTimeService dateTimeService)
    {
    }

    public static void DeploymentWaitForDeployer(IScanConfig scanConfig, IDateTimeService dateTimeService)
    {
    }
}
