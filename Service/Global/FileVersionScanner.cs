using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Management;
using Ralvorix.Scanning.Extensions;
using PrineMex.BL;
using PrineMex.BL.DatabaseCache;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.Strings;
using PrineMex.Utilities.Wmi;
using PrineMex.Database;
using PrineMex.Interfaces;

/// <summary>
/// Scans the versions of the configured files on an asset.
/// </summary>
internal sealed class FileVersionScanner : FileScanning
{
    private readonly IScanConfig _scanConfig;
    private readonly IDB _db;
    private readonly IScanningBase _scanningCore;
    private readonly IDateTimeService _dateTimeService;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileVersionScanner"/> class.
    /// </summary>
    /// <param name="scanConfig">The scan configuration.</param>
    /// <param name="db">Database access utility.</param>
    /// <param name="scanningCore">Scanning core instance.</param>
    /// <param name="dateTimeService">Date/time service instance.</param>
    public FileVersionScanner(IScanConfig scanConfig, IDB db, IScanningBase scanningCore, IDateTimeService dateTimeService)
    {
        _scanConfig = scanConfig ?? throw new ArgumentNullException(nameof(scanConfig));
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _scanningCore = scanningCore ?? throw new ArgumentNullException(nameof(scanningCore));
        _dateTimeService = dateTimeService ?? throw new ArgumentNullException(nameof(dateTimeService));
    }

    /// <summary>
    /// Rebuilds the asset's file version rows from the configured file list and lets the compare
    /// step apply the differences.
    /// </summary>
    public override void ScanFileVersions(ScanningAsset assetInfo, string section, System.Data.IDbConnection sqlCon)
    {
        if (!assetInfo.OkToScan(section)) return;

        var rstOriginal = new DataTable();
        var newScanRst = new DataTable();
        using var da = _db.NewDbDataAdapter();

        // Taken before scanning so the recorded last-scan time is the start of the scan.
        var scanTime = _dateTimeService.GetDatabaseDateTime();
        try
        {
            var files = new List<TsysFilesCachedRow>(_scanConfig.TsysFiles.GetData());
            // With no configured files the comparison is skipped but the last scan time is still
            // updated.
            if (files.Any())
            {
                da.SelectCommand = _db.NewDbCommand("SELECT * FROM tblFileVersions WHERE AssetID=@AssetID", sqlCon);
                _db.AddParameterWithValue(da.SelectCommand, "@AssetID", assetInfo.AssetID);
                da.Fill(rstOriginal);

                // Clone copies the schema only, so new rows share the stored table's columns.
                newScanRst = rstOriginal.Clone();

                foreach (var row in files)
                {
                    try
                    {
                        var filePath = ExpandPathVariables(row.Path, assetInfo);
                        var newRow = newScanRst.NewRow();
                        newRow["AssetID"] = assetInfo.AssetID;
                        // The full path is stored before escaping, keeping the readable form as
                        // part of the compare key.
                        newRow["Filepathfull"] = filePath;

                        // Backslashes are doubled before quotes are escaped; in the reverse order
                        // the backslash added for a quote would itself be doubled.
                        filePath = MyStrings.Replace(filePath, "\\", @"\\");
                        filePath = MyStrings.Replace(filePath, "'", @"\'");

                        using var rst = new ManagementObjectDisposer();
                        var options = ManagementObjectDisposer.DefaultEnumerationSettings;
                        // Set before the query so a file with no match is still recorded as not
                        // found.
                        newRow["Found"] = false;
                        try
                        {
                            foreach (ManagementObject manObject in rst.Get("Select Version,Manufacturer,Filesize,CreationDate,LastAccessed,LastModified from CIM_Datafile Where Name = '" + filePath + "'", assetInfo.WmiInfo.OmsWMI, options).OfType<ManagementObject>())
                            {
                                newRow["Found"] = true;
                                newRow["FileVersion"] = manObject["Version"];
                                newRow["Companyname"] = manObject["Manufacturer"];
                                newRow["Filesize"] = manObject["FileSize"];
                                newRow["CreationDate"] = WmiUtils.WmiDateToDate(manObject["CreationDate"].ToString());
                                newRow["LastAccessed"] = WmiUtils.WmiDateToDate(manObject["LastAccessed"].ToString());
                                newRow["LastModified"] = WmiUtils.WmiDateToDate(manObject["LastModified"].ToString());
                            }
                        }
                        catch
                        {
                            newRow["Found"] = false;
                        }

                        newScanRst.Rows.Add(newRow);
                    }
                    catch (Exception ex)
                    {
                        Logger.DBG(ex, "Error getting file info during lsfiles");
                    }
                }

                var cdm = new CompareDataSetsModel
                {
                    Section = section,
                    RstOriginal = rstOriginal,
                    RstNewScan = newScanRst,
                    Table = "tblFileVersions",
                    MyScanningAsset = assetInfo,
                    SqlCon = sqlCon,
                    KeyColumns = new[] { "AssetID", "FilePathfull" }
                };
                DataSetSaver.CompareDataSets(cdm);

                // Finalize the data adapter
                AssetCustomWriter.FinishDataAdapter(da, section, rstOriginal, sqlCon, false);
            }
            assetInfo.UpdateLastScan(section, scanTime, sqlCon, _db);
        }
        catch (Exception ex)
        {
            // Any failure in the section, including the database read, goes to the shared
            // connection error handling and skips the last-scan update.
            _scanningCore.HandleConnectionError(ex, assetInfo, section, sqlCon);
        }

        rstOriginal.Dispose();
        newScanRst.Dispose();
    }

    /// <summary>
    /// Resolves the directory aliases (%win dir%, %program files%, ...) in a file path to the asset's actual paths.
    /// </summary>
    public static string ExpandPathVariables(string filePath, IScanningAsset assetInfo)
    {
        // Spelling variants are normalised first; only the first occurrence of each is rewritten.
        filePath = MyStrings.ReplaceFirst(filePath, "%win dir%", "%windir%", StringComparison.InvariantCultureIgnoreCase);
        filePath = MyStrings.ReplaceFirst(filePath, "%program files%", "%programfiles%", StringComparison.InvariantCultureIgnoreCase);
        filePath = MyStrings.ReplaceFirst(filePath, "%program files(x86)%", "%programfiles(x86)%", StringComparison.InvariantCultureIgnoreCase);
        filePath = MyStrings.ReplaceFirst(filePath, "%programfiles (x86)%", "%programfiles(x86)%", StringComparison.InvariantCultureIgnoreCase);
        filePath = MyStrings.ReplaceFirst(filePath, "%program files (x86)%", "%programfiles(x86)%", StringComparison.InvariantCultureIgnoreCase);

        // The path is lowercased before each replacement, so the result is all lowercase except
        // the inserted asset paths.
        filePath = MyStrings.Replace(filePath.ToLower(), "%programfiles%".ToLower(), assetInfo.Programfiles).Trim();

        // On 32-bit systems the x86 alias maps to the ordinary program files folder.
        if (assetInfo.Is64Bit)
        {
            filePath = MyStrings.Replace(filePath.ToLower(), "%programfiles(x86)%".ToLower(), assetInfo.ProgramfilesX86);
        }
        else
        {
            filePath = MyStrings.Replace(filePath.ToLower(), "%programfiles(x86)%".ToLower(), assetInfo.Programfiles);
        }

        filePath = MyStrings.Replace(filePath.ToLower(), "%windir%".ToLower(), assetInfo.Windir);

        return filePath;
    }

    /// <summary>
    /// Determines whether Internet Explorer is installed on the asset by checking the (alias-resolved)
    /// path of iexplore.exe.
    /// </summary>
    public static bool IsInternetExplorerInstalled(IScanningAsset assetInfo)
    {
        // The x86 path is tried first; on 32-bit assets both checks query the same folder.
        return IsFilePresentOnAsset("%programfiles(x86)%\\Internet Explorer\\iexplore.exe", assetInfo) ||
               IsFilePresentOnAsset("%programfiles%\\Internet Explorer\\iexplore.exe", assetInfo);
    }

    private static bool IsFilePresentOnAsset(string filePath, IScanningAsset assetInfo)
    {
        filePath = ExpandPathVariables(filePath, assetInfo);
        // Only backslashes are escaped here, unlike the file version scan, so a quote in the path
        // breaks the query and returns false.
        filePath = MyStrings.Replace(filePath, "\\", @"\\");
        using var rst = new ManagementObjectDisposer();
        var options = ManagementObjectDisposer.DefaultEnumerationSettings;
        try
        {
            return rst.Get("Select Version,Manufacturer,Filesize,CreationDate,LastAccessed,LastModified from CIM_Datafile Where Name = '" + filePath + "'", assetInfo.WmiInfo.OmsWMI, options).ToList().Count > 0;
        }
        catch
        {
            return false;
        }
    }
}
