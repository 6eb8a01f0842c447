/*
 * Runs the deployment queue monitor on a fixed poll while the cached license allows deployment,
 * and backs off to a one-minute poll while it does not. Each run checks the license, blocks on
 * DeploymentWorker.StartPackageQueueMonitor, and then sets the next interval through SetInterval.
 */
using PrineMex.BL;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.Jobs;
using System;
using System.Diagnostics.CodeAnalysis;
using PrineMex.Utilities.License.Permissions;
using PrineMex.Deployment;

namespace PrineMex.Jobs
{
    public class DeploymentProcessJob : JobDefinition
    {
        private static readonly TimeSpan deploymentProcessJobTimeSpan = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan deploymentProcessJobInvalidLicenseTimeSpan = TimeSpan.FromMinutes(1);

        private readonly IScanConfig scanConfig;
        private readonly IDB db;
        private readonly IDateTimeService dateTimeService;

        public DeploymentProcessJob([NotNull] IScanConfig scanConfig, [NotNull] IDB db, [NotNull] IDateTimeService dateTimeService)
            : base(deploymentProcessJobTimeSpan, null, true)
        {
            this.scanConfig = scanConfig ?? throw new ArgumentNullException("scanConfig");
            this.db = db ?? throw new ArgumentNullException("db");
            this.dateTimeService = dateTimeService ?? throw new ArgumentNullException("dateTimeService");
            TriggerOnStartup = true;
        }

        public override void Execute(JobExecutionResultEventArgs e)
        {
            // The license is checked on every run, so a change takes effect at the next poll:
            // losing it moves the interval from 500 ms to one minute, and regaining it moves it
            // back.
            if (((IDeploymentPermission)scanConfig.LicenseCache.License).IsDeploymentAllowed())
            {
                // Waited for, so one monitor runs at a time: it returns when no package is left to watch.
                DeploymentWorker.StartPackageQueueMonitor(db, scanConfig, dateTimeService).GetAwaiter().GetResult();
                // GetResult rethrows a failure of the monitor task directly, so this SetInterval
                // is skipped and the interval is left as it was.
                SetInterval(e, deploymentProcessJobTimeSpan);
            }
            else
            {
                SetInterval(e, deploymentProcessJobInvalidLicenseTimeSpan); 
            }
        }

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
