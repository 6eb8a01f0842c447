/*
 * Collects installed software and license keys from a remote Windows machine through the WMI
 * registry provider and writes them to the database. ScanSoftware walks three Uninstall registry
 * trees into Software objects, may add a synthetic entry via SpecialHandlingForInternetExplorer,
 * and passes the list to HandleFoundSoftware. That method diffs the list against stored rows, bulk
 * deletes, inserts and updates, and may record history; ScanMsStoreApps and SavePushedSoftware
 * reuse the same diff with their own filter on stored rows. ScanLicenseKeys fills a fresh copy of
 * the tblSerialnumber schema from cached serial definitions, the GetOfficeSerial and
 * GetSqlServerSerial registry trees and XML tag files on the system drive, then reconciles it with
 * the stored rows. Nearly all registry reads share the asset's WmiInfo parameter objects, so each
 * step sets hive, subkey and value name before invoking, and later helpers rely on values an
 * earlier step left in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Ralvorix.EF.Toolkit;
using Ralvorix.Scanning.Extensions;
using PrineMex.BL;
using PrineMex.BL.DatabaseCache;
using PrineMex.DL.Toolkit;
using PrineMex.Domain.Scanning;
using PrineMex.Domain.Softwares;
using PrineMex.IBL.Softwares;
using PrineMex.IDL.Features;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.DateSources;
using PrineMex.Utilities.Sql;
using PrineMex.Utilities.Strings;
using PrineMex;
using PrineMex.BaseClasses;
using PrineMex.Database;
using PrineMex.Interfaces;
using Ralvorix.IScanning.MsStore;

/// <summary>
/// Holds only injected services, so all per-scan state lives in the asset, the DataTables and the
/// lists and hashtables passed from method to method.
/// </summary>
internal sealed class SoftwareScanner : SoftwareScanning
{
    private readonly IScanConfig _scanConfig;
    private readonly IDB _db;
    private readonly IScanningBase _scanningCore;
    private readonly IDateTimeService _dateTimeService;
    private readonly IMsStoreScanningManager _msStoreScanningManager;
    private readonly ISoftwareManager _softwareManager;
    private readonly ISoftwareUniManager _softwareUniManager;
    private readonly IFeatureRepository _featureRepository;
    /// <summary>
    /// Every dependency is required: a null argument fails construction with ArgumentNullException
    /// naming that parameter.
    /// </summary>
    public SoftwareScanner(IScanConfig scanConfig, IDB db, IScanningBase scanningCore, IDateTimeService dateTimeService, IMsStoreScanningManager msStoreScanningManager, ISoftwareManager softwareManager, IFeatureRepository featureRepository, ISoftwareUniManager softwareUniManager) : base()
    {
        _scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _scanningCore = scanningCore ?? throw new ArgumentNullException(nameof(scanningCore));
        _dateTimeService = dateTimeService ?? throw new ArgumentNullException(nameof(dateTimeService));
        _msStoreScanningManager = msStoreScanningManager ?? throw new ArgumentNullException(nameof(msStoreScanningManager));
        _softwareManager = softwareManager ?? throw new ArgumentNullException(nameof(softwareManager));
        _featureRepository = featureRepository ?? throw new ArgumentNullException(nameof(featureRepository));
        _softwareUniManager = softwareUniManager ?? throw new ArgumentNullException(nameof(softwareUniManager));
    }

    /// <summary>
    /// Banner written around each scan phase in the debug log so the phases stand out when reading
    /// it.
    /// </summary>
    private const string LogSeparator = "####################################################################################################################";

    /// <summary>
    /// Shared options for every WMI InvokeMethod call in this class: no context and a ten-minute
    /// timeout, so a slow remote registry call can hold the scan for up to ten minutes before it
    /// fails.
    /// </summary>
    private static readonly InvokeMethodOptions MethodOptionsTenMinutesTimeout = new InvokeMethodOptions(null, TimeSpan.FromMinutes(10));
    /// <summary>
    /// Version subkeys accepted by IsUnsupportedOfficeVersion; any other subkey name under the
    /// scanned tree is logged and skipped.
    /// </summary>
    private static readonly string[] SupportedOfficeVersions = new[] { "8.0", "9.0", "10.0", "11.0", "12.0", "13.0", "14.0", "15.0", "16.0" };

    /// <summary>
    /// Rebuilds the license-key rows for one asset. Existing rows are read into rstOriginal, a
    /// schema copy rstNewScan is filled from several collectors, and CompareDataSets reconciles the
    /// two before SaveChanges writes through the same adapter. When the section is not due nothing
    /// is read and the last-scan time is left alone.
    /// </summary>
    public override void ScanLicenseKeys(IScanningAsset myScanningAsset, string section, IDbConnection sqlCon)
    {
        DataTable rstOriginal = new DataTable();
        DataTable? rstNewScan = null;
        var da = _db.NewDbDataAdapter();
        try
        {
            // Taken before any registry read and stored as the section's last scan time, so data
            // changing during the scan falls after the recorded time.
            var datasetSerials = _dateTimeService.GetDatabaseDateTime();

            if (myScanningAsset.OkToScan(section))
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset,
                    "Starting Software license keys scan.");

                // Failures anywhere in collecting or saving go to HandleConnectionError; the
                // last-scan time below is written afterwards regardless.
                try
                {
                    // Copied into a list so the cache data is enumerated once and can be tested
                    // with Any before looping.
                    var serialRows = new List<TsysSerialsCachedRow>(_scanConfig.TsysSerialsCache.GetData());

                    // The parameterised select loads the asset's current rows; the adapter keeps
                    // this command, which SaveChanges later uses to write the reconciled
                    // rstOriginal back.
                    da.SelectCommand = _db.NewDbCommand("SELECT * FROM tblSerialnumber where AssetID=@AssetID", sqlCon);
                    _db.AddParameterWithValue(da.SelectCommand, "@AssetID", myScanningAsset.AssetID);
                    da.Fill(rstOriginal);
                    // Clone copies the columns without rows, so every collector can call NewRow
                    // with the AssetID, product, productid and productKey columns already defined.
                    rstNewScan = rstOriginal.Clone();

                    if (serialRows.Any())
                    {
                        foreach (var row in serialRows)
                        {
                            SerialAdd(row.Id, row.RegKey, row.Value, row.SerialID, row.Variations, rstNewScan, myScanningAsset);
                            // On a 64-bit asset a definition under SOFTWARE\ that doesn't already
                            // mention wow6432node is also read from the 32-bit registry view:
                            // SOFTWARE\Abc\Def is read again as SOFTWARE\Wow6432Node\Abc\Def. Both
                            // regexes ignore case and time out after 100 ms.
                            if (myScanningAsset.Is64Bit && !Regex.IsMatch(row.RegKey, "wow6432node", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(100)) && Regex.IsMatch(row.RegKey, @"^SOFTWARE\\", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(100)))
                            {
                                var keyData = Regex.Replace(row.RegKey, @"^SOFTWARE\\", @"SOFTWARE\Wow6432Node\", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(100));
                                SerialAdd(row.Id, keyData, row.Value, row.SerialID, row.Variations, rstNewScan, myScanningAsset);
                            }
                        }
                    }
                    else
                    {
                        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Serial count is zero");
                    }


                    //SOFTWARE\Microsoft\Office
                    GetOfficeSerial(rstNewScan, myScanningAsset, @"SOFTWARE\Microsoft\Office");
                    // The Wow6432Node copy of each registry tree is scanned only on 64-bit assets,
                    // after the native one.
                    if (myScanningAsset.Is64Bit)
                        GetOfficeSerial(rstNewScan, myScanningAsset, @"SOFTWARE\Wow6432Node\Microsoft\Office");

                    GetSqlServerSerial(rstNewScan, myScanningAsset, @"SOFTWARE\Microsoft\Microsoft SQL Server");
                    if (myScanningAsset.Is64Bit)
                        GetSqlServerSerial(rstNewScan, myScanningAsset, @"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server");

                    // Tag files are looked for under ProgramData from Vista on and under
                    // AllUsersProfile before it. The [2..] slice drops the first two characters,
                    // so a value such as C:\ProgramData gives \ProgramData, because the folder is
                    // later opened as \\host\C$ plus this path. Each entry is folder, file
                    // extension and XML tag prefix.
                    if (myScanningAsset.IsVistaOrLater)
                    {
                        string[][] keys =
                        {
                            new[] { myScanningAsset.ProgramData[2..] + @"\Adobe\ISO-19770\", "swtag", "sat" },
                            new[] { myScanningAsset.ProgramData[2..] + @"\regid.1986-12.com.adobe\", "swidtag", "swid" }
                        };

                        GetAdobeSerialPlayIt(rstNewScan, myScanningAsset, keys);
                    }
                    else
                    {
                        string[][] keys =
                        {
                            new[] { myScanningAsset.AllUsersProfile[2..] + @"\Adobe\ISO-19770\", "swtag", "sat" },
                            new[] { myScanningAsset.AllUsersProfile[2..] + @"\regid.1986-12.com.adobe\", "swidtag", "swid" }
                        };
                        GetAdobeSerialPlayIt(rstNewScan, myScanningAsset, keys);
                    }

                    // Rows are matched on AssetID plus Product, so two collectors producing the
                    // same product text for one asset meet on the same key; SaveChanges then
                    // persists rstOriginal, not rstNewScan.
                    var databaseCompareModel = new CompareDataSetsModel();
                    databaseCompareModel.Section = section;
                    databaseCompareModel.RstNewScan = rstNewScan;
                    databaseCompareModel.RstOriginal = rstOriginal;
                    databaseCompareModel.Table = "tblSerialnumber";
                    databaseCompareModel.MyScanningAsset = myScanningAsset;
                    databaseCompareModel.SqlCon = sqlCon;
                    databaseCompareModel.KeyColumns = new[] { "AssetID", "Product" };
                    DataSetSaver.CompareDataSets(databaseCompareModel);
                    AssetCustomWriter.SaveChanges(da, section, rstOriginal, sqlCon, false);
                }
                catch (Exception e)
                {
                    _scanningCore.HandleConnectionError(e, myScanningAsset, section, sqlCon);
                }

                // Written even when the inner try hit an error, because HandleConnectionError has
                // already dealt with it.
                myScanningAsset.UpdateLastScan(section, datasetSerials, sqlCon, _db);
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset,
                    "Finished Software license keys scan.");
            }
            else
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset,
                    $"{section} scanning not needed, skipping");
            }
            rstOriginal.Dispose();
            rstNewScan?.Dispose();
        }
        finally
        {
            da?.Dispose();
        }
    }

    /// <summary>
    /// Runs the registry software scan and then, as a separate section with its own due check and
    /// timestamp, the Store app scan. The basic section's last-scan time is written even when
    /// ScanBasicSoftware only logged an error, since that method catches everything.
    /// </summary>
    public override void ScanSoftware(IScanningAsset myScanningAsset, string section, IDbConnection sqlCon)
    {
        if (!myScanningAsset.OkToScan(section)) return;

        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Starting Software scan.");
        // Captured before scanning so the recorded scan time doesn't fall after any data read.
        var softDatasetDate = _dateTimeService.GetDatabaseDateTime();

        ScanBasicSoftware(myScanningAsset, sqlCon);

        myScanningAsset.UpdateLastScan(section, softDatasetDate, sqlCon, _db);

        //MS Store Apps should be done seperately in the same SoftwareScan
        if (myScanningAsset.OkToScan("SOFTWAREMSSTOREAPPS"))
        {
            // Re-read so the Store section records its own start time rather than the earlier one.
            softDatasetDate = _dateTimeService.GetDatabaseDateTime();
            ScanMsStoreApps(myScanningAsset, sqlCon);
            myScanningAsset.UpdateLastScan("SOFTWAREMSSTOREAPPS", softDatasetDate, sqlCon, _db);
        }

        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Finished Software scan.");
    }


    /// <summary>
    /// The three passes share softKeys, so when the same name, publisher and version appear in
    /// several trees only the first pass keeps the entry: the Wow6432Node pass, then the native
    /// tree, then the logged-on user's hive. softKeyFound, set when any display name matches the
    /// browser regex, is handed on to SpecialHandlingForInternetExplorer.
    /// </summary>
    private void ScanBasicSoftware(IScanningAsset myScanningAsset, IDbConnection sqlCon)
    {
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, LogSeparator);
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "##  Starting basic Software scan.  ##");

        try
        {
            //SoftKeys is used for unique software list
            List<Software> foundSoftware = new List<Software>();
            Hashtable softKeys = new Hashtable();

            bool softKeyFound = false;
            ScanFor64BitSoftware(myScanningAsset, softKeys, foundSoftware, ref softKeyFound);
            ScanFor32BitSoftware(myScanningAsset, softKeys, foundSoftware, ref softKeyFound);
            ScanForCurrentUserSoftware(myScanningAsset, softKeys, foundSoftware, ref softKeyFound);
            // Runs after all three passes so softKeyFound reflects every tree before deciding on
            // the synthetic entry.
            SpecialHandlingForInternetExplorer(myScanningAsset, sqlCon, softKeyFound, foundSoftware);

            using (var dbContext = new DbContextFactory().Create(sqlCon))
            {
                // The filter keeps stored Store rows out of the comparison, so this registry pass
                // can neither update nor delete them.
                var result = HandleFoundSoftware(foundSoftware, myScanningAsset, dbContext, x => !x.MsStore);
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"{result.Added} software entries added to the database");
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"{result.Updated} software entries updated in the database");
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"{result.Deleted} software entries deleted from the database");
            }
        }
        catch (Exception e)
        {
            // Any failure, including one in the database diff, is only logged; the caller still
            // records the section as scanned.
            Logger.LogSection(LogSection.SCANNING, LogLevel.ERROR, myScanningAsset, e, "An error occurred when trying to scan the basic software.");
        }

        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, LogSeparator);
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "##  Finished basic Software scan.  ##");
    }

    /// <summary>
    /// Adds one synthetic Software entry built from the browser's registry version. It returns
    /// early when the file check finds nothing and either a matching Uninstall entry exists or the
    /// asset is Windows 10 or later, unless on Windows 10 or later the feature table lists it.
    /// Trace: file check false, softKeyFound true, Windows 7 gives return; file check false,
    /// Windows 10, feature row present continues.
    /// </summary>
    private void SpecialHandlingForInternetExplorer(IScanningAsset myScanningAsset, IDbConnection sqlCon, bool softKeyFound, List<Software> foundSoftware)
    {
        //Getting the Internet Explorer Version
        ManagementBaseObject mboResult;
        var isInstalledAsFeature = IsInternetExplorerInstalledAsFeature(myScanningAsset, sqlCon);
        if (!FileVersionScanner.IsInternetExplorerInstalled(myScanningAsset) && (softKeyFound || myScanningAsset.IsWindows10OrLater))
        {
            if (!isInstalledAsFeature || !myScanningAsset.IsWindows10OrLater)
                return;
        }

        try
        {
            // These three values stay in the shared string parameter object, so every later string
            // read must set hive, subkey and value name itself.
            myScanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
            myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = @"SOFTWARE\Microsoft\Internet Explorer";
            myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "Version";
            mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
            // A missing Version value leaves sValue null and ToString throws, which the outer
            // catch logs as no browser on the asset.
            var ieversion = mboResult["sValue"].ToString();
            // Only the value name changes here; hive and subkey carry over from the first read.
            myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "svcVersion";

            mboResult?.Dispose();
            mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
            var ieversionSvc = string.Empty;
            try
            {
                // svcVersion is optional: a null value or any error reading it leaves it empty,
                // and Version is then used instead.
                ieversionSvc = mboResult?["sValue"] != null ? mboResult["sValue"].ToString() : string.Empty;
            }
            catch
            {
                ieversionSvc = string.Empty;
            }

            mboResult?.Dispose();
            string result;
            // Names the entry by major version: "9.10.x" and "9.11.x" count as 10 and 11, any
            // other value uses the text before the first dot, so "8.0.7601.17514" gives 8.
            if (ieversion.StartsWith("9.10."))
            {
                result = "10";
            }
            else if (ieversion.StartsWith("9.11."))
            {
                result = "11";
            }
            else
            {
                result = ieversion.Split('.')[0];
            }

            var newSoftware = new Software
            {
                AssetId = myScanningAsset.AssetIdNumeric,
                InstallDate = null,
            };
            // The stored version prefers svcVersion over Version, both cut to 100 characters,
            // while the name above is always derived from Version.
            if (!string.IsNullOrEmpty(ieversionSvc))
            {
                newSoftware.SoftwareVersion = MyStrings.Left(ieversionSvc, 100);
            }
            else
            {
                newSoftware.SoftwareVersion = MyStrings.Left(ieversion, 100);
            }
            newSoftware.MSI = false;
            newSoftware.CurrentUser = false;
            newSoftware.MsStore = false;
            // OSType 1 lets the entry through the OSType filter in HandleFoundSoftware; the fixed
            // name and publisher are what SetSoftwareUniId resolves there.
            newSoftware.SoftwareUni = new SoftwareUni { SoftwareName = "Windows Internet Explorer " + result, SoftwarePublisher = "Microsoft Corporation", OSType = 1 };

            foundSoftware.Add(newSoftware);
        }
        catch
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "No Internet Explorer on this asset");
        }
    }
    /// <summary>
    /// True when the feature repository returns at least one row for this asset under the given
    /// feature name; opens its own context on the shared connection and releases it before
    /// returning.
    /// </summary>
    private bool IsInternetExplorerInstalledAsFeature(IScanningAsset myScanningAsset, IDbConnection sqlCon)
    {
        using (var dbContext = new DbContextFactory().Create(sqlCon))
        {
            return _featureRepository.GetByAssetIdAndFeatureName(myScanningAsset.AssetIdNumeric, "Internet Explorer 11", dbContext).Any();
        }
    }



    /// <summary>
    /// Diffs one scan result against the asset's stored software. excludeFromSearchFilter narrows
    /// which stored rows take part; rows it rejects are never matched, updated or deleted. Matching
    /// uses a SoftwareComparer whose flag is true unless the scan method is one of the two 64-bit
    /// CIM styles, and the same flag lets UpdateSoftwareItem change Is32Bit. Removals are saved
    /// before inserts and updates, then history is written and the three counts returned for
    /// logging.
    /// </summary>
    private HandleSoftwareResult HandleFoundSoftware(IReadOnlyCollection<Software> foundSoftware, IScanningAsset myScanningAsset, IDbContext dbContext, Func<Software, bool>? excludeFromSearchFilter)
    {
        var is64BitDevice = new[] { ScanMethod.WMIClientCimStyle64Bit, ScanMethod.WMIClientCimStyle64BitCE }.Contains(myScanningAsset.ScanMethod);
        var softwareComparerForIs32Bit = new SoftwareComparer(!is64BitDevice);
        var databaseScanningDate = DateTimeServiceHelper.GetDatabaseDateTime();
        var softwareFoundInDb = _softwareManager.GetWindowsSoftwareByAssetId(myScanningAsset.AssetIdNumeric, dbContext);

        if (excludeFromSearchFilter != null)
        {
            softwareFoundInDb = softwareFoundInDb.Where(excludeFromSearchFilter);
        }

        // Stored rows equal under the comparer collapse into one hash-set entry; the dropped
        // duplicates are neither updated nor removed by this run.
        var softwareFoundInDbHashSet = softwareFoundInDb.ToHashSet(softwareComparerForIs32Bit);
        var softwareToBeInserted = new List<Software>();
        var softwareToBeUpdated = new List<Software>();
        foreach (var newSoftware in foundSoftware)
        {
            // Items with no name or with an OSType other than 0 or 1 are skipped before anything
            // is saved, yet they still count as found when the removal list is built below.
            if (string.IsNullOrWhiteSpace(newSoftware.SoftwareUni.SoftwareName) || (newSoftware.SoftwareUni.OSType != 0 && newSoftware.SoftwareUni.OSType != 1))
            {
                continue;
            }
            // A failure resolving the SoftwareUni id drops only this item; it is logged and the
            // loop continues.
            try
            {
                _softwareUniManager.SetSoftwareUniId(newSoftware, dbContext);
            }
            catch (Exception e)
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.ERROR, myScanningAsset, e);
                continue;
            }

            newSoftware.AssetId = myScanningAsset.AssetIdNumeric;
            // Every item of one run gets the database time taken at the start, which
            // UpdateSoftwareItem copies onto changed stored rows.
            newSoftware.LastChanged = databaseScanningDate;

            // TryGetValue yields the stored instance, so UpdateSoftwareItem changes the stored row
            // object, not the scanned one.
            softwareFoundInDbHashSet.TryGetValue(newSoftware, out Software softwareFoundInDbItem);

            if (softwareFoundInDbItem != null)
            {
                var (updatedSoftware, hasChanged) = UpdateSoftwareItem(softwareFoundInDbItem, newSoftware, !is64BitDevice);
                if (hasChanged)
                {
                    softwareToBeUpdated.Add(updatedSoftware);
                }
            }
            else
            {
                softwareToBeInserted.Add(newSoftware);
            }
        }

        // A stored row is removed when no found item, skipped ones included, equals it under the
        // comparer. Example: stored A and B, scan finds A only, so B is removed and A is updated
        // or left alone. The three lists are disjoint: removals come only from stored rows no
        // found item matches.
        var softwareToBeRemoved = softwareFoundInDbHashSet.Where(s => !foundSoftware.AsEnumerable<Software>().Contains(s, softwareComparerForIs32Bit)).ToList();

        _softwareManager.BulkDeleteAndSaveWindowsSoftware(softwareToBeRemoved, dbContext);
        _softwareManager.BulkInsertAndSaveWindowsSoftware(softwareToBeInserted, dbContext);
        _softwareManager.BulkUpdateAndSaveWindowsSoftware(softwareToBeUpdated, dbContext);

        // Only inserts and removals reach history; field updates are not recorded.
        TrackSoftwareChangesIfNeeded("SOFTWARE", myScanningAsset, softwareToBeInserted, softwareToBeRemoved);

        return new HandleSoftwareResult(softwareToBeInserted.Count, softwareToBeUpdated.Count, softwareToBeRemoved.Count);
    }

    /// <summary>
    /// Copies a Software row's fields into a history entry; Action is 1 for inserted rows and 2 for
    /// removed ones, as TrackSoftwareChangesIfNeeded passes it, and SoftwareId takes the
    /// SoftwareUniId.
    /// </summary>
    private static SoftwareHistory MapSoftwareToSoftwareHistoryItem(int action, Software existingSoftware)
    {
        return new SoftwareHistory
        {
            Action = action,
            SoftwareVersion = existingSoftware.SoftwareVersion,
            AssetId = existingSoftware.AssetId,
            CurrentUser = existingSoftware.CurrentUser,
            InstallDate = existingSoftware.InstallDate,
            Is32Bit = existingSoftware.Is32Bit,
            MSI = existingSoftware.MSI,
            MsStore = existingSoftware.MsStore,
            SoftwareId = existingSoftware.SoftwareUniId,
        };
    }

    /// <summary>
    /// Copies each differing field from the scanned item onto the stored one and reports whether
    /// any changed. Is32Bit is copied only when updateIs32Bit is true. LastChanged moves only when
    /// another field changed, so an unchanged row keeps its old timestamp and is not sent for
    /// update.
    /// </summary>
    private static (Software, bool) UpdateSoftwareItem(Software softwareFoundInDbItem, Software newSoftware, bool updateIs32Bit)
    {
        var hasUpdated = false;
        if (softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.SoftwareUniId)))
        {
            softwareFoundInDbItem.SoftwareUniId = newSoftware.SoftwareUniId;
            hasUpdated = true;
        }
        if (softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.SoftwareVersion)))
        {
            softwareFoundInDbItem.SoftwareVersion = newSoftware.SoftwareVersion;
            hasUpdated = true;
        }
        if (softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.InstallLocation)))
        {
            softwareFoundInDbItem.InstallLocation = newSoftware.InstallLocation;
            hasUpdated = true;
        }
        if (softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.MsStore)))
        {
            softwareFoundInDbItem.MsStore = newSoftware.MsStore;
            hasUpdated = true;
        }

        if (softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.InstallDate)))
        {
            softwareFoundInDbItem.InstallDate = newSoftware.InstallDate;
            hasUpdated = true;
        }

        if (softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.CatalogSoftwareId)))
        {
            softwareFoundInDbItem.CatalogSoftwareId = newSoftware.CatalogSoftwareId;
            hasUpdated = true;
        }

        if (updateIs32Bit && softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.Is32Bit)))
        {
            softwareFoundInDbItem.Is32Bit = newSoftware.Is32Bit;
            hasUpdated = true;
        }

        if (softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.CurrentUser)))
        {
            softwareFoundInDbItem.CurrentUser = newSoftware.CurrentUser;
            hasUpdated = true;
        }
        if (softwareFoundInDbItem.HasPropertyChanged(newSoftware, nameof(softwareFoundInDbItem.MSI)))
        {
            softwareFoundInDbItem.MSI = newSoftware.MSI;
            hasUpdated = true;
        }

        if (hasUpdated)
        {
            softwareFoundInDbItem.LastChanged = newSoftware.LastChanged;
        }

        return (softwareFoundInDbItem, hasUpdated);
    }

    /// <summary>
    /// Writes history only when the section already has a last scan and track changes is on for it,
    /// so an asset's first scan, which would list everything as added, produces no history. Sorting
    /// by SoftwareId and then Action descending puts a removal (2) before an addition (1) for the
    /// same SoftwareId.
    /// </summary>
    private static void TrackSoftwareChangesIfNeeded(string sectionKey, IScanningAsset scanningAsset, IEnumerable<Software> insertedSoftware, IEnumerable<Software> deletedSoftware)
    {
        if (IsTableScanDue(sectionKey, scanningAsset) || !IsTrackChangesEnabled(sectionKey, scanningAsset))
        {
            return;
        }

        var changes = new List<SoftwareHistory>();
        changes.AddRange(insertedSoftware.Select(item => MapSoftwareToSoftwareHistoryItem(1, item)));
        changes.AddRange(deletedSoftware.Select(item => MapSoftwareToSoftwareHistoryItem(2, item)));

        HistoryWriter.SaveSoftwareHistory(changes.OrderBy(c => c.SoftwareId).ThenByDescending(c => c.Action).ToList());
    }

    /// <summary>
    /// Reports whether the section lacks a recorded last scan: it looks up the lower-cased section
    /// in TblWaitTime and checks SectionLastScannedTimes for that entry's Id. A null last-scan map,
    /// an unknown section or any exception counts as due.
    /// </summary>
    public static bool IsTableScanDue(string section, IScanningAsset myScanningAsset)
    {
        try
        {
            if (myScanningAsset.SectionLastScannedTimes is not null && myScanningAsset.TblWaitTime.TryGetValue(section.ToLower(), out var wt))
            {
                return !myScanningAsset.SectionLastScannedTimes.ContainsKey(wt.Id);
            }

            return true;
        }
        catch
        {
            return true;
        }
    }

    /// <summary>
    /// False unless TblWaitTime holds the lower-cased section and its Trackchanges is true; a null
    /// Trackchanges counts as false. Unlike IsTableScanDue, an exception from the lookup is not
    /// caught here.
    /// </summary>
    public static bool IsTrackChangesEnabled(string section, IScanningAsset myScanningAsset)
    {
        var isTrackChangesEnabled = false;
        if (myScanningAsset.TblWaitTime.ContainsKey(section.ToLower()))
        {
            isTrackChangesEnabled = myScanningAsset.TblWaitTime[section.ToLower()].Trackchanges ?? false;
        }

        return isTrackChangesEnabled;
    }


    /// <summary>
    /// Asks the Store scanning manager for apps through the asset's WMI connection with the
    /// logged-on user SID, maps each result to Software and diffs them with a filter limited to
    /// stored Store rows. When nothing is found the diff is skipped, so earlier Store rows stay in
    /// place; errors are only logged.
    /// </summary>
    private void ScanMsStoreApps(IScanningAsset myScanningAsset, IDbConnection sqlCon)
    {
        try
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset,
                LogSeparator);
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "##  Starting MsStore Apps scan.  ##");

            var results = _msStoreScanningManager.ScanMsStoreApps(myScanningAsset.WmiInfo.OmsWMI, myScanningAsset.WmiInfo.Options, myScanningAsset.LoggedOnUserSID,
                            msg => Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, msg));

            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"{results.Count} MsStore Apps found during scanning.");

            if (results.Any())
            {
                // The using declaration releases the context at the end of this if block, after
                // the counts are logged.
                using var dbContext = new DbContextFactory().Create(sqlCon);
                var software = results.Select(e => _softwareManager.MapMsStoreScanResultToSoftware(e, myScanningAsset.AssetIdNumeric, dbContext)).ToList();
                var result = HandleFoundSoftware(software, myScanningAsset, dbContext, s => s.MsStore);


                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"{result.Added} MSStore software entries added to the database");
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"{result.Updated} MSStore software entries updated in the database");
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"{result.Deleted} MSStore software entries deleted from the database");
            }
        }
        catch (Exception e)
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.ERROR, myScanningAsset, e);
        }

        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset,
            LogSeparator);
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "##  Finished MsStore Apps scan.  ##");
    }

    /// <summary>
    /// The start and end helpers put the banner on opposite sides of the message, so each pass is
    /// framed by separator lines in the log.
    /// </summary>
    private static void LogSoftwareSectionStart(string softwareType, IScanningAsset myScanningAsset)
    {
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"##  Starting {softwareType} software scan.  ##");
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, LogSeparator);
    }

    private static void LogSoftwareSectionEnd(string softwareType, IScanningAsset myScanningAsset)
    {
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, LogSeparator);
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"##  Finished {softwareType} software scan.  ##");
    }

    /// <summary>
    /// Runs only on 64-bit assets and reads the Wow6432Node Uninstall tree with is32Bit true, which
    /// GetSoftwareKey stores inverted, so these entries get Is32Bit false.
    /// </summary>
    private static void ScanFor64BitSoftware(IScanningAsset myScanningAsset, Hashtable softKeys, List<Software> foundSoftware, ref bool softKeyFound)
    {
        if (!myScanningAsset.Is64Bit) return;
        LogSoftwareSectionStart("64 bit", myScanningAsset);
        foundSoftware.AddRange(GetSoftwareKey(RegHive.HKEY_LOCAL_MACHINE, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall", myScanningAsset, softKeys, ref softKeyFound, false, true));
        LogSoftwareSectionEnd("64 bit", myScanningAsset);
    }

    /// <summary>
    /// Reads the native Uninstall tree on every asset; is32Bit false is stored inverted, giving
    /// these entries Is32Bit true.
    /// </summary>
    private static void ScanFor32BitSoftware(IScanningAsset myScanningAsset, Hashtable softKeys, List<Software> foundSoftware, ref bool softKeyFound)
    {
        LogSoftwareSectionStart("32 bit", myScanningAsset);
        foundSoftware.AddRange(GetSoftwareKey(RegHive.HKEY_LOCAL_MACHINE, @"Software\Microsoft\Windows\CurrentVersion\Uninstall", myScanningAsset, softKeys, ref softKeyFound, false, false));
        LogSoftwareSectionEnd("32 bit", myScanningAsset);
    }

    /// <summary>
    /// Skipped when no user SID is known; reads the Uninstall tree in that user's hive under
    /// HKEY_USERS, marks entries as current-user and leaves Is32Bit null.
    /// </summary>
    private static void ScanForCurrentUserSoftware(IScanningAsset myScanningAsset, Hashtable softKeys, List<Software> foundSoftware, ref bool softKeyFound)
    {
        if (string.IsNullOrEmpty(myScanningAsset.LoggedOnUserSID)) return;
        LogSoftwareSectionStart("CurrentUser", myScanningAsset);
        foundSoftware.AddRange(GetSoftwareKey(RegHive.HKEY_USERS, myScanningAsset.LoggedOnUserSID + @"\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", myScanningAsset, softKeys, ref softKeyFound, true, null));
        LogSoftwareSectionEnd("CurrentUser", myScanningAsset);
    }

    /// <summary>
    /// Reads one configured serial and appends a row to rstSerialNumber when the value exists.
    /// serialId selects how the value is read and decoded; any id other than 1, 2 or 3 reads
    /// nothing and adds no row. Errors are logged at debug level and leave the table unchanged.
    /// </summary>
    private static void SerialAdd(string id, string keyData, string value, int serialId, bool variations, DataTable rstSerialNumber, IScanningAsset myScanningAsset)
    {
        ManagementBaseObject? mboResult = null;
        var product = string.Empty;
        var productId = string.Empty;
        var productKey = string.Empty;
        var foundKey = false;
        var valueName = string.Empty;
        string[]? sNames = null;
        byte[]? data = null;
        try
        {
            // Type 1 = Get binary value
            // Type 2 = Get encoded string value
            // Type 3 = Get string value
            if (serialId == 1)
            {
                // With variations the exact value name is unknown: the key's values are listed and
                // the first name starting with value, ignoring case, gives a suffix. For value
                // "Abc" and a value named "AbcX1" the suffix is "X1", so "AbcX1" and later
                // "productidX1" are read.
                if (variations)
                {
                    myScanningAsset.WmiInfo.MboParamsEnumValues["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                    myScanningAsset.WmiInfo.MboParamsEnumValues["sSubKeyName"] = keyData;
                    var mboEnumValues = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumValues", myScanningAsset.WmiInfo.MboParamsEnumValues, MethodOptionsTenMinutesTimeout);
                    if (mboEnumValues != null)
                        sNames = (string[])(mboEnumValues.Properties["sNames"].Value);
                    mboEnumValues?.Dispose();

                    if (sNames != null)
                    {
                        string? valueNameWithPrefix = Array.Find(sNames, match: (e) => e.StartsWith(value, StringComparison.CurrentCultureIgnoreCase));
                        if (valueNameWithPrefix != null)
                        {
                            valueName = valueNameWithPrefix.Substring(value.Length);
                        }
                    }
                }

                myScanningAsset.WmiInfo.MboParamsBIN["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                myScanningAsset.WmiInfo.MboParamsBIN["sSubKeyName"] = keyData;

                // For the Windows NT CurrentVersion key on 64-bit assets the suffix is left off
                // the binary value name, though the productid lookup below still appends it.
                if (myScanningAsset.Is64Bit && keyData.ToLowerInvariant() == @"software\microsoft\windows nt\currentversion")
                {
                    myScanningAsset.WmiInfo.MboParamsBIN["sValueName"] = value;
                }
                else
                {
                    myScanningAsset.WmiInfo.MboParamsBIN["sValueName"] = value + valueName;
                }

                mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetBinaryValue", myScanningAsset.WmiInfo.MboParamsBIN, MethodOptionsTenMinutesTimeout);

                // The presence of uValue alone marks the key as found; the bytes are decoded
                // further down.
                if (mboResult?["uValue"] != null)
                {
                    foundKey = true;
                    data = (byte[])mboResult["uValue"];
                }
            }
            else if (serialId == 3 || serialId == 2)
            {
                myScanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = keyData;
                myScanningAsset.WmiInfo.MboParamsString["sValueName"] = value;
                mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);

                // For types 2 and 3 the value must be non-empty; mboResult is kept open because
                // the decoding switch reads the same sValue again.
                if (mboResult?["sValue"] != null)
                {
                    if (mboResult["sValue"].ToString() != string.Empty)
                        foundKey = true;
                }
                else
                {
                    Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"Could not get the StringKey / Value: {myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"]} // {myScanningAsset.WmiInfo.MboParamsString["sValueName"]} from the Registry");
                }

            }

            if (foundKey)
            {
                // The configured id is the fallback product name; only type 1 reads the
                // Productname value, which replaces it when non-empty.
                product = id;

                if (serialId == 1)
                {
                    myScanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                    myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = keyData;
                    myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "Productname";
                    mboResult?.Dispose();
                    mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);

                    if (mboResult?["sValue"] != null)
                    {
                        if (mboResult["sValue"].ToString() != string.Empty)
                            product = mboResult["sValue"].ToString();
                    }
                    else
                    {
                        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"Could not get the StringKey / Value: {myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"]} // {myScanningAsset.WmiInfo.MboParamsString["sValueName"]} from the Registry");
                    }

                    myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "productid" + valueName;
                    mboResult?.Dispose();
                    mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);

                    if (mboResult?["sValue"] != null)
                    {
                        productId = mboResult["sValue"].ToString();
                    }
                }
                else
                {
                    productId = string.Empty;
                }

                // Type 1 decodes 15 bytes from offset 52 of the binary value; type 2 runs the
                // 24-digit substitution in Decode25CharKey; type 3 stores the string as read,
                // trimmed.
                switch (serialId)
                {
                    case 1:
                        productKey = DecodeProductKey(data, 52);
                        break;
                    case 2:
                        if (mboResult != null)
                        {
                            productKey = Decode25CharKey(mboResult["sValue"].ToString());
                        }
                        break;
                    case 3:
                        if (mboResult != null)
                        {
                            productKey = mboResult["sValue"].ToString().Trim();
                        }
                        break;
                }

                // Values are cut to 400 characters for product and 100 for productid and
                // productKey.
                var dr = rstSerialNumber.NewRow();
                dr["AssetID"] = myScanningAsset.AssetID;
                dr["product"] = MyStrings.Left(product, 400);
                dr["productid"] = MyStrings.Left(productId, 100);
                dr["productKey"] = MyStrings.Left(productKey, 100);

                rstSerialNumber.Rows.Add(dr);
            } //if foundkey
        }
        catch (Exception e)
        {
            Logger.DBG(e, "Error getting serial during software scanning");
        }
        finally
        {
            mboResult?.Dispose();
        }
    } //addserial

    /// <summary>
    /// Lists the version subkeys under keyToScan and hands them to GetOfficeVersionSerials; any
    /// exception during the listing or the later reads is logged and ends the scan of this tree.
    /// </summary>
    private static void GetOfficeSerial(DataTable rstSerialnumber, IScanningAsset myScanningAsset, string keyToScan)
    {
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "GetOfficeSerial for " + keyToScan);

        try
        {
            myScanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
            myScanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = keyToScan;
            var versionKeys = (string[])((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumKey", myScanningAsset.WmiInfo.MboParamsEnumKey, MethodOptionsTenMinutesTimeout).Properties["sNames"].Value;
            GetOfficeVersionSerials(rstSerialnumber, myScanningAsset, keyToScan, versionKeys);
        }
        catch (Exception e)
        {
            Logger.DBG(e, "Error getting office serial during software scanning");
        }
    } //getofficeserial

    /// <summary>
    /// For each supported version subkey, lists its children and collects serials from its
    /// registration subkey; version 15.0 also reads ClickToRun\Scenario\INSTALL ProductKeys into a
    /// row with a fixed product label. The ManagementBaseObject returned by the helpers is carried
    /// only so it can be disposed before the next read and after the loop.
    /// </summary>
    private static void GetOfficeVersionSerials(DataTable rstSerialnumber, IScanningAsset myScanningAsset, string keyToScan, string[]? versionKeys)
    {
        if (versionKeys == null)
        {
            return;
        }

        ManagementBaseObject? mboResult = null;
        string[]? versionSubKeys = null;
        foreach (var version in versionKeys)
        {
            if (IsUnsupportedOfficeVersion(myScanningAsset, keyToScan, version))
            {
                continue;
            }

            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Handling Office version: " + keyToScan + @"\" + version);
            myScanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = keyToScan + @"\" + version;
            var mboVersionKeys = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumKey", myScanningAsset.WmiInfo.MboParamsEnumKey, MethodOptionsTenMinutesTimeout);
            if (mboVersionKeys != null)
            {
                versionSubKeys = (string[])mboVersionKeys.Properties["sNames"].Value;
            }
            mboVersionKeys?.Dispose();

            if (versionSubKeys == null)
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "No contents in Office version " + keyToScan + @"\" + version);
                continue;
            }

            mboResult?.Dispose();
            mboResult = GetOfficeRegistrationSerials(rstSerialnumber, myScanningAsset, keyToScan, versionSubKeys, version);

            // Only 15.0 goes on to the ClickToRun lookup; any other version moves to the next
            // subkey here.
            if (version != "15.0")
            {
                continue;
            }

            myScanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
            myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = keyToScan + @"\" + version + @"\ClickToRun\Scenario\INSTALL";
            myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "ProductKeys";
            mboResult?.Dispose();
            mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
            if (mboResult?["sValue"] != null)
            {
                var productKey = mboResult["sValue"].ToString();
                var drRowNew = rstSerialnumber.NewRow();
                drRowNew["AssetID"] = myScanningAsset.AssetID;
                drRowNew["product"] = "Microsoft Office 2013 Home - Business retail";
                drRowNew["productid"] = string.Empty;
                drRowNew["productKey"] = MyStrings.Left(productKey, 100);
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Adding Office: 2013 retail, " + MyStrings.Left(productKey, 4) + "..");
                rstSerialnumber.Rows.Add(drRowNew);
            }
        }

        mboResult?.Dispose();
    }

    /// <summary>
    /// Looks only at child keys named "registration" in any letter case, lists the product subkeys
    /// under each and adds rows via AddOfficeProducts. Returns the last result object handed back
    /// from there, or null, for the caller to dispose.
    /// </summary>
    private static ManagementBaseObject? GetOfficeRegistrationSerials(DataTable rstSerialnumber, IScanningAsset myScanningAsset, string keyToScan, string[] versionSubKeys, string version)
    {
        ManagementBaseObject? mboResult = null;
        foreach (var registrationKey in versionSubKeys.Where(k => string.Equals(k, "registration", StringComparison.InvariantCultureIgnoreCase)))
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"Handling Office registration: {keyToScan}\\{version}\\{registrationKey}");
            myScanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = $"{keyToScan}\\{version}\\{registrationKey}";
            var mboRegistration = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumKey", myScanningAsset.WmiInfo.MboParamsEnumKey, MethodOptionsTenMinutesTimeout);
            var productGuids = (string[])mboRegistration.Properties["sNames"].Value;
            mboRegistration?.Dispose();

            if (productGuids != null)
            {
                mboResult = AddOfficeProducts(rstSerialnumber, myScanningAsset, keyToScan, version, productGuids, registrationKey, mboResult);
            }
        }

        return mboResult;
    }

    /// <summary>
    /// Handles subkey names wrapped in braces and ignores the rest. Each such product yields one
    /// row even when DigitalProductID or productid is missing, with an empty key or productid in
    /// that case. The name comes from the GUID table first and the registry second.
    /// </summary>
    private static ManagementBaseObject? AddOfficeProducts(DataTable rstSerialnumber, IScanningAsset myScanningAsset, string keyToScan, string version, string[] productGuids, string registrationKey, ManagementBaseObject? mboResult)
    {
        foreach (var productGuid in productGuids.Where(k => k.StartsWith('{') && k.EndsWith('}')))
        {
            byte[]? data = null;
            var productKeyPath = $"{keyToScan}\\{version}\\{registrationKey}\\{productGuid}";

            myScanningAsset.WmiInfo.MboParamsBIN["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
            myScanningAsset.WmiInfo.MboParamsBIN["sSubKeyName"] = productKeyPath;
            myScanningAsset.WmiInfo.MboParamsBIN["sValueName"] = "DigitalProductID";
            mboResult?.Dispose();
            mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetBinaryValue", myScanningAsset.WmiInfo.MboParamsBIN, MethodOptionsTenMinutesTimeout);
            if (mboResult["uValue"] != null)
            {
                data = (byte[])mboResult["uValue"];
            }

            var productName = GetOfficeProductName(version, productGuid);
            productName = GetOfficeProductNameFromRegistry(myScanningAsset, keyToScan, version, registrationKey, productName, productGuid);

            myScanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
            myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = productKeyPath;
            myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "productid";
            mboResult?.Dispose();
            mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);

            var productId = string.Empty;
            if (mboResult?["sValue"] != null)
            {
                productId = mboResult["sValue"].ToString();
            }
            else
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"Could not get productid from {productKeyPath}");
            }

            // The offset inside DigitalProductID depends on the version, as chosen in
            // DecodeOfficeProductKey; a null value decodes to an empty key.
            var productKey = DecodeOfficeProductKey(version, data);

            var drRowNew = rstSerialnumber.NewRow();
            drRowNew["AssetID"] = myScanningAsset.AssetID;
            drRowNew["product"] = MyStrings.Left(productName, 400);
            drRowNew["productid"] = MyStrings.Left(productId, 100);
            drRowNew["productKey"] = MyStrings.Left(productKey, 100);
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"Adding Office: {productName}, {productId}, {MyStrings.Left(productKey, 4)}..");
            rstSerialnumber.Rows.Add(drRowNew);
        }

        return mboResult;
    }

    /// <summary>
    /// Keeps a name found by GetOfficeProductName; otherwise tries Productname, ConvertToEdition
    /// and ProductNameNonQualified under the product key, stopping at the first non-empty value,
    /// and finally falls back to a fixed label ending in the version text, such as 14.0.
    /// </summary>
    private static string GetOfficeProductNameFromRegistry(IScanningAsset myScanningAsset, string keyToScan, string version, string registrationKey, string productName, string productGuid)
    {
        if (productName != string.Empty)
        {
            return productName;
        }

        myScanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
        myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = $"{keyToScan}\\{version}\\{registrationKey}\\{productGuid}";

        foreach (var valueName in new[] { "Productname", "ConvertToEdition", "ProductNameNonQualified" })
        {
            if (productName != string.Empty)
            {
                break;
            }

            myScanningAsset.WmiInfo.MboParamsString["sValueName"] = valueName;
            var mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
            productName = GetStringResult(mboResult, productName);
            mboResult?.Dispose();
        }

        if (productName == string.Empty)
        {
            productName = "Microsoft Office " + version;
        }

        return productName;
    }

    /// <summary>
    /// Returns sValue as text when present, otherwise the given default, so a missing value leaves
    /// the caller's current name unchanged.
    /// </summary>
    private static string GetStringResult(ManagementBaseObject mboResult, string defaultValue)
    {
        if (mboResult["sValue"] != null)
        {
            defaultValue = mboResult["sValue"].ToString();
        }

        return defaultValue;
    }

    /// <summary>
    /// Versions 14.0, 15.0 and 16.0 take the 15 key bytes from offset 808 of DigitalProductID;
    /// every other version takes them from offset 52.
    /// </summary>
    private static string DecodeOfficeProductKey(string version, byte[]? data)
    {
        if (version == "14.0" || version == "15.0" || version == "16.0")
        {
            return DecodeProductKey(data, 808);
        }

        return DecodeProductKey(data, 52);
    }

    /// <summary>
    /// Returns the inverse of membership in SupportedOfficeVersions and logs each skipped subkey;
    /// the comparison is exact and case-sensitive.
    /// </summary>
    private static bool IsUnsupportedOfficeVersion(IScanningAsset myScanningAsset, string keyToScan, string version)
    {
        if (SupportedOfficeVersions.Contains(version))
        {
            return false;
        }

        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Skipping unsupported Office version: " + keyToScan + @"\" + version);
        return true;
    }

    /// <summary>
    /// Checks over WMI whether any tag file exists before opening a share, so assets without such
    /// files cost no share connection. A connect result other than 0 stops here; the share is
    /// released in finally only when the connect returned 0. Errors are logged and add no rows.
    /// </summary>
    private static void GetAdobeSerialPlayIt(DataTable rstSerialnumber, IScanningAsset myScanningAsset, string[][] keys)
    {
        var connectResult = -1;
        var folderConnecter = new FolderConnecter();
        try
        {
            if (HasNoAdobeSerialFiles(myScanningAsset, keys))
            {
                return;
            }

            connectResult = folderConnecter.Connect(myScanningAsset);
            if (connectResult != 0)
            {
                return;
            }

            ReadAdobeSerialFiles(rstSerialnumber, myScanningAsset, keys);
        }
        catch (Exception e)
        {
            Logger.DBG(e, "Error getting adobe serial from file during software scanning");
        }
        finally
        {
            if (connectResult == 0)
            {
                folderConnecter.Dispose($"\\\\{myScanningAsset.ScanDestination}\\{myScanningAsset.SystemDrive}$");
            }
        }
    }

    /// <summary>
    /// Each keys entry is folder, extension and XML prefix. Files are read from the share
    /// \\ScanDestination\SystemDrive$ plus the folder; a row is added per file only when it has
    /// both a prefix:product_title and a prefix:serial_number element, and the first of each is
    /// used. A failing file is logged and skipped; a failing folder is skipped without logging.
    /// </summary>
    private static void ReadAdobeSerialFiles(DataTable rstSerialnumber, IScanningAsset myScanningAsset, string[][] keys)
    {
        foreach (var key in keys)
        {
            try
            {
                var searchPattern = "*." + key[1];
                var tagPrefix = key[2];
                var folder = $"\\\\{myScanningAsset.ScanDestination}\\{myScanningAsset.SystemDrive}${key[0]}";
                if (!Directory.Exists(folder))
                {
                    continue;
                }

                foreach (var file in Directory.GetFiles(folder, searchPattern))
                {
                    var content = File.ReadAllText(file);
                    // XmlResolver null means the document resolves no external resources;
                    // CheckCharacters false lets the reader accept characters that survive
                    // RemoveInvalidXmlCharacters.
                    var document = new XmlDocument { XmlResolver = null };
                    var drRowNew = rstSerialnumber.NewRow();
                    try
                    {
                        var xml = RemoveInvalidXmlCharacters(content);
                        xml = MyStrings.Replace(xml, "<?xml version=\"1.0\"?>", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                        var settings = new XmlReaderSettings { CheckCharacters = false };
                        document.Load(XmlReader.Create(new StringReader(xml), settings));
                        drRowNew["assetid"] = myScanningAsset.AssetID;
                        drRowNew["productid"] = string.Empty;
                        var titles = document.GetElementsByTagName(tagPrefix + ":product_title");
                        var serials = document.GetElementsByTagName(tagPrefix + ":serial_number");
                        if (titles.Count > 0 && serials.Count > 0)
                        {
                            drRowNew["product"] = MyStrings.Left(titles[0].InnerText.Trim(), 400);
                            // The serial passes through Decode25CharKey, so anything other than 24
                            // digits is stored as "Cannot decrypt".
                            drRowNew["productKey"] = MyStrings.Left(Decode25CharKey(serials[0].InnerText.Trim()), 100);
                            rstSerialnumber.Rows.Add(drRowNew);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.DBG(myScanningAsset, e, "Error reading Adobe file");
                    }
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Returns false as soon as one folder holds at least one file with its extension, found by a
    /// WQL CIM_Datafile query. Backslashes are doubled and quotes escaped for the WQL string
    /// literal, so \Data\X\ becomes \\Data\\X\\. Each query's objects are released with its
    /// ManagementObjectDisposer before the next key.
    /// </summary>
    private static bool HasNoAdobeSerialFiles(IScanningAsset myScanningAsset, string[][] keys)
    {
        foreach (var key in keys)
        {
            var path = MyStrings.Replace(FileVersionScanner.ExpandPathVariables(key[0], myScanningAsset), "\\", "\\\\");
            path = MyStrings.Replace(path, "'", "\\'");
            using var disposer = new ManagementObjectDisposer();
            var options = ManagementObjectDisposer.DefaultEnumerationSettings;
            var files = disposer.Get($"Select Name from CIM_Datafile Where Drive = '{myScanningAsset.SystemDrive}:' and Path = '{path}' and Extension='{key[1]}' ", myScanningAsset.WmiInfo.OmsWMI, options);
            if (files.Cast<ManagementObject>().Any())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Strips characters that XML 1.0 does not allow: code points 0 to 31 except tab (9), line feed
    /// (10) and carriage return (13), plus U+FFFF.
    /// </summary>
    private static string RemoveInvalidXmlCharacters(string content)
    {
        for (var i = 0; i <= 31; i++)
        {
            if (i == 9 || i == 10 || i == 13)
            {
                continue;
            }

            content = content.Replace(((char)i).ToString(CultureInfo.InvariantCulture), string.Empty);
        }

        content = content.Replace('\uFFFF'.ToString(CultureInfo.InvariantCulture), string.Empty);
        return content;
    }

    /// <summary>
    /// Collects one row per distinct ProductID found among the version subkeys of keyToScan. Each
    /// version contributes a key decoded from DigitalProductID, a name built from Version and
    /// Edition, and its ProductID; names and keys are stored by ProductID, so a later version
    /// overwrites an earlier one for the same id. A row is added only for ids with both a name and
    /// a key.
    /// </summary>
    private static void GetSqlServerSerial(DataTable rstSerialnumber, IScanningAsset myScanningAsset, string keyToScan)
    {
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "GetSqlServerSerial for " + keyToScan);
        string[]? versionKeys = null;

        try
        {
            myScanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
            myScanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = keyToScan;
            var mboResultKey = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumKey", myScanningAsset.WmiInfo.MboParamsEnumKey, MethodOptionsTenMinutesTimeout);
            versionKeys = (string[])mboResultKey.Properties["sNames"].Value;
            mboResultKey?.Dispose();
        }
        catch (Exception e)
        {
            Logger.DBG(e, "Error getting versionKeys for sql server serial during get sql server serial");
            return;
        }
        if (versionKeys == null)
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "No SQL Server versions found");
            return;
        }

        var foundKeys = new List<string>();
        var productNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        var productKeys = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        foreach (var version in versionKeys)
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Handling SQL version " + version);

            string registrationKey;
            string? productName = null;

            // Chooses where registration data lives from the version subkey name: "80" uses
            // \Registration and starts with a fixed name, "90" to "120" use \Tools\Setup, and any
            // other name, numeric or not, uses \Setup.
            switch (version)
            {
                case "80":
                    registrationKey = @"\Registration";
                    productName = "SQL Server 2000";
                    break;
                case "90":
                case "100":
                case "110":
                case "120":
                    registrationKey = @"\Tools\Setup";
                    break;
                default:
                    registrationKey = @"\Setup";
                    break;
            }

            try
            {
                myScanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = keyToScan + @"\" + version + registrationKey;

                myScanningAsset.WmiInfo.MboParamsBIN["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                myScanningAsset.WmiInfo.MboParamsBIN["sSubKeyName"] = keyToScan + @"\" + version + registrationKey;
                myScanningAsset.WmiInfo.MboParamsBIN["sValueName"] = "DigitalProductID";
                var mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetBinaryValue", myScanningAsset.WmiInfo.MboParamsBIN, MethodOptionsTenMinutesTimeout);
                string productKey;
                try
                {
                    byte[]? data = (byte[])mboResult["uValue"];
                    if (data != null)
                    {
                        // A 16-byte value is decoded from its start, any other length from offset
                        // 52. A missing value or a failed decode gives an empty key, which later
                        // keeps the row out.
                        productKey = data.Length == 16 ? DecodeProductKey(data, 0) : DecodeProductKey(data, keyOffset: 52);
                    }
                    else
                    {
                        productKey = string.Empty;
                    }
                }
                catch
                {
                    productKey = string.Empty;
                }
                finally
                {
                    mboResult?.Dispose();
                }

                // Edition, Version and ProductID come from the same subkey, only the value name
                // changes; each missing value becomes an empty string.
                myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "Edition";
                string edition;
                using (var mboEdition = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout))
                {
                    edition = (string)(mboEdition["sValue"] ?? string.Empty);
                }

                myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "Version";
                string majorVersion;
                using (var mboVersion = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout))
                {
                    majorVersion = (string)(mboVersion["sValue"] ?? string.Empty);
                }

                // GetSqlServerVersion turns the Version text into a display version; only when
                // that is non-blank does the name become version plus edition, trimmed, replacing
                // any preset name.
                majorVersion = SqlUtils.GetSqlServerVersion(majorVersion);
                if (!string.IsNullOrWhiteSpace(majorVersion))
                    productName = (majorVersion + " " + edition).Trim();

                myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "ProductID";
                string productId;
                using (var mboProductId = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout))
                {
                    productId = (string)(mboProductId["sValue"] ?? string.Empty);
                }

                // A version without a ProductID contributes nothing; its decoded key and name are
                // dropped.
                if (!string.IsNullOrWhiteSpace(productId))
                {
                    if (!foundKeys.Contains(productId))
                    {
                        foundKeys.Add(productId);
                    }

                    if (!string.IsNullOrWhiteSpace(productName))
                    {
                        productNames[productId] = productName;
                    }

                    if (!string.IsNullOrWhiteSpace(productKey))
                    {
                        productKeys[productId] = productKey;
                    }
                }
                else
                {
                    Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "No productID for SQL Server version " + version);
                }
            }
            catch (Exception e)
            {
                Logger.DBG(e, "Error getting productid for sql server serial during get sql server serial");
            }
        }

        // foundKeys keeps first-seen order, so rows are added in the order the ids were first met.
        foreach (var foundKey in foundKeys)
        {
            try
            {
                if (!productNames.ContainsKey(foundKey) || !productKeys.ContainsKey(foundKey))
                {
                    Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "No name or serial for productid " + foundKey);
                    continue;
                }

                var drRowNew = rstSerialnumber.NewRow();
                drRowNew["AssetID"] = myScanningAsset.AssetID;
                drRowNew["productid"] = foundKey;
                drRowNew["product"] = productNames[foundKey];
                drRowNew["productKey"] = productKeys[foundKey];
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Adding SQL Server: " + foundKey + ", " + productNames[foundKey] + ", " + MyStrings.Left(productKeys[foundKey], 4) + "..");

                rstSerialnumber.Rows.Add(drRowNew);
            }
            catch (Exception e)
            {
                Logger.DBG(e, "Error adding productid and key for sql server serial during get sql server serial");
            }
        }
    }

    /// <summary>
    /// Derives a display name from the product GUID: characters 10 to 13 give the product code and
    /// character 2 the license type. For "{A1230000-0011-0000-0000-000000000000}" with version
    /// "14.0", the code is "0011" and character 2 is '1', giving the 14.0 entry for 0011 plus "
    /// Retail /OEM". Unknown versions or codes, or a GUID too short for Substring, return an empty
    /// string so the registry lookup takes over.
    /// </summary>
    private static string GetOfficeProductName(string version, string productGuid)
    {
        try
        {
            var productCode = productGuid.Substring(10, 4);
            var licenseType = GetOfficeLicenseType(productGuid.Substring(2, 1));

            // Only versions 12.0, 14.0, 15.0 and 16.0 have tables; other supported versions fall
            // through to the registry name.
            string? productName = version switch
            {
                "12.0" => productCode switch
                {
                    "0011" => "Microsoft Office Professional Plus 2007",
                    "0012" => "Microsoft Office Standard 2007",
                    "0013" => "Microsoft Office Basic 2007",
                    "0014" => "Microsoft Office Professional 2007",
                    "0015" => "Microsoft Office Access 2007",
                    "0016" => "Microsoft Office Excel 2007",
                    "0017" => "Microsoft Office SharePoint Designer 2007",
                    "0018" => "Microsoft Office PowerPoint 2007",
                    "0019" => "Microsoft Office Publisher 2007",
                    "001A" => "Microsoft Office Outlook 2007",
                    "001B" => "Microsoft Office Word 2007",
                    "001C" => "Microsoft Office Access Runtime 2007",
                    "0020" => "Microsoft Office Compatibility Pack for Word, Excel, and PowerPoint 2007 File Formats",
                    "0026" => "Microsoft Expression Web",
                    "002E" => "Microsoft Office Ultimate 2007",
                    "002F" => "Microsoft Office Home and Student 2007",
                    "0030" => "Microsoft Office Enterprise 2007",
                    "0031" => "Microsoft Office Professional Hybrid 2007",
                    "0033" => "Microsoft Office Personal 2007",
                    "0035" => "Microsoft Office Professional Hybrid 2007",
                    "003A" => "Microsoft Office Project Standard 2007",
                    "003B" => "Microsoft Office Project Professional 2007",
                    "0044" => "Microsoft Office InfoPath 2007",
                    "0051" => "Microsoft Office Visio Professional 2007",
                    "0052" => "Microsoft Office Visio Viewer 2007",
                    "0053" => "Microsoft Office Visio Standard 2007",
                    "00A1" => "Microsoft Office OneNote 2007",
                    "00A3" => "Microsoft Office OneNote Home Student 2007",
                    "00A7" => "Calendar Printing Assistant for Microsoft Office Outlook 2007",
                    "00A9" => "Microsoft Office InterConnect 2007",
                    "00AF" => "Microsoft Office PowerPoint Viewer 2007 (English)",
                    "00B0" => "The Microsoft Save as PDF add-in",
                    "00B1" => "The Microsoft Save as XPS add-in",
                    "00B2" => "The Microsoft Save as PDF or XPS add-in",
                    "00BA" => "Microsoft Office Groove 2007",
                    "00CA" => "Microsoft Office Small Business 2007",
                    "10D7" => "Microsoft Office InfoPath Forms Services",
                    "110D" => "Microsoft Office SharePoint Server 2007",
                    "1122" => "Windows SharePoint Services Developer Resources 1.2",
                    "0010" => "SKU - Microsoft Software Update for Web Folders (English) 12 ",
                    _ => null
                },
                "14.0" => productCode switch
                {
                    "0011" => "Microsoft Office Professional Plus 2010",
                    "0012" => "Microsoft Office Standard 2010",
                    "0013" => "Microsoft Office Home and Business 2010",
                    "0014" => "Microsoft Office Professional 2010",
                    "0015" => "Microsoft Access 2010",
                    "0016" => "Microsoft Excel 2010",
                    "0017" => "Microsoft SharePoint Designer 2010",
                    "0018" => "Microsoft PowerPoint 2010",
                    "0019" => "Microsoft Publisher 2010",
                    "001A" => "Microsoft Outlook 2010",
                    "001B" => "Microsoft Word 2010",
                    "001C" => "Microsoft Access Runtime 2010",
                    "001F" => "Microsoft Office Proofing Tools Kit Compilation 2010",
                    "002F" => "Microsoft Office Home and Student 2010",
                    "003A" => "Microsoft Project Standard 2010",
                    "003B" => "Microsoft Project Professional 2010",
                    "003D" => "Microsoft Office Home and Business 2010",
                    "0044" => "Microsoft InfoPath 2010",
                    "0052" => "Microsoft Visio Viewer 2010",
                    "0057" => "Microsoft Visio 2010",
                    "007A" => "Microsoft Outlook Connector",
                    "008B" => "Microsoft Office Small Business Basics 2010",
                    "00A1" => "Microsoft OneNote 2010",
                    "00AF" => "Microsoft PowerPoint Viewer 2010",
                    "00BA" => "Microsoft Office SharePoint Workspace 2010",
                    "110D" => "Microsoft Office SharePoint Server 2010",
                    "110F" => "Microsoft Project Server 2010",
                    _ => null
                },
                "15.0" => productCode switch
                {
                    "0011" => "Microsoft Office Professional Plus 2013",
                    "0012" => "Microsoft Office Standard 2013",
                    "0013" => "Microsoft Office Home and Business 2013",
                    "0014" => "Microsoft Office Professional 2013",
                    "0015" => "Microsoft Access 2013",
                    "0016" => "Microsoft Excel 2013",
                    "0017" => "Microsoft SharePoint Designer 2013",
                    "0018" => "Microsoft PowerPoint 2013",
                    "0019" => "Microsoft Publisher 2013",
                    "001A" => "Microsoft Outlook 2013",
                    "001B" => "Microsoft Word 2013",
                    "001C" => "Microsoft Access Runtime 2013",
                    "001F" => "Microsoft Office Proofing Tools Kit Compilation 2013",
                    "002F" => "Microsoft Office Home and Student 2013",
                    "003A" => "Microsoft Project Standard 2013",
                    "003B" => "Microsoft Project Professional 2013",
                    "003D" => "Microsoft Office Home and Business 2013",
                    "0044" => "Microsoft InfoPath 2013",
                    "0052" => "Microsoft Visio Viewer 2013",
                    "0057" => "Microsoft Visio 2013",
                    "00A1" => "Microsoft OneNote 2013",
                    "00BA" => "Microsoft Office SharePoint Workspace 2013",
                    "110D" => "Microsoft Office SharePoint Server 2013",
                    "110F" => "Microsoft Project Server 2013",
                    "012B" => "Microsoft Lync 2013",
                    _ => null
                },
                "16.0" => productCode switch
                {
                    "0011" => "Microsoft Office Professional Plus 2016",
                    "0012" => "Microsoft Office Standard 2016",
                    "0015" => "Microsoft Access 2016",
                    "0016" => "Microsoft Excel 2016",
                    "0018" => "Microsoft PowerPoint 2016",
                    "0019" => "Microsoft Publisher 2016",
                    "001A" => "Microsoft Outlook 2016",
                    "001B" => "Microsoft Word 2016",
                    "001F" => "Microsoft Office Proofing Tools Kit Compilation 2016",
                    "003A" => "Microsoft Project Standard 2016",
                    "003B" => "Microsoft Project Professional 2016",
                    "0051" => "Microsoft Visio Professional 2016",
                    "0053" => "Microsoft Visio Standard 2016",
                    "00A1" => "Microsoft OneNote 2016",
                    "00BA" => "Microsoft Office OneDrive for Business 2016",
                    "110D" => "Microsoft Office SharePoint Server 2016",
                    "012B" => "Microsoft Skype for Business 2016",
                    _ => null
                },
                _ => null
            };

            if (productName != null)
            {
                return productName + licenseType;
            }
        }
        catch (Exception e)
        {
            Logger.DBG(e, "Productname: " + version + ", " + productGuid);
        }

        return string.Empty;
    }

    /// <summary>
    /// Maps the license digit to a suffix with a leading space so it can be appended straight to
    /// the name; digits other than 0, 1, 2 and 5 add nothing.
    /// </summary>
    private static string GetOfficeLicenseType(string licenseCode)
    {
        return licenseCode switch
        {
            "0" => " Volume license",
            "1" => " Retail /OEM",
            "2" => " Trial",
            "5" => " Download",
            _ => string.Empty
        };
    }

    /// <summary>
    /// Turns one Uninstall subkey into a Software item, or null when it is hidden, has no display
    /// name, or repeats an entry already in softKeys. It relies on GetSoftwareKey having pointed
    /// the shared string and DWORD parameter objects at this subkey, so the helpers only set the
    /// value name. The dedupe key joins the cleaned name, publisher and version with tabs in lower
    /// case, such as "app\tpub\t1.0\t".
    /// </summary>
    private static Software? CreateSoftwareFromRegistry(SoftwareKeyContext keyContext, Hashtable softKeys, ref bool softKeyFound)
    {
        var asset = keyContext.GetAsset();
        var values = keyContext.GetValues();
        var keyName = keyContext.GetKeyName();
        string msiKey = string.Empty;
        string? productName = string.Empty;
        var isMsiPackage = false;
        var isHidden = IsHiddenSoftwareEntry(asset, values, keyName);
        // An entry flagged as Windows Installer is hidden when its packed product code is
        // registered neither for the machine nor for the user; entries already hidden skip this
        // check.
        CheckWindowsInstallerPackage(keyContext, ref isHidden, ref isMsiPackage, ref msiKey);

        if (isHidden)
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, asset, keyName + " Is a SystemComponent, software will not be saved to the database");
            return null;
        }

        try
        {
            asset.WmiInfo.MboParamsString["sValueName"] = "Displayname";
            using var mboResult = ((ManagementObject)asset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", asset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
            if (mboResult != null)
            {
                // The name is trimmed; a failed read leaves it empty, which the next check treats
                // as missing.
                productName = mboResult["sValue"].ToString()?.Trim();
            }
        }
        catch (Exception e)
        {
            Logger.DBG(e, "Error getting mboresult during get softwarekey");
        }

        if (string.IsNullOrEmpty(productName))
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, asset, "No displayname for " + keyName + ", software will not be saved to the database");
            return null;
        }

        // CurrentUser is true for the user-hive pass or when the packed product code appears among
        // the user's Installer products; install date and version are read from the same subkey,
        // the version trimmed and cut to 100 characters.
        var foundSoftware = new Software
        {
            AssetId = asset.AssetIdNumeric,
            MSI = isMsiPackage,
            MsStore = false,
            CurrentUser = IsInArray(msiKey, keyContext.GetUserInstallerProducts()) || keyContext.IsCurrentUser(),
            InstallDate = GetInstallDate(asset, values),
            SoftwareVersion = MyStrings.Left(GetVersion(asset, values, keyName).Trim(), 100),
        };

        var productPublisher = GetPublisher(asset, values);

        // Once any entry matches, the flag stays true for the remaining keys and passes; the match
        // uses the name before CleanSoftwareName changes it.
        if (!softKeyFound)
        {
            softKeyFound = Regex.IsMatch(productName.Trim(), "windows internet explorer[ 0-9\\.\\-]*", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(100));
        }

        productName = MyStrings.CleanSoftwareName(productName, foundSoftware.SoftwareVersion, msg => Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, asset, msg));
        // Removing invisible characters and lower-casing make names that differ only in those
        // respects count as the same software.
        var softKey = $"{productName.RemoveInvisibleChars()}\t{productPublisher.RemoveInvisibleChars()}\t{(foundSoftware.SoftwareVersion ?? string.Empty).RemoveInvisibleChars()}\t".ToLowerInvariant();

        if (!softKeys.ContainsKey(softKey))
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, asset, "Adding software (" + softKey + ") to the unique list of found software");
            softKeys.Add(softKey, string.Empty);
            // SoftwareUni is attached only to kept items; tabs are stripped, the publisher is cut
            // to 256 characters, and OSType 1 lets the item through the filter in
            // HandleFoundSoftware.
            foundSoftware.SoftwareUni = new SoftwareUni
            {
                SoftwarePublisher = MyStrings.Left(MyStrings.Trim(MyStrings.Replace(productPublisher, "\t", string.Empty)), 256).RemoveInvisibleChars(),
                SoftwareName = MyStrings.Trim(MyStrings.Replace(productName, "\t", string.Empty)).RemoveInvisibleChars(),
                OSType = 1
            };
            return foundSoftware;
        }
        else
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, asset, "Already found " + keyName + ", skipping");
            return null;
        }
    }

    /// <summary>
    /// Leaves the flags untouched when the entry is already hidden. Otherwise marks it as Windows
    /// Installer when WindowsInstaller reads 1, packs the subkey's GUID, and hides the entry when
    /// the packed code is non-empty but missing from both product lists. A subkey name that isn't a
    /// GUID packs to empty and stays visible.
    /// </summary>
    private static void CheckWindowsInstallerPackage(SoftwareKeyContext keyContext, ref bool isHidden, ref bool isMsiPackage, ref string msiKey)
    {
        if (isHidden) return;

        isMsiPackage = IsWindowsInstallerPackage(keyContext.GetAsset(), keyContext.GetValues());
        if (!isMsiPackage) return;
        msiKey = DecodeMsiKey(keyContext.GetKeyName());
        if (string.IsNullOrEmpty(msiKey) || IsInArray(msiKey, keyContext.GetMachineInstallerProducts()) || IsInArray(msiKey, keyContext.GetUserInstallerProducts()))
            return;
        isHidden = true;
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, keyContext.GetAsset(), $"{keyContext.GetKeyName()} Windowsinstaller with msikey {msiKey}");
    }


    /// <summary>
    /// Lists the product subkeys under Software\Classes\Installer\Products of the given hive; null
    /// when the listing fails or returns no names.
    /// </summary>
    private static string[]? GetMachineMsiKeys(RegHive registryHive, IScanningAsset myScanningAsset)
    {
        string[]? mboResultSubKeys = null;

        myScanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = registryHive;
        myScanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = @"Software\Classes\Installer\Products";
        try
        {
            using (var mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumKey", myScanningAsset.WmiInfo.MboParamsEnumKey, MethodOptionsTenMinutesTimeout))
            {
                if (mboResult != null)
                    mboResultSubKeys = (string[])(mboResult.Properties["sNames"].Value);
                mboResult?.Dispose();
            }
        }
        catch (Exception e)
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, e, "Error getting Software\\Classes\\Installer\\Products");
        }

        return mboResultSubKeys;
    }

    /// <summary>
    /// The same list for the logged-on user's own Installer products under HKEY_USERS; null when no
    /// SID is known or the read fails.
    /// </summary>
    private static string[]? GetCurrentUserMsiKeys(IScanningAsset myScanningAsset)
    {
        string[]? msiKeyForUser = null;
        if (!string.IsNullOrEmpty(myScanningAsset.LoggedOnUserSID))
        {
            myScanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = RegHive.HKEY_USERS;
            myScanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = myScanningAsset.LoggedOnUserSID + @"\Software\Microsoft\Installer\Products";
            try
            {
                using var mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumKey", myScanningAsset.WmiInfo.MboParamsEnumKey, MethodOptionsTenMinutesTimeout);
                msiKeyForUser = (string[])mboResult?.Properties["sNames"].Value;
            }
            catch (Exception e)
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, e, "Error getting " + myScanningAsset.LoggedOnUserSID + @"\Software\Microsoft\Installer\Products");
            }
        }
        else
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "LoggedonUserSID is null");
        }

        return msiKeyForUser;
    }

    /// <summary>
    /// Sets the hive on all four shared parameter objects, so the later string, DWORD and
    /// value-list reads for each subkey go to this hive, then lists the subkeys of keyToScan; null
    /// when the call yields nothing.
    /// </summary>
    private static string[]? GetRegKeysToScan(RegHive registryHive, string keyToScan, IScanningAsset myScanningAsset)
    {
        string[]? softwareKeysToScan = null;

        myScanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = registryHive;
        myScanningAsset.WmiInfo.MboParamsString["hDefKey"] = registryHive;
        myScanningAsset.WmiInfo.MboParamsDword["hDefKey"] = registryHive;
        myScanningAsset.WmiInfo.MboParamsEnumValues["hDefKey"] = registryHive;

        myScanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = keyToScan;
        using (var mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumKey", myScanningAsset.WmiInfo.MboParamsEnumKey, MethodOptionsTenMinutesTimeout))
        {
            if (mboResult != null)
                softwareKeysToScan = (string[])(mboResult.Properties["sNames"].Value);
            mboResult?.Dispose();
        }
        return softwareKeysToScan;
    }

    /// <summary>
    /// True only when the subkey has a WindowsInstaller value and its DWORD reads as 1; a missing
    /// value or any error gives false.
    /// </summary>
    private static bool IsWindowsInstallerPackage(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software)
    {
        var isMsiPackage = false;
        try
        {
            if (!string.IsNullOrEmpty(GetRegMboValueDataType("WindowsInstaller", mobWin32Software)))
            {
                myScanningAsset.WmiInfo.MboParamsDword["sValueName"] = "WindowsInstaller";
                using (var mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetDWORDValue", myScanningAsset.WmiInfo.MboParamsDword, MethodOptionsTenMinutesTimeout))
                {
                    isMsiPackage = mboResult["uValue"].ToString() == "1";
                    mboResult?.Dispose();
                }
            }
        }
        catch (Exception)
        {
            isMsiPackage = false;
        }
        return isMsiPackage;
    }

    /// <summary>
    /// The three checks run in order and stop at the first hit: SystemComponent set to 1, a
    /// non-empty ReleaseType, or any ParentKeyName value present. logMsg carries the key name into
    /// the log lines.
    /// </summary>
    private static bool IsHiddenSoftwareEntry(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software, string logMsg)
    {
        return IsSystemComponent(myScanningAsset, mobWin32Software) || IsReleaseType(myScanningAsset, mobWin32Software, logMsg) || IsParentKeyName(myScanningAsset, mobWin32Software, logMsg);
    }

    private static bool IsReleaseType(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software, string logMsg)
    {
        try
        {
            if (!string.IsNullOrEmpty(GetRegMboValueDataType("ReleaseType", mobWin32Software)))
            {
                myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "ReleaseType";
                using var mboSubWin32SoftwareValue = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
                if (mboSubWin32SoftwareValue["sValue"].ToString() != String.Empty)
                {
                    Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"{logMsg} ReleaseType={mboSubWin32SoftwareValue["sValue"]}");
                    mboSubWin32SoftwareValue?.Dispose();
                    return true;
                }
                mboSubWin32SoftwareValue?.Dispose();
            }
        }
        catch (Exception)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Only the presence of the value matters; its content is never read.
    /// </summary>
    private static bool IsParentKeyName(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software, string logMsg)
    {
        try
        {
            if (!string.IsNullOrEmpty(GetRegMboValueDataType("ParentKeyName", mobWin32Software)))
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, logMsg + " ParentKeyName=" + GetRegMboValueDataType("ParentKeyName", mobWin32Software));
                return true;
            }
        }
        catch (Exception)
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// The type lookup avoids a DWORD read on keys without the value; a missing value, a value
    /// other than 1 or an error all mean visible.
    /// </summary>
    private static bool IsSystemComponent(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software)
    {
        try
        {
            if (!string.IsNullOrEmpty(GetRegMboValueDataType("SystemComponent", mobWin32Software)))
            {
                myScanningAsset.WmiInfo.MboParamsDword["sValueName"] = "SystemComponent";
                using (var mboResult = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetDWORDValue", myScanningAsset.WmiInfo.MboParamsDword, MethodOptionsTenMinutesTimeout))
                {
                    var result = mboResult["uValue"] != null && mboResult["uValue"].ToString() == "1";
                    mboResult?.Dispose();
                    return result;
                }
            }
        }
        catch
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Prefers DisplayVersion; without it, builds the version from VersionMajor and, if present,
    /// VersionMinor, each read as a string (type code 1) or a DWORD (type code 4) according to
    /// EnumValues. With VersionMajor 5 and VersionMinor 2 stored as DWORDs the result is "5.2". Any
    /// other type code or a failed read yields an empty version.
    /// </summary>
    private static string GetVersion(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software, string productKey)
    {
        ManagementBaseObject? mobWin32SoftwareValue = null;
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Looking up the version for product: " + productKey + ".");
        string? productVersion;
        try
        {
            if (!string.IsNullOrEmpty(GetRegMboValueDataType("DisplayVersion", mobWin32Software)))
            {
                myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "DisplayVersion";
                mobWin32SoftwareValue = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
                productVersion = MyStrings.Left(mobWin32SoftwareValue["sValue"].ToString().Trim(), 100);
            }
            else
            {
                productVersion = string.Empty;
            }
        }
        catch
        {
            productVersion = string.Empty;
        }
        finally
        {
            mobWin32SoftwareValue?.Dispose();
        }

        if (productVersion != string.Empty) return productVersion;

        var versionMajorDataType = GetRegMboValueDataType("VersionMajor", mobWin32Software);
        if (versionMajorDataType != string.Empty)
        {
            try
            {
                switch (int.Parse(versionMajorDataType))
                {
                    case 1:
                        myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "VersionMajor";
                        mobWin32SoftwareValue = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
                        productVersion = mobWin32SoftwareValue["sValue"].ToString();
                        break;
                    case 4:
                        myScanningAsset.WmiInfo.MboParamsDword["sValueName"] = "VersionMajor";
                        mobWin32SoftwareValue = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetDwordValue", myScanningAsset.WmiInfo.MboParamsDword, MethodOptionsTenMinutesTimeout);
                        productVersion = mobWin32SoftwareValue["uValue"].ToString();
                        break;
                }
            }
            catch
            {
                productVersion = string.Empty;
            }
            finally
            {
                mobWin32SoftwareValue?.Dispose();
            }
        }
        else
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Cannot detect the major version for product: " + productKey + ". The data type of the registry values cannot be found.");
        }

        // Without a major part the minor one is never read, so a lone VersionMinor produces no
        // version.
        if (productVersion == string.Empty) return productVersion;

        var versionMinorValue = GetMinorVersion(myScanningAsset, mobWin32Software, productKey);
        if (versionMinorValue != string.Empty)
        {
            productVersion = productVersion + "." + versionMinorValue;
        }

        return productVersion;
    }

    /// <summary>
    /// Returns the VersionMinor text, or an empty string when the value is missing, has another
    /// type code, or cannot be read.
    /// </summary>
    private static string GetMinorVersion(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software, string productKey)
    {
        string productVersion;
        ManagementBaseObject? mobWin32SoftwareValue = null;
        try
        {
            productVersion = string.Empty;
            var versionMinorDataType = GetRegMboValueDataType("VersionMinor", mobWin32Software);

            if (versionMinorDataType != string.Empty)
            {
                switch (int.Parse(versionMinorDataType))
                {
                    case 1:
                        myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "VersionMinor";
                        mobWin32SoftwareValue = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
                        productVersion = mobWin32SoftwareValue["sValue"].ToString();
                        break;

                    case 4:
                        myScanningAsset.WmiInfo.MboParamsDword["sValueName"] = "VersionMinor";
                        mobWin32SoftwareValue = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetDwordValue", myScanningAsset.WmiInfo.MboParamsDword, MethodOptionsTenMinutesTimeout);
                        productVersion = mobWin32SoftwareValue["uValue"].ToString();
                        break;
                }
            }
            else
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "Cannot detect the minor version for product: " + productKey + ". The data type of the registry values cannot be found.");
            }
        }
        catch
        {
            productVersion = string.Empty;
        }
        finally
        {
            mobWin32SoftwareValue?.Dispose();
        }

        return productVersion;
    }

    /// <summary>
    /// The publisher is trimmed and cut to 256 characters, or empty when absent or unreadable.
    /// </summary>
    private static string GetPublisher(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software)
    {
        ManagementBaseObject? mobWin32SoftwareValue = null;
        string productPublisher;
        try
        {
            if (!string.IsNullOrEmpty(GetRegMboValueDataType("Publisher", mobWin32Software)))
            {
                myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "Publisher";
                mobWin32SoftwareValue = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
                productPublisher = MyStrings.Left(mobWin32SoftwareValue["sValue"].ToString().Trim(), 256);
            }
            else
            {
                productPublisher = String.Empty;
            }
        }
        catch
        {
            productPublisher = string.Empty;
        }
        finally
        {
            mobWin32SoftwareValue?.Dispose();
        }

        return productPublisher;
    }

    /// <summary>
    /// Reads InstallDate as a string. An 8-character value is split at offsets 0 (four characters),
    /// 4 and 6 (two each) into year, month and day, as in yyyyMMdd; other lengths are parsed with
    /// the current culture, then en-US, then nl-BE. A date rejected by SqlUtils.IsValidSqlDate or
    /// any parse failure gives null.
    /// </summary>
    private static DateTime? GetInstallDate(IScanningAsset myScanningAsset, ManagementBaseObject mobWin32Software)
    {
        DateTime? installDate = null;
        ManagementBaseObject? mobWin32SoftwareValue = null;
        try
        {
            if (!string.IsNullOrEmpty(GetRegMboValueDataType("InstallDate", mobWin32Software)))
            {
                myScanningAsset.WmiInfo.MboParamsString["sValueName"] = "InstallDate";
                mobWin32SoftwareValue = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("GetStringValue", myScanningAsset.WmiInfo.MboParamsString, MethodOptionsTenMinutesTimeout);
                try
                {
                    var dateValue = mobWin32SoftwareValue["sValue"].ToString().Trim();

                    var lenInstall = dateValue.Length;
                    if (lenInstall > 0)
                    {
                        if (lenInstall == 8)
                        {
                            installDate = new DateTime(int.Parse(MyStrings.Mid(mobWin32SoftwareValue["sValue"].ToString(), 0, 4)), int.Parse(MyStrings.Mid(mobWin32SoftwareValue["sValue"].ToString(), 4, 2)), int.Parse(MyStrings.Mid(mobWin32SoftwareValue["sValue"].ToString(), 6, 2)));
                        }
                        else
                        {
                            if (DateTime.TryParse(dateValue, out var tempDateValue))
                            {
                                installDate = tempDateValue;
                            }
                            else if (DateTime.TryParse(dateValue, CultureInfo.CreateSpecificCulture("en-us"), DateTimeStyles.None, out tempDateValue))
                            {
                                installDate = tempDateValue;
                            }
                            else if (DateTime.TryParse(dateValue, CultureInfo.CreateSpecificCulture("nl-BE"), DateTimeStyles.None, out tempDateValue))
                            {
                                installDate = tempDateValue;
                            }
                        }
                    }

                    if (installDate.HasValue && !SqlUtils.IsValidSqlDate(installDate.Value))
                    {
                        installDate = null;
                    }
                }
                catch
                {
                    installDate = null;
                }
            }
        }
        catch (Exception e)
        {
            installDate = null;
            Logger.DBG(myScanningAsset, e);
        }
        finally
        {
            mobWin32SoftwareValue?.Dispose();
        }

        return installDate;
    }

    /// <summary>
    /// Decodes 15 bytes as one base-24 number into 25 symbols from the 24-character alphabet. Bit 3
    /// of the last byte is a flag and is cleared first; each of the 25 rounds divides the whole
    /// array by 24 from the last byte down, and the remainder picks the symbol prepended to the
    /// output. The array passed in is overwritten with the quotients.
    /// </summary>
    private static string Decode24BitProductKey(byte[] productKeyAsByteArray)
    {
        var keyOutput = String.Empty;
        var lastIndex = productKeyAsByteArray.Length - 1;
        var containedNBit = (productKeyAsByteArray[lastIndex] / 8) & 1;

        productKeyAsByteArray[lastIndex] = (byte)(productKeyAsByteArray[lastIndex] & 0xf7);

        for (var chunkIndex = 24; chunkIndex >= 0; chunkIndex--)
        {
            var extraValue = 0;
            for (var subIndex = lastIndex; subIndex >= 0; subIndex--)
            {
                extraValue = (extraValue * 256) ^ productKeyAsByteArray[subIndex];
                productKeyAsByteArray[subIndex] = (byte)Math.DivRem(extraValue, 24, out extraValue);
            }

            keyOutput = ("BCDFGHJKMPQRTVWXY2346789"[extraValue]).ToString() + keyOutput;
        }

        // When the flag was set, the first symbol's alphabet index says where "N" goes: that
        // symbol is dropped and N is inserted after that many following symbols. If the first
        // symbol is D (index 2), the output becomes symbols 1 and 2, then N, then the rest from
        // position 3, still 25 long.
        if (containedNBit != 0)
        {
            var nIndex = "BCDFGHJKMPQRTVWXY2346789".IndexOf(keyOutput[0]);
            keyOutput = keyOutput.Substring(1, nIndex) + "N" + keyOutput.Remove(0, (nIndex + 1));
        }

        // An all-zero number decodes to 25 B's, which is reported with this fixed text instead of
        // a key.
        if (keyOutput == "BBBBBBBBBBBBBBBBBBBBBBBBB")
        {
            return "Unrecoverable MAK key";
        }

        // Groups the 25 symbols into five blocks of five joined by dashes.
        keyOutput = $"{keyOutput[0..5]}-{keyOutput[5..10]}-{keyOutput[10..15]}-{keyOutput[15..20]}-{keyOutput[20..25]}";
        return keyOutput;
    }

    /// <summary>
    /// Converts a braced GUID key name into the packed form used under Installer\Products: the
    /// first three groups are reversed and the last two have each character pair swapped.
    /// "{12345678-ABCD-EF01-2345-6789ABCDEF01}" gives "87654321DCBA10FE32547698BADCFE10". Names
    /// that aren't GUIDs throw inside and return an empty string.
    /// </summary>
    private static string DecodeMsiKey(string msikey)
    {
        int j;
        StringBuilder sb = new StringBuilder();
        try
        {
            var arrKeyParts = msikey.Replace("{", string.Empty).Replace("}", string.Empty).Split('-');
            for (var i = 0; i <= 2; i++)
            {
                sb.Append(ReverseString(arrKeyParts[i]));
            }

            for (var i = 3; i <= 4; i++)
            {
                for (j = 0; j <= arrKeyParts[i].Length - 1; j++, j++)
                {
                    sb.Append(arrKeyParts[i][j + 1]);
                    sb.Append(arrKeyParts[i][j]);
                }
            }
            return sb.ToString();
        }
        catch
        {
            return string.Empty;
        }
    }

    private static string ReverseString(string instr)
    {
        char[] chrArray = instr.ToCharArray();
        Array.Reverse(chrArray);
        return new string(chrArray);
    }

    /// <summary>
    /// Case-insensitive membership test using the current culture; a null array means no match.
    /// </summary>
    private static bool IsInArray(string instr, string[]? array)
    {
        return array != null && Array.Exists(array, stringToCheck => stringToCheck.Equals(instr, StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Accepts only a 24-character value that MyStrings.IsNumeric accepts; the digit at each
    /// position i is replaced by the character at that digit's index in row i of the table, for
    /// positions 0 to 23, and the result is grouped by AddDashToDecodedProductKey. Any other input,
    /// or an error while substituting, gives "Cannot decrypt".
    /// </summary>
    private static string Decode25CharKey(string Key)
    {
        var sBuilder = new StringBuilder();
        var productKeyAsStringArray = new string[25];

        productKeyAsStringArray.SetValue("0000000001", 0);
        productKeyAsStringArray.SetValue("5038647192", 1);
        productKeyAsStringArray.SetValue("1426053789", 2);
        productKeyAsStringArray.SetValue("2604371895", 3);
        productKeyAsStringArray.SetValue("4753896210", 4);
        productKeyAsStringArray.SetValue("8145962073", 5);
        productKeyAsStringArray.SetValue("0319728564", 6);
        productKeyAsStringArray.SetValue("7901235846", 7);
        productKeyAsStringArray.SetValue("7901235846", 8);
        productKeyAsStringArray.SetValue("0319728564", 9);
        productKeyAsStringArray.SetValue("8145962073", 10);
        productKeyAsStringArray.SetValue("4753896210", 11);
        productKeyAsStringArray.SetValue("2604371895", 12);
        productKeyAsStringArray.SetValue("1426053789", 13);
        productKeyAsStringArray.SetValue("5038647192", 14);
        productKeyAsStringArray.SetValue("3267408951", 15);
        productKeyAsStringArray.SetValue("5038647192", 16);
        productKeyAsStringArray.SetValue("2604371895", 17);
        productKeyAsStringArray.SetValue("8145962073", 18);
        productKeyAsStringArray.SetValue("7901235846", 19);
        productKeyAsStringArray.SetValue("3267408951", 20);
        productKeyAsStringArray.SetValue("1426053789", 21);
        productKeyAsStringArray.SetValue("4753896210", 22);
        productKeyAsStringArray.SetValue("0319728564", 23);

        try
        {
            if (Key != string.Empty && MyStrings.IsNumeric(Key) && Key.Length == 24)
            {
                var productKeySegments = new string[Key.Length - 1 + 1];

                for (var i = 0; i <= Key.Length - 1; i++)
                {
                    productKeySegments[i] = Convert.ToString(Key[i]);
                }

                for (var i = 0; i <= Key.Length - 1; i++)
                {
                    productKeySegments[i] = Convert.ToString(productKeyAsStringArray[i][int.Parse(productKeySegments[i])]);
                }

                for (var i = 0; i <= productKeySegments.Length - 1; i++)
                {
                    sBuilder.Append(productKeySegments[i]);
                }

                return AddDashToDecodedProductKey(sBuilder).ToString();
            }
            else
            {
                return "Cannot decrypt";
            }
        }
        catch
        {
            return "Cannot decrypt";
        }
    }

    /// <summary>
    /// Inserts dashes at 4, 9, 14, 19 and 24 of a 24-character value, yielding six groups of four
    /// characters; any other length is returned unchanged.
    /// </summary>
    private static StringBuilder AddDashToDecodedProductKey(StringBuilder builder)
    {
        if (builder.Length != 24)
        { return builder; }

        builder = builder.Insert(4, "-");
        builder = builder.Insert(9, "-");
        builder = builder.Insert(14, "-");
        builder = builder.Insert(19, "-");
        builder = builder.Insert(24, "-");

        return builder;
    }

    /// <summary>
    /// Decodes the 15 bytes starting at keyOffset into a product key string; returns "Unrecoverable MAK key" when the key cannot be recovered.
    /// </summary>
    private static string DecodeProductKey(byte[]? data, int keyOffset)
    {
        // A missing binary value gives an empty key rather than the fixed unrecoverable text.
        if (data == null)
        {
            return string.Empty;
        }

        // Copying into a fresh 15-byte array keeps Decode24BitProductKey's in-place division from
        // altering data; an offset leaving fewer than 15 bytes throws to the caller.
        var productKeyAsByteArray = new byte[15];

        for (var j = 0; j < productKeyAsByteArray.Length; j++)
        {
            productKeyAsByteArray[j] = data[j + keyOffset];
        }

        return Decode24BitProductKey(productKeyAsByteArray);
    }

    /// <summary>
    /// Lists the subkeys of keyToScan in the given hive and turns each into Software through
    /// CreateSoftwareFromRegistry. Update subkeys are skipped, as are subkeys without a displayname
    /// value. is32Bit is stored inverted on each kept item, or null when not given. Any failure
    /// ends the walk, logs and returns what was found so far.
    /// </summary>
    private static IEnumerable<Software> GetSoftwareKey(RegHive registryHive, string keyToScan, IScanningAsset myScanningAsset, Hashtable softKeys, ref bool softKeyFound, bool currentUser, bool? is32Bit)
    {
        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"GetSoftwareKey for {registryHive}\\{keyToScan}");
        List<Software> foundSoftware = new List<Software>();
        ManagementBaseObject? mboEnumValues;
        try
        {
            // get the list of software section keys that need to be scanned
            var softKeysToScan = GetRegKeysToScan(registryHive, keyToScan, myScanningAsset);
            if (softKeysToScan == null)
            {
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"keytoscan: {registryHive}\\{keyToScan}. Softkeys is null");
                return foundSoftware;
            }


            // The Installer product lists are fetched once per tree and shared by every subkey
            // through SoftwareKeyContext.
            var currentUserMsiKeys = GetCurrentUserMsiKeys(myScanningAsset); // get the current user msi keys if logged on user (e.g console user)
            var machineMsiKeys = GetMachineMsiKeys(registryHive, myScanningAsset);

            foreach (var subKey in softKeysToScan.Where(k => IsUpdateKey(k) is false))
            {
                Software? foundSoftwareItem = null;
                Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, $"Handling key {registryHive}\\{keyToScan}\\{subKey}");
                // The subkey path goes into three shared parameter objects so the value listing
                // and each later string and DWORD read address this subkey.
                myScanningAsset.WmiInfo.MboParamsEnumValues["sSubKeyName"] = $"{keyToScan}\\{subKey}";
                myScanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = $"{keyToScan}\\{subKey}";
                myScanningAsset.WmiInfo.MboParamsDword["sSubKeyName"] = $"{keyToScan}\\{subKey}";
                mboEnumValues = ((ManagementObject)myScanningAsset.WmiInfo.Objregistry).InvokeMethod("EnumValues", myScanningAsset.WmiInfo.MboParamsEnumValues, MethodOptionsTenMinutesTimeout);

                try
                {
                    // Looks up the displayname type ignoring case; an empty result means the
                    // subkey has no such value.
                    var displaynameType = GetRegMboValueDataType("displayname", mboEnumValues);
                    if (displaynameType != string.Empty)
                    {
                        using var keyContext = new SoftwareKeyContext();
                        keyContext.SetAsset(myScanningAsset);
                        keyContext.SetCurrentUser(currentUser);
                        keyContext.SetValues(mboEnumValues);
                        keyContext.SetKeyName(subKey);
                        keyContext.SetMachineInstallerProducts(machineMsiKeys);
                        keyContext.SetUserInstallerProducts(currentUserMsiKeys);
                        foundSoftwareItem = CreateSoftwareFromRegistry(keyContext, softKeys, ref softKeyFound);
                    }
                    else
                    {
                        Logger.LogSection(LogSection.SCANNING, LogLevel.DEBUG, myScanningAsset, "No product name for " + subKey + ", software will not be saved to the database");
                    }

                    if (foundSoftwareItem is not null)
                    {
                        // true (the Wow6432Node pass) stores false, false (the native pass) stores
                        // true, and null (the user pass) stores null.
                        foundSoftwareItem.Is32Bit = is32Bit.HasValue ? !is32Bit.GetValueOrDefault() : null;
                        foundSoftware.Add(foundSoftwareItem);
                    }

                    mboEnumValues?.Dispose();
                }
                finally
                {
                    mboEnumValues?.Dispose();
                }
            } // subsoftwarekeys
        }
        catch (Exception e)
        {
            Logger.LogSection(LogSection.SCANNING, LogLevel.ERROR, myScanningAsset, $"Exception during GetSoftwareKey (with parameters hive={registryHive}, keyToScan={keyToScan}, currentUser={currentUser}): {e.Message}");
            return foundSoftware;
        }
        return foundSoftware;
    }

    /// <summary>
    /// Finds valueName among the EnumValues names ignoring case and returns its type code as
    /// lower-case text, such as "1" for a string or "4" for a DWORD; empty when absent or when the
    /// key has no values.
    /// </summary>
    private static string GetRegMboValueDataType(string valueName, ManagementBaseObject mboEnumValues)
    {
        var dataType = string.Empty;
        if (mboEnumValues.Properties["sNames"].Value == null)
        {
            return dataType;
        }

        for (int i = 0, loopTo = ((Array)mboEnumValues["sNames"]).Length - 1; i <= loopTo; i++)
        {
            try
            {
                if (string.Equals(((Array)mboEnumValues["sNames"]).GetValue(i)?.ToString(), valueName, StringComparison.InvariantCultureIgnoreCase))
                {
                    dataType = MyStrings.LCase(((Array)mboEnumValues["types"]).GetValue(i)?.ToString());
                    break;
                }
            }
            catch (Exception e)
            {
                Logger.DBG(e, "Error during reg value data type");
            }
        }

        return dataType;
    }

    /// <summary>
    /// Checks whether a software key follows the pattern of an update key ({GUID}.KB...).
    /// </summary>
    private static bool IsUpdateKey(string key)
    {
        // A null subkey name counts as an update key, so GetSoftwareKey skips it.
        if (key == null)
        {
            return true;
        }

        key = key.ToLowerInvariant();
        // Length over 40 guarantees index 40 exists; the fixed positions are the opening brace at
        // 0, dashes at 9, 14, 19 and 24, the closing brace at 37 and ".kb" at 38 to 40, compared
        // after lower-casing.
        return key.Length > 40 && key[0] == '{' && key[9] == '-' && key[14] == '-' && key[19] == '-' && key[24] == '-' && key[37] == '}' && key[38] == '.' && key[39] == 'k' && key[40] == 'b';
    }

    /// <summary>
    /// Saves software pushed from the asset through the same diff as a WMI scan. Each pushed item
    /// becomes a Software with a new SoftwareUni: OSType 1, Approved 0, no application and Added
    /// set to now. The filter picks which stored rows may be matched or removed.
    /// </summary>
    public override HandleSoftwareResult SavePushedSoftware(IScanningAsset myScanningAsset, IReadOnlyCollection<PushScanningSoftware> pushScanningSoftware, IDbConnection sqlCon)
    {
        var scanDate = _dateTimeService.GetDatabaseDateTime();
        List<Software> foundSoftware = pushScanningSoftware.Select(e => new Software
        {
            AssetId = myScanningAsset.AssetIdNumeric,
            SoftwareUni = new SoftwareUni() { Added = scanDate, SoftwareName = e.SoftwareName, SoftwarePublisher = e.SoftwarePublisher, OSType = 1, ApplicationId = null, Approved = 0 },
            InstallDate = e.InstallDate,
            InstallLocation = e.InstallLocation,
            SoftwareVersion = e.SoftwareVersion,
            MSI = e.MSI,
            MsStore = e.MsStore,
            CurrentUser = e.CurrentUser
        }).ToList();

        // Only an empty SID means no logged-on user; a null SID counts as unknown and excludes
        // nothing.
        var hasNoCurrentUsersLogin = myScanningAsset.LoggedOnUserSID != null && myScanningAsset.LoggedOnUserSID == string.Empty;
        // TrueForAll is true for an empty push, so an empty push counts as a non-Store scan and
        // removes every stored non-Store row in scope.
        var isNonMsStoreScan = foundSoftware.TrueForAll(s => s.MsStore == false);

        Func<Software, bool>? excludeFromSearch = null;

        // With SID "" and no Store items only machine-wide non-Store rows take part; a push with
        // Store items and a known SID leaves the filter null, so every stored row takes part.
        if (hasNoCurrentUsersLogin && isNonMsStoreScan)
        {
            excludeFromSearch = s => !s.CurrentUser.GetValueOrDefault() && !s.MsStore;
        }
        else if (isNonMsStoreScan)
        {
            excludeFromSearch = s => !s.MsStore;
        }
        else if (hasNoCurrentUsersLogin)
        {
            excludeFromSearch = s => !s.CurrentUser.GetValueOrDefault();
        }

        using var dbContext = new DbContextFactory().Create(sqlCon);
        return HandleFoundSoftware(foundSoftware, myScanningAsset, dbContext, excludeFromSearch);
    }

    /// <summary>
    /// Bundles the per-subkey inputs for CreateSoftwareFromRegistry. Disposing it disposes the
    /// EnumValues result it holds, so it must not outlive that subkey's processing.
    /// </summary>
    private sealed class SoftwareKeyContext : IDisposable
    {
        private string _keyName = string.Empty;
        private string[]? _machineInstallerProducts;
        private string[]? _userInstallerProducts;
        private bool _currentUser;
        /// <summary>
        /// Set through SetValues and SetAsset before use; until then these hold null despite their
        /// non-nullable types.
        /// </summary>
        private ManagementBaseObject _values = null!;
        private IScanningAsset _asset = null!;

        public string GetKeyName()
        {
            return _keyName;
        }

        public void SetKeyName(string keyName)
        {
            _keyName = keyName;
        }

        public string[]? GetMachineInstallerProducts()
        {
            return _machineInstallerProducts;
        }

        public void SetMachineInstallerProducts(string[]? products)
        {
            _machineInstallerProducts = products;
        }

        public string[]? GetUserInstallerProducts()
        {
            return _userInstallerProducts;
        }

        public void SetUserInstallerProducts(string[]? products)
        {
            _userInstallerProducts = products;
        }

        public bool IsCurrentUser()
        {
            return _currentUser;
        }

        public void SetCurrentUser(bool currentUser)
        {
            _currentUser = currentUser;
        }

        public ManagementBaseObject GetValues()
        {
            return _values;
        }

        public void SetValues(ManagementBaseObject values)
        {
            _values = values;
        }

        public IScanningAsset GetAsset()
        {
            return _asset;
        }

        public void SetAsset(IScanningAsset asset)
        {
            _asset = asset;
        }

        /// <summary>
        /// Releases only the held EnumValues result; the asset and the product lists are left
        /// alone.
        /// </summary>
        public void Dispose()
        {
            GetValues()?.Dispose();
        }
    }
}
