/*
 * Removes duplicate software, software history and Mac application records, and reports how many
 * were cleaned. CleanUp logs a start and a finish around CleanUpSoftwareAndHistory. That method
 * checks an app setting and reads a batch size. It then opens one database context and runs three
 * manager cleanups in a fixed order on that shared context, adding up the counts they return. The
 * managers and the context factory are injected, null-checked and kept in readonly fields.
 */
using System;
using System.Diagnostics;
using Ralvorix.EF.Toolkit;
using PrineMex.IBL.Softwares;
using PrineMex.Logging;
using PrineMex.Utilities;
using System.Configuration;
using PrineMex.IBL.DatabaseCleaning;

namespace Service.DatabaseCleaning
{
    [CLSCompliant(false)]
    public class DuplicatesCleanup : IDuplicatesCleanup
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IDbContextFactory _dbContextFactory;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ISoftwareManager _softwareManager;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ISoftwareHistoryManager _softwareHistoryManager;

        public DuplicatesCleanup(ISoftwareHistoryManager softwareHistoryManager, ISoftwareManager softwareManager, IDbContextFactory dbContextFactory)
        {
            _softwareHistoryManager = softwareHistoryManager ?? throw new ArgumentNullException(nameof(softwareHistoryManager));
            _softwareManager = softwareManager ?? throw new ArgumentNullException(nameof(softwareManager));
            _dbContextFactory = dbContextFactory ?? throw new ArgumentNullException(nameof(dbContextFactory));
        }

        public int CleanUp()
        {
            Logger.LogSection(LogSection.Application, LogLevel.Information, "Started Duplicate Cleanup job.");
            int totalRecordsToBeCleaned = CleanUpSoftwareAndHistory();
            Logger.LogSection(LogSection.Application, LogLevel.Information, $"Finished Duplicate Cleanup job, cleaned {totalRecordsToBeCleaned} items.");
            return totalRecordsToBeCleaned;
        }

        private int CleanUpSoftwareAndHistory()
        {
            // The cleanup runs only when the setting is exactly "0". A missing key gives null, so
            // it skips the cleanup just like any other value, and 0 is returned without logging.
            if (ConfigurationManager.AppSettings["SoftwareAndSoftwareHistoryCleanUpDisabled"] != "0")
            {
                return 0;
            }

            Logger.LogSection(LogSection.Application, LogLevel.Information, "Starting software and software history cleanup");

            int totalRecordsToBeCleaned = 0;

            // Passes 1000 as the default when the setting is not read, and hands the value
            // unchanged to all three cleanups.
            var amountOfAssetIdsToTakeForDuplicateCleanup = ConfigurationReader.GetIntSetting("AmountOfAssetIdsToTakeForDuplicateCleanup", 1000);

            // All three cleanups share this one context, which the using block disposes when it
            // ends, even if a cleanup throws.
            using (var context = _dbContextFactory.Create(44))
            {
                // The counts are added in order: for example 5 software, 3 history and 0 Mac
                // duplicates give 8.
                totalRecordsToBeCleaned += _softwareManager.CleanUpSoftwareDuplicates(context, amountOfAssetIdsToTakeForDuplicateCleanup);
                totalRecordsToBeCleaned += _softwareHistoryManager.CleanUpSoftwareHistoryDuplicates(context, amountOfAssetIdsToTakeForDuplicateCleanup);
                totalRecordsToBeCleaned += _softwareManager.CleanUpMacApplicationDuplicates(context, amountOfAssetIdsToTakeForDuplicateCleanup);
            }

            Logger.LogSection(LogSection.Application, LogLevel.Information, "Finished software and software history cleanup");

            return totalRecordsToBeCleaned;
        }
    }
}
