/*
 * Calls the static PackageDeployer.DeploymentWaitForDeployer once a second while deployment is
 * licensed, and once a minute while it is not. Unlike the other deployment jobs shown, it needs no
 * database, and its constructor leaves TriggerOnStartup unset.
 */
using PrineMex.BL;
using PrineMex.Utilities;
using PrineMex.Utilities.Jobs;
using System;
using System.Diagnostics.CodeAnalysis;
using PrineMex.Utilities.License.Permissions;
using PrineMex.Deployment;

namespace PrineMex.Jobs
{
    public class DeploymentWaitForDeployerJob : JobDefinition
    {
        /// <summary>
        /// This one-second period is twice the 500 ms period the other deployment jobs use.
        /// </summary>
        private static readonly TimeSpan deploymentWaitForDeployerJobTimeSpan = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan deploymentWaitForDeployerJobInvalidLicenseTimeSpan = TimeSpan.FromMinutes(1);

        private readonly IScanConfig scanConfig;
        private readonly IDateTimeService dateTimeService;

        public DeploymentWaitForDeployerJob([NotNull] IScanConfig scanConfig, [NotNull] IDateTimeService dateTimeService) : base(deploymentWaitForDeployerJobTimeSpan, null, true)
        {
            this.scanConfig = scanConfig ?? throw new ArgumentNullException("scanConfig");
            this.dateTimeService = dateTimeService ?? throw new ArgumentNullException("dateTimeService");
        }

        public override void Execute(JobExecutionResultEventArgs e)
        {
            if (((IDeploymentPermission)scanConfig.LicenseCache.License).IsDeploymentAllowed())
            {
                // The call is synchronous and static, so nothing from this instance reaches it
                // besides scanConfig and dateTimeService.
                PackageDeployer.DeploymentWaitForDeployer(scanConfig, dateTimeService);
                SetInterval(e, deploymentWaitForDeployerJobTimeSpan);
            }
            else
            {
                SetInterval(e, deploymentWaitForDeployerJobInvalidLicenseTimeSpan);
            }
        }

        /// <summary>
        /// Leaves e untouched when the interval is unchanged.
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
