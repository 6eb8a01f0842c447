/*
 * Runs the scan server's recurring database cleanup as an endless loop. Once per 24-hour schedule
 * slot it opens one connection, records which directory domains cannot be reached, starts user and
 * group cleanups on background threads, and then runs a fixed sequence of retention, deactivation
 * and removal steps. Each step reads its enable flag and retention from this server's cached
 * settings row, a feature toggle, an app setting or a constant, and most steps catch and log their
 * own errors. Every path that deletes whole assets goes through DeleteAssetList, which clears
 * platform rows, logs and fingerprints before the tblAssets rows. After a pass, memory is
 * collected and the loop polls until the next slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Ralvorix.EF.Toolkit;
using Ralvorix.FeatureToggles;
using Ralvorix.Scanning;
using PrineMex.BL;
using PrineMex.BL.Credentials;
using PrineMex.DL;
using PrineMex.DL.Toolkit;
using PrineMex.DL.Repositories.Azure;
using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Domain.HyperV;
using PrineMex.Domain.WindowsCluster;
using PrineMex.IBL;
using PrineMex.IBL.ActiveDirectory;
using PrineMex.IBL.AzureAd;
using PrineMex.IBL.DatabaseCache;
using PrineMex.IBL.ExtendedDisplay;
using PrineMex.IBL.Recognition;
using PrineMex.IBL.UniTables;
using PrineMex.IDL.AssetChangeLog;
using PrineMex.IDL.Recognition;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.ELinq;
using PrineMex.Utilities.Strings;
using Utils = PrineMex.Utilities.Utils;
using PrineMex.Logging;
using PrineMex.Interfaces;
using PrineMex.Utilities.ManagedScannersIds.Abstraction;
using PrineMex.IBL.AutoUpdater;
using PrineMex.Domain.AutoUpdater;
using PrineMex.IBL.HyperV;
using PrineMex.IBL.WindowsCluster;
using PrineMex.Utilities.ManagedScannersIds;
using PrineMex.AdCleanup;

/// <summary>
/// Implements ICleanup. The only state beyond the injected collaborators is the schedule. Per-pass
/// data such as the connection, the settings row and the unavailable-domain table lives in CleanUp
/// and is passed down as arguments. DeleteByAssetUnique, DeleteAssetList and RemoveMachinesNotInAd
/// are public and take the connection from their caller.
/// </summary>
internal sealed class CleanupService : ICleanup
{
    /// <summary>
    /// Anchored to the database time at construction with a 24-hour period. CleanUp passes the end
    /// time of each pass to GetNextSchedule to decide how long to wait.
    /// </summary>
    private readonly Schedule _schedule;
    /// <summary>
    /// Used once per pass, after all steps, to force a full collection.
    /// </summary>
    private readonly IMemoryHelper _memoryHelper;
    /// <summary>
    /// Supplies the cached settings row for this server, the SQL date expressions used in filters,
    /// the server count, this server's name, the switches for log shrinking and extended display
    /// scanning, and the shared NT log message cache with its lock.
    /// </summary>
    private readonly IScanConfig _scanConfig;
    /// <summary>
    /// Raw SQL access. Most steps use it directly on the connection opened in CleanUp. A few calls,
    /// such as the checkpoint and shrink statements, are made without passing that connection.
    /// </summary>
    private readonly IDB _db;
    /// <summary>
    /// Directory access covers domain reachability in SetUnavailableDomains, existence and disabled
    /// checks for computer accounts, and the reference refresh in ResetReferencesInAd. Each of
    /// these calls receives the unavailable-domain table.
    /// </summary>
    private readonly IActiveDirectory _activeDirectory;
    /// <summary>
    /// Removes cluster logs by age, by node, by guest and by cluster. It is used both by the
    /// age-based step and by DeleteAssetList.
    /// </summary>
    private readonly IWindowsClusterLogManager _windowsClusterLogManager;
    /// <summary>
    /// Removes Hyper-V logs by age, by asset and by guest. It is used both by the age-based step
    /// and by DeleteAssetList.
    /// </summary>
    private readonly IHyperVLogManager _hyperVLogManager;
    /// <summary>
    /// Lists and removes whole clusters in RemoveWindowsClustersWithoutNodes.
    /// </summary>
    private readonly IWindowsClusterManager _windowsClusterManager;
    /// <summary>
    /// Looks up, unlinks and removes cluster nodes while assets are being deleted.
    /// </summary>
    private readonly IWindowsClusterNodeManager _windowsClusterNodeManager;
    /// <summary>
    /// Removes Hyper-V guest assets by id, removes Asset Radar assets, and finds Asset Radar assets
    /// not seen since a cutoff.
    /// </summary>
    private readonly IAssetManager _assetManager;
    /// <summary>
    /// Finds and removes the Hyper-V guest rows of assets being deleted.
    /// </summary>
    private readonly IHyperVGuestManager _hyperVGuestManager;
    /// <summary>
    /// Passed on to the background user cleanup.
    /// </summary>
    private readonly IAssetUserRelationManager _assetUserRelationManager;
    /// <summary>
    /// Supplies the user domains probed in SetUnavailableDomains and is passed to the background
    /// user cleanup.
    /// </summary>
    private readonly IAdUserManager _adUserManager;
    /// <summary>
    /// Passed on to the background group cleanup.
    /// </summary>
    private readonly IAdGroupManager _adGroupManager;
    /// <summary>
    /// Removes old Asset Radar device logs by day count.
    /// </summary>
    private readonly IAssetRadarManager _assetRadarManager;
    /// <summary>
    /// Creates contexts from the pass's connection. Most steps create one context, use it and
    /// dispose it before returning. The directory and Azure AD removal steps create one context per
    /// asset.
    /// </summary>
    private readonly IDbContextFactory _dbContextFactory;
    /// <summary>
    /// Provides two clocks. The database time is used by the schedule, the wait loop and most
    /// cutoffs computed in .NET. UTC time is used only by the SCCM step.
    /// </summary>
    private readonly IDateTimeService _dateTimeService;
    /// <summary>
    /// Each of the three recognition repositories removes old unlinked records through
    /// RemoveOldAndUnlinked. The fingerprint repository also removes old HUA records.
    /// </summary>
    private readonly IDeviceFingerPrintRepository _deviceFingerPrintRepository;
    private readonly IDeviceRecognitionRepository _deviceRecognitionRepository;
    private readonly ISystemRecognitionQueueRepository _systemRecognitionQueueRepository;
    /// <summary>
    /// Runs the Azure AD device, user and group cleanups, and deletes the Azure AD device rows of
    /// deleted assets.
    /// </summary>
    private readonly IAzureAdManager _azureAdManager;
    /// <summary>
    /// Removes auto-update links whose status is Installed.
    /// </summary>
    private readonly IAsServerAutoUpdateManager _asServerAutoUpdateManager;
    /// <summary>
    /// Checks for and removes change log rows older than a cutoff.
    /// </summary>
    private readonly IAssetChangeLogRepository _assetChangeLogRepository;
    /// <summary>
    /// Deletes local installation notifications. No cutoff is passed from this class.
    /// </summary>
    private readonly ILocalInstallationNotificationManager _localInstallationNotificationManager;
    /// <summary>
    /// Sets the custom state of many assets in one call during Asset Radar deactivation.
    /// </summary>
    private readonly IAssetCustomManager _assetCustomManager;
    /// <summary>
    /// Removes either all extended display data or only the unlinked data, depending on the
    /// scanning switch.
    /// </summary>
    private readonly IExtendedDisplayManager _extendedDisplayManager;
    /// <summary>
    /// Removes expired LAPS credentials using a day count.
    /// </summary>
    private readonly ILapsCredentialManager _lapsCredentialManager;
    /// <summary>
    /// Cleans the uni tables using a day count.
    /// </summary>
    private readonly IUniTableManager _uniTableManager;

    public CleanupService(
        IMemoryHelper memoryHelper,
        IScanConfig scanConfig,
        IDB db,
        IActiveDirectory activeDirectory,
        IWindowsClusterLogManager windowsClusterLogManager,
        IHyperVLogManager hyperVLogManager,
        IWindowsClusterManager windowsClusterManager,
        IWindowsClusterNodeManager windowsClusterNodeManager,
        IAssetManager assetManager,
        IHyperVGuestManager hyperVGuestManager,
        IAssetUserRelationManager assetUserRelationManager,
        IAdUserManager adUserManager,
        IAdGroupManager adGroupManager,
        IAssetRadarManager assetRadarManager,
        IDbContextFactory dbContextFactory,
        IDateTimeService dateTimeService,
        IAssetCustomManager assetCustomManager,
        IDeviceFingerPrintRepository deviceFingerPrintRepository,
        IDeviceRecognitionRepository deviceRecognitionRepository,
        ISystemRecognitionQueueRepository systemRecognitionQueueRepository,
        IAzureAdManager azureAdManager,
        IAsServerAutoUpdateManager asServerAutoUpdateManager,
        IAssetChangeLogRepository assetChangeLogRepository,
        ILocalInstallationNotificationManager localInstallationNotificationManager,
        IExtendedDisplayManager extendedDisplayManager,
        ILapsCredentialManager lapsCredentialManager,
        IUniTableManager uniTableManager)
    {
        // Every dependency is required. A null argument throws here and names the parameter,
        // instead of failing later inside one of the cleanup steps.
        _memoryHelper = memoryHelper ?? throw new ArgumentNullException(nameof(memoryHelper));
        _scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _activeDirectory = activeDirectory ?? throw new ArgumentNullException(nameof(activeDirectory));
        _windowsClusterLogManager = windowsClusterLogManager ?? throw new ArgumentNullException(nameof(windowsClusterLogManager));
        _hyperVLogManager = hyperVLogManager ?? throw new ArgumentNullException(nameof(hyperVLogManager));
        _windowsClusterManager = windowsClusterManager ?? throw new ArgumentNullException(nameof(windowsClusterManager));
        _windowsClusterNodeManager = windowsClusterNodeManager ?? throw new ArgumentNullException(nameof(windowsClusterNodeManager));
        _assetManager = assetManager ?? throw new ArgumentNullException(nameof(assetManager));
        _hyperVGuestManager = hyperVGuestManager ?? throw new ArgumentNullException(nameof(hyperVGuestManager));
        _assetUserRelationManager = assetUserRelationManager ?? throw new ArgumentNullException(nameof(assetUserRelationManager));
        _adUserManager = adUserManager ?? throw new ArgumentNullException(nameof(adUserManager));
        _adGroupManager = adGroupManager ?? throw new ArgumentNullException(nameof(adGroupManager));
        _assetRadarManager = assetRadarManager ?? throw new ArgumentNullException(nameof(assetRadarManager));
        _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
        _dateTimeService = dateTimeService ?? throw new ArgumentNullException(nameof(dateTimeService));
        _assetCustomManager = assetCustomManager ?? throw new ArgumentNullException(nameof(assetCustomManager));
        _deviceFingerPrintRepository = deviceFingerPrintRepository ?? throw new ArgumentNullException(nameof(deviceFingerPrintRepository));
        _deviceRecognitionRepository = deviceRecognitionRepository ?? throw new ArgumentNullException(nameof(deviceRecognitionRepository));
        _systemRecognitionQueueRepository = systemRecognitionQueueRepository ?? throw new ArgumentNullException(nameof(systemRecognitionQueueRepository));
        _azureAdManager = azureAdManager ?? throw new ArgumentNullException(nameof(azureAdManager));
        _asServerAutoUpdateManager = asServerAutoUpdateManager ?? throw new ArgumentNullException(nameof(asServerAutoUpdateManager));
        _assetChangeLogRepository = assetChangeLogRepository ?? throw new ArgumentNullException(nameof(assetChangeLogRepository));
        _localInstallationNotificationManager = localInstallationNotificationManager ?? throw new ArgumentNullException(nameof(localInstallationNotificationManager));
        _extendedDisplayManager = extendedDisplayManager ?? throw new ArgumentNullException(nameof(extendedDisplayManager));
        _lapsCredentialManager = lapsCredentialManager ?? throw new ArgumentNullException(nameof(lapsCredentialManager));
        _uniTableManager = uniTableManager ?? throw new ArgumentNullException(nameof(uniTableManager));

        // The schedule is anchored to the database clock at construction and repeats every 24
        // hours. The wait loop in CleanUp compares against this schedule, so the first cleanup
        // runs immediately and later runs follow the daily period.
        _schedule = Schedule.CreateSchedule(_dateTimeService.GetDatabaseDateTime().Ticks,
            new TimeSpan(24, 0, 0).Ticks, 0, 0);
    }

    /// <summary>
    /// Meant to be called once, because it blocks forever. A step that catches its own errors
    /// affects only itself. An exception that escapes a step ends the remaining steps of that pass.
    /// In both cases the loop still reaches the collection and the wait, so the next pass runs on
    /// schedule.
    /// </summary>
    public void CleanUp()
    {
        // This loop never ends. Each pass runs one full cleanup and then waits for the next
        // scheduled time, so it is meant to run on a dedicated thread.
        while (true)
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Starting cleanup");
            try
            {
                // One connection is used per pass and is disposed when the pass ends, even after a
                // failure, so each pass starts with a new connection. Every step below receives
                // this same connection.
                using (IDbConnection conn = _db.NewDbConnection())
                {
                    _db.OpenConn(conn);
                    // Every enable flag and day count passed to the steps comes from this row, and
                    // the same reference is used for the whole pass.
                    // SetMachinesNotUsedForLongToNonActive is the one step that reads the server
                    // cache again.
                    ITsysASServersCachedRow asServerCacheRow = _scanConfig.TsysAsServersCache.ThisServer;

                    // Domain names are keys in lower case, and the values are unused. Any step
                    // that finds a row's domain in this table skips that row, so assets in
                    // unreachable domains are never deactivated or deleted because of a failed
                    // directory lookup.
                    Hashtable unavailableDomainsList = new Hashtable();
                    // This must run before the directory steps below, because they all read the
                    // same table.
                    SetUnavailableDomains(unavailableDomainsList, conn);
                    // The threads are created inside this try. A failure while starting them, or
                    // in any step, is therefore caught by the inner handler rather than the outer
                    // one.
                    try
                    {
                        // The user and group cleanups run on background threads alongside the
                        // asset steps. They share the unavailable-domain table, which is not
                        // modified after SetUnavailableDomains returns. IsBackground lets the
                        // process exit without waiting for them.
                        Thread threadAdUserCleanup = new Thread(new AdUserCleanup(_db, asServerCacheRow, _activeDirectory, _adUserManager, _assetUserRelationManager, unavailableDomainsList).Cleanup);
                        threadAdUserCleanup.IsBackground = true;
                        threadAdUserCleanup.Start();
                        Thread threadAdGroupCleanup = new Thread(new AdGroupCleanup(_db, asServerCacheRow, _activeDirectory, _adGroupManager, unavailableDomainsList).Cleanup);
                        threadAdGroupCleanup.IsBackground = true;
                        threadAdGroupCleanup.Start();
                        // Removal runs before the deactivation steps, so assets deleted here are
                        // not deactivated first.
                        RemoveMachinesNotInAd(conn, unavailableDomainsList, asServerCacheRow.RMADCOMP);
                        // Each directory step returns at once when its flag is false. Each of them
                        // skips rows whose domain is in the unavailable table before contacting
                        // the directory.
                        ResetReferencesInAd(conn, unavailableDomainsList, asServerCacheRow.REFRADCOMP);
                        SetMachinesNotInAdToNonActive(conn, unavailableDomainsList, asServerCacheRow.NAADCOMP);
                        // A day count of zero or less turns this step off even when the NACOMP
                        // flag is set.
                        SetMachinesNotUsedForLongToNonActive(conn, asServerCacheRow.NACOMP, asServerCacheRow.NACOMPDAYS > 0);
                        // Disabled computers are removed before they are deactivated, so assets
                        // deleted here are no longer in tblAssets when
                        // SetDisabledMachinesToNonActive runs its query.
                        RemoveMachinesDisabledInAd(conn, unavailableDomainsList, asServerCacheRow.RMDICOMP);
                        SetDisabledMachinesToNonActive(conn, unavailableDomainsList, asServerCacheRow.NADICOMP);
                        // Reads DELHIST and DELHISTDAYS from the row itself.
                        DeleteOldHistory(asServerCacheRow, conn);
                        // The remaining age-based steps get a day count and a flag that is true
                        // only for a positive count. For example, a DELDEPLOYMENTLOGDAYS of 0 or
                        // -5 skips deployment log cleanup, and 30 removes entries older than 30
                        // days.
                        RemoveOldDeploymentLogs(asServerCacheRow.DELDEPLOYMENTLOGDAYS, conn, asServerCacheRow.DELDEPLOYMENTLOGDAYS > 0);
                        // The cutoff here is taken from UTC time, while most other steps use the
                        // database clock or a SQL date condition. For example, with 30 days the
                        // cutoff is the current UTC time minus 30 days.
                        RemoveOldSccmData(conn, _dateTimeService.GetUtcDateTime().AddDays(-asServerCacheRow.DelSccmDataDays), asServerCacheRow.DELSCCMCOMP, asServerCacheRow.DelSccmDataDays > 0);
                        // Reads DELCOMP and DELCOMPDAYS from the row itself. It needs both the
                        // flag and a positive day count.
                        RemoveMachinesNotSeenForLong(conn, asServerCacheRow);
                        // Old event rows are removed before RemoveUnreferencedLogMessages, so messages
                        // orphaned by this delete are cleared in the same pass.
                        RemoveOldLogEvents(asServerCacheRow.DELEVENTDAYS, conn, asServerCacheRow.DELEVENTDAYS > 0);
                        RemoveUnreferencedLogMessages(conn);
                        // Error log retention uses DELSYSLOGDAYS. The logon step below uses
                        // DELLOGONINFO for both of its logon tables.
                        RemoveOldLogErrors(asServerCacheRow.DELSYSLOGDAYS, conn, asServerCacheRow.DELSYSLOGDAYS > 0);
                        RemoveOldUserLogons(asServerCacheRow.DELLOGONINFO, conn, asServerCacheRow.DELLOGONINFO > 0);
                        RemoveOldAssetUptimes(asServerCacheRow.DELUptimeDays, conn, asServerCacheRow.DELUptimeDays > 0);
                        RemoveOldAssetConfigChanges(asServerCacheRow.DelConfigurationLogDays, conn, asServerCacheRow.DelConfigurationLogDays > 0);
                        RemoveOldAssetLogins(asServerCacheRow.DelLoginLogDays, conn, asServerCacheRow.DelLoginLogDays > 0);
                        // The server name from the scan configuration limits counter cleanup to
                        // the assets this server scans.
                        RemoveOldAssetPerformanceCounters(asServerCacheRow.DelPerformanceCounterDays, _scanConfig.ThisServer, conn, asServerCacheRow.DelPerformanceCounterDays > 0);
                        // The cluster and Hyper-V log steps are enabled for any non-zero count,
                        // not only positive ones, so -1 reaches their remove-all branch.
                        RemoveOldWindowsClusterLogs(asServerCacheRow.DelWindowsClusterLogsDays, conn, asServerCacheRow.DelWindowsClusterLogsDays != 0);
                        RemoveOldHyperVLogs(asServerCacheRow.DelHyperVLogsDays, conn, asServerCacheRow.DelHyperVLogsDays != 0);
                        // RemoveOldAssetRadarAssetLogs, RemoveUnusedUniLogs and
                        // RemoveExpiredLapsCredentials have no handler of their own. An exception
                        // from any of them reaches the catch below and skips every later step of
                        // the pass.
                        RemoveOldAssetRadarAssetLogs(asServerCacheRow.DelAssetRadarLogDays, conn, asServerCacheRow.DelAssetRadarLogDays > 0);
                        RemoveUnusedUniLogs(asServerCacheRow.UniTableCleanupDays, conn, asServerCacheRow.UniTableCleanupDays > 0);
                        // Reads its Asset Radar flags and day counts from the row itself.
                        CleanUpAssetRadarAssets(asServerCacheRow, conn);
                        RemoveExpiredLapsCredentials(asServerCacheRow.DelLapsDays, conn, asServerCacheRow.DelLapsDays > 0);
                        // Log shrinking follows the bulk deletes above. Deletes made by the steps
                        // after it are not followed by a shrink in this pass.
                        DoShrinkLog(conn);
                        // Reads all Azure AD options from the row inside the method, behind the
                        // Graph scanning toggle.
                        DeleteOldAzureAdDevices(asServerCacheRow, conn);
                        // None of the steps from here on takes a flag from the caller. Their
                        // retention is fixed in code, read from an app setting, read from the row
                        // inside the step, or based on version and status data.
                        RemoveOldAssetChangeLogs(conn);
                        RemoveOldScanHistory(asServerCacheRow, conn);
                        RemoveOldCheckedNotifications(conn);
                        RemoveOldEventChecks(conn);
                        RemoveOldNotifications(conn);
                        RemoveOldUpdates(conn);
                        RemoveAutoUpdateLinksForAsServer();
                        RemoveOldUpdateHistory(conn);
                        // RemoveUnlinkedRecognitionData and RemoveExtendedDisplayData have no
                        // handler of their own. An exception in either one skips the joins below
                        // and is logged by the catch.
                        RemoveUnlinkedRecognitionData(conn);
                        RemoveOldLocalInstallationNotifications(conn);
                        RemoveUnusedCmdbTypes(conn);

                        // Runs last among the steps and checks a feature toggle and the scanning
                        // switch itself.
                        RemoveExtendedDisplayData(conn);

                        // The joins keep a new cleanup pass from starting while the previous user
                        // or group threads are still running. They are reached only when every
                        // step above returns without throwing.
                        threadAdUserCleanup.Join();
                        threadAdGroupCleanup.Join();
                    }
                    catch (Exception e)
                    {
                        // Any exception from a step that does not catch its own errors ends the
                        // rest of this pass. It is logged here, and the loop still waits and tries
                        // again on schedule.
                        Logger.Info(e, "CLEANUP ");
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the step sequence, such as opening the connection or
                // building the domain table, so the loop still reaches the wait.
                Logger.Info(e, "CLEANUP");
            }
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Finishing cleanup operations");
            // A full garbage collection is forced after each pass, because the steps load many
            // DataTables and contexts.
            _memoryHelper.ForceGarbageCollector();
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup complete");
            // now is taken once after the pass and is not refreshed inside the loop. Each poll
            // therefore asks for the next time after the same moment and compares it with a fresh
            // database time.
            long now = _dateTimeService.GetDatabaseDateTime().Ticks;
            long time;
            // The loop polls every 5 minutes (300000 ms) and exits once the next scheduled time
            // computed from the pass's end time is no longer ahead of the database clock. For
            // example, a pass ending at 02:10 with a schedule anchored at 02:00 waits until about
            // 02:00 the next day.
            do
            {
                Thread.Sleep(300000);
                time = _schedule.GetNextSchedule(now);
            } while (time >= _dateTimeService.GetDatabaseDateTime().Ticks);
        }
    }

    /// <summary>
    /// Deletes SCCM rows whose asset has not been seen, actively scanned or SCCM-scanned before the
    /// cutoff. Both the SCCM flag and a positive day count are required. The linked asset is
    /// deleted too, unless another scanner also claims it.
    /// </summary>
    private void RemoveOldSccmData(IDbConnection conn, DateTime time, bool delsccmcomp, bool delsccmcompdays)
    {
        // The caller passes the second flag as DelSccmDataDays > 0, so a zero or negative day
        // count skips the step even when DELSCCMCOMP is set.
        if (!delsccmcomp || !delsccmcompdays)
        {
            return;
        }
        // The left joins keep SCCM rows that have no asset. Their asset columns are NULL and pass
        // every IS NULL branch, so such orphaned SCCM rows are removed too. Assets whose
        // AssetUnique has the 36-character 8-4-4-4-12 hyphen layout are excluded, as are assets
        // marked PreventCleanup. All four date columns must be missing or older than @DATE.
        using (DataTable rows = _db.ExecuteDataset(conn,
            @"SELECT sa.SccmAssetId, a.AssetID, a.ScannedBy FROM tblSccmAsset sa 
                                    LEFT OUTER JOIN tblAssets a ON sa.AssetId = a.AssetID 
                                    LEFT OUTER JOIN tblAssetCustom ac ON a.AssetID = ac.AssetID 
                                    WHERE (a.AssetUnique IS NULL OR a.AssetUnique NOT LIKE '________-____-____-____-____________' )
                                    AND (a.Lastseen IS NULL OR a.Lastseen < @DATE) 
                                    AND (a.LastActiveScan IS NULL OR a.LastActiveScan < @DATE) 
                                    AND (ac.PreventCleanup IS NULL OR ac.PreventCleanup = 0)
                                    AND (sa.LastScanDate IS NULL OR sa.LastScanDate < @DATE)", _db.NewDBParameter("@DATE", time)))
        {
            // An empty result returns before any list or context is created.
            if (rows.Rows.Count < 1)
            {
                return;
            }

            List<int> assetIds = new List<int>();

            foreach (DataRow row in rows.Rows)
            {
                // Because of the left join, AssetID is DBNull when the SCCM row has no asset.
                // FixDbNullInt turns that into zero, which the check below skips.
                int sccmAssetId = Utils.FixDbNullInt(row["SccmAssetId"]);
                int assetId = Utils.FixDbNullInt(row["AssetID"]);

                Logger.LogSection(LogSection.Cleanup, LogLevel.Core,
                    $"Delete SCCM asset with Id {sccmAssetId}" +
                    $"{(assetId == 0 ? string.Empty : $" (AssetId {assetId})")}");

                // The SCCM row is deleted at once, with one statement per row, before the asset
                // decision below. It is removed even when its asset is kept.
                _db.ExecuteNonQuery(conn,
                    @"DELETE FROM tblSccmAsset WHERE SccmAssetId = " + sccmAssetId);

                if (assetId <= 0)
                {
                    continue;
                }

                // A NULL ScannedBy becomes 0, which lacks the flag tested below, so that asset is
                // queued for deletion.
                var scannedBy = (ScannedBy)Utils.FixDbNullInt(row["ScannedBy"]);

                // An asset is deleted only when the Ralvorix scanner flag is not set. Assets also
                // scanned by it lose only their SCCM row.
                if ((scannedBy & ScannedBy.Ralvorix) != ScannedBy.Ralvorix)
                {
                    assetIds.Add(assetId);
                }
            }

            // When every asset was kept or none existed, no context is created.
            if (assetIds.Count < 1)
            {
                return;
            }

            using (var dbContext = _dbContextFactory.Create(conn))
            {
                // Assets are deleted in batches of 100 so the IN lists stay bounded. For example,
                // 250 ids give batches of 100, 100 and 50. A failing batch is logged, and the
                // later batches still run.
                foreach (IList<int> assetIdSlice in assetIds.Slice(100))
                {
                    try
                    {
                        // ToList copies the slice into the List<int> that DeleteAssetList takes.
                        this.DeleteAssetList(conn, dbContext, assetIdSlice.ToList());
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "DelSccmDataDays");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only when the productivity-display feature toggle is on. With extended display scanning
    /// turned off, all extended display data is removed. Otherwise only unlinked data is removed.
    /// </summary>
    private void RemoveExtendedDisplayData(IDbConnection conn)
    {
        // When the toggle is off, no context is created and nothing is touched.
        if (!FeatureTogglesProvider.IsProductivityDisplaysEnabled)
        {
            return;
        }

        // This step builds its context from a newly constructed DbContextFactory on the pass's
        // connection.
        using (var dbContext = new DbContextFactory().Create(conn))
        {
            // The early return means the unlinked-only removal never runs after a full removal.
            if (!_scanConfig.TsysConfig.Config.IsExtendedDisplayScanningEnabled)
            {
                _extendedDisplayManager.RemoveAllExtendedDisplayData(dbContext);
                return;
            }

            _extendedDisplayManager.RemoveUnlinkedExtendedDisplayUniData(dbContext);
        }
    }

    /// <summary>
    /// Rebuilds the table of domains that must be skipped. "workgroup" is always present, so assets
    /// outside a domain are never checked against the directory.
    /// </summary>
    private void SetUnavailableDomains(Hashtable unavailableDomainsList, IDbConnection conn)
    {
        // Clearing first lets the method rebuild a table that already holds entries. CleanUp
        // passes a new table on each pass.
        unavailableDomainsList.Clear();
        unavailableDomainsList.Add("workgroup", string.Empty);

        using (var dbContext = _dbContextFactory.Create(conn))
        {
            // Only domains returned by GetAllUserDomains are probed. GetDomainCanBeContacted
            // receives the table itself, and it is the only call here that can add entries besides
            // workgroup.
            foreach (string domain in _adUserManager.GetAllUserDomains(dbContext))
            {
                // Domains already in the table, including "workgroup", are not contacted again.
                if (!unavailableDomainsList.ContainsKey(domain.ToLowerInvariant()))
                {
                    _activeDirectory.GetDomainCanBeContacted(domain, unavailableDomainsList, LogSection.Cleanup);
                }
            }
        }
    }

    /// <summary>
    /// One context serves all four removals, which run in the order shown. Each call logs its own
    /// count only when something was deleted.
    /// </summary>
    private void RemoveUnlinkedRecognitionData(IDbConnection conn)
    {
        using (var dbContext = _dbContextFactory.Create(conn))
        {
            RemoveRecognitionDataUnlinked("fingerprints", _deviceFingerPrintRepository, dbContext);
            RemoveRecognitionDataUnlinked("device recognitions", _deviceRecognitionRepository, dbContext);
            RemoveRecognitionDataUnlinked("queue items", _systemRecognitionQueueRepository, dbContext);
            // Runs after the unlinked removals, on the same context.
            RemoveOldFingerprintData(dbContext);
        }
    }

    /// <summary>
    /// Removes recognition records older than 14 days by the database clock that are not linked to
    /// anything. The count is logged only when something was deleted.
    /// </summary>
    private void RemoveRecognitionDataUnlinked(string dataName, ICanRemoveOldAndUnlinked repository, IDbContext context)
    {
        // The cutoff is recomputed for each repository call. For example, with database time T,
        // records older than T minus 14 days are candidates.
        var checkDate = _dateTimeService.GetDatabaseDateTime().AddDays(-14);
        // The return value is a count. Zero or a negative value means nothing is logged.
        var numberDeleted = repository.RemoveOldAndUnlinked(checkDate, context);

        if (numberDeleted <= 0)
        {
            return;
        }

        Logger.LogSection(LogSection.RecognitionCleanup, LogLevel.Core,
            $"Deleting {numberDeleted} old & unlinked {dataName} from DB");
    }

    /// <summary>
    /// No cutoff is passed. Which HUA records count as old is decided by RemoveOldHua, and only a
    /// positive count is logged.
    /// </summary>
    private void RemoveOldFingerprintData(IDbContext context)
    {
        var numberDeleted = _deviceFingerPrintRepository.RemoveOldHua(context);
        if (numberDeleted <= 0)
        {
            return;
        }

        Logger.LogSection(LogSection.RecognitionCleanup, LogLevel.Core,
            $"Deleting {numberDeleted} old HUA's from DB");
    }

    /// <summary>
    /// A positive day count removes logs older than that many days, and -1 removes all of them. Any
    /// other value removes nothing but still calls SaveChanges. The step also needs the enabling
    /// flag, which the caller sets for any day count but zero.
    /// </summary>
    private void RemoveOldWindowsClusterLogs(int days, IDbConnection conn, bool delWindowsClusterLogDays)
    {
        if (!delWindowsClusterLogDays)
        {
            return;
        }

        // Errors from either manager call or from SaveChanges are logged under this step's name
        // and do not reach CleanUp.
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Windows cluster logs.");

            using (var dbContext = _dbContextFactory.Create(conn))
            {
                switch (days)
                {
                    case > 0:
                        // For example, days = 30 removes logs older than 30 days, while days = -1
                        // takes the next branch and removes all logs.
                        _windowsClusterLogManager.RemoveOlderThanAndSave(days, dbContext);

                        break;
                    case -1:
                        _windowsClusterLogManager.RemoveAllAndSave(dbContext);

                        break;
                }

                dbContext.SaveChanges();
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "Cleanup Windows cluster logs.");
        }
    }

    /// <summary>
    /// The day count works as in RemoveOldWindowsClusterLogs: a positive count removes logs older
    /// than that many days, -1 removes all, and other values remove nothing.
    /// </summary>
    private void RemoveOldHyperVLogs(int days, IDbConnection conn, bool delHyperVLogDays)
    {
        if (!delHyperVLogDays)
        {
            return;
        }

        // Follows the same contract as the cluster log step, applied to the Hyper-V log manager.
        // Errors are logged and stay inside this step.
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Hyper-V logs.");

            using (var dbContext = _dbContextFactory.Create(conn))
            {
                switch (days)
                {
                    case > 0:
                        _hyperVLogManager.RemoveOlderThanAndSave(days, dbContext);

                        break;
                    case -1:
                        _hyperVLogManager.RemoveAllAndSave(dbContext);

                        break;
                }

                dbContext.SaveChanges();
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "Cleanup Hyper-V logs.");
        }
    }

    private void RemoveOldEventChecks(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Checked events");
            // Checked event rows are kept for 14 days. The join on htblscheduleinfo is passed to
            // ExecuteDelete along with the filter.
            string filter = @"datechanged < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-14);

            // ExecuteDelete receives the table, its key column, the filter text and the join. The
            // filter is plain SQL text built above, so the date comparison is evaluated by the
            // database.
            _db.ExecuteDelete(@"htbleventinfochecks", "EventCheckID", filter, conn, new JoinTable("htblscheduleinfo", "InfoID", null));
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP CHECKED EVENTS");
        }
    }

    private void RemoveOldNotifications(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup old notifications");

            // Only notifications whose expiration date is before the current date condition are
            // removed. Rows with a NULL expiration never match.
            _db.ExecuteNonQuery(conn, "DELETE FROM tblNotification WHERE ExpirationDate < " + _scanConfig.SqlRepository.GetCurrentDateCondition(0));
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP NOTIFICATIONS");
        }
    }

    private void RemoveOldCheckedNotifications(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Checked notifications");

            // Checked notifications are kept for 14 days.
            string filter = @"date < " +
                            _scanConfig.SqlRepository.GetCurrentDateCondition(-14);

            // Uses the same pattern as RemoveOldEventChecks: a fixed 14-day filter and one join
            // passed to ExecuteDelete.
            _db.ExecuteDelete(@"htblnotificationschecked", "checkid", filter, conn, new JoinTable("htblhistory", "histid", null));
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP CHECKED NOTIFICATIONS");
        }
    }

    private void RemoveOldScanHistory(ITsysASServersCachedRow asServerCacheRow, IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Scan history");

            // A positive value keeps that many days of scan history, and -1 clears the whole
            // table. Zero or any other negative value leaves history untouched.
            int scanHistoryDeletion = asServerCacheRow.ScanHistoryDays;
            if (scanHistoryDeletion > 0)
            {
                string filter = @"ScanTime < " +
                                _scanConfig.SqlRepository.GetCurrentDateCondition(-asServerCacheRow.ScanHistoryDays);
                // A positive count deletes through ExecuteDelete with a filter on ScanTime. The -1
                // branch runs one plain DELETE over the whole table.
                _db.ExecuteDelete(@"tblScanHistory", "ScanHistoryId", filter, conn);
            }
            else if (scanHistoryDeletion == -1)
            {
                _db.ExecuteNonQuery(conn, "DELETE FROM tblScanHistory");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP SCANHISTORY");
        }
    }

    /// <summary>
    /// Deletes stored update packages whose version is at or below the lowest version among all
    /// scan servers. No server still needs them. For example, with servers on 5.2 and 5.4, the 5.1
    /// and 5.2 packages are deleted and 5.3 is kept.
    /// </summary>
    private void RemoveOldUpdates(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup old updates");

            // The lowest server version is computed before the stored packages are read, so every
            // package above that version is kept.
            var currentVersion = GetLowestVersion(conn);
            // A null result means no server row held a parseable version. Nothing is deleted in
            // that case, because there is no lower bound.
            if (currentVersion == null)
            {
                return;
            }

            var lowerOrEqual = new List<string>();
            using (var versions = _db.ExecuteDataset(conn, "SELECT [Version] FROM tsysAutoUpdate"))
            {
                foreach (DataRow row in versions.Rows)
                {
                    // Rows whose version does not parse are never deleted.
                    if (Version.TryParse(row[0].ToString(), out var version) && version <= currentVersion)
                    {
                        // The stored text is kept rather than the parsed Version, so the DELETE
                        // compares against the value exactly as stored.
                        lowerOrEqual.Add(row[0].ToString());
                    }
                }
            }

            string list = string.Join(",", lowerOrEqual);
            // The joined list becomes a quoted SQL list. For example, "5.1,5.2" becomes
            // ('5.1','5.2').
            list = $"('{list.Replace(",", "','")}')";

            // One statement deletes all qualifying versions together.
            _db.ExecuteNonQuery(conn, $"DELETE FROM tsysAutoUpdate WHERE [Version] IN {list}");
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP OLD UPDATES");
        }
    }

    private void RemoveAutoUpdateLinksForAsServer()
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup installed update links to AsServer");

            // No connection or server is passed, so the manager carries out the removal on its
            // own.
            _asServerAutoUpdateManager.RemoveAllAutoUpdateLinksForServersByStatus(AutoUpdateStatus.Installed);
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP INSTALLED UPDATE LINKS TO ASSERVER");
        }
    }

    private void RemoveOldLocalInstallationNotifications(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup old local installation notifications");

            using (var context = _dbContextFactory.Create(conn))
            {
                // No cutoff is passed from here. What is removed is decided by the manager.
                _localInstallationNotificationManager.DeleteLocalInstallationNotifications(context);
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP OLD LOCAL INSTALLATION NOTIFICATIONS");
        }
    }

    /// <summary>
    /// Order within the three calls does not matter. Each one deletes only cloud-defined rows
    /// (CloudId set) that no other table references.
    /// </summary>
    private void RemoveUnusedCmdbTypes(IDbConnection conn)
    {
        RemoveUnusedCmdbAssetStates(conn);
        RemoveUnusedCmdbAssetTypes(conn);
        RemoveUnusedCmdbAssetRelationTypes(conn);
    }

    private void RemoveUnusedCmdbAssetStates(IDbConnection conn)
    {
        try
        {
            // A state is removed only when it has a CloudId and no tblAssetCustom row uses it.
            int rowsAffected = _db.ExecuteNonQuery(conn, "DELETE FROM tblState WHERE CloudId IS NOT NULL AND NOT EXISTS(SELECT 1 FROM tblAssetCustom ac WHERE ac.[State] = tblState.[State])");

            if (rowsAffected > 0)
            {
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Deleted {rowsAffected} unused cloud asset states");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP UNUSED CLOUD ASSET STATES");
        }
    }

    private void RemoveUnusedCmdbAssetRelationTypes(IDbConnection conn)
    {
        try
        {
            // A relation type is kept when either asset relations or asset-user relations still
            // reference it.
            int rowsAffected = _db.ExecuteNonQuery(conn, @"DELETE FROM tsysAssetRelationTypes 
                                WHERE CloudId IS NOT NULL
                                    AND NOT EXISTS(SELECT 1 FROM tblAssetRelations ar WHERE ar.[Type] = tsysAssetRelationTypes.RelationTypeID) 
                                    AND NOT EXISTS(SELECT 1 FROM tblAssetUserRelations aur WHERE aur.[Type] = tsysAssetRelationTypes.RelationTypeID)");

            if (rowsAffected > 0)
            {
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Deleted {rowsAffected} unused cloud asset relation types");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP UNUSED CLOUD ASSET RELATION TYPES");
        }
    }


    /// <summary>
    /// Cloud asset types are kept while any asset, exclusion or device recognition still uses them.
    /// </summary>
    private void RemoveUnusedCmdbAssetTypes(IDbConnection conn)
    {
        try
        {
            const string sql = @"DELETE FROM tsysAssetTypes 
	                            WHERE CloudId IS NOT NULL 
	                            AND NOT EXISTS(SELECT 1 FROM tblAssets a WHERE a.Assettype = tsysAssetTypes.AssetType) 
	                            AND NOT EXISTS(SELECT 1 FROM tsysAssetTypeExclude e WHERE e.AssetType = tsysAssetTypes.AssetType) 
	                            AND NOT EXISTS(SELECT 1 FROM tblDeviceRecognition dr WHERE dr.[Type] = tsysAssetTypes.AssetType)";

            int rowsAffected = _db.ExecuteNonQuery(conn, sql);

            if (rowsAffected > 0)
            {
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Deleted {rowsAffected} unused cloud asset types");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP UNUSED CLOUD ASSET TYPES");
        }
    }

    /// <summary>
    /// Returns the lowest parseable version in tsysASServers, or null when none parses. Unparseable
    /// rows are ignored rather than failing the step.
    /// </summary>
    private Version GetLowestVersion(IDbConnection conn)
    {
        Version lowestVersion = null;
        // Every server row is read, not only this server's.
        using (DataTable versions = _db.ExecuteDataset(conn, "SELECT [Version] FROM tsysASServers"))
        {
            foreach (DataRow row in versions.Rows)
            {
                if (!Version.TryParse(row[0].ToString(), out var version))
                {
                    continue;
                }

                // Version comparison goes component by component, so 5.10 ranks above 5.9, unlike
                // a text comparison.
                if (lowestVersion == null || version < lowestVersion)
                {
                    lowestVersion = version;
                }
            }
        }

        return lowestVersion;
    }

    /// <summary>
    /// Cleanup the update history of this scanservers
    /// </summary>
    private void RemoveOldUpdateHistory(IDbConnection conn)
    {
        // For example, if this server has 15 update history rows, the 10 with the highest Ids
        // remain and 5 are deleted. The same parameter filters both the CTE and the DELETE.
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup old update history for this scanserver");

            // Keeps the 10 highest Ids of this server's update history and deletes the rest. Other
            // servers' rows are never touched.
            _db.ExecuteNonQuery(conn, @"WITH scope AS
                                                               (
                                                                  SELECT TOP 10 Id
                                                                  FROM tsysAutoUpdateHistory
                                                                  WHERE ScanServer = @scanServer
                                                                  ORDER BY Id desc
                                                               )
                                                               DELETE
                                                               FROM tsysAutoUpdateHistory
                                                               WHERE ScanServer = @scanServer
                                                               AND Id NOT IN (SELECT Id FROM scope)",
                _db.NewDBParameter("@scanServer", _scanConfig.ThisServer));
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP OLD UPDATE HISTORY");
        }
    }

    /// <summary>
    /// Shrinks log files only on SQL Server, only when shrinking is not turned off, and only for
    /// the current database in simple recovery.
    /// </summary>
    private void DoShrinkLog(IDbConnection conn)
    {
        // Both switches return before anything is logged.
        if (!_scanConfig.IsSqlServer)
        {
            return;
        }

        if (_scanConfig.TsysConfig.Config.DoNotShrinkLogFiles)
        {
            return;
        }

        Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup SQL Server");

        try
        {
            bool recovery = false;
            // The query is limited to the current database by db_name(), so the loop checks at
            // most one row.
            using (DataTable databases = _db.ExecuteDataset(conn,
                "SELECT name, databasepropertyex (name,'Recovery') AS rc FROM master..sysdatabases WHERE name = db_name()"))
            {
                foreach (DataRow row in databases.Rows)
                {
                    // The recovery model text is lower-cased before comparison, so SIMPLE and
                    // Simple both match.
                    if (MyStrings.LCase(row["rc"].ToString()) == "simple")
                    {
                        recovery = true;
                    }
                }
            }

            if (!recovery)
            {
                return;
            }

            // In simple recovery, a checkpoint lets the inactive part of the log be reused. This
            // is done before SHRINKFILE so the shrink can release space.
            _db.ExecuteNonQuery("checkpoint");

            // Every file of the current database whose name matches '%LOG%' is shrunk, with one
            // statement per file.
            using (DataTable files = _db.ExecuteDataset(conn,
                @"SELECT Name FROM sysfiles WHERE name LIKE '%LOG%'"))
            {
                foreach (DataRow row in files.Rows)
                {
                    // Single quotes are doubled because the file name is placed inside an N'...'
                    // literal. The 50 is the SHRINKFILE target size in megabytes.
                    string fileName = (row["Name"]?.ToString() ?? string.Empty).Replace("'", "''");
                    _db.ExecuteNonQuery("DBCC SHRINKFILE (N'" + fileName + "',50)");
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP SHRINK");
        }
    }

    private void RemoveOldAssetLogins(int days, IDbConnection conn, bool delLoginLogDays)
    {
        if (!delLoginLogDays)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Delloginlogdays");
            // For example, with 90 days, login log rows whose Date lies before the 90-day date
            // condition are deleted through ExecuteDelete, keyed on LogID.
            string filter = @"Date < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-days);

            _db.ExecuteDelete(@"tblLoginLog", "LogID", filter, conn);
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DelLoginLogDays ");
        }
    }

    private void RemoveOldAssetPerformanceCounters(int days, string thisServer, IDbConnection conn, bool delPerformanceCounterDays)
    {
        if (!delPerformanceCounterDays)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup performance counters");

            // Only counters of assets whose Scanserver is this server are removed, so each server
            // trims its own data. Assets marked PreventCleanup keep their counters.
            string escapedServer = thisServer?.Replace("'", "''");
            string filter = $"tblAssets.Scanserver='{escapedServer}' AND tblPerformanceCountersScan.ScanDateTime < ({_scanConfig.SqlRepository.GetCurrentDateCondition(-days)}) " +
                            $"AND (tblAssetCustom.PreventCleanup = 0 OR tblAssetCustom.PreventCleanup IS NULL)";

            // The two joins give the filter access to Scanserver and PreventCleanup. The quoted
            // server name is escaped above.
            _db.ExecuteDelete(@"tblPerformanceCountersScan", "Id", filter, conn,
                new JoinTable("tblAssets", "AssetId", "AssetID"),
                new JoinTable("tblAssetCustom", "AssetId", "AssetID"));
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP performance counters");
        }
    }

    private void RemoveOldAssetConfigChanges(int days, IDbConnection conn, bool delConfigurationChangeLogDays)
    {
        if (!delConfigurationChangeLogDays)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup DelConfigurationLogDays");
            // Uses the same pattern as the login step, applied to tblConfigLog rows by their Date
            // column.
            string filter = @"Date < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-days);

            _db.ExecuteDelete(@"tblConfigLog", "LogID", filter, conn);
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DelConfigurationLogDays ");
        }
    }

    private void RemoveOldAssetUptimes(int days, IDbConnection conn, bool delUptimeDays)
    {
        if (!delUptimeDays)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup DELUptimeDays");
            // Uptime rows are compared by EventTime and deleted by UptimeID.
            string filter = @"EventTime < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-days);

            _db.ExecuteDelete(@"tblUptime", "UptimeID", filter, conn);
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DELUptimeDays ");
        }
    }

    private void RemoveOldUserLogons(int days, IDbConnection conn, bool delLogonInfoDays)
    {
        if (!delLogonInfoDays)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup DELLOGONINFO");

            string filter = @"logontime < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-days);

            // Both Windows logons and Linux logons use the same logontime filter and cutoff.
            _db.ExecuteDelete(@"tblCPlogoninfo", "ID", filter, conn);
            _db.ExecuteDelete(@"tblLinuxUserLogon", "Id", filter, conn);
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DELLOGONINFO ");
        }
    }

    private void RemoveOldLogErrors(int days, IDbConnection conn, bool delSyslogdays)
    {
        if (!delSyslogdays)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup DELSYSLOGDAYS");
            // System error rows are compared by their added column and deleted by Errorid.
            string filter = @"added < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-days);

            _db.ExecuteDelete(@"tsyserrors", "Errorid", filter, conn);
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DELSYSLOGDAYS ");
        }
    }

    /// <summary>
    /// Removes message texts that no event, cluster log or Hyper-V log row references. This runs
    /// only when exactly one scan server exists.
    /// </summary>
    private void RemoveUnreferencedLogMessages(IDbConnection conn)
    {
        try
        {
            // The server count is read on every call, so adding a second server turns this step
            // off from the next pass onward.
            if (_scanConfig.SqlRepository.GetNumberOfServers(_db, conn) != 1)
            {
                return;
            }

            int rowsAffected;
            // Deletes 100 messages per statement and repeats until a statement deletes none, which
            // keeps each statement small.
            do
            {
                // A message is orphaned only when all three left joins find no row. TOP (100)
                // bounds each statement, and the loop ends on the first statement that deletes
                // nothing. For example, 250 orphans take statements deleting 100, 100, 50 and then
                // 0.
                rowsAffected = _db.ExecuteNonQuery(conn, @"DELETE FROM tblNtlogMessage WHERE MessageID IN (
                            SELECT TOP (100) tblNtlogMessage.MessageID FROM tblNtlogMessage 
                            LEFT OUTER JOIN tblNtlog ON tblNtlogMessage.MessageID = tblNtlog.MessageID 
                            LEFT OUTER JOIN tblWindowsClusterLog ON tblNtlogMessage.MessageID = tblWindowsClusterLog.EventMessageId   
                            LEFT OUTER JOIN tblHyperVLog ON tblNtlogMessage.MessageID = tblHyperVLog.EventMessageId      
                            WHERE (tblNtlog.MessageID IS NULL AND tblWindowsClusterLog.EventMessageId IS NULL AND tblHyperVLog.EventMessageId IS NULL)
                        )");
            } while (rowsAffected > 0);

            // The in-memory message cache is cleared after the deletes, so it cannot hand out
            // MessageIDs that no longer exist. It is cleared under the shared lock because
            // scanning threads use the same cache.
            lock (_scanConfig.LockNTLogMessageTable)
            {
                _scanConfig.NTLogMessageTable.Clear();
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP tblntlogmessage ");
        }
    }

    private void RemoveOldLogEvents(int days, IDbConnection conn, bool delEventDays)
    {
        if (!delEventDays)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup DELEVENTDAYS");

            try
            {
                // Events older than the cutoff are deleted, except those whose message is also
                // referenced by a Windows cluster log or a Hyper-V log. Those logs have their own
                // retention.
                string filter = @"timegenerated < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-days) + @" AND EventLogId NOT IN (
                    SELECT EventlogID FROM tblNtlog LEFT OUTER JOIN tblNtlogMessage ON tblNtlogMessage.MessageID = tblNtlog.MessageID
                    INNER JOIN tblWindowsClusterLog ON tblWindowsClusterLog.EventMessageId = tblNtlogMessage.MessageID)
                    AND EventLogId NOT IN (
                    SELECT EventlogID FROM tblNtlog LEFT OUTER JOIN tblNtlogMessage ON tblNtlogMessage.MessageID = tblNtlog.MessageID 
                    INNER JOIN tblHyperVLog ON tblHyperVLog.EventMessageId = tblNtlogMessage.MessageID)";
                // The NOT IN subqueries run inside the filter on the database side. ExecuteDelete
                // deletes the matching rows by EventlogID.
                _db.ExecuteDelete("tblntlog", "EventlogID", filter, conn);
            }
            catch (Exception e)
            {
                Logger.Info(e, "DELEVENTDAYS");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DELEVENTDAYS ");
        }
    }

    private void RemoveOldDeploymentLogs(int days, IDbConnection conn, bool deleteDeploymentLogsDays)
    {
        if (!deleteDeploymentLogsDays)
        {
            return;
        }

        try
        {
            try
            {
                // Deployment log rows are compared by Added and deleted by PackageLogID.
                string filter = @"Added < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-days);

                _db.ExecuteDelete("tsysPackageLogs", "PackageLogID", filter, conn);
            }
            catch (Exception e)
            {
                Logger.Info(e, "Error deleting packagelog during remove old event logs");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DELDEPLOYMENTLOGDAYS");
        }
    }

    /// <summary>
    /// Deletes cloud, mobile and IP-scanned assets not seen, actively scanned or IP-scanned since
    /// the cutoff. Assets marked PreventCleanup are kept. Both the flag and a positive day count
    /// are required.
    /// </summary>
    private void RemoveMachinesNotSeenForLong(IDbConnection conn, ITsysASServersCachedRow asServerCacheRow)
    {
        if (!asServerCacheRow.DELCOMP || asServerCacheRow.DELCOMPDAYS <= 0)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup DELCOMP");

            // Unlike most age-based steps, this cutoff is computed in .NET from the database clock
            // and passed as @DATE. For example, a DELCOMPDAYS of 60 gives the database time minus
            // 60 days.
            DateTime dateTime = _dateTimeService.GetDatabaseDateTime().AddDays(-asServerCacheRow.DELCOMPDAYS);

            // An asset qualifies through three routes. The first is an AirWatch or Chrome OS row
            // or asset type 92. The second is one of the other listed types or cloud rows. The
            // third is a non-NULL ipAddress. The second and third routes also need an AssetUnique
            // without the 36-character 8-4-4-4-12 hyphen layout. A NULL AssetUnique fails NOT
            // LIKE, so such assets qualify only through the first route. All three date columns
            // must be missing or older than the cutoff.
            string dbCommandText = @"SELECT tblAssets.AssetID FROM tblAssets 
                            INNER JOIN tblAssetCustom ON tblAssetCustom.AssetID = tblAssets.AssetID
                            LEFT OUTER JOIN tblAirWatchDevice ON tblAirWatchDevice.AssetId = tblAssets.AssetID
                            LEFT OUTER JOIN tblIntuneDevice ON tblIntuneDevice.AssetId = tblAssets.AssetID
                            LEFT OUTER JOIN tblAzureResourceGroup ON tblAzureResourceGroup.AssetId = tblAssets.AssetID
                            LEFT OUTER JOIN tblAWSContainer ON tblAWSContainer.AssetId = tblAssets.AssetID
                            LEFT OUTER JOIN tblAWSInstance ON tblAWSInstance.AssetId = tblAssets.AssetID
                            LEFT OUTER JOIN tblChromeOs ON tblChromeOs.AssetId = tblAssets.AssetID
                            WHERE 
                            (
                                tblAirWatchDevice.AirWatchDeviceId IS NOT NULL OR tblChromeOs.ChromeOsId IS NOT NULL OR tblAssets.AssetType = 92 OR
                                (
                                    (tblAssets.AssetUnique NOT LIKE '________-____-____-____-____________') AND 
                                    (
                                        tblAssets.AssetType IN (71, 72, 70) OR
                                        tblIntuneDevice.Id IS NOT NULL OR 
                                        tblAzureResourceGroup.Id IS NOT NULL OR 
                                        tblAWSContainer.AWSContainerId IS NOT NULL OR 
                                        tblAWSInstance.AWSInstanceId IS NOT NULL OR 
                                        tblAssets.ipAddress IS NOT NULL
                                    )
                                )
                            )
                            AND (tblAssets.Lastseen IS NULL OR tblAssets.Lastseen < @DATE)
                            AND (tblAssets.LastActiveScan IS NULL OR tblAssets.LastActiveScan < @DATE)
                            AND (tblAssets.LastIPScan IS NULL OR tblAssets.LastIPScan < @DATE)
                            AND (tblAssetCustom.PreventCleanup=0 or tblAssetCustom.PreventCleanup IS NULL)
                            ORDER BY tblAssets.AssetID";

            DataTable dataTable = _db.ExecuteDataset(conn, dbCommandText, _db.NewDBParameter("@DATE", dateTime));

            List<int> assetIds;
            using (dataTable)
            {
                if (dataTable.Rows.Count == 0)
                {
                    return;
                }

                // The ORDER BY gives ascending ids, so the batches of 100 are deleted in id order.
                assetIds = dataTable.AsEnumerable().Select(row => Utils.FixDbNullInt(row.Field<int>("AssetID"))).ToList();
            }

            using (var dbContext = _dbContextFactory.Create(conn))
            {
                // Every batch shares the one context created above. A failing batch is logged
                // under DELCOMP, and the next batch still runs.
                foreach (IList<int> assetIdSlice in assetIds.Slice(100))
                {
                    try
                    {
                        this.DeleteAssetList(conn, dbContext, assetIdSlice.ToList());
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "DELCOMP");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DELCOMP ");
        }
    }

    /// <summary>
    /// Deletes every asset with the given AssetUnique. The return value counts successful batches
    /// of 100, not assets: for example, 150 matching assets give 2. A batch that fails is not
    /// counted.
    /// </summary>
    public int DeleteByAssetUnique(IDbConnection conn, string assetUnique)
    {
        int result = 0;
        try
        {
            // The AssetUnique match is exact and passed as a parameter.
            DataTable dataTable = _db.ExecuteDataset(conn, @"SELECT AssetID FROM tblAssets WHERE AssetUnique = @AssetUnique", _db.NewDBParameter("@AssetUnique", assetUnique));

            List<int> assetIds;
            using (dataTable)
            {
                if (dataTable.Rows.Count == 0)
                {
                    return result;
                }

                assetIds = dataTable
                    .AsEnumerable()
                    .Select(dr => Utils.FixDbNullInt(dr.Field<int>("AssetID")))
                    .ToList();
            }

            using (var dbContext = _dbContextFactory.Create(conn))
            {
                foreach (IList<int> assetIdSlice in assetIds.Slice(100))
                {
                    try
                    {
                        this.DeleteAssetList(conn, dbContext, assetIdSlice.ToList());
                        result++;
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "DeleteByAssetUnique");
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Failures outside the batch loop are logged, and the count reached so far is
            // returned.
            Logger.Info(e, "CLEANUP DeleteByAssetUnique ");
        }

        return result;
    }

    /// <summary>
    /// Removes all data linked to the given assets, then the assets themselves. VMs go before
    /// resource groups, because a resource group is deleted only when no VM references it.
    /// Fingerprints go before DeleteAssets, because the MAC addresses are read from the asset rows.
    /// </summary>
    public void DeleteAssetList(IDbConnection conn, IDbContext context, List<int> assetIds)
    {
        // Each callee embeds assetIds in an IN list. Callers in this class pass either a single id
        // or a batch taken from a non-empty list.
        DeleteVmwareVms(conn, assetIds);
        DeleteVmwareHosts(conn, assetIds);
        DeleteVmwareVcenters(conn, assetIds);
        DeleteAzure(conn, assetIds);
        DeleteAzureResourceGroups(conn, assetIds);

        // Azure AD device rows are removed here only when Graph-based scanning is on. Otherwise
        // this call is skipped.
        if (FeatureTogglesProvider.IsMsGraphAzureAdScanningEnabled)
        {
            DeleteAzureAdDevices(assetIds);
        }

        DeleteIntune(conn, assetIds);
        DeleteAwsInstances(conn, assetIds);
        DeleteAwsContainers(conn, assetIds);
        DeleteChromeOs(conn, assetIds);
        // DeleteHyperVGuests works through the context and managers, while most other calls here
        // use raw SQL on conn.
        DeleteHyperVGuests(assetIds, context);
        // This step deletes the tblAssets rows of AirWatch devices itself, so DeleteAssets later
        // finds no row for those ids.
        DeleteAirWatchDevices(conn, assetIds);
        DeleteFingerPrints(conn, assetIds);
        // Runs last, after the fingerprint lookup has read the MAC columns of tblAssets.
        DeleteAssets(conn, assetIds);
    }

    private void DeleteAzureAdDevices(List<int> assetIds)
    {
        // The whole batch is passed in one call, without the connection.
        _azureAdManager.DeleteAzureAdDevices(assetIds);
    }

    /// <summary>
    /// Deletes the AirWatch device together with its tblAssets row. It then removes AirWatch users
    /// with no device, followed by organisation groups used by neither a device nor a user. That
    /// order lets groups freed by the user delete go in the same call.
    /// </summary>
    private void DeleteAirWatchDevices(IDbConnection conn, List<int> assetIds)
    {
        // The ids are integers from the batch, joined into the IN list.
        string dbCommandText = "SELECT AirWatchDeviceId AS AirWatchDeviceId, AssetID AS AssetId FROM tblAirWatchDevice WHERE AssetID IN(" + string.Join(",", assetIds) + ")";

        using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
        {
            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var airWatchDeviceId = dataRow["AirWatchDeviceId"];
                    var assetId = dataRow["AssetId"];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete AirWatch Device with AirWatchDeviceId {airWatchDeviceId} (AssetId {assetId})");
                    // For each device, the device row is deleted before its asset row.
                    _db.ExecuteDelete("tblAirWatchDevice", "AirWatchDeviceId", $"AirWatchDeviceId = {airWatchDeviceId}", conn);
                    _db.ExecuteDelete("tblAssets", "AssetID", $"AssetID={assetId}", conn);
                }
            }
        }

        // This query and the next read whole tables, so users and groups orphaned earlier are
        // removed too, not only those of this batch. The IS NOT NULL filters matter, because NOT
        // IN against a subquery that returns a NULL matches no rows.
        using (var dataTable = _db.ExecuteDataset(conn,
            @"SELECT AirWatchUserId
                                                FROM tblAirWatchUser
                                                WHERE 
                                                AirWatchUserId NOT IN (SELECT tblAirWatchDevice.AirWatchUserId 
                                                FROM tblAirWatchDevice Where tblAirWatchDevice.AirWatchUserId IS NOT NULL)"))
        {
            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var airWatchUserId = dataRow["AirWatchUserId"];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete unlinked AirWatch User with AirWatchUserId {airWatchUserId}");
                    _db.ExecuteDelete("tblAirWatchUser", "AirWatchUserId", $"AirWatchUserId = {airWatchUserId}", conn);
                }
            }
        }

        using (var dataTable = _db.ExecuteDataset(conn,
            @"SELECT AirWatchOrganizationGroupId
                                                            FROM tblAirWatchOrganizationGroup
                                                            WHERE 
                                                            AirWatchOrganizationGroupId NOT IN 
                                                            (SELECT tblAirWatchDevice.AirWatchOrganizationGroupId 
                                                            FROM tblAirWatchDevice Where tblAirWatchDevice.AirWatchOrganizationGroupId IS NOT NULL)
                                                            AND AirWatchOrganizationGroupId NOT IN 
                                                            (SELECT tblAirWatchUser.AirWatchOrganizationGroupId 
                                                            FROM tblAirWatchUser Where tblAirWatchUser.AirWatchOrganizationGroupId IS NOT NULL)"))
        {
            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var airWatchOrganizationGroupId = dataRow["AirWatchOrganizationGroupId"];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete unlinked AirWatch Organization Group with AirWatchOrganizationGroupId {airWatchOrganizationGroupId}");
                    // Each unlinked group is deleted by its own statement and logged.
                    _db.ExecuteDelete("tblAirWatchOrganizationGroup", "AirWatchOrganizationGroupId", $"AirWatchOrganizationGroupId = {airWatchOrganizationGroupId}", conn);
                }
            }
        }
    }

    /// <summary>
    /// Guest ids are gathered first because the log cleanups and the final guest delete all need
    /// them. Logs are removed before the nodes are unlinked and the clusters and guests are
    /// deleted.
    /// </summary>
    private void DeleteHyperVGuests(List<int> assetIds, IDbContext context)
    {
        // Finds the guest rows whose guest asset is in the batch, using the shared context.
        List<HyperVGuest> hyperVGuests = _hyperVGuestManager.GetHyperVGuestByGuestAssetId(assetIds, context);
        // Each pair maps Key to the guest's AssetId and Value to its HyperVGuest Id. A null result
        // from the manager gives a null list, which the callees treat as empty.
        List<KeyValuePair<int, int>> hyperVGuestList = hyperVGuests?
            .Select(t => new KeyValuePair<int, int>(t.AssetId, t.Id))
            .ToList();

        DeleteWindowsClusterLogForNodes(assetIds, hyperVGuestList, context);
        DeleteHyperVLogForNodes(assetIds, hyperVGuestList, context);
        UnlinkWindowsClusterNodes(assetIds, context);
        RemoveWindowsClustersWithoutNodes(context);
        DeleteHyperVGuestAssets(hyperVGuestList, context);
    }

    private void DeleteWindowsClusterLogForNodes(List<int> assetIds, IEnumerable<KeyValuePair<int, int>> hyperVGuests, IDbContext context)
    {
        Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Delete Windows Cluster Logs (excepted Hyper-V Guests)");

        // Node ids are looked up with a null context, while the log removal uses the shared
        // context.
        if (!assetIds.IsNullOrEmpty())
        {
            List<int> windowsClusterNodeIds = _windowsClusterNodeManager.GetWindowsClusterNodeIdsByAssetIds(assetIds, null);
            _windowsClusterLogManager.RemoveAndCleanupWindowsClusterLogsForWindowsClusterNodeIds(windowsClusterNodeIds, context);
        }

        // Each guest's logs are cleaned by its HyperVGuest Id (Value). The AssetId (Key) appears
        // only in the log line.
        List<KeyValuePair<int, int>> guests = hyperVGuests?.ToList() ?? new List<KeyValuePair<int, int>>();
        if (guests.IsNullOrEmpty())
        {
            return;
        }

        foreach (KeyValuePair<int, int> guest in guests)
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Windows Cluster Log with HyperVGuestID {guest.Value} (AssetId {guest.Key})");
            _windowsClusterLogManager.CleanupWindowsClusterLogForHyperVGuestId(guest.Value, context);
        }
    }

    private void DeleteHyperVLogForNodes(List<int> assetIds, IEnumerable<KeyValuePair<int, int>> hyperVGuests, IDbContext context)
    {
        Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Delete Hyper-V Logs (excepted Hyper-V Guests)");

        if (!assetIds.IsNullOrEmpty())
        {
            // Unlike the cluster variant, this removes logs by asset ids directly, without a node
            // lookup.
            _hyperVLogManager.RemoveAndCleanupHyperVLogForAssetIds(assetIds, context);
        }

        List<KeyValuePair<int, int>> guests = hyperVGuests?.ToList() ?? new List<KeyValuePair<int, int>>();
        if (guests.IsNullOrEmpty())
        {
            return;
        }

        foreach (KeyValuePair<int, int> guest in guests)
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Hyper-V Log with HyperVGuestID {guest.Value} (AssetId {guest.Key})");
            _hyperVLogManager.CleanupHyperVLogForHyperVGuestId(guest.Value, context);
        }
    }

    /// <summary>
    /// Deletes clusters that no longer have any node with an asset attached, along with their logs
    /// and nodes. It runs after UnlinkWindowsClusterNodes so that nodes unlinked from this batch
    /// count as gone.
    /// </summary>
    private void RemoveWindowsClustersWithoutNodes(IDbContext context)
    {
        List<WindowsClusterNode> windowsClusterNodes = _windowsClusterNodeManager.GetAll(context);
        // clusterIds holds the cluster of every node that still has an asset, and duplicates do no
        // harm to the Contains check. For example, nodes with assets in clusters 1, 1 and 3 give
        // [1, 1, 3]. With clusters 1, 2 and 3 present, only cluster 2 is removed.
        List<int> clusterIds = windowsClusterNodes?
            .Where(node => node.AssetId.HasValue)
            .Select(node => node.WindowsClusterId)
            .ToList();

        List<WindowsCluster> windowsClusters = _windowsClusterManager.GetAll(context);
        // If no node has an asset at all, nothing is removed, even though every cluster would then
        // qualify.
        if (clusterIds.IsNullOrEmpty() || windowsClusters.IsNullOrEmpty())
        {
            return;
        }

        foreach (WindowsCluster windowsCluster in windowsClusters.Where(cluster => !clusterIds.Contains(cluster.Id)))
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Windows Cluster Log and Windows Cluster log with WindowsClusterID {windowsCluster.Id}");
            // Logs go first, then nodes, then the cluster row, each through its own manager.
            _windowsClusterLogManager.RemoveByWindowsClusterId(windowsCluster.Id, context);
            _windowsClusterNodeManager.RemoveByWindowsClusterIdAndSave(windowsCluster.Id, context);
            _windowsClusterManager.RemoveAndSave(windowsCluster, context);
        }
    }

    private void DeleteHyperVGuestAssets(IEnumerable<KeyValuePair<int, int>> hyperVGuests, IDbContext context)
    {
        List<KeyValuePair<int, int>> guests = hyperVGuests?.ToList() ?? new List<KeyValuePair<int, int>>();
        if (guests.IsNullOrEmpty())
        {
            return;
        }

        foreach (KeyValuePair<int, int> guest in guests)
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Hyper-V Guest and asset with HyperVGuestID {guest.Value} (AssetId {guest.Key})");
            // The guest row is removed before its asset, both through the shared context. This
            // method calls no SaveChanges.
            _hyperVGuestManager.RemoveByHyperVGuestId(guest.Value, context);
            _assetManager.RemoveBy(guest.Key, context);
        }
    }

    /// <summary>
    /// Deletes history rows whose lastchanged is older than DELHISTDAYS, table by table. A failure
    /// in one table is logged and the rest still run.
    /// </summary>
    private void DeleteOldHistory(ITsysASServersCachedRow asServerCacheRow, IDbConnection conn)
    {
        if (!asServerCacheRow.DELHIST || asServerCacheRow.DELHISTDAYS <= 0)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup DELHIST");

            // The same lastchanged filter and Trackercode key are used for every table in this
            // fixed list.
            var historyTables = new List<string>
            {
                "tblAutorunhist", "tblBaseBoardhist", "tblBatteryhist", "tblBIOShist", "tblBootConfigurationhist", "tblBushist",
                "tblCDROMDrivehist", "tblCodecFilehist", "tblCOMApplicationhist", "tblComponentCategoryhist", "tblComputersystemhist",
                "tblComputerSystemProducthist", "tblDCOMApplicationhist", "tblDesktopMonitorhist", "tblDiskPartitionhist",
                "tblDisplayConfigurationhist", "tblDisplayControllerConfigurationhist", "tblFloppyhist", "tblGroupshist",
                "tblIDEControllerhist", "tblIEActiveXhist", "tblIEBarshist", "tblIEBHOhist", "tblIEExtensionshist",
                "tblInfraredDevicehist", "tblKeyboardhist", "tblNetworkClienthist", "tblNetworkhist", "tblOnBoardDevicehist",
                "tblOperatingsystemhist", "tblOSRecoveryConfigurationhist", "tblPageFilehist", "tblParallelPorthist",
                "tblPCMCIAControllerhist", "tblPhysicalMemoryArrayhist", "tblPhysicalMemoryhist", "tblPointingDevicehist",
                "tblPortableBatteryhist", "tblPortConnectorhist", "tblPOTSModemhist", "tblPrintershist", "tblPROCESSORhist",
                "tblQuickFixEngineeringhist", "tblScsicontrollerhist", "tblSerialPorthist", "tblShareshist", "tblSoftwareHist",
                "tblSoundDevicehist", "tblSystemEnclosurehist", "tblTapeDrivehist", "tblUSBControllerhist", "tblUsersInGrouphist",
                "tblVideoControllerhist", "tblmonitorhist"
            };

            foreach (string historyTable in historyTables)
            {
                try
                {
                    // The filter is rebuilt inside the loop with the same day count, so every
                    // table uses the same cutoff expression.
                    string filter = "lastchanged < " + _scanConfig.SqlRepository.GetCurrentDateCondition(-asServerCacheRow.DELHISTDAYS);
                    _db.ExecuteDelete(historyTable, "Trackercode", filter, conn);
                }
                catch (Exception e)
                {
                    Logger.Info(e, "Error in DELHIST for table " + historyTable);
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP DELHIST ");
        }
    }

    private void SetDisabledMachinesToNonActive(IDbConnection conn, Hashtable unavailableDomainsList, bool nadicomp)
    {
        if (!nadicomp)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup NADICOMP");

            // Only assets of types -1, 11 and 13 that are currently in state 1 and not marked
            // PreventCleanup are checked.
            using (DataTable dataTable = _db.ExecuteDataset(conn, @"SELECT        tblAssets.AssetName, tblAssets.Domain, tblAssets.AssetID
                            FROM            tblAssets INNER JOIN
                                                     tblAssetCustom ON tblAssets.AssetID = tblAssetCustom.AssetID
                            WHERE        (tblAssets.Assettype IN ( -1, 11, 13 ) AND (tblAssetCustom.State = 1) AND (tblAssetCustom.PreventCleanup = 0 OR
                                                     tblAssetCustom.PreventCleanup IS NULL))"))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    // Domains are lower-cased before the lookup to match the table's lower-case
                    // keys.
                    if (unavailableDomainsList.ContainsKey(MyStrings.LCase(row["domain"].ToString())))
                    {
                        continue;
                    }

                    // The trailing "$" matches the directory's computer account name, which ends
                    // in a dollar sign.
                    if (!_activeDirectory.ObjectDisabledInAD(row["AssetName"]?.ToString() + "$", row["domain"].ToString(), unavailableDomainsList, LogSection.Cleanup))
                    {
                        continue;
                    }

                    try
                    {
                        // SetToNonActive reads the tblAssetCustom row again, so a state that
                        // changed since the query above is respected.
                        SetToNonActive(conn, row, "NADICOMP", "InactivateMachinesDisabledInAD");
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "NADICOMP");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP NADICOMP.");
        }
    }

    /// <summary>
    /// Sets the asset's custom state to 2 and creates the tblAssetCustom row when it is missing.
    /// States above 1 are left as they are, so repeated passes do not rewrite already inactive
    /// assets.
    /// </summary>
    private void SetToNonActive(IDbConnection conn, DataRow row, string section, string source)
    {
        // The adapter that fills the table is the same one handed to SaveAssetCustom together with
        // the edited table.
        using (DbDataAdapter adapter = _db.NewDbDataAdapter())
        {
            adapter.SelectCommand = _db.NewDbCommand("SELECT * FROM tblassetcustom WHERE AssetID=@AssetID", conn);
            // The asset id is passed as a parameter taken from the caller's row. That row must
            // contain AssetID and AssetName.
            _db.AddParameterWithValue(adapter.SelectCommand, "@AssetID", row["AssetID"]);

            using (DataTable assetCustom = new DataTable())
            {
                adapter.Fill(assetCustom);

                if (assetCustom.Rows.Count == 0)
                {
                    try
                    {
                        // A new row gets only AssetID and state. Its other columns keep the
                        // defaults that the filled schema gives them.
                        DataRow newRow = assetCustom.NewRow();
                        newRow["AssetID"] = row["AssetID"];
                        newRow["state"] = (int)AssetCustomStateEnum.NonActive;
                        assetCustom.Rows.Add(newRow);
                        AssetCustomWriter.SaveAssetCustom(adapter, section, assetCustom, conn, false);
                        Logger.DBG(row["AssetName"]?.ToString() + " set to non-active by AD computer cleanup (" + source + ") (new assetcustom row)");
                    }
                    catch (Exception e)
                    {
                        // Save errors are logged under the caller's section name and do not reach
                        // the caller.
                        Logger.Info(e, section);
                    }

                    // Returns here so the existing-row path below does not run.
                    return;
                }

                // Assets already at state 2 or higher are left unchanged.
                if (Convert.ToInt32(assetCustom.Rows[0]["state"]) > (int)AssetCustomStateEnum.Active)
                {
                    return;
                }

                try
                {
                    assetCustom.Rows[0].BeginEdit();
                    assetCustom.Rows[0]["state"] = (int)AssetCustomStateEnum.NonActive;
                    assetCustom.Rows[0].EndEdit();
                    AssetCustomWriter.SaveAssetCustom(adapter, section, assetCustom, conn, false);
                    Logger.DBG(row["AssetName"]?.ToString() + " set to non-active AD computer cleanup (" + source + ")");
                }
                catch (Exception e)
                {
                    Logger.Info(e, section);
                }
            }
        }
    }

    private void RemoveMachinesDisabledInAd(IDbConnection conn, Hashtable unavailableDomainsList, bool rmdicomp)
    {
        if (!rmdicomp)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RMDICOMP");

            // Unlike the deactivation variant, any state qualifies. Only type -1 and
            // PreventCleanup limit the rows.
            using (DataTable dataTable = _db.ExecuteDataset(conn, @"SELECT a.AssetName, a.Domain, a.AssetID FROM tblAssets AS a INNER JOIN tblAssetCustom AS c ON a.AssetID = c.AssetID 
                                                                    WHERE (a.Assettype = - 1) AND (c.PreventCleanup = 0 OR c.PreventCleanup IS NULL)"))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    if (unavailableDomainsList.ContainsKey(MyStrings.LCase(row["domain"].ToString())))
                    {
                        continue;
                    }

                    // The trailing dollar sign is appended here in the same way as in the other
                    // directory steps.
                    if (!_activeDirectory.ObjectDisabledInAD($"{row["AssetName"]}$", row["domain"].ToString(), unavailableDomainsList, LogSection.Cleanup))
                    {
                        continue;
                    }

                    try
                    {
                        var assetId = Utils.FixDbNullInt(row["AssetID"]);
                        // Each asset gets its own context, created and disposed inside the
                        // per-asset try. A failure is logged under RMDICOMP, and the loop moves on
                        // to the next row.
                        using (var dbContext = _dbContextFactory.Create(conn))
                        {
                            DeleteAssetList(conn, dbContext, new List<int> { assetId });
                        }

                        Logger.DBG($"Asset {row["domain"]}\\{row["AssetName"]} (ID {assetId}) removed permanently by AD computer cleanup (disabled in AD)");
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "RMDICOMP");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RMDICOMP.");
        }
    }

    private void SetMachinesNotUsedForLongToNonActive(IDbConnection conn, bool nacomp, bool nacompDays)
    {
        if (!nacomp || !nacompDays)
        {
            return;
        }

        // The day count is read again from the cache here, because the caller passes only the two
        // enabling flags.
        int days = _scanConfig.TsysAsServersCache.ThisServer.NACOMPDAYS;

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup NACOMP");

            // The same date condition appears three times, so last seen, last active scan and last
            // IP scan must all be missing or older. ChromeOs assets qualify whatever their
            // AssetUnique. Other assets need an AssetUnique without the 36-character 8-4-4-4-12
            // hyphen layout, and a NULL AssetUnique fails NOT LIKE. Only assets in state 1 that
            // are not marked PreventCleanup are read.
            string dbCommandText = $@"SELECT tblAssets.AssetID, tblAssets.AssetName 
                            FROM tblAssets INNER JOIN tblAssetCustom ON tblAssets.AssetID = tblAssetCustom.AssetID
                            LEFT OUTER JOIN tblChromeOs ON tblChromeOs.AssetId = tblAssets.AssetID
                            WHERE (tblChromeOs.ChromeOsId IS NOT NULL OR tblAssets.AssetUnique NOT LIKE '________-____-____-____-____________') AND state = 1 AND 
                              (PreventCleanup = 0 OR PreventCleanup is null) AND 
                             ((tblAssets.Lastseen IS NULL OR tblAssets.Lastseen < {_scanConfig.SqlRepository.GetCurrentDateCondition(-days)}) 
                            AND (tblAssets.LastActiveScan IS NULL OR tblAssets.LastActiveScan < {_scanConfig.SqlRepository.GetCurrentDateCondition(-days)}) 
                            AND (tblAssets.LastIPScan IS NULL OR tblAssets.LastIPScan < {_scanConfig.SqlRepository.GetCurrentDateCondition(-days)}))";

            using (DbDataAdapter adapter = _db.NewDbDataAdapter())
            using (DataTable dataTable = new DataTable())
            {
                adapter.SelectCommand = _db.NewDbCommand(dbCommandText, conn);
                // Reset clears any schema, so Fill builds the columns from this query, which
                // include AssetID and AssetName for SetToNonActive.
                dataTable.Reset();
                adapter.Fill(dataTable);

                foreach (DataRow row in dataTable.Rows)
                {
                    // SetToNonActive logs its own save errors. An exception from its read escapes
                    // to the handler below and ends this step's loop, whereas the directory steps
                    // wrap each row.
                    SetToNonActive(conn, row, "NACOMP", "InactivateUnusedMachines");
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP NACOMP ");
        }
    }

    private void SetMachinesNotInAdToNonActive(IDbConnection conn, Hashtable unavailableDomainsList, bool naadcomp)
    {
        if (!naadcomp)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup NAADCOMP");

            // The left join lets assets with no tblComputersystem row through the Domainrole IS
            // NULL branch. Only type -1 assets in state 1 without PreventCleanup are checked.
            using (DataTable dataTable = _db.ExecuteDataset(conn, @"SELECT        tblAssets.AssetID, tblAssets.Domain, tblAssets.AssetName
                                    FROM            tblAssets INNER JOIN
                                                             tblAssetCustom ON tblAssets.AssetID = tblAssetCustom.AssetID LEFT OUTER JOIN
                                                             tblComputersystem ON tblAssets.AssetID = tblComputersystem.AssetID
                                    WHERE        (tblComputersystem.Domainrole = 1 OR
                                                             tblComputersystem.Domainrole = 3 OR
                                                             tblComputersystem.Domainrole = 4 OR
                                                             tblComputersystem.Domainrole = 5 OR
                                                             tblComputersystem.Domainrole IS NULL) AND (tblAssets.Assettype = - 1) 
                                                AND (tblAssetCustom.PreventCleanup = 0 or tblAssetCustom.PreventCleanup is null) AND (tblAssetCustom.State = 1)"))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    if (unavailableDomainsList.ContainsKey(MyStrings.LCase(row["domain"].ToString())))
                    {
                        continue;
                    }

                    // An asset is deactivated only when its computer account is not found, so
                    // assets that exist in the directory are left active.
                    if (_activeDirectory.ObjectExistsInAD(row["AssetName"]?.ToString() + "$", row["domain"].ToString(), unavailableDomainsList, LogSection.Cleanup))
                    {
                        continue;
                    }

                    try
                    {
                        SetToNonActive(conn, row, "NAADCOMP", "InactivateMachinesNotInAD");
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "NAADCOMP");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP NAADCOMP ");
        }
    }

    private void ResetReferencesInAd(IDbConnection conn, Hashtable unavailableDomainsList, bool refradcomp)
    {
        if (!refradcomp)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup REFRADCOMP");

            // Every tblADComputers row joined to its asset is visited, with no state or
            // PreventCleanup filter.
            using (DataTable dataTable = _db.ExecuteDataset(conn, "SELECT tblADComputers.AssetID, tblAssets.Domain, tblAssets.Assetname, tblAssets.AssetUnique FROM  tblADComputers INNER JOIN tblAssets ON tblADComputers.AssetID = tblAssets.AssetID"))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    // Lookups run only for domains that can be contacted. Rows in unavailable
                    // domains keep their references unchanged.
                    if (!unavailableDomainsList.ContainsKey(MyStrings.LCase(row["domain"].ToString())))
                    {
                        // The name, domain and id are passed as strings, along with the table and
                        // the connection.
                        _activeDirectory.ComputerLookup(row["Assetname"].ToString(), row["Domain"].ToString(), row["AssetId"].ToString(), unavailableDomainsList, conn);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP REFRADCOMP ");
        }
    }

    /// <summary>
    /// Public, and takes the domain table from its caller, who must build it first as CleanUp does.
    /// With an empty table, even workgroup assets would be looked up.
    /// </summary>
    public void RemoveMachinesNotInAd(IDbConnection conn, Hashtable unavailableDomainsList, bool rmadcomp)
    {
        if (!rmadcomp)
        {
            return;
        }

        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RMADCOMP");

            // Uses the same domain-role filter as the deactivation step, but any state qualifies.
            // The left join lets assets without a tblComputersystem row through Domainrole IS
            // NULL.
            using (DataTable dataTable = _db.ExecuteDataset(conn, @"SELECT a.AssetID, a.Domain, a.AssetName
                                      FROM tblAssets AS a LEFT OUTER JOIN
                                           tblComputersystem AS s ON a.AssetID = s.AssetID INNER JOIN
                                           tblAssetCustom AS c ON a.AssetID = c.AssetID
                                      WHERE (s.Domainrole IS NULL OR s.Domainrole IN(1, 3, 4, 5)) AND (a.Assettype = - 1) AND (c.PreventCleanup = 0 OR c.PreventCleanup IS NULL)"))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    if (unavailableDomainsList.ContainsKey(MyStrings.LCase(row["domain"].ToString())))
                    {
                        continue;
                    }

                    // Deletion happens only when the directory reports that the computer account
                    // does not exist. Assets in unreachable domains were skipped above.
                    if (_activeDirectory.ObjectExistsInAD(row["AssetName"]?.ToString() + "$", row["domain"].ToString(), unavailableDomainsList, LogSection.Cleanup))
                    {
                        continue;
                    }

                    try
                    {
                        var assetId = Utils.FixDbNullInt(row["AssetID"]);
                        using (var dbContext = _dbContextFactory.Create(conn))
                        {
                            DeleteAssetList(conn, dbContext, new List<int> { assetId });
                        }

                        // The log line is written only after the delete returns. If
                        // DeleteAssetList throws, only the RMADCOMP error is logged.
                        Logger.DBG(row["domain"]?.ToString() + "\\" + row["AssetName"]?.ToString() + " permanently removed by AD computer cleanup (does not exist in AD)");
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "RMADCOMP");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RMADCOMP ");
        }
    }

    /// <summary>
    /// Each asset is deleted on its own. A failure is logged with the asset's name and type, and
    /// the remaining assets are still processed.
    /// </summary>
    private void DeleteAssets(IDbConnection conn, IEnumerable<int> assetIds)
    {
        // Names and types are read only for the log lines. Rows already removed earlier in
        // DeleteAssetList do not appear.
        string dbCommandText = "SELECT AssetID, AssetName, Assettype FROM tblAssets WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using var dataTable = _db.ExecuteDataset(conn, dbCommandText);
        if (dataTable.Rows.Count <= 0)
        {
            return;
        }

        foreach (DataRow row in dataTable.Rows)
        {
            int assetId = Utils.FixDbNullInt(row["AssetID"]);
            string assetName = Utils.FixDbNull<string>(row["AssetName"]);
            // The stored number is cast to the enum only so the log shows the type name.
            var assetType = (AssetTypes)Utils.FixDbNullInt(row["Assettype"]);
            try
            {
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete asset '{assetName}' (Type {assetType}) with Id {assetId}");
                _db.ExecuteNonQuery(conn, $"DELETE FROM tblAssets WHERE AssetID = {assetId}");
            }
            catch (Exception e)
            {
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Error deleting asset '{assetName}' (Type {assetType}) with Id {assetId}: {e.Message}");
            }
        }
    }

    private void DeleteFingerPrints(IDbConnection conn, List<int> assetIds)
    {
        // The lookup maps each MAC address to the ids in this batch that use it. Fingerprints are
        // deleted only for MACs that no other asset or radar device still uses.
        ILookup<string, int> macAddresses = GetMacAddresses(conn, assetIds);
        // MACs are handled one at a time. A failing delete is logged, and the next MAC is still
        // handled.
        foreach (string macAddress in GetUnusedMacAddresses(conn, macAddresses))
        {
            try
            {
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Delete fingerprints with MAC address '" + macAddress + "'");
                DbParameter parameter = _db.NewDBParameter("@p1", macAddress);
                _db.ExecuteNonQuery(conn, "DELETE FROM tblDeviceFingerPrint WHERE MacAddress = @p1", parameter);
            }
            catch (Exception e)
            {
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Error deleting fingerprints with MAC address '" + macAddress + "': " + e.Message);
            }
        }
    }

    private ILookup<string, int> GetMacAddresses(IDbConnection conn, List<int> assetIds)
    {
        var macAddresses = new List<Tuple<string, int>>();
        // Both the primary Mac column and the extra MAC table are read. UNION drops duplicate id
        // and MAC pairs, so asset 5 with MAC M in both tables yields one pair.
        string dbCommandText = $"SELECT AssetID, Mac FROM tblAssets WHERE Mac IS NOT NULL AND AssetID IN({string.Join(",", assetIds)}) UNION SELECT AssetId, Mac FROM tblAssetMacAddress WHERE AssetId IN({string.Join(",", assetIds)})";
        using (DataTable dataTable = _db.ExecuteDataset(conn, dbCommandText))
        {
            foreach (DataRow row in dataTable.Rows)
            {
                int assetId = Utils.FixDbNullInt(row["AssetID"]);
                string mac = Utils.FixDbNull<string>(row["Mac"]);
                macAddresses.Add(new Tuple<string, int>(mac, assetId));
            }
        }

        // Grouping by MAC means one MAC can list several ids from the batch.
        return macAddresses.ToLookup(t => t.Item1, t => t.Item2);
    }

    private IEnumerable<string> GetUnusedMacAddresses(IDbConnection conn, ILookup<string, int> macAddresses)
    {
        var usedMacAddresses = new List<string>();
        // An empty lookup returns early, which also avoids building an empty IN list.
        if (macAddresses.Count == 0)
        {
            return Enumerable.Empty<string>();
        }

        // One parameter is built per distinct MAC, and the same list is reused for both queries.
        DbParameter[] parameters = macAddresses.Select((group, index) => _db.NewDBParameter("@p" + index, group.Key)).ToArray();
        // The names match the parameters by position. For example, two MACs give @p0,@p1.
        string parameterNames = string.Join(",", macAddresses.Select((group, index) => "@p" + index));

        using (DataTable assets = _db.ExecuteDataset(conn, $"SELECT AssetID, Mac FROM tblAssets WHERE Mac IN({parameterNames}) UNION SELECT AssetId, Mac FROM tblAssetMacAddress WHERE Mac IN({parameterNames})", parameters))
        {
            foreach (DataRow row in assets.Rows)
            {
                int assetId = Utils.FixDbNullInt(row["AssetID"]);
                string mac = Utils.FixDbNull<string>(row["Mac"]);
                // A MAC counts as used when an asset outside the batch has it. For example, if MAC
                // M belongs to assets 5 and 9 and only 5 is in the batch, the row for 9 keeps M's
                // fingerprints.
                if (macAddresses.Contains(mac) && !macAddresses[mac].Contains(assetId))
                {
                    usedMacAddresses.Add(mac);
                }
            }
        }

        using (DataTable radarDevices = _db.ExecuteDataset(conn, $"SELECT MacAddress FROM tblAssetRadarDevice WHERE MacAddress IN({parameterNames})", parameters))
        {
            foreach (DataRow row in radarDevices.Rows)
            {
                string mac = Utils.FixDbNull<string>(row["MacAddress"]);
                // Any radar device with the MAC keeps its fingerprints, whichever assets are being
                // deleted.
                if (macAddresses.Contains(mac))
                {
                    usedMacAddresses.Add(mac);
                }
            }
        }

        // The result is lazy and reads usedMacAddresses when enumerated, which DeleteFingerPrints
        // does straight away.
        return macAddresses
            .Where(group => !usedMacAddresses.Contains(group.Key))
            .Select(group => group.Key);
    }

    /// <summary>
    /// Removes only the network and snapshot rows of VMware guests. The guest row itself is not
    /// deleted here.
    /// </summary>
    private void DeleteVmwareVms(IDbConnection conn, IEnumerable<int> assetIds)
    {
        string dbCommandText = "SELECT GuestID, AssetID FROM tblVmwareGuest WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using var dataTable = _db.ExecuteDataset(conn, dbCommandText);
        if (dataTable.Rows.Count <= 0)
        {
            return;
        }

        foreach (DataRow row in dataTable.Rows)
        {
            var guestId = row.ItemArray[0];
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Vmware guest with Id {guestId} (AssetId {row.ItemArray[1]})");
            // Network rows go before snapshot rows, with one statement of each per guest.
            _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareGuestNetwork WHERE GuestId = " + guestId);
            _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareGuestSnapShots WHERE GuestId = " + guestId);
        }
    }

    /// <summary>
    /// Each vCenter is removed from the bottom up: disks, then datastores, then datastore cluster
    /// rules and overrides, then datastore clusters. ESXi clusters, datacenters and product info
    /// follow, and the vCenter row goes last.
    /// </summary>
    private void DeleteVmwareVcenters(IDbConnection conn, IEnumerable<int> assetIds)
    {
        string dbCommandText = "SELECT VcenterID, AssetID FROM tblVmwareVcenters WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using var dataTable = _db.ExecuteDataset(conn, dbCommandText);
        // There is no early return here. An empty result simply skips the loop.
        foreach (DataRow row in dataTable.Rows)
        {
            var vcenterId = row.ItemArray[0];
            using DataTable dataTable1 = _db.ExecuteDataset(conn, "SELECT DatacenterID FROM tblVmwareDatacenters WHERE VcenterID = @vcenterId", _db.NewDBParameter("@vcenterId", vcenterId));
            if (dataTable1.Rows.Count > 0)
            {
                // The datacenter id list becomes an IN filter that is reused for datastore
                // clusters, datastores and ESXi clusters.
                var sqlFilterDatacenter = $@"DatacenterID IN ({string.Join(",", dataTable1.AsEnumerable().Select(r => r.Field<int>(@"DatacenterID")))})";
                using DataTable dataTable2 = _db.ExecuteDataset(conn, "SELECT DatastoreClusterID FROM tblVmwareDatastoreClusters WHERE " + sqlFilterDatacenter);
                if (dataTable2.Rows.Count > 0)
                {
                    var sqlFilterDatastoreCluster = $@"DatastoreClusterID IN ({string.Join(",", dataTable2.AsEnumerable().Select(r => r.Field<int>(@"DatastoreClusterID")))})";
                    using DataTable dataTable3 = _db.ExecuteDataset(conn, "SELECT DatastoreID FROM tblVmwareDatastores WHERE " + sqlFilterDatastoreCluster);
                    if (dataTable3.Rows.Count > 0)
                    {
                        _db.ExecuteDelete("tblVmwareDisk", "DiskID", "DatastoreID IN (" + string.Join(",", dataTable3.AsEnumerable().Select(r => r.Field<int>(@"DatastoreID"))) + ")", conn);
                    }

                    _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareDatastores WHERE " + sqlFilterDatastoreCluster);
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareDatastoreClusterConfigRules WHERE " + sqlFilterDatastoreCluster);
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareDatastoreClusterVmOverrides WHERE " + sqlFilterDatastoreCluster);
                    // Datastore clusters are deleted by datacenter once their datastores, rules
                    // and overrides are gone.
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareDatastoreClusters WHERE " + sqlFilterDatacenter);
                }

                using DataTable dataTable4 = _db.ExecuteDataset(conn, "SELECT DatastoreID FROM tblVmwareDatastores WHERE " + sqlFilterDatacenter);

                // After the cluster pass, datastores still tied to the datacenters are found and
                // their disks removed.
                if (dataTable4.Rows.Count > 0)
                {
                    _db.ExecuteDelete("tblVmwareDisk", "DiskID",
                        "DatastoreID IN (" + string.Join(",", dataTable4.AsEnumerable().Select(r => r.Field<int>(@"DatastoreID"))) + ")", conn);
                }

                _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareDatastores WHERE " + sqlFilterDatacenter);
                _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareEsxiClusters WHERE " + sqlFilterDatacenter);
                // Datacenter rows are deleted after every table that is filtered by their ids.
                _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareDatacenters WHERE VcenterID = " + vcenterId);
            }

            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Vmware VCenter with Id {vcenterId} (AssetId {row.ItemArray[1]})");
            // Product info and the vCenter row are deleted even when the vCenter has no
            // datacenter.
            _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareProductInfo WHERE VcenterID = " + vcenterId);
            _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareVcenters WHERE VcenterID = " + vcenterId);
        }
    }

    /// <summary>
    /// Each host's disks are deleted before its datastores, and the datastores before the host row.
    /// </summary>
    private void DeleteVmwareHosts(IDbConnection conn, IEnumerable<int> assetIds)
    {
        string dbCommandText = "SELECT VmwareID, AssetID FROM tblVmwareInfo WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using var dataTable = _db.ExecuteDataset(conn, dbCommandText);
        if (dataTable.Rows.Count <= 0)
        {
            return;
        }

        foreach (DataRow row in dataTable.Rows)
        {
            var vmwareId = row.ItemArray[0];
            // Host networks go first, by HostID, through ExecuteDelete.
            _db.ExecuteDelete("tblVmwareNetwork", "NetworkId", "HostID = " + vmwareId, conn);
            using DataTable dataTable1 = _db.ExecuteDataset(conn, "SELECT DatastoreID FROM tblVmwareDatastores WHERE HostID = @hostId", _db.NewDBParameter("@hostId", vmwareId));
            if (dataTable1.Rows.Count > 0)
            {
                _db.ExecuteDelete("tblVmwareDisk", "DiskID", "DatastoreID in (" + string.Join(",", dataTable1.AsEnumerable().Select(row1 => row1.Field<int>(@"DatastoreID"))) + ")", conn);
            }

            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Vmware Server with Id {vmwareId} (AssetId {row.ItemArray[1]})");
            _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareDatastores WHERE HostID = " + vmwareId);
            _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareProductInfo WHERE HostID = " + vmwareId);
            _db.ExecuteNonQuery(conn, "DELETE FROM tblVmwareInfo WHERE VmwareID = " + vmwareId);
        }
    }

    private void DeleteIntune(IDbConnection conn, IEnumerable<int> assetIds)
    {
        string dbCommandText = "SELECT Id, AssetID FROM tblIntuneDevice WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
        {
            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var id = row.ItemArray[0];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Intune device with Id {id} (AssetId {row.ItemArray[1]})");
                    // Each device row is deleted by its own Id, and the asset row is left to
                    // DeleteAssets.
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblIntuneDevice WHERE Id=" + id);
                }
            }
        }

        // Removes every Intune container without a device, not only those of this batch, so
        // containers emptied earlier are also cleared.
        int deletedIntuneContainers = _db.ExecuteNonQuery(conn, "DELETE FROM tblIntuneContainer WHERE NOT EXISTS(SELECT 1 FROM tblIntuneDevice WHERE tblIntuneDevice.IntuneContainerId = tblIntuneContainer.Id)");
        if (deletedIntuneContainers > 0)
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Deleted {deletedIntuneContainers} empty Intune containers");
        }
    }

    private void DeleteAzure(IDbConnection conn, IEnumerable<int> assetIds)
    {
        string dbCommandText = "SELECT Id, AssetID FROM tblAzureVirtualMachine WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
        {
            if (dataTable.Rows.Count > 0)
            {
                // Network interfaces are unlinked from the VMs before the VM rows are deleted.
                var virtualMachineIds = dataTable.Rows.OfType<DataRow>().Select(row => (int)row.ItemArray[0]);
                var azureNetworkInterfaceRepository = new AzureNetworkInterfaceRepository(new DbContextFactory());
                // The repository is built on a newly constructed DbContextFactory and called with
                // a null context, not with conn.
                azureNetworkInterfaceRepository.UnlinkVirtualMachineInterfaces(virtualMachineIds, null);
                foreach (DataRow row in dataTable.Rows)
                {
                    var id = row.ItemArray[0];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Azure virtual machine with Id {id} (AssetId {row.ItemArray[1]})");
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblAzureVirtualMachine WHERE Id = " + id);
                }
            }
        }
    }

    private void DeleteAzureResourceGroups(IDbConnection conn, IEnumerable<int> assetIds)
    {
        // Only resource groups with no remaining virtual machine are deleted. DeleteAzure runs
        // first, so VMs deleted in this batch no longer count.
        string dbCommandText = $"SELECT rg.Id, rg.AssetID FROM tblAzureResourceGroup rg WHERE rg.AssetID IN({string.Join(",", assetIds)}) AND NOT EXISTS(SELECT 1 FROM tblAzureVirtualMachine avm WHERE avm.AzureResourceGroupId = rg.Id)";
        using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
        {
            if (dataTable.Rows.Count > 0)
            {
                var resourceGroupIds = dataTable.Rows.OfType<DataRow>().Select(row => (int)row.ItemArray[0]);
                var azureNetworkInterfaceRepository = new AzureNetworkInterfaceRepository(new DbContextFactory());
                // Interfaces are unlinked from the groups before the group rows are deleted, in
                // the same way as for virtual machines.
                azureNetworkInterfaceRepository.UnlinkResourceGroupInterfaces(resourceGroupIds, null);
                foreach (DataRow row in dataTable.Rows)
                {
                    var id = row.ItemArray[0];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Azure resource group with Id {id} (AssetId {row.ItemArray[1]})");
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblAzureResourceGroup WHERE Id = " + id);
                }
            }
        }
    }

    private void DeleteAwsContainers(IDbConnection conn, IEnumerable<int> assetIds)
    {
        string dbCommandText = "SELECT AWSContainerId, AssetID FROM tblAWSContainer WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
        {
            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var id = row.ItemArray[0];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete AWS Container with Id {id} (AssetId {row.ItemArray[1]})");
                    // Each container row is deleted by its own id, and the asset row is left to
                    // DeleteAssets.
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblAWSContainer WHERE AWSContainerId=" + id);
                }
            }
        }
    }

    private void DeleteAwsInstances(IDbConnection conn, IEnumerable<int> assetIds)
    {
        string dbCommandText = "SELECT AWSInstanceId, AssetID FROM tblAWSInstance WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
        {
            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var id = row.ItemArray[0];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete AWS Instance with Id {id} (AssetId {row.ItemArray[1]})");
                    // Uses the same per-row delete for AWS instances. Their asset rows are also
                    // left to DeleteAssets.
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblAWSInstance WHERE AWSInstanceId = " + id);
                }
            }
        }
    }

    private void DeleteChromeOs(IDbConnection conn, IEnumerable<int> assetIds)
    {
        string dbCommandText = "SELECT ChromeOsId, AssetID FROM tblChromeOs WHERE AssetID IN(" + string.Join(",", assetIds) + ")";
        using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
        {
            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    var id = row.ItemArray[0];
                    Logger.LogSection(LogSection.Cleanup, LogLevel.Core, $"Delete Chrome OS device with Id {id} (AssetId {row.ItemArray[1]})");
                    // Uses the same per-row delete for Chrome OS rows. Their asset rows are left
                    // to DeleteAssets.
                    _db.ExecuteNonQuery(conn, "DELETE FROM tblChromeOs WHERE ChromeOsId = " + id);
                }
            }
        }
    }

    /// <summary>
    /// An empty type list means all device types; unknownOnly limits it to Unknown and
    /// NetworkDevice. The assets come back from GetAssetRadarAssetsNotLastSeen, which is given a
    /// cutoff of this many days before the database time.
    /// </summary>
    private void SetDeviceToNonActive(int days, bool unknownOnly, IDbConnection conn)
    {
        try
        {
            // For example, days = 30 gives the database time minus 30 days as the last-seen
            // cutoff.
            DateTime lastSeenDate = _dateTimeService.GetDatabaseDateTime().AddDays(-days);
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Asset Radar: set to non-active (" + (unknownOnly ? "unknown or network devices only" : "all device types") + ").");

            using (var dbContext = _dbContextFactory.Create(conn))
            {
                List<AssetTypes> assetTypes = unknownOnly
                    ? new List<AssetTypes> { AssetTypes.Unknown, AssetTypes.NetworkDevice }
                    : new List<AssetTypes>();

                List<Asset> assets = _assetManager.GetAssetRadarAssetsNotLastSeen(lastSeenDate, assetTypes, dbContext);
                if (assets.Count <= 0)
                {
                    return;
                }

                List<int> assetIds = assets.Select(asset => asset.Id).ToList();
                // All ids are set in one call and saved once. An error anywhere is logged and ends
                // this part.
                _assetCustomManager.SetAssetCustomState(assetIds, AssetCustomStateEnum.NonActive, dbContext);
                dbContext.SaveChanges();
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Asset(s) with the following AssetId(s) set to non-active by Asset Radar cleanup: " + string.Join(", ", assetIds) + ".");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "Error during cleanup Asset Radar: set to non-active.");
        }
    }

    private void DeleteDevice(int days, bool unknownOnly, IDbConnection conn)
    {
        try
        {
            DateTime lastSeenDate = _dateTimeService.GetDatabaseDateTime().AddDays(-days);
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Asset Radar (" + (unknownOnly ? "unknown or network devices only" : "all device types") + ").");

            using (var dbContext = _dbContextFactory.Create(conn))
            {
                List<AssetTypes> assetTypes = unknownOnly
                    ? new List<AssetTypes> { AssetTypes.Unknown, AssetTypes.NetworkDevice }
                    : new List<AssetTypes>();

                List<Asset> assets = _assetManager.GetAssetRadarAssetsNotLastSeen(lastSeenDate, assetTypes, dbContext);
                if (assets.Count <= 0)
                {
                    return;
                }

                List<int> assetIds = assets.Select(asset => asset.Id).ToList();
                // Removal goes through the asset manager and context, not through DeleteAssetList,
                // so the platform cleanups there do not run for these assets.
                _assetManager.Remove(assetIds, dbContext);
                dbContext.SaveChanges();
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Deleted Asset Radar asset(s) with AssetId(s): " + string.Join(", ", assetIds) + ".");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "Error during cleanup Asset Radar");
        }
    }

    private void RemoveOldAssetRadarAssetLogs(int days, IDbConnection conn, bool delAssetRadarLogDays)
    {
        if (!delAssetRadarLogDays)
        {
            return;
        }

        // The day count is passed on unchanged. The caller enables this step only when the count
        // is positive.
        using (var dbContext = _dbContextFactory.Create(conn))
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup Asset Radar Logs");
            // This step has no handler of its own, so an exception reaches the catch in CleanUp.
            _assetRadarManager.CleanOlderDevices(days, dbContext);
        }
    }

    private void RemoveExpiredLapsCredentials(int days, IDbConnection conn, bool isLapsEnabled)
    {
        // The step is skipped when either the feature toggle or the caller's flag is false.
        // The caller's flag is true only when DelLapsDays is positive.
        if (!FeatureTogglesProvider.IsLapsEnabled || !isLapsEnabled)
        {
            return;
        }

        using (var dbContext = _dbContextFactory.Create(conn))
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup expired LAPS credentials");
            // The day count is passed to the manager unchanged. Which credentials count as expired
            // is decided there.
            _lapsCredentialManager.CleanupExpired(days, dbContext);
        }
    }

    private void RemoveUnusedUniLogs(int days, IDbConnection conn, bool cleanUniHistoryDays)
    {
        if (!cleanUniHistoryDays)
        {
            return;
        }

        using (var dbContext = _dbContextFactory.Create(conn))
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Uni table cleanup");
            // The day count goes to CleanUpUniTables unchanged, and this step has no handler of
            // its own.
            _uniTableManager.CleanUpUniTables(days, dbContext);
        }
    }

    private void UnlinkWindowsClusterNodes(List<int> assetIds, IDbContext context)
    {
        if (assetIds.IsNullOrEmpty())
        {
            return;
        }

        Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Delete Windows Cluster Nodes");
        // Runs after the logs of these nodes were removed and before clusters without nodes are
        // removed.
        _windowsClusterNodeManager.UnlinkWindowsClusterNodesByAssetIds(assetIds, context);
    }

    /// <summary>
    /// The all-types option takes precedence over the unknown-only option, both for deactivation
    /// and for deletion. Deactivation runs first, so assets past both limits are deactivated and
    /// then deleted in the same pass.
    /// </summary>
    private void CleanUpAssetRadarAssets(ITsysASServersCachedRow scanServer, IDbConnection conn)
    {
        if (scanServer.NonActiveAssetRadarComp && scanServer.NonActiveAssetRadarCompDays > 0)
        {
            // For example, when both deactivation options are set with positive counts, only the
            // all-types count is used.
            SetDeviceToNonActive(scanServer.NonActiveAssetRadarCompDays, false, conn);
        }
        else if (scanServer.NonActiveAssetRadarCompUnknownOnly && scanServer.NonActiveAssetRadarCompUnknownOnlyDays > 0)
        {
            SetDeviceToNonActive(scanServer.NonActiveAssetRadarCompUnknownOnlyDays, true, conn);
        }

        // The all-types delete returns, so the unknown-only delete runs only when the all-types
        // delete is off or has no positive day count.
        if (scanServer.DelAssetRadarComp && scanServer.DelAssetRadarDays > 0)
        {
            DeleteDevice(scanServer.DelAssetRadarDays, false, conn);
            return;
        }

        if (scanServer.DelAssetRadarCompUnknownOnly && scanServer.DelAssetRadarCompUnknownOnlyDays > 0)
        {
            DeleteDevice(scanServer.DelAssetRadarCompUnknownOnlyDays, true, conn);
        }
    }

    /// <summary>
    /// Runs only when the Microsoft Graph Azure AD toggle is on. Each option is applied
    /// independently, so enabling both "remove not found" and "set not found to non-active" finds
    /// nothing left to deactivate.
    /// </summary>
    private void DeleteOldAzureAdDevices(ITsysASServersCachedRow scanServer, IDbConnection conn)
    {
        if (!FeatureTogglesProvider.IsMsGraphAzureAdScanningEnabled)
        {
            return;
        }

        // Disabled devices are removed first. When both options are on, the later deactivation of
        // disabled devices finds only assets whose removal failed.
        if (scanServer.RemoveDisabledAzureAdDevices)
        {
            RemoveDisabledAzureAdDevices(conn);
        }

        if (scanServer.RemoveNotFoundAzureAdDevices)
        {
            RemoveNotFoundAzureAdDevices(conn);
        }

        if (scanServer.SetNotFoundAzureAdDevicesToNonActive)
        {
            SetNotFoundAzureAdDevicesToNonActive(conn);
        }

        if (scanServer.RefreshAzureAdDeviceDetails)
        {
            RefreshAzureAdDeviceDetails();
        }

        if (scanServer.SetDisabledAzureAdDevicesToNonActive)
        {
            SetDisabledAzureAdDevicesToNonActive(conn);
        }

        // The user and group options go through the manager without the connection, each inside
        // its own handler.
        if (scanServer.RemoveDisabledAzureAdUsers)
        {
            RemoveDisabledAzureAdUsers();
        }

        if (scanServer.RefreshAzureAdUserDetails)
        {
            RefreshAzureAdUserDetails();
        }

        if (scanServer.RemoveNotFoundAzureAdUsers)
        {
            RemoveNotFoundAzureAdUsers();
        }

        // Group removal also needs its own feature toggle.
        if (FeatureTogglesProvider.IsAdGroupsCleanupEnabled && scanServer.RemoveNotFoundAzureAdGroups)
        {
            RemoveNotFoundAzureAdGroups();
        }
    }

    private void RemoveDisabledAzureAdDevices(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RemoveDisabledAzureADComputers");
            // Only assets with a tblAzureAdDevice row whose AccountEnabled is 0 and that are not
            // marked PreventCleanup are selected.
            string dbCommandText = @"SELECT AssetName,
                                        Domain,
                                        tblAssets.AssetID
                                        FROM tblAssets
                                        INNER JOIN tblAzureAdDevice ON tblAzureAdDevice.AssetId = tblAssets.AssetID
                                        INNER JOIN tblAssetCustom ON tblAssetCustom.AssetID = tblAssets.AssetID
                                        WHERE tblAzureAdDevice.AccountEnabled = 0 AND (tblAssetCustom.PreventCleanup = 0 OR tblAssetCustom.PreventCleanup IS NULL)";
            using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    try
                    {
                        var assetId = Utils.FixDbNullInt(row["AssetID"]);
                        // Each asset gets a context inside the per-asset try, so one failed delete
                        // does not stop the rest.
                        using (var dbContext = _dbContextFactory.Create(conn))
                        {
                            DeleteAssetList(conn, dbContext, new List<int> { assetId });
                        }

                        Logger.DBG($"Asset {row["domain"]}\\{row["AssetName"]} (ID {assetId}) removed permanently by Microsoft Entra ID (Azure Active Directory) computer cleanup (disabled in Microsoft Entra ID (Azure Active Directory))");
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "RemoveDisabledAzureADComputers");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RemoveDisabledAzureADComputers.");
        }
    }

    private void RemoveNotFoundAzureAdDevices(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RemoveNotFoundAzureAdDevices");

            // The left join with an IS NULL test selects assets of the listed types that have no
            // tblAzureAdDevice row.
            string dbCommandText = @"SELECT  tblAssets.AssetID,
                                        AssetName,
                                        Domain
                                        FROM    tblAssets
                                        LEFT JOIN tblAzureAdDevice ON tblAzureAdDevice.AssetId = tblAssets.AssetID
                                        INNER JOIN tblAssetCustom ON tblAssetCustom.AssetID = tblAssets.AssetID
                                        WHERE tblAzureAdDevice.AssetId IS NULL AND tblAssets.Assettype IN (-1, 0, 13, 68, 91, 200) AND (tblAssetCustom.PreventCleanup = 0 OR tblAssetCustom.PreventCleanup IS NULL)";

            using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    try
                    {
                        var assetId = Utils.FixDbNullInt(row["AssetID"]);
                        using (var dbContext = _dbContextFactory.Create(conn))
                        {
                            DeleteAssetList(conn, dbContext, new List<int> { assetId });
                        }

                        Logger.DBG($"Asset {row["domain"]}\\{row["AssetName"]} (ID {assetId}) removed permanently by Microsoft Entra ID (Azure Active Directory) computer cleanup (not found in Microsoft Entra ID (Azure Active Directory))");
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "RemoveNotFoundAzureAdDevices");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RemoveNotFoundAzureAdDevices.");
        }
    }

    private void SetNotFoundAzureAdDevicesToNonActive(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup SetNotFoundAzureAdDevicesToNonActive");

            string dbCommandText = @"SELECT tblAssets.AssetID, 
                                        tblAssets.Domain, 
                                        tblAssets.AssetName
                                        FROM tblAssets 
                                        INNER JOIN tblAssetCustom ON tblAssets.AssetID = tblAssetCustom.AssetID 
                                        LEFT JOIN tblAzureAdDevice ON tblAssets.AssetID = tblAzureAdDevice.AssetID
                                        WHERE tblAzureAdDevice.AssetId IS NULL AND tblAssets.Assettype IN (-1, 0, 13, 68, 91, 200) AND (tblAssetCustom.PreventCleanup = 0 or tblAssetCustom.PreventCleanup is null)";
            using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    try
                    {
                        // Uses the same SetToNonActive as the directory steps, so states above 1
                        // are left alone.
                        SetToNonActive(conn, row, "SetNotFoundAzureAdDevicesToNonActive", "SetNotFoundAzureAdDevicesToNonActive");
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "SetNotFoundAzureAdDevicesToNonActive");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP SetNotFoundAzureAdDevicesToNonActive ");
        }
    }

    private void RefreshAzureAdDeviceDetails()
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RefreshAzureAdDeviceDetails");

            _azureAdManager.RefreshAzureAdDeviceDetails();
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RefreshAzureAdDeviceDetails ");
        }
    }

    private void RefreshAzureAdUserDetails()
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RefreshAzureAdUserDetails");

            _azureAdManager.RefreshAzureAdUserDetails();
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RefreshAzureAdUserDetails ");
        }
    }

    private void SetDisabledAzureAdDevicesToNonActive(IDbConnection conn)
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup SetDisabledAzureAdDevicesToNonActive");
            string dbCommandText = @"SELECT tblAssets.AssetName,
                                tblAssets.Domain, 
                                tblAssets.AssetID
                                FROM tblAssets
                                INNER JOIN tblAssetCustom ON tblAssets.AssetID = tblAssetCustom.AssetID
                                INNER JOIN tblAzureAdDevice ON tblAssets.AssetID = tblAzureAdDevice.AssetId
                                WHERE (tblAssetCustom.PreventCleanup = 0 OR
                                tblAssetCustom.PreventCleanup IS NULL) AND tblAzureAdDevice.AccountEnabled = 0";
            using (var dataTable = _db.ExecuteDataset(conn, dbCommandText))
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    try
                    {
                        SetToNonActive(conn, row, "SetDisabledAzureAdDevicesToNonActive", "SetDisabledAzureAdDevicesToNonActive");
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e, "SetDisabledAzureAdDevicesToNonActive");
                    }
                }
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP SetDisabledAzureAdDevicesToNonActive.");
        }
    }

    private void RemoveDisabledAzureAdUsers()
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RemoveDisabledAzureAdUsers");

            _azureAdManager.RemoveDisabledAzureAdUsers();
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RemoveDisabledAzureAdUsers.");
        }
    }

    private void RemoveNotFoundAzureAdUsers()
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RemoveNotFoundAzureAdUsers");

            _azureAdManager.RemoveNotFoundAzureAdUsers();
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RemoveNotFoundAzureAdUsers.");
        }
    }

    private void RemoveNotFoundAzureAdGroups()
    {
        try
        {
            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup RemoveNotFoundAzureAdGroups");

            _azureAdManager.RemoveNotFoundAzureAdGroups();
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RemoveNotFoundAzureAdGroups.");
        }
    }

    private void RemoveOldAssetChangeLogs(IDbConnection conn)
    {
        try
        {
            using (var dbContext = _dbContextFactory.Create(conn))
            {
                // The retention defaults to 14 days when the app setting is missing or is not an
                // integer. For example, a value of "30" keeps 30 days of change logs.
                int days = int.TryParse(ConfigurationManager.AppSettings["AssetChangeLogCleanupDays"],
                    out int assetChangeLogCleanupDays) ? assetChangeLogCleanupDays : 14;
                // The cutoff is based on the database clock. For example, it is 14 days before the
                // database time when the setting is absent.
                var cleanupDate = _dateTimeService.GetDatabaseDateTime().AddDays(-days);

                // When nothing is older than the cutoff, the step ends without logging.
                if (!_assetChangeLogRepository.HasOldChangeLogs(dbContext, cleanupDate))
                {
                    return;
                }

                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup AssetChangeLog");

                // Removal runs only after HasOldChangeLogs found at least one old row on the same
                // context.
                _assetChangeLogRepository.RemoveAllLogsOlderThan(dbContext, cleanupDate);
                Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "AssetChangeLog cleanup completed");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP RemoveOldAssetChangeLogs.");
        }
    }
}
