/*
 * Polls DeploymentRuleProcessor for rules whose repeat interval has come due, passing the injected
 * IAssetFactory along with db, scanConfig and dateTimeService. While the license allows deployment
 * it polls every 500 ms. Otherwise it skips the processing and polls once a minute until the
 * license check passes again.
 */
using Ralvorix.Scanning;
using PrineMex.BL;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.Jobs;
using System;
using System.Diagnostics.CodeAnalysis;
using PrineMex.Utilities.License.Permissions;
using RuleProcessor = DeploymentRuleProcessor;

namespace PrineMex.Jobs
{
    public class DeploymentScheduleStarterJob : JobDefinition
    {
        private static readonly TimeSpan deploymentScheduleStarterJobTimeSpan = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan deploymentScheduleStarterJobInvalidLicenseTimeSpan = TimeSpan.FromMinutes(1);

        private readonly IScanConfig scanConfig;
        private readonly IDB db;
        private readonly IDateTimeService dateTimeService;
        /// <summary>
        /// Used only as an argument to ProcessDeploymentRuleRepeatIntervalOverdueInternalAsync; the
        /// constructor rejects null for it as it does for the other dependencies.
        /// </summary>
        private readonly IAssetFactory assetFactory;

        public DeploymentScheduleStarterJob([NotNull] IScanConfig scanConfig, [NotNull] IDB db, [NotNull] IDateTimeService dateTimeService, [NotNull] IAssetFactory assetFactory)
            : base(deploymentScheduleStarterJobTimeSpan, null, true)
        {
            this.scanConfig = scanConfig ?? throw new ArgumentNullException("scanConfig");
            this.db = db ?? throw new ArgumentNullException("db");
            this.dateTimeService = dateTimeService ?? throw new ArgumentNullException("dateTimeService");
            this.assetFactory = assetFactory ?? throw new ArgumentNullException("assetFactory");
            TriggerOnStartup = true;
        }

        public override void Execute(JobExecutionResultEventArgs e)
        {
            // The cast to IDeploymentPermission throws if the cached license object does not
            // implement it, which ends the run before any interval change.
            if (((IDeploymentPermission)scanConfig.LicenseCache.License).IsDeploymentAllowed())
            {
                RuleProcessor.ProcessDeploymentRuleRepeatIntervalOverdueInternalAsync(db, scanConfig, dateTimeService, assetFactory).GetAwaiter().GetResult();
                SetInterval(e, deploymentScheduleStarterJobTimeSpan);
            }
            else
            {
                SetInterval(e, deploymentScheduleStarterJobInvalidLicenseTimeSpan);  
            }
        }

        /// <summary>
        /// Example: when licensed at 500 ms and still licensed, the ticks match and nothing
        /// changes. Once unlicensed, Interval becomes one minute and e.ReturnStatus is set to
        /// Success.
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
