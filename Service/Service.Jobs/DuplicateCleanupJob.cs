/*
 * Runs the duplicate cleanup as a scheduled job that starts with an hourly interval and is also
 * set to trigger at startup. A run is skipped while the system is in first-run mode or the license
 * has no feature access. Otherwise the job adapts its interval to the result: it stays hourly
 * while records are still being cleaned and drops to daily once a run cleans nothing.
 */
using PrineMex.BL;
using PrineMex.IBL.DatabaseCleaning;
using PrineMex.IBL.Helper;
using PrineMex.Utilities.Jobs;
using System;
using System.Diagnostics;

namespace Service.Jobs
{
    public class DuplicateCleanupJob : JobDefinition
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IDuplicatesCleanup _duplicateCleanup;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IFirstRunHelper _firstRunHelper;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IScanConfig _scanConfig;

        public DuplicateCleanupJob(IDuplicatesCleanup duplicateCleanup, IFirstRunHelper firstRunHelper, IScanConfig scanConfig) : base(TimeSpan.FromHours(1))
        {
            _duplicateCleanup = duplicateCleanup ?? throw new ArgumentNullException(nameof(duplicateCleanup));
            _firstRunHelper = firstRunHelper ?? throw new ArgumentNullException(nameof(firstRunHelper));
            _scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
            TriggerOnStartup = true;
        }

        public override void Execute(JobExecutionResultEventArgs e)
        {
            if (_firstRunHelper.IsSystemInFirstRunMode() || !_scanConfig.LicenseCache.License.HasAccessToFeatures())
            {
                // Returning here leaves Interval unchanged, so skipped runs keep the previous
                // schedule.
                return;
            }

            int recordsCleaned = _duplicateCleanup.CleanUp();
            // For example, 0 records cleaned sets the next run one day out, while 12 records keep
            // it at one hour.
            Interval = recordsCleaned == 0 ? TimeSpan.FromDays(1) : TimeSpan.FromHours(1);
        }
    }
}
