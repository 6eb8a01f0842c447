/*
 * Runs as an upgrade step that writes the first change-log entries for assets that already have
 * device-recognition data. Work happens only when the license grants feature access and this
 * server's record has asset recognition enabled; otherwise the step only logs why it skipped.
 * Assets are processed in batches of 1000. Each batch makes one lookup of recognitions by MAC
 * address, creates a change log for every asset in it, and saves before the next batch starts.
 * Exceptions are caught and logged rather than rethrown, so the rest of the upgrade keeps going.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvorix.EF.Toolkit;
using PrineMex.BL;
using PrineMex.Domain.Recognition;
using PrineMex.IBL.AssetChangeLog;
using PrineMex.IDL;
using PrineMex.IDL.Recognition;
using PrineMex.Logging;

namespace PrineMex.UpgradeActions
{
    using static global::PrineMex.Logging.LogSection;
    using static global::PrineMex.Logging.LogLevel;
    using static global::PrineMex.Logging.LoggingType;

    public class CreateAssetChangeLog : ICreateAssetChangeLog, IUpgradeAction
    {
        private readonly IAssetRepository assetRepository;
        private readonly IDeviceRecognitionRepository deviceRecognitionRepository;
        private readonly IAssetChangeTracker assetChangeTracker;
        private readonly IDbContextFactory contextFactory;
        private readonly IScanConfig scanConfig;

        public CreateAssetChangeLog(IAssetRepository assetRepository, IDeviceRecognitionRepository deviceRecognitionRepository,
            IAssetChangeTracker assetChangeTracker, IDbContextFactory contextFactory, IScanConfig scanConfig)
        {
            this.assetRepository = assetRepository ?? throw new ArgumentNullException(nameof(assetRepository));
            this.deviceRecognitionRepository = deviceRecognitionRepository ?? throw new ArgumentNullException(nameof(deviceRecognitionRepository));
            this.assetChangeTracker = assetChangeTracker ?? throw new ArgumentNullException(nameof(assetChangeTracker));
            this.contextFactory = contextFactory ?? throw new ArgumentNullException(nameof(contextFactory));
            this.scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        }


        public void Execute(string version)
        {
            Logger.AlwaysLogSection(AssetChangeLog, Information, $"Upgraded from version {version} to {scanConfig.ServiceVersion} - going to create initial AssetChangeLogs");
            // The license check comes first, so an unlicensed install never reads the server
            // configuration or the database.
            if (scanConfig.LicenseCache.License.HasAccessToFeatures())
            {
                CreateAssetChangeLogs();
            }
            else
            {
                Logger.LogSection(AssetChangeLog, Information, $"License does not allow recognition - skipping creation of AssetChangeLogs");                
            }
            Logger.AlwaysLogSection(AssetChangeLog, Information, $"Upgraded from version {version} to {scanConfig.ServiceVersion} - finished creating AssetChangeLogs");
        }

        private void CreateAssetChangeLogs()
        {
            try
            {

                // Only the server flagged for asset recognition creates the logs, which keeps
                // other scan servers from repeating the work.
                if (scanConfig.TsysAsServersCache.ThisServer.EnableAssetRecognition)
                {
                    CreateAssetChangeLogForExistingAssets();
                }
                else
                {
                    Logger.AlwaysLogSection(AssetChangeLog, Information, "No AssetChangeLog creation as this server is not configured as recognition server");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged at Error level and swallowed. Database errors are already
                // handled inside CreateAssetChangeLogForExistingAssets, so this mainly catches
                // failures reading the license or server configuration.
                Logger.AlwaysLogSection(AssetChangeLog, Error, "Error while creating initial AssetChangeLogs", null, ex);
            }
        }

        /// <summary>
        /// This method is public and has its own try/catch, so a database failure here is logged as
        /// a Warning and never reaches the caller.
        /// </summary>
        public void CreateAssetChangeLogForExistingAssets()
        {
            try
            {
                using (IContextManager contextManager = new ContextManager(contextFactory))
                {
                    contextManager.DisableChangeDetection();
                    // The full asset list is read once and then split into batches; SubSetAsset
                    // empties that list as it splits it.
                    foreach(var assetSubSet in SubSetAsset(assetRepository.GetAssetsWithDeviceRecognition(contextManager.Context), 1000))
                    {
                        // One MAC-address query per batch replaces a query per asset: 2500 assets
                        // make three queries instead of 2500.
                        IList<DeviceRecognition> allDeviceRecognitionsInSubset = deviceRecognitionRepository.FindByMacAddresses(assetSubSet.Select(r => r.Mac).ToList(), contextManager.Context);
                        foreach(var asset in assetSubSet)
                        {
                            // First throws if no recognition in the batch has the asset's MAC.
                            // That stops all remaining batches, although batches saved earlier
                            // stay saved.
                            assetChangeTracker.CreateChangeLogsForExistingAsset(asset, allDeviceRecognitionsInSubset.First(d => d.MacAddress == asset.Mac), contextManager.Context);
                        }
                        // Saving per batch means each batch of 1000 is committed on its own, so a
                        // failure in batch three leaves batches one and two in the database.
                        contextManager.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AlwaysLogSection(AssetChangeLog, Warning, "Error creating AssetChangeLogs for Existing Assets", null, ex);
            }
        }

        /// <summary>
        /// Splits source into consecutive chunks of up to loopSize and removes them from source,
        /// leaving the caller's list empty. With 2500 items and loopSize 1000, the chunks are 1000,
        /// 1000 and 500; an empty source gives an empty result.
        /// </summary>
        private static List<List<global::PrineMex.Domain.Asset>> SubSetAsset(List<global::PrineMex.Domain.Asset> source, int loopSize)
        {
            var result = new List<List<global::PrineMex.Domain.Asset>>();
            while (source.Count > 0)
            {
                // The last chunk takes whatever remains: with 500 left and loopSize 1000, range is
                // 500.
                var range = source.Count > loopSize ? loopSize : source.Count;
                result.Add(source.GetRange(0, range));
                source.RemoveRange(0, range);
            }
            return result;
        }
    }
}
