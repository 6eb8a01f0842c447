/*
 * Polls the shared package deployment queues held in scanConfig and hands work to the injected
 * PackageDeployer whenever the schedule list has entries and the license allows deployment. Each
 * run counts PackageScheduleList under its lock, then checks the license, then either deploys or
 * only logs. It then picks the next polling interval: 500 ms when licensed, one minute when not.
 */
using Ralvorix.Scanning;
using PrineMex.BL;
using PrineMex.BL.Deployment;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.Jobs;
using System;
using System.Diagnostics.CodeAnalysis;
using PrineMex.Deployment;
using PrineMex.Utilities.License.Permissions;

namespace PrineMex.Jobs
{
    public class DeploymentDeployerJob : JobDefinition
    {
        private static readonly TimeSpan deploymentDeployerJobTimeSpan = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan deploymentDeployerJobInvalidLicenseTimeSpan = TimeSpan.FromMinutes(1);

        private readonly IScanConfig scanConfig;
        private readonly IDB db;
        private readonly IFolderConnecter folderConnecter;
        private readonly IDateTimeService dateTimeService;
        private readonly PackageDeployer packageDeployer;

        public DeploymentDeployerJob([NotNull] IScanConfig scanConfig, [NotNull] IDB db, [NotNull] IFolderConnecter folderConnecter, [NotNull] IDateTimeService dateTimeService,
            [NotNull] PackageDeployer packageDeployer)
            : base(deploymentDeployerJobTimeSpan, null, true)
        {
            this.scanConfig = scanConfig ?? throw new ArgumentNullException("scanConfig");
            this.db = db ?? throw new ArgumentNullException("db");
            this.folderConnecter = folderConnecter ?? throw new ArgumentNullException("folderConnecter");
            this.dateTimeService = dateTimeService ?? throw new ArgumentNullException("dateTimeService");
            this.packageDeployer = packageDeployer ?? throw new ArgumentNullException("packageDeployer");
            TriggerOnStartup = true;
        }

        public override void Execute(JobExecutionResultEventArgs e)
        {
            PackageDeploymentQueues queues = scanConfig.PackageDeploymentQueues;
            int num = 0;
            // The count is read under the same lock other users of PackageDeploymentQueues take.
            // The lock is released before deploying, so the count is only a snapshot and the list
            // may change before CheckPackageDeployer reads it.
            lock (queues.PackageScheduleListLock)
            {
                num = queues.PackageScheduleList.Count;
            }

            // The cast throws InvalidCastException if the cached license does not implement
            // IDeploymentPermission.
            if (((IDeploymentPermission)scanConfig.LicenseCache.License).IsDeploymentAllowed())
            {
                if (num > 0)
                {
                    packageDeployer.CheckPackageDeployer(db, scanConfig, folderConnecter, dateTimeService);
                }

                SetInterval(e, deploymentDeployerJobTimeSpan);
            }
            else
            {
                // With an empty list nothing is logged, so an unlicensed idle service stays quiet;
                // with, say, 2 queued packages, each unlicensed run logs once.
                if (num > 0)
                {
                    global::PrineMex.Logging.Logger.Info("Trying to deploy with invalid license");
                }
      
                SetInterval(e, deploymentDeployerJobInvalidLicenseTimeSpan); 
            }
        }

        /// <summary>
        /// Only a change of interval writes Interval and sets ReturnStatus to Success; when the
        /// ticks already match, e is left untouched.
        /// </summary>
        private void SetInterval(JobExecutionResultEventArgs e, TimeSpan timeSpan)
        {
            if (Interval.Ticks == timeSpan.Ticks)
            {
                return;
            }
            e.ReturnStatus = JobReturnStatus.Success;
            Interval = timeSpan;
        }
    }
}
