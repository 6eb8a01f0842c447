/*
 * Merges data from a device-recognition service into assets found by scanning. The MAC for every
 * operation comes from the scanned device. SendToRecognition registers the device with the
 * recognition manager as a fingerprint. ReplaceFieldsFromRecognition reads back the recognized
 * device for that MAC and applies it in a fixed order: asset type, then model, manufacturer and
 * serial, then OS details. Those values go onto the scanned device, the stored Asset, its custom
 * record, and the Linux, macOS or ChromeOS tables. Each replaced field is recorded in a shared
 * fieldChanges dictionary with Recognition as its source, and that dictionary is returned to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvorix.EF.Toolkit;
using PrineMex.Domain;
using PrineMex.Domain.ChromeOs;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Linux;
using PrineMex.Domain.Mac;
using PrineMex.Domain.Recognition;
using PrineMex.Domain.Scanning;
using PrineMex.IBL.AssetChangeLog;
using PrineMex.IBL.Recognition;
using PrineMex.IDL;
using PrineMex.IDL.ChromeOs;
using PrineMex.IDL.Linux;
using PrineMex.IDL.Mac;
using PrineMex.IDL.Recognition;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;

namespace PrineMex.Recognition
{
    public partial class ScannedAssetRecognitionManager : IScannedAssetRecognitionManager
    {
        private readonly IRecognitionManager recognitionManager;
        private readonly IDateTimeService dateTimeService;
        private readonly IDbContextFactory dbCtxFactory;

        /// <summary>
        /// Repositories for the stored asset, its custom record and the per-OS tables; the change
        /// tracker both saves changes with a change log and answers whether a field was last set by
        /// a given source.
        /// </summary>
        private readonly IAssetRepository assetRepository;
        private readonly IAssetCustomRepository assetCustomRepository;
        private readonly ILinuxSystemRepository linuxSystemRepository;
        private readonly IMacOsInfoRepository macOsInfoRepository;
        private readonly IChromeOsRepository chromeOsRepository;
        private readonly IAssetChangeTracker assetChangeTracker;
        private readonly ICatalogOsRepository catalogOsRepository;

        /// <summary>
        /// Asset types that GetOsTypeOfScannedAsset treats as the Windows family.
        /// </summary>
        private readonly HashSet<AssetTypes> windowsAssetTypes;
        /// <summary>
        /// Scanned asset types that UpdateTypeFromRecognition may always overwrite with the
        /// recognized type.
        /// </summary>
        private readonly HashSet<AssetTypes> unStoppableAssetTypes;
        /// <summary>
        /// Recognized types in this set are never applied as an asset type.
        /// </summary>
        private readonly HashSet<AssetTypes> unTypableAssetTypes;
        /// <summary>
        /// Maps a recognition OS name to an OS family; names with no entry are logged and get no OS
        /// update.
        /// </summary>
        private readonly Dictionary<string, OsFamily> RecognitionOsTypeMapper;
        /// <summary>
        /// Passed to the params argument of HasBeenUpdatedBy for the serial number, which makes the
        /// same check as HasBeenUpdatedByRecognition.
        /// </summary>
        private readonly AssetChangeSource[] recognitionSources = {AssetChangeSource.Recognition};

        /// <summary>
        /// Builds a temporary Asset from the scanned identity fields plus a single MAC entry and
        /// asks the recognition manager to add it as a fingerprint if none exists yet; nothing is
        /// saved to the asset tables here.
        /// </summary>
        public void SendToRecognition(IScanningAsset myDevice)
        {
            Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, $"Start of SendToRecognition for AssetID={myDevice?.AssetID}'");

            var mac = GetMacFromScanning(myDevice);

            // Lastseen uses the database clock, as every timestamp in this class does.
            var asset = new Asset
                        {
                            Domain = myDevice?.Domain,
                            AssetName = myDevice?.AssetName,
                            FQDN = myDevice?.DNSName,
                            IPAddress = myDevice?.IpAddress,
                            Lastseen = dateTimeService.GetDatabaseDateTime()
                        };

            asset.AssetMacAddresses.Add(new AssetMacAddress
                                        {
                                            Mac = mac
                                        });

            recognitionManager.AddAssetAsFingerPrintIfNotExists(asset);
        }

        /// <summary>
        /// Returns the same dictionary it fills, so a caller can pass in changes gathered by
        /// earlier steps and get them back together with the recognition changes.
        /// </summary>
        public Dictionary<AssetField, AssetChangeSource> ReplaceFieldsFromRecognition(IScanningAsset myDevice, Dictionary<AssetField, AssetChangeSource> fieldChanges = null)
        {
            if (fieldChanges == null)
            {
                fieldChanges = new Dictionary<AssetField, AssetChangeSource>();
            }

            var mac = GetMacFromScanning(myDevice);

            // With no recognized device for this MAC, nothing changes and the dictionary is
            // returned as passed in.
            var recognise = recognitionManager.GetRecognizedDevice(mac);

            if (recognise != null)
            {
                // Looks up the stored asset by the scanned unique key first, then by the MAC used
                // as a unique key; it can still be null, and the OS steps then skip the Asset
                // fields.
                var assetFromRalvorix = assetRepository.GetAssetByAssetUnique(myDevice.AssetUnique) ?? assetRepository.GetAssetByAssetUnique(mac);

                // The resolved id is used for the custom record, the per-OS tables and the
                // change-source checks.
                var assetId = GetAssetId(myDevice, assetFromRalvorix);

                // Type must run before the OS step, because it can change myDevice.AssetType,
                // which GetOsTypeOfScannedAsset then reads to decide the OS family.
                UpdateTypeFromRecognition(mac, myDevice, recognise, assetId, fieldChanges);

                UpdateAssetCustomWithFingData(mac, myDevice, recognise, assetId, fieldChanges);

                HandleOsProvided(mac, myDevice, recognise, assetFromRalvorix, assetId, fieldChanges);
            }

            return fieldChanges;
        }

        /// <summary>
        /// Does nothing when recognition gave no OS name; otherwise compares two OS families and
        /// lets HandleOsDetected decide what to write.
        /// </summary>
        private void HandleOsProvided(string mac, IScanningAsset myDevice, DeviceRecognition recognise, Asset assetFromRalvorix, int assetId, Dictionary<AssetField, AssetChangeSource> fieldChanges)
        {
            if (string.IsNullOrEmpty(recognise.OsName))
            {
                return;
            }

            if (RecognitionOsTypeMapper.ContainsKey(recognise.OsName))
            {
                // adt is the family inferred from the scanned and stored asset; rdt is the family
                // that recognition reports.
                var adt = GetOsTypeOfScannedAsset(myDevice, assetFromRalvorix, assetId);
                var rdt = RecognitionOsTypeMapper[recognise.OsName];

                HandleOsDetected(adt, rdt, recognise, myDevice, mac, assetFromRalvorix, assetId, fieldChanges);
            }
            else
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Verbose, $"The OS with name {recognise.OsName} could not be mapped to a known OS");
            }
        }

        /// <summary>
        /// Decides which OS data to write from the pair of families. When they agree, the Asset OS
        /// fields are updated and, for Linux, macOS or ChromeOS, the matching table row is filled.
        /// When the asset side is unknown, the recognized family is trusted. On any other mismatch,
        /// only a log line is written.
        /// </summary>
        private void HandleOsDetected(OsFamily adt, OsFamily rdt, DeviceRecognition recognise, IScanningAsset myDevice, string mac, Asset assetFromRalvorix, int? assetId, Dictionary<AssetField, AssetChangeSource> fieldChanges)
        {
            if (adt == OsFamily.Windows && rdt == OsFamily.Windows)
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, $"Windows detected on both Ralvorix and Recognition data for asset with MAC address '{mac}'");
                HandleWindowsAssetOnRecognitionStep(recognise, assetFromRalvorix, mac, fieldChanges);
            }
            else if (rdt == OsFamily.Windows && assetFromRalvorix != null && assetFromRalvorix.Assettype == AssetTypes.Unknown)
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, $"Asset type is unknown but Windows was detected by Recognition data for asset with MAC address '{mac}'");
                SwitchToWindows(myDevice, mac, assetFromRalvorix, fieldChanges);

                // Runs again with the stored asset's Id, which can differ from the assetId
                // resolved from the scan.
                UpdateAssetCustomWithFingData(mac, myDevice, recognise, assetFromRalvorix.Id, fieldChanges);

                HandleWindowsAssetOnRecognitionStep(recognise, assetFromRalvorix, mac, fieldChanges);
            }
            else if (adt == OsFamily.Linux && rdt == OsFamily.Linux)
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, $"Linux detected on both Ralvorix and Recognition data for asset with MAC address '{mac}'");
                // Despite its name, this helper writes the build number, OS code and version on
                // the stored Asset for every OS family.
                HandleWindowsAssetOnRecognitionStep(recognise, assetFromRalvorix, mac, fieldChanges);
                UpdateLinux(recognise, assetId, myDevice);
            }
            else if (adt == OsFamily.macOs && rdt == OsFamily.macOs)
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, $"MacOS detected on both Ralvorix and Recognition data for asset with MAC address '{mac}'");
                HandleWindowsAssetOnRecognitionStep(recognise, assetFromRalvorix, mac, fieldChanges);
                UpdateMac(recognise, assetId, myDevice);
            }
            else if (adt == OsFamily.ChromeOs && rdt == OsFamily.ChromeOs)
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, $"ChromeOS detected on both Ralvorix and Recognition data for asset with MAC address '{mac}'");
                HandleWindowsAssetOnRecognitionStep(recognise, assetFromRalvorix, mac, fieldChanges);
                UpdateChromeOs(recognise, assetId, myDevice);
            }
            else if (adt == OsFamily.Unknown)
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, $"Other OS detected on Ralvorix for asset with MAC address '{mac}'");

                HandleWindowsAssetOnRecognitionStep(recognise, assetFromRalvorix, mac, fieldChanges);

                switch (rdt)
                {
                    case OsFamily.Linux:
                        UpdateLinux(recognise, assetId, myDevice);
                        break;
                    case OsFamily.macOs:
                        UpdateMac(recognise, assetId, myDevice);
                        break;
                    case OsFamily.ChromeOs:
                        UpdateChromeOs(recognise, assetId, myDevice);
                        break;
                }
            }
            else
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug,
                    $"Mismatch between detected OS from ralvorix ({adt}) and detected OS from Recognition data ({rdt}) for asset with MAC address '{mac}'");
            }
        }

        /// <summary>
        /// Changes the stored asset's type to Windows and saves it through the change tracker, so
        /// the save is logged as a Recognition change; the whole accumulated fieldChanges
        /// dictionary goes with it.
        /// </summary>
        private void SwitchToWindows(IScanningAsset myDevice, string mac, Asset asset, Dictionary<AssetField, AssetChangeSource> fieldChanges)
        {
            var assetToUpdate = asset;
            var oldType = assetToUpdate.Assettype;
            assetToUpdate.Assettype = AssetTypes.Windows;
            assetToUpdate.LastChanged = dateTimeService.GetDatabaseDateTime();

            // Flagged before the save callback is handed to the tracker, so the AssetType entry is
            // part of the changes it receives.
            fieldChanges[AssetField.AssetType] = AssetChangeSource.Recognition;

            assetChangeTracker.AddChangeLogForChangedAsset(assetToUpdate.Id, AssetChangeSource.Recognition, () => assetRepository.UpdateAndSave(assetToUpdate), fieldChanges);

            Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, myDevice,
                $"Recognition switched type from '{oldType}' to '{assetToUpdate.Assettype}' for asset being scanned with MAC address '{mac}'");
        }

        /// <summary>
        /// Returns at once when no stored asset was found. Otherwise it applies build number, OS
        /// code and version independently, and saves once through the change tracker only if at
        /// least one of them changed.
        /// </summary>
        private void HandleWindowsAssetOnRecognitionStep(DeviceRecognition recognise, Asset asset, string mac, Dictionary<AssetField, AssetChangeSource> fieldChanges)
        {
            if (asset == null)
            {
                return;
            }

            var hasChanged = false;
            if (UpdateBuildNumber(recognise, asset, mac))
            {
                fieldChanges[AssetField.BuildNumber] = AssetChangeSource.Recognition;
                hasChanged = true;
            }

            if (UpdateOs(recognise, asset, mac))
            {
                fieldChanges[AssetField.Os] = AssetChangeSource.Recognition;
                hasChanged = true;
            }

            if (OverrideVersion(recognise, asset, mac))
            {
                fieldChanges[AssetField.OsVersion] = AssetChangeSource.Recognition;
                hasChanged = true;
            }

            if (hasChanged)
            {
                assetChangeTracker.AddChangeLogForChangedAsset(asset.Id, AssetChangeSource.Recognition, () => assetRepository.UpdateAndSave(asset), fieldChanges);
            }
        }

        /// <summary>
        /// Checks in priority order: Windows types (scanned, then stored), Linux, macOS, then a
        /// scanned ChromeOS type, then whether a ChromeOS, Linux or macOS row exists for the asset
        /// id. For example, a scanned type of Linux with a stored Windows type gives Windows. The
        /// stored type is not consulted for ChromeOS; only an existing ChromeOS row counts.
        /// </summary>
        private OsFamily GetOsTypeOfScannedAsset(IScanningAsset myDevice, Asset assetFromRalvorix, int? assetId)
        {
            if (myDevice != null && windowsAssetTypes.Contains(myDevice.AssetType))
            {
                return OsFamily.Windows;
            }

            if (assetFromRalvorix != null && windowsAssetTypes.Contains(assetFromRalvorix.Assettype))
            {
                return OsFamily.Windows;
            }

            if (myDevice != null && myDevice.AssetType == AssetTypes.Linux)
            {
                return OsFamily.Linux;
            }

            if (assetFromRalvorix != null && assetFromRalvorix.Assettype == AssetTypes.Linux)
            {
                return OsFamily.Linux;
            }

            if (myDevice != null && myDevice.AssetType == AssetTypes.Mac)
            {
                return OsFamily.macOs;
            }

            if (assetFromRalvorix != null && assetFromRalvorix.Assettype == AssetTypes.Mac)
            {
                return OsFamily.macOs;
            }

            if (myDevice != null && myDevice.AssetType == AssetTypes.ChromeOs)
            {
                return OsFamily.ChromeOs;
            }

            if (assetId.HasValue && chromeOsRepository.Any(x => x.AssetId == assetId))
            {
                return OsFamily.ChromeOs;
            }

            if (assetId.HasValue && linuxSystemRepository.Any(x => x.AssetId == assetId))
            {
                return OsFamily.Linux;
            }

            if (assetId.HasValue && macOsInfoRepository.Any(x => x.AssetId == assetId))
            {
                return OsFamily.macOs;
            }

            return OsFamily.Unknown;
        }

        /// <summary>
        /// Prefers the scanned AssetID when it parses as an int, then the stored asset's Id, then
        /// AssetIdNumeric. For example, "42" gives 42, while "abc" with a stored asset of Id 7
        /// gives 7.
        /// </summary>
        private static int GetAssetId(IScanningAsset myDevice, Asset assetFromRalvorix)
        {
            int? id = null;

            if (int.TryParse(myDevice.AssetID, out var parsedId))
            {
                id = parsedId;
            }

            return id ?? assetFromRalvorix?.Id ?? myDevice.AssetIdNumeric;
        }

        /// <summary>
        /// Fills LinuxSystem.OsRelease only when it is empty, so an existing release is never
        /// overwritten. For example, OsName "Debian" and OsVersion "12" give "Debian 12", and an
        /// empty version gives "Debian".
        /// </summary>
        private void UpdateLinux(DeviceRecognition recognise, int? assetId, IHasLoggingDescription toLog)
        {
            if (!assetId.HasValue)
            {
                return;
            }

            // A negative id is skipped like a missing one, so no per-OS row is written for it.
            if (assetId.Value < 0)
            {
                return;
            }

            // The lookup and the save share one context, so a row loaded here is the one that gets
            // updated.
            using (var dbCtx = dbCtxFactory.Create())
            {
                var ls = linuxSystemRepository.FirstOrDefault(x => x.AssetId == assetId, dbCtx) ?? new LinuxSystem
                                                                                                   {
                                                                                                       AssetId = assetId.Value
                                                                                                   };

                if (string.IsNullOrEmpty(ls.OsRelease))
                {
                    var osRelease = recognise.OsName;
                    if (!string.IsNullOrEmpty(recognise.OsVersion))
                    {
                        osRelease += " " + recognise.OsVersion;
                    }

                    ls.OsRelease = osRelease;
                    ls.LastChanged = dateTimeService.GetDatabaseDateTime();
                    // Id 0 marks a row that does not exist yet, which is only used to word the
                    // log.
                    var addingOrUpdating = ls.Id == 0 ? "Adding" : "Updating";
                    Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, toLog, $"{addingOrUpdating} LinuxSystem with OS release {osRelease}");
                    linuxSystemRepository.AddOrUpdateAndSave(ls, dbCtx);
                }
            }
        }

        /// <summary>
        /// Fills MacOsInfo.SystemVersion only when it is empty. The build is appended only when a
        /// version is present: "macOS", "14.1" and "23B74" give "macOS 14.1 23B74", but with an
        /// empty version the result is just "macOS", even if a build is present.
        /// </summary>
        private void UpdateMac(DeviceRecognition recognise, int? assetId, IHasLoggingDescription toLog)
        {
            if (!assetId.HasValue)
            {
                return;
            }

            if (assetId.Value < 0)
            {
                return;
            }

            using (var dbCtx = dbCtxFactory.Create())
            {
                var osInfo = macOsInfoRepository.FirstOrDefault(x => x.AssetId == assetId, dbCtx) ?? new MacOsInfo
                                                                                                    {
                                                                                                        AssetId = assetId.Value
                                                                                                    };

                if (string.IsNullOrEmpty(osInfo.SystemVersion))
                {
                    var systemVersion = recognise.OsName;
                    if (!string.IsNullOrEmpty(recognise.OsVersion))
                    {
                        systemVersion += " " + recognise.OsVersion;
                        if (!string.IsNullOrEmpty(recognise.OsBuild))
                        {
                            systemVersion += " " + recognise.OsBuild;
                        }
                    }

                    osInfo.SystemVersion = systemVersion;
                    osInfo.LastChanged = dateTimeService.GetDatabaseDateTime();
                    var addingOrUpdating = osInfo.Id == 0 ? "Adding" : "Updating";
                    Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, toLog, $"{addingOrUpdating} MacOsInfo with OS release: {systemVersion}");
                    macOsInfoRepository.AddOrUpdateAndSave(osInfo, dbCtx);
                }
            }
        }

        /// <summary>
        /// Writes a ChromeOS row only when recognition has a version, brand or model. A new row
        /// starts with empty DeviceId, SerialNumber and Status.
        /// </summary>
        private void UpdateChromeOs(DeviceRecognition recognise, int? assetId, IHasLoggingDescription toLog)
        {
            if (!assetId.HasValue)
            {
                return;
            }

            if (assetId.Value < 0)
            {
                return;
            }

            if (string.IsNullOrEmpty(recognise.OsVersion) && string.IsNullOrEmpty(recognise.Brand) && string.IsNullOrEmpty(recognise.Model))
            {
                return;
            }

            using (var dbCtx = dbCtxFactory.Create())
            {
                var chromeInfo = chromeOsRepository.FirstOrDefault(x => x.AssetId == assetId, dbCtx) ?? new global::PrineMex.Domain.ChromeOs.ChromeOs
                                                                                                       {
                                                                                                           AssetId = assetId.Value,
                                                                                                           DeviceId = string.Empty,
                                                                                                           SerialNumber = string.Empty,
                                                                                                           Status = string.Empty
                                                                                                       };

                // The non-short-circuit | makes both updaters run even when the first one returns
                // true; the row is saved once if either changed it.
                if (UpdateChromeOsVersion(chromeInfo, recognise, toLog) | UpdateChromeOsModel(chromeInfo, recognise, toLog))
                {
                    chromeOsRepository.AddOrUpdateAndSave(chromeInfo, dbCtx);
                }
            }
        }

        /// <summary>
        /// Sets OsVersion only when it is empty and recognition has a version, joining the build
        /// with a dot. For example, "114" and "5735" give "114.5735".
        /// </summary>
        private bool UpdateChromeOsVersion(global::PrineMex.Domain.ChromeOs.ChromeOs chromeInfo, DeviceRecognition recognise, IHasLoggingDescription toLog)
        {
            var result = false;

            if (string.IsNullOrEmpty(chromeInfo.OsVersion) && !string.IsNullOrEmpty(recognise.OsVersion))
            {
                var osVersion = recognise.OsVersion;
                if (!string.IsNullOrEmpty(recognise.OsBuild))
                {
                    osVersion += "." + recognise.OsBuild;
                }

                chromeInfo.OsVersion = osVersion;
                var addingOrUpdating = chromeInfo.Id == 0 ? "Adding" : "Updating";
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, toLog, $"{addingOrUpdating} ChromeOsInfo with OS Version: {osVersion}");
                chromeInfo.LastChanged = dateTimeService.GetDatabaseDateTime();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Sets Model only when it is empty, joining brand and model with a space and skipping
        /// either one if empty. For example, brand "B" and model "M" give "B M", and model "M"
        /// alone gives "M".
        /// </summary>
        private bool UpdateChromeOsModel(global::PrineMex.Domain.ChromeOs.ChromeOs chromeInfo, DeviceRecognition recognise, IHasLoggingDescription toLog)
        {
            var result = false;

            if (string.IsNullOrEmpty(chromeInfo.Model) && (!string.IsNullOrEmpty(recognise.Brand) || !string.IsNullOrEmpty(recognise.Model)))
            {
                var newModel = new List<string>();

                if (!string.IsNullOrEmpty(recognise.Brand))
                {
                    newModel.Add(recognise.Brand);
                }

                if (!string.IsNullOrEmpty(recognise.Model))
                {
                    newModel.Add(recognise.Model);
                }

                chromeInfo.Model = string.Join(" ", newModel);
                var addingOrUpdating = chromeInfo.Id == 0 ? "Adding" : "Updating";
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, toLog, $"{addingOrUpdating} ChromeOsInfo with Model: {chromeInfo.Model}");
                chromeInfo.LastChanged = dateTimeService.GetDatabaseDateTime();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Skips the database work when recognition has no model, brand or serial. Each of the
        /// three replacers reports whether it replaced its field, and that report is flagged in
        /// fieldChanges.
        /// </summary>
        private void UpdateAssetCustomWithFingData(string mac, IScanningAsset myDevice, DeviceRecognition recognise, int assetId, Dictionary<AssetField, AssetChangeSource> fieldChanges)
        {
            if (string.IsNullOrEmpty(recognise.Model) && string.IsNullOrEmpty(recognise.Brand) && string.IsNullOrEmpty(recognise.Serial))
            {
                return;
            }

            using (var dbCtx = dbCtxFactory.Create())
            {
                var assetCustomFromRalvorix = assetCustomRepository.GetByAssetId(assetId, dbCtx);

                var hasChanges = false;
                if (UpdateModel(mac, myDevice, recognise, assetId, assetCustomFromRalvorix))
                {
                    fieldChanges[AssetField.AssetModel] = AssetChangeSource.Recognition;
                    hasChanges = true;
                }

                if (UpdateManufacturer(mac, myDevice, recognise, assetId, assetCustomFromRalvorix))
                {
                    fieldChanges[AssetField.AssetManufacturer] = AssetChangeSource.Recognition;
                    hasChanges = true;
                }

                if (UpdateAssetCustomSerialNumber(mac, myDevice, recognise, assetId, assetCustomFromRalvorix))
                {
                    fieldChanges[AssetField.Serialnumber] = AssetChangeSource.Recognition;
                    hasChanges = true;
                }

                // The custom record is saved through the change tracker only when it exists and at
                // least one field changed.
                if (assetCustomFromRalvorix != null && hasChanges)
                {
                    Func<AssetCustom> saveCallback = () => assetCustomRepository.UpdateAndSave(assetCustomFromRalvorix, dbCtx);
                    assetChangeTracker.AddChangeLogForChangedAssetCustom(assetId, AssetChangeSource.Recognition, saveCallback, fieldChanges);
                }
            }
        }

        /// <summary>
        /// The replacer receives the lock flag, the recognized, scanned and stored values, setters
        /// for the scanned and stored fields, and a callback that says whether recognition last set
        /// this field; the replace rules live in AssetCustomFieldReplacer.
        /// </summary>
        private bool UpdateModel(string mac, IScanningAsset myDevice, DeviceRecognition recognise, int assetId, AssetCustom assetCustomFromRalvorix)
        {
            var updater = new AssetCustomFieldReplacer(mac, myDevice, assetCustomFromRalvorix?.ModelLock, recognise.Model, myDevice.Model, assetCustomFromRalvorix?.Model, (m) => myDevice.Model = m,
                (m) => assetCustomFromRalvorix.Model = m, "model", assetCustomFromRalvorix,
                () => HasBeenUpdatedByRecognition(assetId, AssetField.AssetModel),
                dateTimeService);

            return updater.ReplaceWhenNeeded();
        }

        private bool UpdateManufacturer(string mac, IScanningAsset myDevice, DeviceRecognition recognise, int assetId, AssetCustom assetCustomFromRalvorix)
        {
            var updater = new AssetCustomFieldReplacer(mac, myDevice, assetCustomFromRalvorix?.ManufacturerLock, recognise.Brand, myDevice.Manufacturer, assetCustomFromRalvorix?.Manufacturer,
                (m) => myDevice.Manufacturer = m,
                (m) => assetCustomFromRalvorix.Manufacturer = m, "manufacturer", assetCustomFromRalvorix,
                () => HasBeenUpdatedByRecognition(assetId, AssetField.AssetManufacturer),
                dateTimeService);

            return updater.ReplaceWhenNeeded();
        }

        private bool UpdateAssetCustomSerialNumber(string mac, IScanningAsset myDevice, DeviceRecognition recognise, int assetId, AssetCustom assetCustomFromRalvorix)
        {
            // Same pattern as model and manufacturer, but the source check passes
            // recognitionSources through HasBeenUpdatedBy.
            var updater = new AssetCustomFieldReplacer(mac, myDevice, assetCustomFromRalvorix?.SerialnumberLock, recognise.Serial, myDevice.SerialNumber, assetCustomFromRalvorix?.Serialnumber,
                (m) => myDevice.SerialNumber = m,
                (m) => assetCustomFromRalvorix.Serialnumber = m, "serialnumber", assetCustomFromRalvorix,
                () => HasBeenUpdatedBy(assetId, AssetField.Serialnumber, recognitionSources),
                dateTimeService);

            return updater.ReplaceWhenNeeded();
        }

        /// <summary>
        /// Changes only the scanned device's type in memory; nothing is saved here. The recognized
        /// type is applied only when the current type is in the unstoppable set or recognition set
        /// this field before. A field change is recorded only if the value actually differs.
        /// </summary>
        private void UpdateTypeFromRecognition(string mac, IScanningAsset myDevice, DeviceRecognition recognise, int assetId, Dictionary<AssetField, AssetChangeSource> fieldChanges)
        {
            if (!IsRecognitionTypeTypable(recognise.Type))
            {
                return;
            }

            var oldType = myDevice.AssetType;

            if (IsUnStoppableAssetType(myDevice.AssetType) || HasBeenUpdatedByRecognition(assetId, AssetField.AssetType))
            {
                myDevice.AssetType = recognise.Type;
            }

            if (oldType != myDevice.AssetType)
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug, myDevice, $"Recognition switched type from '{oldType}' to '{myDevice.AssetType}' for asset being scanned with MAC address '{mac}'");
                fieldChanges[AssetField.AssetType] = AssetChangeSource.Recognition;
            }
        }

        /// <summary>
        /// For a stored Windows asset, the recognized version is appended to the OS name: "Windows"
        /// and "11" give "Windows 11". For other types, the OS name is used alone.
        /// </summary>
        private bool UpdateOs(DeviceRecognition recognise, Asset assetFromRalvorix, string mac)
        {
            var os = recognise.OsName;
            if (assetFromRalvorix.Assettype == AssetTypes.Windows && string.IsNullOrEmpty(recognise.OsVersion) == false)
            {
                os += " " + recognise.OsVersion;
            }
            if (NeedToUpdate(assetFromRalvorix.Id, AssetField.Os, assetFromRalvorix.OScode, os))
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug,
                    $"Recognition changed OScode field from '{assetFromRalvorix.OScode}' to '{os}' for asset in DB with MAC address '{mac}'");
                assetFromRalvorix.OScode = os;
                assetFromRalvorix.LastChanged = dateTimeService.GetDatabaseDateTime();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the recognized OsVersion. For a Windows asset with an OsId, the version is taken
        /// instead from the last word of the catalog OS FullName.
        /// </summary>
        private bool OverrideVersion(DeviceRecognition recognise, Asset assetFromRalvorix, string mac)
        {
            var newVersion = recognise.OsVersion;

            if (assetFromRalvorix.Assettype == AssetTypes.Windows)
            {
                if (recognise.OsId.HasValue)
                {
                    using (var dbCtx = dbCtxFactory.Create())
                    {
                        var catalogOs = catalogOsRepository.FindById(recognise.OsId.Value, dbCtx);
                        if (!string.IsNullOrEmpty(catalogOs?.FullName))
                        {
                            // RemoveEmptyEntries stops repeated spaces from producing an empty
                            // last word.
                            var fullNameParts = catalogOs.FullName.Split(new[]
                                                                         {
                                                                             " "
                                                                         }, StringSplitOptions.RemoveEmptyEntries);
                            var lastWord = fullNameParts[fullNameParts.Length - 1].Trim();
                            // A last word wrapped in parentheses has them stripped: "Windows 10
                            // Pro (22H2)" gives "22H2". Otherwise the last word is used only when
                            // the name has more than one word: "Windows 10" gives "10", while a
                            // single-word name keeps the recognized version.
                            if (lastWord.IndexOf('(') == 0 && lastWord.IndexOf(')') == lastWord.Length - 1)
                            {
                                newVersion = lastWord.Substring(1, lastWord.Length - 2);
                            }
                            else if (fullNameParts.Length > 1)
                            {
                                newVersion = lastWord;
                            }
                        }
                    }
                }
            }

            if (NeedToUpdate(assetFromRalvorix.Id, AssetField.OsVersion, assetFromRalvorix.Version, newVersion))
            {
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug,
                    $"Recognition changed version field from '{assetFromRalvorix.Version}' to '{newVersion}' for asset in DB with MAC address '{mac}'");
                assetFromRalvorix.Version = newVersion;
                assetFromRalvorix.LastChanged = dateTimeService.GetDatabaseDateTime();
                return true;
            }

            return false;
        }

        private bool UpdateBuildNumber(DeviceRecognition recognise, Asset assetFromRalvorix, string mac)
        {
            // The cleaned value is stored; the log adds the raw recognition value when cleaning
            // changed it.
            var buildNumber = Utils.CleanBuildNumber(recognise.OsBuild);
            if (NeedToUpdate(assetFromRalvorix.Id, AssetField.BuildNumber, assetFromRalvorix.BuildNumber, buildNumber))
            {
                var oldBuildNumber = buildNumber == recognise.OsBuild ? "" : "(Original recognition response was: " + recognise.OsBuild + ") ";
                Logger.LogSection(LogSection.DeviceRecognition, LogLevel.Debug,
                    $"Recognition changed build number field from '{assetFromRalvorix.BuildNumber}' to '{buildNumber}' {oldBuildNumber}for asset in DB with MAC address '{mac}'");
                assetFromRalvorix.BuildNumber = buildNumber;
                assetFromRalvorix.LastChanged = dateTimeService.GetDatabaseDateTime();
                return true;
            }

            return false;
        }

        /// <summary>
        /// An update needs a non-empty new value that differs from the current one, with null
        /// counted as empty. It is then allowed if the current value is empty or recognition last
        /// set the field. For example, a current "1.0" set by another source and a new "2.0" give
        /// false.
        /// </summary>
        private bool NeedToUpdate(int assetId, AssetField toCheck, string currentValue, string newValue)
        {
            if (!string.IsNullOrEmpty(newValue) && (currentValue ?? string.Empty) != newValue)
            {
                return string.IsNullOrEmpty(currentValue) || HasBeenUpdatedByRecognition(assetId, toCheck);
            }

            return false;
        }

        private bool HasBeenUpdatedByRecognition(int assetId, AssetField type)
        {
            return HasBeenUpdatedBy(assetId, type, AssetChangeSource.Recognition);
        }

        /// <summary>
        /// True if any listed source last updated the field; an empty list gives false.
        /// </summary>
        private bool HasBeenUpdatedBy(int assetId, AssetField type, params AssetChangeSource[] checks)
        {
            return checks.Any(x => assetChangeTracker.IsAssetFieldUpdatedBySource(assetId, type, x));
        }

        private bool IsUnStoppableAssetType(AssetTypes assetType)
        {
            return unStoppableAssetTypes.Contains(assetType);
        }

        private bool IsRecognitionTypeTypable(AssetTypes type)
        {
            if (unTypableAssetTypes.Contains(type))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the scanned Mac and falls back to the first entry of MacAddresses only when Mac is
        /// null or empty.
        /// </summary>
        private static string GetMacFromScanning(IScanningAsset myDevice)
        {
            var mac = myDevice.Mac;

            if (string.IsNullOrEmpty(mac))
            {
                mac = myDevice.MacAddresses.GetFirst();
            }

            return mac;
        }
    }
}
