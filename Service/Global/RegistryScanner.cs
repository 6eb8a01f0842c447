/*
 * Reads parts of a remote Windows registry over WMI for one ScanningAsset and stores what it finds
 * in asset tables: ActiveX distribution units, Internet Explorer extensions, bars and browser
 * helper objects, mapped network drives, and a configured list of registry values. Each public LS
 * method follows the same path: it checks OkToScan, loads the stored rows for the asset, builds a
 * fresh table with the same schema from WMI calls, hands both tables to a DataSetSaver report
 * step, commits through AssetCustomWriter and then records the last scan time. All WMI calls share
 * the parameter objects held in scanningAsset.WmiInfo, so each call overwrites hDefKey,
 * sSubKeyName and sValueName, and a later read depends on the values an earlier step left there.
 * CheckAutorun and the GetRemoteVariable helpers are single-value reads that return a default
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using Ralvorix.Scanning.Extensions;
using PrineMex.BL;
using PrineMex.BL.DatabaseCache;
using PrineMex.BL.Helper;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.Strings;
using PrineMex.Database;
using PrineMex.Interfaces;

// ReSharper disable LoopCanBePartlyConvertedToQuery

internal sealed class RegistryScanner : IRegistryScanning
{
    /// <summary>
    /// Supplies the configured registry entries (TsysRegistry) that LSRegistry walks.
    /// </summary>
    private readonly IScanConfig scanConfig;

    /// <summary>
    /// Creates the data adapters and commands and adds query parameters. It is also handed to
    /// UpdateLastScan.
    /// </summary>
    private readonly IDB db;

    /// <summary>
    /// Receives every exception that escapes a scan section, through HandleConnectionError.
    /// </summary>
    private readonly IScanningBase scanningCore;

    /// <summary>
    /// Gives the database time that each scan section records as its last scan time.
    /// </summary>
    private readonly IDateTimeService dateTimeService;

    /// <summary>
    /// All four dependencies are required. A null one throws ArgumentNullException at construction
    /// instead of failing later in the middle of a scan.
    /// </summary>
    public RegistryScanner(
        IScanConfig scanConfig,
        IDB db,
        IScanningBase scanningCore,
        IDateTimeService dateTimeService)
    {
        this.scanConfig = scanConfig ?? throw new ArgumentNullException($"{nameof(scanConfig)}");
        this.db = db ?? throw new ArgumentNullException($"{nameof(db)}");
        this.scanningCore = scanningCore ?? throw new ArgumentNullException($"{nameof(scanningCore)}");
        this.dateTimeService = dateTimeService ?? throw new ArgumentNullException($"{nameof(dateTimeService)}");
    }

    /// <summary>
    /// Returns true unless the LocalSystem profile's Startup shell folder value is listed but reads
    /// as an empty string. It first enumerates the value names under the Shell Folders key, and
    /// only when "Startup" is among them does it read the string. Every failure is logged and
    /// swallowed, so the method never throws.
    /// </summary>
    public bool CheckAutorun(ScanningAsset scanningAsset)
    {
        var outOpt = default(ManagementBaseObject);
        var regAutorunValue = default(string);
        var valueIsSet = false;
        try
        {
            // Both parameter sets get the same hive and key: the enumeration uses
            // MboParamsEnumValues, and the follow-up string read uses MboParamsString.
            scanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_USERS;
            scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = @"S-1-5-18\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
            scanningAsset.WmiInfo.MboParamsString["sValueName"] = "Startup";
            scanningAsset.WmiInfo.MboParamsEnumValues["hDefKey"] = RegHive.HKEY_USERS;
            scanningAsset.WmiInfo.MboParamsEnumValues["sSubKeyName"] = @"S-1-5-18\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
            try
            {
                // EnumValues returns the value names in "snames". The call waits up to ten minutes
                // before timing out.
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "EnumValues",
                    scanningAsset.WmiInfo.MboParamsEnumValues,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                // If the enumeration throws, valueIsSet stays false and no string read is tried,
                // so the method ends up returning true.
                valueIsSet = HasStartupValue(scanningAsset, outOpt);
            }
            catch (Exception ex)
            {
                Logger.DBG(scanningAsset, ex);
            }

            if (valueIsSet)
            {
                try
                {
                    scanningAsset.WmiInfo.MboParamsString["sValueName"] = "Startup";
                    outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                        "GetStringValue",
                        scanningAsset.WmiInfo.MboParamsString,
                        new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                    // The string read runs only after the name was found. If it throws, or sValue
                    // is null so ToString throws, regAutorunValue stays null.
                    if (outOpt is not null)
                    {
                        regAutorunValue = outOpt["sValue"].ToString();
                    }
                }
                catch (Exception ex)
                {
                    Logger.DBG(scanningAsset, ex);
                }
            }
        }
        catch (Exception exception)
        {
            Logger.DBG(scanningAsset, exception);
        }

        outOpt?.Dispose();
        // The method returns false only when the value exists and reads as an empty string. For
        // example, name listed and sValue "" gives false. Name listed and sValue "C:\x" gives
        // true. Name not listed gives true. A failed read leaves regAutorunValue null, which is
        // not equal to the empty string, so it gives true.
        return !valueIsSet || regAutorunValue != string.Empty;
    }

    /// <summary>
    /// Returns true when any entry of the "snames" array equals "startup" after LCase. A null
    /// result or a missing array gives false. An element that fails to convert is logged and
    /// skipped, and the loop moves on to the next index.
    /// </summary>
    private static bool HasStartupValue(ScanningAsset scanningAsset, ManagementBaseObject outOpt)
    {
        if (outOpt is null || outOpt["snames"] is null)
        {
            return false;
        }

        // The array is read again from outOpt on each pass. The loop stops at the first match.
        for (var i = 0; i < ((Array)outOpt["snames"]).Length; i++)
        {
            try
            {
                if (((Array)outOpt["snames"]).GetValue(i).ToString().LCase() == "startup")
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.DBG(scanningAsset, ex);
            }
        }

        return false;
    }

    /// <summary>
    /// Rebuilds tblIEActiveX for the asset: one row per subkey of the Code Store Database
    /// Distribution Units key, with the Codebase, INF and OSD strings read from that subkey's
    /// Downloadinformation key. Rows are matched to stored rows on AssetID and Control. Any error
    /// after OkToScan goes to HandleConnectionError, and UpdateLastScan still runs afterwards.
    /// </summary>
    public void LSIEActiveX(
        ScanningAsset scanningAsset,
        string section,
        IDbConnection sqlcon)
    {
        // When the section is not due, nothing is read or written and the last scan time is left
        // unchanged.
        if (!scanningAsset.OkToScan(section))
        {
            return;
        }

        var rstResult = new DataTable();
        var compareRst = new DataTable();
        using var dataAdapter = db.NewDbDataAdapter();
        var outOpt = default(ManagementBaseObject);
        ManagementBaseObject? mgmtInOpt = null;
        var keys = default(string[]);
        // The timestamp is taken before any WMI work. The recorded scan time is the start of the
        // scan, not its end.
        var scanTime = dateTimeService.GetDatabaseDateTime();
        try
        {
            // Loads the rows already stored for this asset. They are the baseline for the report
            // step and what Commit later writes back through the same adapter.
            dataAdapter.SelectCommand = db.NewDbCommand(@"SELECT * FROM tblIEActiveX where AssetID =@AssetID", sqlcon);
            db.AddParameterWithValue(dataAdapter.SelectCommand, "@AssetID", scanningAsset.AssetID);
            dataAdapter.Fill(rstResult);
            // Clone copies the columns without the rows, so rows built from the registry line up
            // column for column with the stored ones.
            compareRst = rstResult.Clone();
            try
            {
                // MboParamsString gets its hive here because AddRow later sets only the subkey and
                // value name before each GetStringValue call.
                scanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                scanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                // On a 64-bit asset the key is read under Wow6432Node, the 32-bit registry view.
                // Otherwise the native path is used. AddRow uses the same test, so both paths
                // agree.
                if (scanningAsset.Is64Bit)
                {
                    scanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = @"SOFTWARE\Wow6432Node\Microsoft\Code Store Database\Distribution Units";
                }
                else
                {
                    scanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = @"SOFTWARE\Microsoft\Code Store Database\Distribution Units";
                }

                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "EnumKey",
                    scanningAsset.WmiInfo.MboParamsEnumKey,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                if (outOpt is not null)
                {
                    // sNames holds the subkey names, which become the Control values. If EnumKey
                    // throws or returns no object, keys stays null and no rows are added.
                    keys = (string[])outOpt.Properties["sNames"].Value;
                }

                outOpt?.Dispose();
            }
            catch (Exception ex)
            {
                Logger.DBG(scanningAsset, ex);
            }

            // The ref argument lets AddRow hand back the last WMI result it created, which is
            // disposed at the end of this method.
            CheckActiveXKeys(keys, scanningAsset, compareRst, ref mgmtInOpt);
            // The report step gets the stored and new tables, with AssetID plus Control as the key
            // for matching rows. It runs before Commit, and Commit receives the adapter and
            // rstResult.
            var reportModel = new CompareDataSetsModel
            {
                SqlCon = sqlcon,
                Section = section,
                RstNewScan = compareRst,
                RstOriginal = rstResult,
                Table = "tblIEActiveX",
                MyScanningAsset = scanningAsset,
                KeyColumns = new[] { "AssetID", "Control" }
            };
            DataSetSaver.GenerateReportData(reportModel);
            AssetCustomWriter.Commit(dataAdapter, section, rstResult, sqlcon);
        }
        catch (Exception ex)
        {
            // Catches failures from the query, the report step and the commit. The method then
            // goes on to UpdateLastScan.
            scanningCore.HandleConnectionError(ex, scanningAsset, section, sqlcon);
        }

        // Runs whether the scan succeeded or failed, as long as OkToScan passed.
        scanningAsset.UpdateLastScan(section, scanTime, sqlcon, db);
        mgmtInOpt?.Dispose();
        rstResult.Dispose();
        compareRst.Dispose();
    }

    /// <summary>
    /// Adds one row per ActiveX subkey name. A null array, left when the enumeration failed, adds
    /// nothing.
    /// </summary>
    private void CheckActiveXKeys(string[] keys, ScanningAsset scanningAsset, DataTable dt, ref ManagementBaseObject? outOpt)
    {
        if (keys is null)
        {
            return;
        }

        foreach (var control in keys)
        {
            AddRow(control, scanningAsset, dt, ref outOpt);
        }
    }

    /// <summary>
    /// Builds the tblIEActiveX row for one control and always adds it to dt. Each of the three
    /// value reads has its own catch, so a missing value becomes an empty string without stopping
    /// the others. The ref parameter holds the most recent WMI result, so the caller can dispose
    /// the last one. The hive in MboParamsString must already be set by the caller.
    /// </summary>
    private void AddRow(string control, ScanningAsset scanningAsset, DataTable dt, ref ManagementBaseObject? outOpt)
    {
        var dr = dt.NewRow();
        //Add asset id
        dr["AssetID"] = scanningAsset.AssetID;
        //Add Control name
        dr["Control"] = control;
        try
        {
            // The Downloadinformation subkey is built under the same Wow6432Node or native branch
            // that LSIEActiveX used to enumerate the controls.
            if (scanningAsset.Is64Bit)
            {
                scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = @"SOFTWARE\Wow6432Node\Microsoft\Code Store Database\Distribution Units\" + control + @"\Downloadinformation";
            }
            else
            {
                scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = @"SOFTWARE\Microsoft\Code Store Database\Distribution Units\" + control + @"\Downloadinformation";
            }

            try
            {
                scanningAsset.WmiInfo.MboParamsString["sValueName"] = "Codebase";
                // Each read reuses MboParamsString and changes only sValueName. The subkey set
                // above applies to all three reads.
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "GetStringValue",
                    scanningAsset.WmiInfo.MboParamsString,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                dr["Codebase"] = outOpt["sValue"];
                outOpt?.Dispose();
            }
            catch
            {
                // An empty string marks a Codebase that could not be read. The INF and OSD reads
                // below follow the same rule.
                dr["Codebase"] = string.Empty;
            }

            try
            {
                scanningAsset.WmiInfo.MboParamsString["sValueName"] = "INF";
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "GetStringValue",
                    scanningAsset.WmiInfo.MboParamsString,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                dr["INF"] = outOpt["sValue"];
                outOpt?.Dispose();
            }
            catch
            {
                dr["INF"] = string.Empty;
            }

            try
            {
                scanningAsset.WmiInfo.MboParamsString["sValueName"] = "OSD";
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "GetStringValue",
                    scanningAsset.WmiInfo.MboParamsString,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                dr["OSD"] = outOpt["sValue"];
                outOpt?.Dispose();
            }
            catch
            {
                dr["OSD"] = string.Empty;
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(scanningAsset, ex);
        }

        //add row
        dt.Rows.Add(dr);
    }

    /// <summary>
    /// Rebuilds tblIEExtensions from the subkeys of the Internet Explorer Extensions key under
    /// HKEY_LOCAL_MACHINE. Each subkey gives one row with four string values. Unlike LSIEActiveX,
    /// it checks OkToScan after creating the tables, and there is no 64-bit path switch. Rows are
    /// matched on AssetID and Control.
    /// </summary>
    public void LSIEExtensions(
        ScanningAsset scanningAsset,
        string section,
        IDbConnection sqlcon)
    {
        var rstResult = new DataTable();
        var compareRst = new DataTable();
        using var dataAdapter = db.NewDbDataAdapter();
        var outOpt = default(ManagementBaseObject);
        var keys = default(string[]);
        var scanTime = dateTimeService.GetDatabaseDateTime();
        // When the section is not due, only the two empty tables are disposed. No query runs and
        // the last scan time is not updated.
        if (scanningAsset.OkToScan(section))
        {
            try
            {
                dataAdapter.SelectCommand = db.NewDbCommand(@"SELECT * FROM tblIEExtensions where AssetID =@AssetID", sqlcon);
                db.AddParameterWithValue(dataAdapter.SelectCommand, "@AssetID", scanningAsset.AssetID);
                dataAdapter.Fill(rstResult);
                compareRst = rstResult.Clone();
                try
                {
                    // MboParamsString gets the HKEY_LOCAL_MACHINE hive here because the static
                    // AddRow sets only the subkey and value name.
                    scanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                    scanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                    scanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = @"SOFTWARE\Microsoft\Internet Explorer\Extensions";
                    outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                        "EnumKey",
                        scanningAsset.WmiInfo.MboParamsEnumKey,
                        new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                    if (outOpt is not null)
                    {
                        keys = (string[])outOpt.Properties["sNames"].Value;
                    }

                    outOpt?.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.DBG(scanningAsset, ex);
                }

                // A null keys array, left by a failed enumeration, skips row building. The report
                // and commit still run with an empty new table.
                keys?.ToList().ForEach(control => AddRow(scanningAsset, compareRst, control));
                var reportModel = new CompareDataSetsModel
                {
                    SqlCon = sqlcon,
                    Section = section,
                    RstNewScan = compareRst,
                    RstOriginal = rstResult,
                    Table = "tblIEExtensions",
                    MyScanningAsset = scanningAsset,
                    KeyColumns = new[] { "AssetID", "Control" }
                };
                DataSetSaver.GenerateReportData(reportModel);
                AssetCustomWriter.Commit(dataAdapter, section, rstResult, sqlcon);
            }
            catch (Exception exception)
            {
                scanningCore.HandleConnectionError(exception, scanningAsset, section, sqlcon);
            }

            // Runs after success or after HandleConnectionError, but only inside the OkToScan
            // branch.
            scanningAsset.UpdateLastScan(section, scanTime, sqlcon, db);
        }

        rstResult.Dispose();
        compareRst.Dispose();
    }

    /// <summary>
    /// Builds one tblIEExtensions row from the Buttontext, CLSID, Exec and Menutext string values
    /// under Extensions\&lt;control&gt;. Each read has its own catch that stores an empty string,
    /// and the row is added even if every read fails. This static overload differs from the ActiveX
    /// AddRow only by its parameter order, which selects it at the call site.
    /// </summary>
    private static void AddRow(ScanningAsset scanningAsset, DataTable dt, string control)
    {
        var dr = dt.NewRow();
        //Add asset id
        dr["AssetID"] = scanningAsset.AssetID;
        //Add Control name
        dr["Control"] = control;
        var outOpt = default(ManagementBaseObject);
        try
        {
            // Only the subkey is set here. The hive comes from LSIEExtensions, and each read below
            // sets its own value name.
            scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = @"SOFTWARE\Microsoft\Internet Explorer\Extensions\" + control;
            try
            {
                scanningAsset.WmiInfo.MboParamsString["sValueName"] = "Buttontext";
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "GetStringValue",
                    scanningAsset.WmiInfo.MboParamsString,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                dr["Buttontext"] = outOpt["sValue"];
                outOpt?.Dispose();
            }
            catch
            {
                dr["Buttontext"] = string.Empty;
            }

            try
            {
                scanningAsset.WmiInfo.MboParamsString["sValueName"] = "CLSID";
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "GetStringValue",
                    scanningAsset.WmiInfo.MboParamsString,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                dr["CLSID"] = outOpt["sValue"];
                outOpt?.Dispose();
            }
            catch
            {
                dr["CLSID"] = string.Empty;
            }

            try
            {
                scanningAsset.WmiInfo.MboParamsString["sValueName"] = "Exec";
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "GetStringValue",
                    scanningAsset.WmiInfo.MboParamsString,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                dr["Exec"] = outOpt["sValue"];
                outOpt?.Dispose();
            }
            catch
            {
                dr["Exec"] = string.Empty;
            }

            try
            {
                scanningAsset.WmiInfo.MboParamsString["sValueName"] = "Menutext";
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                    "GetStringValue",
                    scanningAsset.WmiInfo.MboParamsString,
                    new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                dr["Menutext"] = outOpt["sValue"];
                outOpt?.Dispose();
            }
            catch
            {
                dr["Menutext"] = string.Empty;
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(scanningAsset, ex);
        }

        //add row
        dt.Rows.Add(dr);
        // Disposes the result of the last read, if the outer catch ran before a per-value dispose.
        outOpt?.Dispose();
    }

    /// <summary>
    /// Rebuilds tblIEBars from the subkey names of the Internet Explorer Explorer Bars key. Each
    /// row holds only AssetID and Control, and no values are read from the subkeys. Changes are
    /// reported through AddReportIfDifferent, with no key columns given.
    /// </summary>
    public void LSIEBars(
        ScanningAsset scanningAsset,
        string section,
        IDbConnection sqlcon)
    {
        var rstResult = new DataTable();
        var compareRst = new DataTable();
        using var dataAdapter = db.NewDbDataAdapter();
        var outOpt = default(ManagementBaseObject);
        var keys = default(string[]);
        var scanTime = dateTimeService.GetDatabaseDateTime();
        if (scanningAsset.OkToScan(section))
        {
            try
            {
                dataAdapter.SelectCommand = db.NewDbCommand(@"SELECT * FROM tblIEBars where AssetID =@AssetID", sqlcon);
                db.AddParameterWithValue(dataAdapter.SelectCommand, "@AssetID", scanningAsset.AssetID);
                dataAdapter.Fill(rstResult);
                compareRst = rstResult.Clone();
                try
                {
                    scanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
                    // Only the enumeration parameter set is touched. MboParamsString is not needed
                    // because no string values are read.
                    scanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = @"SOFTWARE\Microsoft\Internet Explorer\Explorer Bars";
                    outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                        "EnumKey",
                        scanningAsset.WmiInfo.MboParamsEnumKey,
                        new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                    if (outOpt is not null)
                    {
                        keys = (string[])outOpt.Properties["sNames"].Value;
                    }

                    outOpt?.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.DBG(scanningAsset, ex);
                }

                // A failed or empty enumeration adds no rows, so the new table stays empty for the
                // comparison and commit below.
                if (keys is not null)
                {
                    foreach (var key in keys)
                    {
                        var dr = compareRst.NewRow();
                        //Add asset id
                        dr["AssetID"] = scanningAsset.AssetID;
                        //Add Control name
                        dr["Control"] = key;
                        //add row
                        compareRst.Rows.Add(dr);
                    }
                }

                DataSetSaver.AddReportIfDifferent(section, rstResult, compareRst, "tblIEBars", scanningAsset, sqlcon);
                AssetCustomWriter.Commit(dataAdapter, section, rstResult, sqlcon);
            }
            catch (Exception exception)
            {
                scanningCore.HandleConnectionError(exception, scanningAsset, section, sqlcon);
            }

            scanningAsset.UpdateLastScan(section, scanTime, sqlcon, db);
        }

        rstResult.Dispose();
        compareRst.Dispose();
    }

    /// <summary>
    /// Rebuilds tblIEBHO from the subkey names of the Browser Helper Objects key. Collecting names
    /// and building rows are split into CollectBhoinfo and CheckBhoKeys, and changes are reported
    /// through AddReportIfDifferent, like LSIEBars.
    /// </summary>
    public void LSIEBHO(
        ScanningAsset scanningAsset,
        string section,
        IDbConnection sqlcon)
    {
        var rstResult = new DataTable();
        var compareRst = new DataTable();
        using var dataAdapter = db.NewDbDataAdapter();
        var outOpt = default(ManagementBaseObject);
        var keys = default(string[]);
        var scanTime = dateTimeService.GetDatabaseDateTime();
        if (scanningAsset.OkToScan(section))
        {
            try
            {
                dataAdapter.SelectCommand = db.NewDbCommand(
                    @"SELECT * FROM tblIEBHO where AssetID =@AssetID",
                    sqlcon);
                db.AddParameterWithValue(dataAdapter.SelectCommand, "@AssetID", scanningAsset.AssetID);
                dataAdapter.Fill(rstResult);
                compareRst = rstResult.Clone();
                // Fills keys through ref. If the enumeration fails, keys stays null and
                // CheckBhoKeys adds nothing.
                CollectBhoinfo(scanningAsset, ref outOpt, ref keys);
                CheckBhoKeys(scanningAsset, compareRst, keys);
                DataSetSaver.AddReportIfDifferent(section, rstResult, compareRst, "tblIEBHO", scanningAsset, sqlcon);
                AssetCustomWriter.Commit(dataAdapter, section, rstResult, sqlcon);
            }
            catch (Exception exception)
            {
                scanningCore.HandleConnectionError(exception, scanningAsset, section, sqlcon);
            }

            scanningAsset.UpdateLastScan(section, scanTime, sqlcon, db);
        }

        rstResult.Dispose();
        compareRst.Dispose();
    }

    /// <summary>
    /// Adds one row per subkey name, holding only AssetID and the name as Control. A null array
    /// adds no rows.
    /// </summary>
    private static void CheckBhoKeys(ScanningAsset scanningAsset, DataTable compareRst, string[] keys)
    {
        if (keys is null)
        {
            return;
        }

        foreach (var key in keys)
        {
            var dr = compareRst.NewRow();
            //Add asset id
            dr["AssetID"] = scanningAsset.AssetID;
            //Add Control name
            dr["Control"] = key;
            //add row
            compareRst.Rows.Add(dr);
        }
    }

    /// <summary>
    /// Enumerates the Browser Helper Objects subkeys, using the Wow6432Node path on 64-bit assets.
    /// Exceptions are logged, not rethrown, so keys stays at its incoming value on failure. The WMI
    /// result is disposed here, and the ref outOpt still points at the disposed object afterwards.
    /// </summary>
    private static void CollectBhoinfo(ScanningAsset scanningAsset, ref ManagementBaseObject? outOpt, ref string[]? keys)
    {
        try
        {
            scanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = RegHive.HKEY_LOCAL_MACHINE;
            if (scanningAsset.Is64Bit)
            {
                scanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects";
            }
            else
            {
                scanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects";
            }

            outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "EnumKey",
                scanningAsset.WmiInfo.MboParamsEnumKey,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            if (outOpt is not null)
            {
                keys = (string[])outOpt.Properties["sNames"].Value;
            }

            outOpt?.Dispose();
        }
        catch (Exception ex)
        {
            Logger.DBG(scanningAsset, ex);
        }
    }

    /// <summary>
    /// Rebuilds tblmappeddrives from the Network key of the logged-on user's profile under
    /// HKEY_USERS. Each subkey gives one drive row. Rows are matched on AssetID and Driveletter.
    /// </summary>
    public void LSMappeddrives(
        ScanningAsset scanningAsset,
        string section,
        IDbConnection sqlcon)
    {
        var rstResult = new DataTable();
        var compareRst = new DataTable();
        using var dataAdapter = db.NewDbDataAdapter();
        var outOpt = default(ManagementBaseObject);
        var keys = default(string[]);
        // The key is built from LoggedOnUserSID, for example "<SID>\Network". If no SID is known,
        // the path starts with a backslash, and the enumeration is then expected to fail and be
        // logged.
        var path = scanningAsset.LoggedOnUserSID + @"\Network";
        var scanTime = dateTimeService.GetDatabaseDateTime();
        if (scanningAsset.OkToScan(section))
        {
            try
            {
                dataAdapter.SelectCommand = db.NewDbCommand(@"SELECT * FROM tblmappeddrives where AssetID =@AssetID", sqlcon);
                db.AddParameterWithValue(dataAdapter.SelectCommand, "@AssetID", scanningAsset.AssetID);
                dataAdapter.Fill(rstResult);
                compareRst = rstResult.Clone();
                try
                {
                    // EnumKey uses HKEY_USERS here. AddMappedDrive sets the same hive on
                    // MboParamsString for each drive read.
                    scanningAsset.WmiInfo.MboParamsEnumKey["hDefKey"] = RegHive.HKEY_USERS;
                    scanningAsset.WmiInfo.MboParamsEnumKey["sSubKeyName"] = path;
                    outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                        "EnumKey",
                        scanningAsset.WmiInfo.MboParamsEnumKey,
                        new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                    if (outOpt is not null)
                    {
                        keys = (string[])outOpt.Properties["sNames"].Value;
                    }

                    outOpt?.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.DBG(scanningAsset, ex);
                }

                // Each subkey name becomes one drive. The same base path is passed on so the value
                // read stays under the key that was enumerated.
                keys?.ToList().ForEach(
                    key =>
                    {
                        AddMappedDrive(scanningAsset, compareRst, path, key);
                    });
                // The match key is the drive letter, so a drive mapped to a new remote path counts
                // as the same row with changed values.
                var reportModel = new CompareDataSetsModel
                {
                    Section = section,
                    RstOriginal = rstResult,
                    RstNewScan = compareRst,
                    Table = "tblmappeddrives",
                    MyScanningAsset = scanningAsset,
                    SqlCon = sqlcon,
                    KeyColumns = new[] { "AssetID", "Driveletter" }
                };
                DataSetSaver.GenerateReportData(reportModel);
                AssetCustomWriter.Commit(dataAdapter, section, rstResult, sqlcon);
            }
            catch (Exception exception)
            {
                scanningCore.HandleConnectionError(exception, scanningAsset, section, sqlcon);
            }

            scanningAsset.UpdateLastScan(section, scanTime, sqlcon, db);
        }

        rstResult.Dispose();
        compareRst.Dispose();
    }

    /// <summary>
    /// Builds one tblmappeddrives row and always adds it. A subkey name "Z" becomes drive letter
    /// "Z:". The user is the asset's domain and user name joined by a backslash. RemotePath comes
    /// from &lt;path&gt;\Z. If that read fails, the exception is logged and RemotePath keeps the
    /// column's default.
    /// </summary>
    private static void AddMappedDrive(ScanningAsset scanningAsset, DataTable dt, string path, string k)
    {
        var dr = dt.NewRow();
        dr["AssetID"] = scanningAsset.AssetID;
        dr["Driveletter"] = k + ":";
        dr["Username"] = scanningAsset.UserDomain + @"\" + scanningAsset.UserName;
        var outOpt = default(ManagementBaseObject);
        // All three parameters are set before the try, so a failure to set them is not caught
        // here. It reaches the caller's handler through the ForEach.
        scanningAsset.WmiInfo.MboParamsString["hDefKey"] = RegHive.HKEY_USERS;
        scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = path + @"\" + k;
        scanningAsset.WmiInfo.MboParamsString["sValueName"] = "RemotePath";
        try
        {
            outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetStringValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            // ToString on a null sValue throws, and the outer catch then logs it. A value that is
            // absent on the remote side therefore leaves RemotePath unset.
            dr["RemotePath"] = outOpt["sValue"].ToString();
            outOpt?.Dispose();
        }
        catch (Exception ex)
        {
            Logger.DBG(scanningAsset, ex);
        }

        //add row
        dt.Rows.Add(dr);
        outOpt?.Dispose();
    }

    /// <summary>
    ///     Gets remote string value from registry
    /// </summary>
    /// <param name="scanningAsset">The current scanning asset.</param>
    /// <param name="hive">The hive.</param>
    /// <param name="path">The path.</param>
    /// <param name="valuename">The valuename.</param>
    /// <returns>NOT FOUND when not found.</returns>
    public string GetRemoteVariable(ScanningAsset scanningAsset, RegHive hive, string path, string valuename)
    {
        // This sentinel is returned on any exception, and also when sValue comes back null,
        // through the ?? below.
        var variable = "NOT FOUND";
        try
        {
            scanningAsset.WmiInfo.MboParamsString["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = path;
            scanningAsset.WmiInfo.MboParamsString["sValueName"] = valuename;
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetStringValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            {
                // For example, an existing value "C:\Windows" is returned as it is, and a null
                // sValue keeps "NOT FOUND".
                variable = outOpt["sValue"]?.ToString() ?? variable;
                outOpt?.Dispose();
            }
        }
        catch
        {
            // Ignore
        }

        return variable;
    }

    /// <summary>
    /// Gets remote DWORD value from registry.
    /// </summary>
    /// <param name="scanningAsset">The current scanning asset.</param>
    /// <param name="hive">The hive.</param>
    /// <param name="path">The path.</param>
    /// <param name="valuename">The valuename.</param>
    /// <returns>A string.</returns>
    public string GetRemoteVariableDWORD(ScanningAsset scanningAsset, uint hive, string path, string valuename)
    {
        // Unlike GetRemoteVariable, a failed or missing read yields an empty string, not "NOT
        // FOUND".
        var variable = string.Empty;
        try
        {
            scanningAsset.WmiInfo.MboParamsString["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = path;
            scanningAsset.WmiInfo.MboParamsString["sValueName"] = valuename;
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
               "GetDWORDValue",
               scanningAsset.WmiInfo.MboParamsString,
               new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            // The DWORD is returned as its decimal text. For example, uValue 1 gives "1". A null
            // uValue gives an empty string.
            variable = outOpt["uValue"]?.ToString() ?? string.Empty;
            outOpt?.Dispose();
        }
        catch
        {
            // ignore
        }

        return variable;
    }

    /// <summary>
    /// Gets a dword(qword) value from regsitry.
    /// </summary>
    /// <param name="scanningAsset">The current scanning asset.</param>
    /// <param name="hive">The hive.</param>
    /// <param name="path">The path.</param>
    /// <param name="valuename">The valuename.</param>
    /// <returns>Registry qword.</returns>
    public string GetRemoteVariableQWORD(ScanningAsset scanningAsset, uint hive, string path, string valuename)
    {
        // Returns an empty string on any failure or missing value, the same as the DWORD variant.
        var variable = string.Empty;
        try
        {
            scanningAsset.WmiInfo.MboParamsString["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = path;
            scanningAsset.WmiInfo.MboParamsString["sValueName"] = valuename;
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
              "GetQwordValue",
              scanningAsset.WmiInfo.MboParamsString,
              new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            // The QWORD is returned as decimal text, read from uValue like the DWORD.
            variable = outOpt["uValue"]?.ToString() ?? string.Empty;
            outOpt?.Dispose();
        }
        catch
        {
            // Ignore
        }

        return variable;
    }

    /// <summary>
    /// Scans the registry.
    /// </summary>
    /// <param name="scanningAsset">ScanningAsset to scan.</param>
    /// <param name="section">Section to scan.</param>
    /// <param name="sqlcon">SqlConnection to use.</param>
    public void LSRegistry(
        ScanningAsset scanningAsset,
        string section,
        IDbConnection sqlcon)
    {
        var rstResult = new DataTable();
        var compareRst = new DataTable();
        using var dataAdapter = db.NewDbDataAdapter();
        var outOpt = default(ManagementBaseObject);
        var scanTime = dateTimeService.GetDatabaseDateTime();

        // When the section is not due, the method returns before the try block. The tables are not
        // disposed and the last scan time is not updated.
        if (!scanningAsset.OkToScan(section))
        {
            return;
        }

        try
        {
            // The configured entries are copied into a list so they can be checked with Any and
            // then walked.
            var tsysRegistryCachedRows = new List<TsysRegistryCachedRow>(scanConfig.TsysRegistry.GetData());
            // With no configured entries, the stored rows are neither read nor committed, but
            // UpdateLastScan below still runs.
            if (tsysRegistryCachedRows.Any())
            {
                dataAdapter.SelectCommand = db.NewDbCommand(@"SELECT * FROM tblregistry WHERE AssetID=@AssetID", sqlcon);
                db.AddParameterWithValue(dataAdapter.SelectCommand, "@AssetID", scanningAsset.AssetID);
                dataAdapter.Fill(rstResult);
                compareRst = rstResult.Clone();
                // Returns the last WMI result that ProcessRegistryKeys created, so the finally
                // block can dispose it.
                outOpt = ProcessRegistryKeys(scanningAsset, section, sqlcon, tsysRegistryCachedRows, outOpt, compareRst);
                // Rows are matched on AssetID, Regkey and Valuename, so one key can hold several
                // tracked values.
                var reportModel = new CompareDataSetsModel
                {
                    Section = section,
                    RstOriginal = rstResult,
                    RstNewScan = compareRst,
                    Table = "tblregistry",
                    MyScanningAsset = scanningAsset,
                    SqlCon = sqlcon,
                    KeyColumns = new[] { "AssetID", "Regkey", "Valuename" }
                };
                DataSetSaver.GenerateReportData(reportModel);
                AssetCustomWriter.Commit(dataAdapter, section, rstResult, sqlcon);
            }
        }
        catch (Exception exception)
        {
            // Failures from the query, the report step or the commit end up here. Errors raised
            // for single entries inside ProcessRegistryKeys are handled there and do not stop the
            // loop.
            scanningCore.HandleConnectionError(exception, scanningAsset, section, sqlcon);
        }
        finally
        {
            //Clean up
            rstResult.Dispose();
            compareRst.Dispose();
            outOpt?.Dispose();
        }

        // Runs after the finally block, which has already disposed the tables. Only the timestamp,
        // connection and db are used here.
        scanningAsset.UpdateLastScan(section, scanTime, sqlcon, db);
    }

    /// <summary>
    /// For each configured entry, finds the value's registry type and then reads the value with the
    /// matching WMI method. A row is added to compareRst only when a value was actually stored.
    /// Each step disposes the previous WMI result before replacing it, and the last one is returned
    /// to the caller for disposal.
    /// </summary>
    private ManagementBaseObject? ProcessRegistryKeys(ScanningAsset scanningAsset, string section, IDbConnection sqlcon, List<TsysRegistryCachedRow> tsysRegistryCachedRows, ManagementBaseObject? outOpt, DataTable compareRst)
    {
        foreach (var reg in tsysRegistryCachedRows)
        {
            //reset the WMI Valuetype
            var wmiValueType = 0;
            var path = string.Empty;
            // The configured root key name is converted to a hive. The path prefix starts empty,
            // so the lookup uses reg.Path as it is.
            var hive = Regconvertor.ConvertRoot(reg.RootKey);

            // in case of HKCU we have to change the search to the user specific part.
            if (reg.RootKey == "HKEY_CURRENT_USER" && !string.IsNullOrEmpty(scanningAsset.LoggedOnUserSID))
            {
                // For example, RootKey HKEY_CURRENT_USER with Path "Software\X" is read as
                // HKEY_USERS "<SID>\Software\X".
                hive = RegHive.HKEY_USERS;
                path = scanningAsset.LoggedOnUserSID + @"\";
            }

            // Try to get the type of valuename with EnumValues
            try
            {
                outOpt?.Dispose();
                outOpt = GetRegistryValueType(scanningAsset, reg, hive, path, outOpt, ref wmiValueType);
            }
            catch (Exception exception)
            {
                // A failed type lookup is reported, and wmiValueType stays 0, so this entry is
                // skipped. The loop continues with the next entry.
                this.scanningCore.HandleConnectionError(exception, scanningAsset, section, sqlcon);
            }

            // A type of 0 means the value was not found, or the lookup was skipped because the
            // user SID is empty. No row is built.
            if (wmiValueType != 0)
            {
                // Get the registry value based on the type(string/dword/binary etc)
                try
                {
                    var dr = compareRst.NewRow();
                    dr["AssetID"] = scanningAsset.AssetID;
                    // The stored Regkey is the configured root plus path, so HKEY_CURRENT_USER
                    // entries keep that name even though they were read under HKEY_USERS.
                    dr["regkey"] = reg.RootKey + @"\" + reg.Path;
                    dr["Valuename"] = reg.Value;
                    outOpt?.Dispose();
                    // AddRegistryValue fills dr["Value"] only when the typed read succeeds. Its
                    // helpers swallow their own exceptions.
                    outOpt = this.AddRegistryValue(scanningAsset, wmiValueType, hive, path, reg, dr);

                    // A Value still at DBNull means the read failed or the type code has no
                    // handler. Such an entry is left out instead of being stored empty.
                    if (dr["Value"] != DBNull.Value)
                    {
                        compareRst.Rows.Add(dr);
                    }
                }
                catch (Exception ex)
                {
                    Logger.DBG(scanningAsset, ex);
                }
            }
        }

        return outOpt;
    }

    /// <summary>
    /// Sets valueType to the registry type code of the configured value, or leaves it as passed in when
    /// the value is not found.
    /// </summary>
    private ManagementBaseObject? GetRegistryValueType(ScanningAsset scanningAsset, TsysRegistryCachedRow reg, RegHive hive, string path, ManagementBaseObject? mgmtBaseObj, ref int valueType)
    {
        // An HKEY_CURRENT_USER entry with an empty SID returns at once, so valueType stays 0 and
        // the caller skips the entry.
        if (reg.RootKey == "HKEY_CURRENT_USER" && scanningAsset.LoggedOnUserSID == string.Empty)
        {
            return mgmtBaseObj;
        }

        /*
        * MS doc about enumeration constant:
        * Value                  Meaning
        * SRegUnknown            Unknown data type.
        * SRegString             The string value of the registry value.
        * SRegExpandSz           The expanded string value of the registry value.
        * SRegDword              The DWORD value of the registry value.
        * SRegMultiSz            The multi-string value of the registry value.
        * SRegBinary             The binary value of the registry value.
        * SRegQword              The QWORD value of the registry value.
        */
        // Exception: Path not found or registry value not found
        scanningAsset.WmiInfo.MboParamsEnumValues["hDefKey"] = hive;
        // Throws when the key does not exist. ProcessRegistryKeys catches that and reports it as a
        // connection error for the entry.
        scanningAsset.WmiInfo.MboParamsEnumValues["sSubKeyName"] = path + reg.Path;
        mgmtBaseObj = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
            "EnumValues",
            scanningAsset.WmiInfo.MboParamsEnumValues,
            new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
        // The "snames" and "types" arrays are parallel: the type code at index i belongs to the
        // name at index i.
        if (mgmtBaseObj?["snames"] is not null)
        {
            // Stops at the first name that matches the configured value name. Names that fail to
            // convert are logged and skipped.
            for (var i = 0; i <= ((Array)mgmtBaseObj["snames"]).Length - 1; i++)
            {
                try
                {
                    //LCase is for cases when Common is spelled common
                    if (((Array)mgmtBaseObj["snames"]).GetValue(i).ToString().LCase() == reg.Value.LCase())
                    {
                        //if the value exists we can set the right type so we can use it in
                        //the next step
                        valueType = Convert.ToInt32(((Array)mgmtBaseObj["types"]).GetValue(i));
                        break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.DBG(scanningAsset, ex);
                }
            }
        }

        //if there was no value found AND valuename is empty
        else if (string.IsNullOrEmpty(reg.Value))
        {
            //try if it's a string (most common) this will trigger an exception if
            //it's not a string (or it does not exists)
            valueType = 0;

            //set the parameters we need
            scanningAsset.WmiInfo.MboParamsString["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = path + reg.Path;
            scanningAsset.WmiInfo.MboParamsString["sValueName"] = reg.Value;
            // This fallback runs only when no names came back and the value name is empty, which
            // targets the key's default value. Each probe returns its own code when the read
            // succeeds and otherwise passes the current code on. The probes run in order: string,
            // DWORD, QWORD, expanded string, multi-string, binary. The last probe that succeeds
            // decides the type, and if none succeeds it stays 0.
            valueType = CheckRegSzValue(scanningAsset, valueType);
            valueType = CheckRegDwordValue(scanningAsset, valueType);
            valueType = CheckRegQwordValue(scanningAsset, valueType);
            valueType = CheckRegExpandSzValue(scanningAsset, valueType);
            valueType = CheckRegMultiSzValue(scanningAsset, valueType);
            valueType = CheckRegBinaryValue(scanningAsset, valueType);
        }

        return mgmtBaseObj;
    }

    /// <summary>
    /// Maps the registry type code to its typed reader. The codes are 1 REG_SZ, 2 REG_EXPAND_SZ, 3
    /// REG_BINARY, 4 REG_DWORD, 7 REG_MULTI_SZ and 11 REG_QWORD. Any other code returns null and
    /// leaves dr["Value"] untouched, so the caller drops the row.
    /// </summary>
    private ManagementBaseObject? AddRegistryValue(ScanningAsset scanningAsset, int wmiValueType, RegHive hive, string path, TsysRegistryCachedRow reg, DataRow dr)
    {
        ManagementBaseObject? outOpt = null;
        switch (wmiValueType)
        {
            //string (REG_SZ)
            case 1:
                outOpt = this.AddStringValue(scanningAsset, hive, path, reg, dr);
                break;

            //Expanded string; ex: %SystemRoot% (REG_EXPAND_SZ)
            case 2:
                outOpt = this.AddExpandedStringValue(scanningAsset, hive, path, reg, dr);
                break;

            //Binary (REG_BINARY)
            case 3:
                outOpt = this.AddBinaryValue(scanningAsset, hive, path, reg, dr);
                break;

            //An integer (REG_DWORD)
            case 4:
                outOpt = this.AddDwordValue(scanningAsset, hive, path, reg, dr);
                break;

            //Multiple string REG_MULTI_SZ (7)
            case 7:
                outOpt = this.AddMultiStringValue(scanningAsset, hive, path, reg, dr);
                break;

            //Larger then int; QWORD (REG_QWORD)
            case 11:
                outOpt = this.AddQwordValue(scanningAsset, hive, path, reg, dr);
                break;
        }

        return outOpt;
    }

    /// <summary>
    /// Reads a REG_MULTI_SZ value through the MboParamsMulti parameter set. Exceptions are
    /// swallowed, which leaves the Value column unset.
    /// </summary>
    private ManagementBaseObject? AddMultiStringValue(ScanningAsset scanningAsset, RegHive hive, string path, TsysRegistryCachedRow reg, DataRow dr)
    {
        var outOpt = default(ManagementBaseObject);
        try
        {
            {
                scanningAsset.WmiInfo.MboParamsMulti["hDefKey"] = hive;
                scanningAsset.WmiInfo.MboParamsMulti["sSubKeyName"] = path + reg.Path;
                scanningAsset.WmiInfo.MboParamsMulti["sValueName"] = reg.Value;
                outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                   "GetMultiStringValue",
                   scanningAsset.WmiInfo.MboParamsMulti,
                   new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
                var strWinKeys = (string[])outOpt["sValue"];
                // The strings are joined with CRLF before Left(4000). For example, ["a","b"]
                // becomes "a\r\nb".
                dr["Value"] = (string.Join("\r\n", strWinKeys)).Left(4000);
            }
        }
        catch
        {
            // Ignore
        }

        return outOpt;
    }

    /// <summary>
    /// Reads a DWORD through MboParamsDword and stores its decimal text, after Left(4000), in
    /// Value. Any failure leaves Value unset.
    /// </summary>
    private ManagementBaseObject? AddDwordValue(ScanningAsset scanningAsset, RegHive hive, string path, TsysRegistryCachedRow reg, DataRow dr)
    {
        var outOpt = default(ManagementBaseObject);
        try
        {
            scanningAsset.WmiInfo.MboParamsDword["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsDword["sSubKeyName"] = path + reg.Path;
            scanningAsset.WmiInfo.MboParamsDword["sValueName"] = reg.Value;
            outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetDWORDValue",
                scanningAsset.WmiInfo.MboParamsDword,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            dr["Value"] = outOpt["uValue"].ToString().Left(4000);
        }
        catch
        {
            // Ignore
        }

        return outOpt;
    }

    /// <summary>
    /// Reads a QWORD through MboParamsQword and stores its decimal text, after Left(4000). Any
    /// failure leaves Value unset.
    /// </summary>
    private ManagementBaseObject? AddQwordValue(ScanningAsset scanningAsset, RegHive hive, string path, TsysRegistryCachedRow reg, DataRow dr)
    {
        var outOpt = default(ManagementBaseObject);
        try
        {
            scanningAsset.WmiInfo.MboParamsQword["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsQword["sSubKeyName"] = path + reg.Path;
            scanningAsset.WmiInfo.MboParamsQword["sValueName"] = reg.Value;
            outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetQWORDValue",
                scanningAsset.WmiInfo.MboParamsQword,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            dr["Value"] = outOpt["uValue"].ToString().Left(4000);
        }
        catch
        {
            // Ignore
        }

        return outOpt;
    }

    /// <summary>
    /// Reads a binary value, passing the MboParamsDword parameter set, and takes the bytes from
    /// "uValue".
    /// </summary>
    private ManagementBaseObject? AddBinaryValue(ScanningAsset scanningAsset, RegHive hive, string path, TsysRegistryCachedRow reg, DataRow dr)
    {
        var outOpt = default(ManagementBaseObject);
        try
        {
            scanningAsset.WmiInfo.MboParamsDword["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsDword["sSubKeyName"] = path + reg.Path;
            scanningAsset.WmiInfo.MboParamsDword["sValueName"] = reg.Value;
            outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetBinaryValue",
                scanningAsset.WmiInfo.MboParamsDword,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            // BitConverter.ToString writes the bytes as hyphen-separated hex pairs. For example,
            // {0x01, 0xAB} becomes "01-AB".
            dr["Value"] = BitConverter.ToString((byte[])outOpt["uValue"]).Left(4000);
        }
        catch
        {
            // Ignore
        }

        return outOpt;
    }

    /// <summary>
    /// Reads a REG_EXPAND_SZ through MboParamsExpanded and stores the returned string after
    /// Left(4000). Any failure leaves Value unset.
    /// </summary>
    private ManagementBaseObject? AddExpandedStringValue(ScanningAsset scanningAsset, RegHive hive, string path, TsysRegistryCachedRow reg, DataRow dr)
    {
        var outOpt = default(ManagementBaseObject);
        try
        {
            scanningAsset.WmiInfo.MboParamsExpanded["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsExpanded["sSubKeyName"] = path + reg.Path;
            scanningAsset.WmiInfo.MboParamsExpanded["sValueName"] = reg.Value;
            outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetExpandedStringValue",
                scanningAsset.WmiInfo.MboParamsExpanded,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            dr["Value"] = outOpt["sValue"].ToString().Left(4000);
        }
        catch
        {
            // Ignore
        }

        return outOpt;
    }

    /// <summary>
    /// Reads a REG_SZ through MboParamsString and stores it after Left(4000). The string probes in
    /// GetRegistryValueType also use MboParamsString, and this method sets all three of its fields
    /// again.
    /// </summary>
    private ManagementBaseObject? AddStringValue(ScanningAsset scanningAsset, RegHive hive, string path, TsysRegistryCachedRow reg, DataRow dr)
    {
        var outOpt = default(ManagementBaseObject);
        try
        {
            scanningAsset.WmiInfo.MboParamsString["hDefKey"] = hive;
            scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] = path + reg.Path;
            scanningAsset.WmiInfo.MboParamsString["sValueName"] = reg.Value;
            outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetStringValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            dr["Value"] = outOpt["sValue"].ToString().Left(4000);
        }
        catch
        {
            // Ignore
        }

        return outOpt;
    }

    /// <summary>
    /// Type probe for a binary value. It returns 3 when GetBinaryValue yields a non-null uValue,
    /// and otherwise returns the incoming type. It relies on hDefKey, sSubKeyName and sValueName
    /// already set on MboParamsString by GetRegistryValueType.
    /// </summary>
    private static int CheckRegBinaryValue(ScanningAsset scanningAsset, int type)
    {
        try
        {
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetBinaryValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            if (outOpt["uValue"] != null)
            {
                return 3;
            }
        }
        catch
        {
            // Ignore
        }

        return type;
    }

    /// <summary>
    /// Type probe for a multi-string value. It returns 7 when a non-null sValue comes back, and
    /// otherwise the incoming type. Exceptions count as "not this type".
    /// </summary>
    private static int CheckRegMultiSzValue(ScanningAsset scanningAsset, int type)
    {
        try
        {
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetMultiStringValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            if (outOpt["sValue"] != null)
            {
                return 7;
            }
        }
        catch
        {
            // Ignore
        }

        return type;
    }

    /// <summary>
    /// Type probe for an expanded string. It returns 2 on a non-null sValue, and otherwise the
    /// incoming type.
    /// </summary>
    private static int CheckRegExpandSzValue(ScanningAsset scanningAsset, int type)
    {
        try
        {
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetExpandedStringValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            if (outOpt["sValue"] != null)
            {
                return 2;
            }
        }
        catch
        {
            // Ignore
        }

        return type;
    }

    /// <summary>
    /// Type probe for a QWORD. It returns 11 on a non-null uValue, and otherwise the incoming type.
    /// </summary>
    private static int CheckRegQwordValue(ScanningAsset scanningAsset, int type)
    {
        try
        {
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetQWORDValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            if (outOpt["uValue"] != null)
            {
                return 11;
            }
        }
        catch
        {
            // Ignore
        }

        return type;
    }

    /// <summary>
    /// Type probe for a DWORD. It returns 4 on a non-null uValue, and otherwise the incoming type.
    /// </summary>
    private static int CheckRegDwordValue(ScanningAsset scanningAsset, int type)
    {
        try
        {
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetDWORDValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            if (outOpt["uValue"] != null)
            {
                return 4;
            }
        }
        catch
        {
            // Ignore
        }

        return type;
    }

    /// <summary>
    /// Type probe for a plain string. It returns 1 on a non-null sValue, and otherwise the incoming
    /// type. It runs first in the probe chain, so a later successful probe replaces its result.
    /// </summary>
    private static int CheckRegSzValue(ScanningAsset scanningAsset, int type)
    {
        try
        {
            using var outOpt = scanningAsset.WmiInfo.Objregistry.InvokeMethod(
                "GetStringValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            if (outOpt["sValue"] != null)
            {
                return 1;
            }
        }
        catch
        {
            // Ignore
        }

        return type;
    }
}
