using System.Security.Principal;
using Microsoft.Win32.TaskScheduler;
using PrineMex.BL;
using PrineMex.BL.Deployment;
using PrineMex.Domain.Deployment;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;

namespace PrineMex.Deployment;

/// <summary>
/// Starts the queued deployments on their assets, as many at a time as the server's
/// MaxDeploymentThreads allows: a scheduled task (named after the deployment's Guid) runs the
/// package's deployment program from its share; DeploymentWorker then watches for the result.
/// </summary>
public class PackageDeployer
{
    public void CheckPackageDeployer(IDB db, IScanConfig scanConfig, IFolderConnecter folderConnecter, IDateTimeService dateTimeService)
    {
        var queues = scanConfig.PackageDeploymentQueues;
        while (true)
        {
            DeploymentPackage package;
            lock (queues.PackageScheduleListLock)
            {
                if (queues.PackageScheduleList.Count == 0 || scanConfig.DeploymentThreads >= MaxDeploymentThreads(scanConfig))
                {
                    return;
                }

                package = queues.PackageScheduleList[0];
                queues.PackageScheduleList.RemoveAt(0);
                scanConfig.DeploymentThreads++;
            }

            System.Threading.Tasks.Task.Run(() => StartDeployment(package, db, scanConfig, dateTimeService));
        }
    }

    /// <summary>Logs, at most once per change, the deployments that wait for a free deployer.</summary>
    public static void DeploymentWaitForDeployer(IScanConfig scanConfig, IDateTimeService dateTimeService)
    {
        int waiting, running;
        lock (scanConfig.PackageDeploymentQueues.PackageScheduleListLock)
        {
            waiting = scanConfig.PackageDeploymentQueues.PackageScheduleList.Count;
            running = scanConfig.DeploymentThreads;
        }

        var state = waiting > 0 && running >= MaxDeploymentThreads(scanConfig) ? (waiting, running) : (0, 0);
        if (state != lastWaiting && state.Item1 > 0)
        {
            Logger.LogSection(LogSection._1410_packages, LogLevel.Info, $"{waiting} deployment(s) wait for a free deployer ({running} running)");
        }

        lastWaiting = state;
    }

    private static (int, int) lastWaiting;

    private static int MaxDeploymentThreads(IScanConfig scanConfig) =>
        Math.Max(1, scanConfig.TsysAsServersCache.ThisServer?.MaxDeploymentThreads ?? 1);

    private static void StartDeployment(DeploymentPackage package, IDB db, IScanConfig scanConfig, IDateTimeService dateTimeService)
    {
        var asset = package.ThisScanningAsset;
        try
        {
            asset.WmiInfo.Options.Username = package.UserName;
            asset.WmiInfo.Options.SecurePassword = package.Password;
            using (var scope = new ManagementScopeDisposer(@"\\" + DeploymentConfig.ProcessScanDestination(asset.ScanDestination, scanConfig.ThisServer) + @"\root\cimv2", asset.WmiInfo.Options))
            {
                scope.Scope.Connect();
            }

            using (var token = Token.Impersonate(asset, package.UserName, package.Password))
            {
                WindowsIdentity.RunImpersonated(token, () =>
                {
                    using var taskService = new TaskService(asset.ScanDestination, null, null, null, !asset.IsVistaOrLater);
                    using var definition = taskService.NewTask();
                    // The program gets the deployment's Guid as its first argument: it writes its result under
                    // HKLM\SOFTWARE\ralvorix\Remote Deployment\{Guid}, and the monitor finds its process by it.
                    definition.Actions.Add(new ExecAction(package.SharePath.TrimEnd('\\') + @"\remotedeployment_x64.exe", $"{package.Guid} {package.PackageID}", null));
                    definition.Settings.DisallowStartIfOnBatteries = false;
                    definition.Settings.StopIfGoingOnBatteries = false;
                    definition.RegistrationInfo.Description = "Deployment of " + package.PackageName;
                    taskService.RootFolder.RegisterTaskDefinition(package.Guid, definition, TaskCreation.Create, "system", null, TaskLogonType.ServiceAccount, null);
                    taskService.GetTask(package.Guid).Run();
                });
            }

            Token.RevertToSelfWrapper();
            Logger.LogSection(LogSection._1410_packages, LogLevel.Info, asset, $"Deployment {package.Guid} of '{package.PackageName}' started");

            var queues = scanConfig.PackageDeploymentQueues;
            lock (queues.DeploymentProcessPriorityQueueLock)
            {
                queues.DeploymentProcessPriorityQueue.Add(dateTimeService.GetDatabaseDateTime().AddSeconds(package.Timeout / 20.0).Ticks, package);
            }

            lock (queues.PackageProcessListLock)
            {
                queues.PackageProcessList.Add(package);
            }
        }
        catch (Exception exception)
        {
            Logger.LogSection(LogSection._1410_packages, LogLevel.Error, exception, $"Deployment {package.Guid} could not start on {asset.AssetName}");
            var log = new DeploymentLogging
            {
                AssetID = asset.AssetIdNumeric,
                PackageID = package.PackageID,
                PackageScheduleID = package.PackageScheduleID,
                TypeID = (int)DeploymentConfig.Type.Deployment,
                Servername = scanConfig.ThisServer,
                Ipaddress = asset.IpAddress,
                Guid = package.Guid,
                Version = package.Version,
                Success = false,
                Errorcode = -1,
                LastStepID = 0,
                Errormessage = $"Couldn't start the deployment on the asset: {exception.Message} Credential: ({package.CredShowName}).",
                IsVisible = package.IsVisible,
                Executor = package.Executor,
                ScheduleName = package.ScheduleName,
                Destination = package.Destination,
                RunMode = (int)package.ExecutionMode,
            };
            DeploymentConfig.EndDeployment(package, db, scanConfig, dateTimeService);
            DeploymentConfig.WriteDeploymentLog(log, db, dateTimeService);
            DeploymentConfig.ServiceReset(package, log, scanConfig);
        }
    }
}
