/*
 * Polls for deployment rule schedules through DeploymentRuleProcessor's overdue-schedule
 * processing, every 500 ms while deployment is licensed and every minute while it is not. The job
 * passes its db, scanConfig and dateTimeService through unchanged and keeps no state of its own
 * beyond the interval it last chose.
 */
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
    public class DeploymentScheduleJob : JobDefinition
    {
        private static readonly TimeSpan deploymentScheduleOverdueTimeSpan = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan deploymentScheduleOverdueInvalidLicenseTimeSpan = TimeSpan.FromMinutes(1);

        private readonly IScanConfig scanConfig;
        private readonly IDB db;
        private readonly IDateTimeService dateTimeService;

        public DeploymentScheduleJob([NotNull] IScanConfig scanConfig, [NotNull] IDB db, [NotNull] IDateTimeService dateTimeService)
            : base(deploymentScheduleOverdueTimeSpan, null, true)
        {
            this.scanConfig = scanConfig ?? throw new ArgumentNullException("scanConfig");
            this.db = db ?? throw new ArgumentNullException("db");
            this.dateTimeService = dateTimeService ?? throw new ArgumentNullException("dateTimeService");
            TriggerOnStartup = true;
        }

        public override void Execute(JobExecutionResultEventArgs e)
        {
            if (((IDeploymentPermission)scanConfig.LicenseCache.License).IsDeploymentAllowed())
            {
                // Blocks until the async processing completes; an exception surfaces unwrapped
                // rather than as an AggregateException, and the following SetInterval is then
                // skipped.
                RuleProcessor.ProcessDeploymentRuleScheduleOverdueInternalAsync(db, scanConfig, dateTimeService).GetAwaiter().GetResult();
                SetInterval(e, deploymentScheduleOverdueTimeSpan);
            }
            else
            {
                SetInterval(e, deploymentScheduleOverdueInvalidLicenseTimeSpan);   
            }
        }

        /// <summary>
        /// Ticks are compared so that an unchanged interval is a no-op; only a switch between the
        /// two periods writes Interval and marks e as Success.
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
