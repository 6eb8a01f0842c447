using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using PrineMex.BL.DatabaseCache;
using PrineMex.BL.Deployment;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Scanning;
using PrineMex.IBL;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Credentials;
using PrineMex.Utilities.Strings;
using PrineMex.BaseClasses;
using PrineMex.Interfaces;
using Microsoft.Win32.TaskScheduler;
using Service.Deployment;
using PrineMex.Service;
using LogLevel = PrineMex.Logging.LogLevel;

// ReSharper disable StringLiteralTypo
#pragma warning disable CA1822 // This method doesn't use an instance

internal sealed partial class ComputerScanner : IComputerScanning
{
    /// <summary>
    ///     Writes the scanned by flags of the asset into the asset row.
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="assetRow">The asset row.</param>
    private void ApplyScannedBy(ScanningAsset scanningAsset, DataRow assetRow)
    {
        // AssetRadar scans only add the AssetRadar bit to the asset's own flags and stamp
        // LastAssetRadarScan; they never merge the stored ScannedBy value and never call
        // UpdateAssetRow.
        if (scanningAsset.ScanMethod == ScanMethod.AssetRadar)
        {
            // A ScannedBy of 0 or exactly AssetRadar collapses to AssetRadar alone; any other
            // value keeps its bits and gains AssetRadar, so earlier sources are not lost.
            assetRow["ScannedBy"] =
                scanningAsset.ScannedBy == ScannedBy.AssetRadar || scanningAsset.ScannedBy == 0
                    ? ScannedBy.AssetRadar
                    : scanningAsset.ScannedBy | ScannedBy.AssetRadar;
            assetRow["LastAssetRadarScan"] = scanningAsset.LoggedOn;
            return;
        }

        // The stored value is read before it is overwritten so the OR below keeps every source
        // recorded by earlier scans; a DBNull column is turned into an int by FixDbNullInt.
        int storedScannedBy = Utils.FixDbNullInt(assetRow["ScannedBy"]);

        // Every non-AssetRadar scan reaching this point counts as a WMI scan, so the WMI bit is
        // forced onto the in-memory flags as well as into the row.
        if ((scanningAsset.ScannedBy & ScannedBy.WMI) != ScannedBy.WMI)
        {
            scanningAsset.ScannedBy |= ScannedBy.WMI;
        }

        // Bits only accumulate: stored WMI combined with a new AssetRadar flag keeps both, and no
        // scan here can clear a bit already in the database.
        assetRow["ScannedBy"] = (ScannedBy)storedScannedBy | scanningAsset.ScannedBy;
        UpdateAssetRow(scanningAsset, assetRow);
    }

    /// <summary>
    ///     Writes the scanned by.
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="conn">The connection.</param>
    public void WriteScannedBy(IScanningAsset scanningAsset, IDbConnection conn)
    {
        // The WMI flag is ORed in SQL rather than assigned, so other scan sources already stored
        // in the column stay set.
        using (var dbCommand = Database.NewDbCommand(
                   $"update tblAssets set ScannedBy = ScannedBy | {(int)ScannedBy.WMI} where AssetID=@AssetID",
                   conn))
        {
            Database.AddParameterWithValue(dbCommand, "@AssetID", scanningAsset.AssetIdNumeric);

            try
            {
                Database.OpenConn(conn);

                dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Write failures are logged at debug level and swallowed; callers never learn
                // whether the flag was stored.
                Logger.DBG(ex, "Error writing scanned by");
            }
        }
    }

    /// <summary>
    ///     Writes the last seen.
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="conn">The connection.</param>
    public void WriteLastSeen(IScanningAsset scanningAsset, IDbConnection conn)
    {
        // The scan is marked successful before the update runs, so it counts as successful even if
        // the last-seen write below fails.
        scanningAsset.ScanSuccessful = true;

        using (var dbCommand =
               Database.NewDbCommand("update tblAssets set lastseen=@lastseen where AssetID=@AssetID", conn))
        {
            Database.AddParameterWithValue(dbCommand, "@lastseen", scanningAsset.LoggedOn);
            Database.AddParameterWithValue(dbCommand, "@AssetID", scanningAsset.AssetIdNumeric);

            try
            {
                Database.OpenConn(conn);
                dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Logger.DBG(ex, "Error writing last seen");
            }
        }
    }

    /// <summary>
    ///     Writes the last performance scan.
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="conn">The connection.</param>
    public void WriteLastPerformanceScan(IScanningAsset scanningAsset, IDbConnection conn)
    {
        using (var dbCommand =
               Database.NewDbCommand(
                   "update tblAssets set LastPerformanceScan=@LastPerformanceScan where AssetID=@AssetID",
                   conn))
        {
            Database.AddParameterWithValue(dbCommand, "@LastPerformanceScan", scanningAsset.LoggedOn);
            Database.AddParameterWithValue(dbCommand, "@AssetID", scanningAsset.AssetIdNumeric);

            try
            {
                Database.OpenConn(conn);
                dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Logger.DBG(ex, "Error writing last performance scan");
            }
        }
    }

    /// <summary>
    ///     Insert each time a new computer is scanned the the customtable
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="conn">
    ///     IDBConnection : optional parameter, if given the Sub will use the open connection, and so a
    ///     transaction can be used
    /// </param>
    public void InsertCompCustomTable(IScanningAsset scanningAsset, IDbConnection conn)
    {
        // Both inserts are guarded by "not in" subqueries, so calling this again for an asset that
        // already has rows adds no duplicates, and an AssetID missing from tblAssets inserts
        // nothing.
        Database.ExecuteNonQuery(conn,
            "INSERT INTO tblAssetCustom (AssetID) select AssetID from tblAssets where AssetID = @AssetID and AssetID not in (select AssetID from tblAssetCustom)",
            Database.NewDBParameter("@AssetID", scanningAsset.AssetIdNumeric));

        // The guard only looks at group 0 links, so a link row is added unless one with
        // AssetGroupID 0 already exists for this asset.
        Database.ExecuteNonQuery(conn,
            "INSERT INTO tblassetgrouplink (AssetID) select AssetID from tblAssets where AssetID = @AssetID and AssetID not in (select AssetID from tblassetgrouplink where AssetGroupID=0)",
            Database.NewDBParameter("@AssetID", scanningAsset.AssetIdNumeric));
    }

    /// <summary>
    ///     Determines whether [is i asset valid for event log only] [the specified connection].
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="conn">The connection.</param>
    /// <returns>
    ///     <c>true</c> if [is i asset valid for event log only] [the specified connection]; otherwise,
    ///     <c>false</c>.
    /// </returns>
    public bool IsAssetValidForEventLogOnly(IScanningAsset scanningAsset, IDbConnection conn)
    {
        using (DataTable dtAssetTable = Database.ExecuteDataset(conn,
                   "select AssetID, OScode from tblAssets where AssetUnique = @AssetUnique",
                   Database.NewDBParameter("@AssetUnique", scanningAsset.AssetUnique)))
        {
            // An unknown AssetUnique returns false without touching AssetID.
            if (dtAssetTable.Rows.Count <= 0)
            {
                return false;
            }
            // Only the first matching row is used; AssetID is set as a side effect even when the
            // result is false.
            scanningAsset.AssetID = dtAssetTable.Rows[0]["assetid"].ToString();
            // An asset counts as valid for event-log-only scanning only if an OS code has already
            // been stored for it.
            return dtAssetTable.Rows[0]["oscode"] != DBNull.Value;
        }
    }

    /// <summary>
    ///     Gets the computername for ls trigger.
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="conn">The connection.</param>
    /// <returns></returns>
    public bool GetComputernameForLsTrigger(IScanningAsset scanningAsset, IDbConnection conn)
    {
        using (DataTable dtAssetTable = Database.ExecuteDataset(conn,
                   "select AssetID,fqdn from tblAssets where AssetUnique = @AssetUnique",
                   Database.NewDBParameter("@AssetUnique", scanningAsset.AssetUnique)))
        {
            // The trigger path cannot create assets, so an unknown AssetUnique is logged to the
            // database as a connection error and the scan stops.
            if (dtAssetTable.Rows.Count == 0)
            {
                DbLogging.LogToDB(ScanningErrorType.ConnectionError,
                    scanningAsset.AssetUnique + ": Lstrigger only works for computers that are already in the database",
                    scanConfig.ThisServer);
                return false;
            }
            scanningAsset.AssetID = dtAssetTable.Rows[0]["AssetID"].ToString();

            // A stored FQDN is used only when the caller supplied none; a non-empty FQDN passed in
            // always wins.
            if (scanningAsset.FQDN == string.Empty)
            {
                scanningAsset.FQDN = dtAssetTable.Rows[0]["fqdn"].ToString();
            }

            return true;
        }
    }


    /// <summary>
    ///     Writes the last tried.
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="conn">The connection.</param>
    public void WriteLastTried(IScanningAsset scanningAsset, IDbConnection conn)
    {
        try
        {
            Database.ExecuteNonQuery(conn,
                "update tblAssets set lasttried=@lasttried where AssetID = @AssetID",
                Database.NewDBParameter("@AssetID", scanningAsset.AssetIdNumeric),
                Database.NewDBParameter("@lasttried", scanningAsset.LoggedOn));
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Error writing last tried");
        }
    }

    /// <summary>
    ///     Writes the last tried for ls trigger.
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="conn">The connection.</param>
    public void WriteLastTriedForLsTrigger(IScanningAsset scanningAsset, IDbConnection conn)
    {
        try
        {
            // Only LsTrigger scans stamp these columns; other scan methods return without writing.
            if (scanningAsset.ScanMethod == ScanMethod.LsTrigger)
            {
                Database.OpenConn(conn);
                Database.ExecuteNonQuery(conn,
                    "update tblAssets set lasttried=@lasttried,Lasttriggered=@lasttriggered where AssetID = @AssetID",
                    Database.NewDBParameter("@AssetID", scanningAsset.AssetIdNumeric),
                    Database.NewDBParameter("@lasttried", scanningAsset.LoggedOn),
                    Database.NewDBParameter("@lasttriggered", scanningAsset.LoggedOn));
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(ex, "Error writing last tried for ls trigger");
        }
    }

    /// <summary>
    ///     Updates the last scan time of a section.
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="sectionName">Name of the section.</param>
    /// <param name="scanTime">DateTime before start of the scan location</param>
    /// <param name="connection">The connection.</param>
    public void UpdateLastScan(IScanningAsset scanningAsset,
        string sectionName,
        DateTime scanTime,
        IDbConnection connection)
    {
        try
        {
            // The section name is lower-cased to match the keys of TblWaitTime; an unknown section
            // throws here and is caught by the outer handler, so nothing is written.
            int tmpCfgCode = scanningAsset.TblWaitTime[sectionName.ToLowerInvariant()].Id;

            string tmpSql;
            // The in-memory cache decides between UPDATE and INSERT, so it must reflect what is in
            // TsysLastscan or the INSERT may duplicate a row or the UPDATE may hit nothing.
            if (scanningAsset.SectionLastScannedTimes.ContainsKey(tmpCfgCode))
            {
                tmpSql =
                    "update TsysLastscan set lasttime=@lasttime,scantime=@scantime where AssetID =@AssetID and CFGcode=@cfgcode";
            }
            else
            {
                tmpSql =
                    "INSERT INTO TsysLastscan (AssetID, CFGcode, lasttime, Scantime) VALUES (@AssetID, @cfgcode, @lasttime, @scantime)";
            }

            // The cache is updated before the database write, so a failed write still leaves the
            // section recorded as scanned and the next call issues an UPDATE. ScanTime is the
            // number of seconds since scanTime, taken from the database clock; a scan started at
            // 10:00:00 and recorded at 10:00:45 stores 45.
            scanningAsset.SectionLastScannedTimes[tmpCfgCode] =
                new LastScannedField(dateTimeService.GetDatabaseDateTime(),
                    dateTimeService.GetDatabaseDateTime().Subtract(scanTime).TotalSeconds);

            try
            {
                Database.OpenConn(connection);
                using (var cmdGetLastScanDate = Database.NewDbCommand(tmpSql, connection))
                {
                    // lasttime is read from the database clock again, so it can differ slightly
                    // from the time held in the cache above.
                    Database.AddParameterWithValue(cmdGetLastScanDate,
                        "@lasttime",
                        dateTimeService.GetDatabaseDateTime());
                    Database.AddParameterWithValue(cmdGetLastScanDate, "@AssetID", scanningAsset.AssetIdNumeric);
                    Database.AddParameterWithValue(cmdGetLastScanDate, "@cfgcode", tmpCfgCode);
                    Database.AddParameterWithValue(cmdGetLastScanDate,
                        "@scantime",
                        scanningAsset.SectionLastScannedTimes[tmpCfgCode].ScanTime);
                    cmdGetLastScanDate.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Logger.DBG(e, "Error updating or inserting last scan - updatelastscan");
            }
        }
        catch (Exception e)
        {
            Logger.Info(scanningAsset, e, "Error updating last scan");
        }
    }

    /// <summary>
    ///     Check the WMI Access IP
    /// </summary>
    /// <param name="scanningAsset">The i asset.</param>
    /// <param name="afterPackageDeployment">
    ///     Function which is executed after a successful WMI connection
    /// </param>
    /// <returns></returns>
    public bool CheckWMIAccessIP(IScanningAsset scanningAsset, Func<IScanningAsset, bool> afterPackageDeployment)
    {
        var result = false;

        var connected = false;

        // Selected Credential isn't working
        var thisWmiLoginFailed = false;

        var excludedCreds = new List<ICredential>();

        // Start from the first credential
        var credNum = 0;

        try
        {
            var windowsCreds = scanningAsset.Credentials.Get(CredentialFamily.Windows);

            // With no Windows credentials the failure goes to the database log and the method
            // returns false without trying any connection.
            if (windowsCreds.Count <= 0)
            {
                DbLogging.LogToDB(
                    ScanningErrorType.CredentialsError,
                    "ipscanning: No windows Credentials defined for " + scanningAsset.AssetUnique,
                    scanConfig.ThisServer);

                return result;
            }

            //Create a connection object with a time-out of 10 minutes
            var wmiConnOpts = new ConnectionOptions { Timeout = new TimeSpan(0, 10, 0) };
            // One options object is shared by all attempts; only the username and password are
            // swapped for each credential.
            scanningAsset.WmiInfo.Options = wmiConnOpts;

            //While there is connection failed and there are credentials left to try, keep trying,
            //adding to failed count.
            while (!connected && credNum != windowsCreds.Count && !thisWmiLoginFailed)
            {
                scanningAsset.WmiInfo.Options.Username = windowsCreds[credNum].Username;
                scanningAsset.WmiInfo.Options.SecurePassword = windowsCreds[credNum].Password;

                try
                {
                    scanningAsset.WmiInfo.OmsWMI = new ManagementScope(
                        "\\\\" + scanningAsset.IpAddress + "\\root\\cimv2",
                        scanningAsset.WmiInfo.Options);
                    scanningAsset.WmiInfo.OmsWMI.Connect();
                    connected = true;
                    // ScanDestination is set only after Connect succeeds, so later steps target
                    // the address that actually answered.
                    scanningAsset.ScanDestination = scanningAsset.IpAddress;
                }
                catch (COMException ex)
                {
                    // COM failures decide whether to stop retrying: RPC unavailable keeps the flag
                    // unchanged so the next credential is tried, while unreachable hosts and other
                    // COM errors end the loop.
                    thisWmiLoginFailed = HandleException(scanningAsset, ex, thisWmiLoginFailed);
                }
                catch (Exception ex)
                {
                    // HandleCredentialError takes the current index and the excluded list, so it
                    // can record this credential as failed before the next one is tried.
                    thisWmiLoginFailed = HandleCredentialError(scanningAsset, ex, excludedCreds, windowsCreds, credNum, thisWmiLoginFailed);
                }

                if (connected)
                {
                    // Only the first successful connection runs the identity lookup and the
                    // callback; the loop then exits because connected is true.
                    HandleOnAccessTokenSuccess(scanningAsset, afterPackageDeployment);
                }
                else
                {
                    credNum = HandleAfterSingleCred(scanningAsset, credNum, windowsCreds, thisWmiLoginFailed, excludedCreds);
                }

                // result follows connected on each pass; any exception outside the inner try
                // leaves it at its last value.
                result = connected;
            }
        }
        catch (Exception ex)
        {
            // Failures outside the per-credential attempts are logged and the method returns the
            // last result, false unless a connection already succeeded.
            Logger.Info(ex, "Error updating or inserting last scan - CheckWMIAccessIP");
        }

        return result;
    }

    /// <summary>
    /// Advances to the next credential and, once the list is exhausted or an early stop follows
    /// excluded credentials, records one Windows asset error listing the excluded credentials.
    /// </summary>
    private static int HandleAfterSingleCred(IScanningAsset scanningAsset, int credNum, List<ICredential> windowsCreds, bool thisWmiLoginFailed, List<ICredential> excludedCreds)
    {
        credNum++;

        // With no excluded credentials an exhausted list still adds an error, but with empty text.
        if (windowsCreds.Count == credNum || (thisWmiLoginFailed && excludedCreds.Count > 0))
        {
            try
            {
                //Build the error message String
                StringBuilder usernames = new StringBuilder();

                foreach (ICredential credential in excludedCreds)
                {
                    usernames.Append($"{credential}, ");
                }

                // The trailing ", " left by the loop is trimmed, so two excluded credentials give
                // "a, b".
                scanningAsset.AssetErrors.Add(
                    new AssetError { Errortype = AssetErrorType.Windows, ErrorText = usernames.ToString().TrimEnd(' ', ',') });
            }
            catch (Exception ex)
            {
                Logger.DBG(ex, "Error during Check WMI Access IP for users");
            }
        }

        return credNum;
    }

    /// <summary>
    /// Reads name, domain and domain role from the connected host, runs the callback, shortens
    /// dotted domains for domain members, then rebuilds AssetUnique.
    /// </summary>
    private void HandleOnAccessTokenSuccess(IScanningAsset scanningAsset, Func<IScanningAsset, bool> afterPackageDeployment)
    {
        //No exception came up, so connection succesful.
        //Remember the domainname and computername. This will be used in the next scannings.

        //Try to read the WMI properties needed.
        try
        {
            // The disposer releases the WMI objects returned by the query when this scope ends.
            using var managementObjectDisposer = new ManagementObjectDisposer();

            var propertyObjects = managementObjectDisposer.Get(
                "Select name,domain,domainrole from Win32_ComputerSystem",
                scanningAsset.WmiInfo.OmsWMI,
                ManagementObjectDisposer.DefaultEnumerationSettings)?.ToList();

            if (propertyObjects is { Count: > 0 })
            {
                // Only the first Win32_ComputerSystem instance is used.
                ManagementObject hostComputerManagementObject = propertyObjects.OfType<ManagementObject>().FirstOrDefault();

                if (hostComputerManagementObject != null)
                {
                    // The name is cut to 15 characters, so a longer host name is stored as its
                    // first 15 characters.
                    scanningAsset.AssetName = MyStrings.Left(hostComputerManagementObject["name"].ToString(), 15);
                    scanningAsset.Domain = hostComputerManagementObject["domain"].ToString();
                    // Domain roles 0 and 2 mark the host as not part of a domain; other roles
                    // leave PartOfDomain unchanged.
                    if (hostComputerManagementObject["domainrole"].ToString() == "0" ||
                        hostComputerManagementObject["domainrole"].ToString() == "2")
                    {
                        scanningAsset.PartOfDomain = false;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.DBG(
                ex,
                "Error during Check WMI Access IP for computerscanning: " + scanningAsset.AssetName + " (" +
                scanningAsset.ScanDestination + ") Win32_ComputerSystem");
        }

        // The callback always runs after a successful connection, even if the property query
        // failed, and it runs before the domain is shortened and AssetUnique rebuilt, so it still
        // sees the domain as returned by WMI.
        afterPackageDeployment(scanningAsset);

        // Only domain members with a dotted domain are shortened; a value such as "corp.example"
        // becomes the short domain name, or "corp" when no lookup gives one.
        if (scanningAsset.PartOfDomain)
        {
            //Separate the parts behind the domain and get only the short name OF the NetBios Domain Name using the FQDN as a fallback mechanism.
            //Need to do this to stop subsequent non host domain instances inheriting this domain name.
            //Changing the domainname here is needed to make sure the AssetUnique is created with the correct domainname.
            var fullDomain = scanningAsset.Domain.Trim();
            var dotPosition = fullDomain.IndexOf(".", StringComparison.Ordinal);
            if (dotPosition > -1)
            {
                ResolveNetBiosNameForScannedAsset(scanningAsset, fullDomain, dotPosition);
            }
        }

        //Generate Assetunique
        if (scanningAsset.Domain != string.Empty && scanningAsset.AssetName != string.Empty)
        {
            // Format is domain\name\site, for example CORP\PC01\1.
            scanningAsset.AssetUnique = $"{scanningAsset.Domain}\\{scanningAsset.AssetName}\\{scanConfig.SiteId}";
        }
    }

    /// <summary>
    /// Looks up the short domain name, first from the Winlogon value read through the registry
    /// object, then from the cached domain table keyed by the full name, and finally by cutting the
    /// full name at its first dot.
    /// </summary>
    private void ResolveNetBiosNameForScannedAsset(IScanningAsset scanningAsset, string fqdn, int dotPosition)
    {
        try
        {
            scanningAsset.WmiInfo.MboParamsString["sSubKeyName"] =
                "Software\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon";
            scanningAsset.WmiInfo.MboParamsString["sValueName"] = "CachePrimaryDomain";
            using var resultRegistry = ((ManagementObject)scanningAsset.WmiInfo.Objregistry).InvokeMethod(
                "GetStringValue",
                scanningAsset.WmiInfo.MboParamsString,
                new InvokeMethodOptions(null, new TimeSpan(0, 10, 0)));
            // A missing result or a non-string value gives an empty domain, which moves on to the
            // cache lookup.
            scanningAsset.Domain = resultRegistry?["sValue"] as string ?? string.Empty;

            // The cache is consulted only when the registry gives nothing usable.
            if (string.IsNullOrWhiteSpace(scanningAsset.Domain))
            {
                TsysAsDomainsCachedRow tsysAsDomainsRow = scanConfig.TsysAsDomainsCache.GetData(fqdn);

                if (tsysAsDomainsRow != null)
                {
                    scanningAsset.Domain = tsysAsDomainsRow.NetBiosName;
                }
            }
        }
        catch (Exception)
        {
            //Do not log this error because in standalone workstations it is a normal situation 
            scanningAsset.Domain = string.Empty;
        }

        // This last step runs after both the success path and the exception path, so the domain
        // always ends up non-blank when the full name has text before its first dot.
        if (string.IsNullOrWhiteSpace(scanningAsset.Domain))
        {
            scanningAsset.Domain = MyStrings.Mid(fqdn, 0, dotPosition);
        }
    }

    /// <summary>
    /// Handles a COM exception raised while connecting with a credential.
    /// If the RPC server is unavailable the login is not marked as failed, so the next credential is tried.
    /// </summary>
    /// <param name="e">The i asset.</param>
    /// <param name="ex">The exception.</param>
    /// <param name="thisWmiLoginFailed">if set to <c>true</c> [this WMI login failed].</param>
    /// <returns>This WMI login failed</returns>
    private static bool HandleException(IScanningAsset e, COMException ex, bool thisWmiLoginFailed)
    {
        // Only the RPC-unavailable code leaves the incoming flag unchanged; the unreachable code
        // and every other COM error set it to true.
        switch (ex.ErrorCode)
        {
            case -2147023838:
                e.AssetErrors.Add(
                    new AssetError { Errortype = AssetErrorType.ComComputerNotReachable, ErrorText = string.Empty });
                thisWmiLoginFailed = true;
                break;
            
            case -2147023174:
                e.AssetErrors.Add(
                    new AssetError { Errortype = AssetErrorType.ComRpcNotAvailable, ErrorText = e.IpAddress });
                break;
            
            default:
                e.AssetErrors.Add(
                    new AssetError
                        { Errortype = AssetErrorType.ComCOMError, ErrorText = ex.ErrorCode + ": " + ex.Message });
                thisWmiLoginFailed = true;
                break;
        }

        return thisWmiLoginFailed;
    }

    /// <summary>
    /// Tries to connect to the given WMI namespace on the given address.
    /// </summary>
    /// <param name="e">The i asset.</param>
    /// <param name="ipAddress">The address to connect to.</param>
    /// <param name="nameSpace">The WMI namespace.</param>
    /// <param name="thisWmiLoginFailed">if set to <c>true</c> [this WMI login failed].</param>
    /// <param name="accessDenied">The access denied.</param>
    /// <param name="conn">The connection.</param>
    /// <returns>Test wmi connection</returns>
    private static bool TestWmiConnection(
        IScanningAsset e,
        string ipAddress,
        string nameSpace,
        out bool thisWmiLoginFailed,
        out bool accessDenied,
        IDbConnection conn)
    {
        return TestWmiConnection(e, ipAddress, nameSpace, out thisWmiLoginFailed, out accessDenied, out _, conn);
    }
    
    /// <summary>
    /// Tries to connect to the given WMI namespace on the given address.
    /// </summary>
    /// <param name="e">The i asset.</param>
    /// <param name="ipAddress">The address to connect to.</param>
    /// <param name="nameSpace">The WMI namespace.</param>
    /// <param name="thisWmiLoginFailed">if set to <c>true</c> [this WMI login failed].</param>
    /// <param name="accessDenied">The access denied.</param>
    /// <param name="connectionError">The string</param>
    /// <param name="conn">The connection.</param>
    /// <returns>Test wmi connection</returns>
    private static bool TestWmiConnection(
        IScanningAsset e,
        string ipAddress,
        string nameSpace,
        out bool thisWmiLoginFailed,
        out bool accessDenied,
        out string connectionError,
        IDbConnection conn)
    {
        // All out values are reset first, so a successful connect returns true with no error text
        // and neither flag set.
        connectionError = null;
        thisWmiLoginFailed = false;
        accessDenied = false;

        try
        {
            Logger.LogSection(
                LogSection.Detectdevicecheckwmiaccess,
                LogLevel.Verbose,
                e,
                "Connecting test wmi connection",
                LoggingType.Overwrite);

            // The scope is replaced on the asset even when Connect fails, so callers must not
            // reuse OmsWMI after a false result.
            e.WmiInfo.OmsWMI = new ManagementScope("\\\\" + ipAddress + "\\" + nameSpace, e.WmiInfo.Options);
            e.WmiInfo.OmsWMI.Connect();
            e.ScanDestination = ipAddress;
            //Connecting successful
            return true;
        }
        catch (COMException ex)
        {
            Logger.LogSection(
                LogSection.Detectdevicecheckwmiaccess,
                LogLevel.Verbose,
                e,
                "COM Error " + ex.ErrorCode,
                LoggingType.Overwrite);
            connectionError = ex.Message;
            thisWmiLoginFailed = true;
            switch (ex.ErrorCode)
            {
                // This code is reported through accessDenied and clears the login-failed flag, so
                // callers can tell it apart from a failed credential; no asset error is written
                // for it.
                case -2147023174:
                    accessDenied = true;
                    thisWmiLoginFailed = false;
                    break;
                case -2147023838:
                    DbLogging.LogAssetError(
                        AssetErrorType.ComComputerNotReachable,
                        e.AssetIdNumeric,
                        string.Empty,
                        conn,
                        null);
                    break;
                default:
                    DbLogging.LogAssetError(
                        AssetErrorType.ComCOMError,
                        e.AssetIdNumeric,
                        ex.ErrorCode + " " + ex.Message,
                        conn,
                        null);
                    break;
            }
        }
        catch (Exception ex)
        {
            Logger.LogSection(
                LogSection.Detectdevicecheckwmiaccess,
                LogLevel.Verbose,
                e,
                "Error",
                LoggingType.Overwrite);
            connectionError = ex.Message;
            thisWmiLoginFailed = true;
            // Access denied is detected three ways, by the hex code in the message, by the
            // HResult, or by the words "access" and "denied" both in the message; a match is not
            // logged as an asset error and clears the failure flag.
            if (ex.Message.ToLower().Contains("0x80070005") ||
                ex.HResult.Equals(-2147024891) || //This error code means 'Access denied.'
                new[] { "access", "denied" }.All(ex.Message.ToLower().Contains))
            {
                thisWmiLoginFailed = false;
            }
            else
            {
                DbLogging.LogAssetError(
                    AssetErrorType.ComCOMError,
                    e.AssetIdNumeric,
                    ex.Message,
                    conn,
                    null);
            }
        }

        // Every path that reaches here is a failed connection, whatever flags were set.
        return false;
    }

    /// <summary>
    ///     Fallback scanning: tries each windows credential until the push client could be started on the target.
    /// </summary>
    /// <param name="fallbackAsset">The fallback asset.</param>
    /// <param name="target">The target.</param>
    private void ScanWithFallback(ScanningAsset fallbackAsset, string target)
    {
        // Marks the asset as a fallback scan before any credential is tried, so the flag stays set
        // even when no credential works.
        fallbackAsset.FallBack = true;
        var credNum = 0;
        var isScanned = false;

        Logger.LogSection(
            LogSection.LspushScanningmethod,
            LogLevel.Verbose,
            fallbackAsset,
            "Get Credentials for fallback scanning",
            LoggingType.Overwrite);

        var windowsCreds = fallbackAsset.Credentials.Get(CredentialFamily.Windows);

        // With no Windows credentials the method returns at once and the asset is left in the
        // process table.
        if (windowsCreds.Count <= 0)
        {
            return;
        }

        Logger.LogSection(
            LogSection.LspushScanningmethod,
            LogLevel.Verbose,
            fallbackAsset,
            "Credentials found",
            LoggingType.Overwrite);

        fallbackAsset.WmiInfo.Options = new ConnectionOptions { Timeout = new TimeSpan(0, 10, 0) };

        // Tries each credential once and stops at the first one that starts the push client.
        while (!isScanned && windowsCreds.Count != credNum)
        {
            try
            {
                Logger.LogSection(
                    LogSection.LspushScanningmethod,
                    LogLevel.Verbose,
                    fallbackAsset,
                    "Credentials count: " + windowsCreds.Count + " Loops: " + credNum,
                    LoggingType.Overwrite);

                // If impersonation gives no token, the credential is skipped without an error and
                // the finally block still moves on.
                using var token = Token.Impersonate(
                    fallbackAsset,
                    windowsCreds[credNum].Username,
                    windowsCreds[credNum].Password);

                if (token != null)
                {
                    WindowsIdentity.RunImpersonated(
                        token,
                        () => StartFallbackProcessing(target, fallbackAsset, windowsCreds[credNum], ref isScanned));
                }
            }
            catch (Exception ex)
            {
                Logger.DBG(ex, "Error during LsFallback scanning of target " + target);
            }
            finally
            {
                // The counter advances and impersonation is reverted even when this attempt threw,
                // so one bad credential cannot stop the loop or leave the thread impersonating.
                credNum++;
                Token.RevertToSelfWrapper();
            }
        }

        if (isScanned)
        {
            return;
        }

        Logger.LogSection(
            LogSection.LspushScanningmethod,
            LogLevel.Verbose,
            fallbackAsset,
            "Removing Asset from internal processing queue",
            LoggingType.Overwrite);

        // When no credential worked, the asset is removed from the process table under its lock,
        // using the same lower-cased key, so it can be queued again later.
        lock (processTableManager.LockProcessTable)
        {
            try
            {
                if (processTableManager.ProcessTable.ContainsKey(fallbackAsset.AssetUnique.ToLower()))
                {
                    processTableManager.ProcessTable.Remove(fallbackAsset.AssetUnique.ToLower());
                }
            }
            catch (Exception ex)
            {
                Logger.DBG(
                    ex,
                    "Error removing asset " + fallbackAsset.AssetUnique +
                    " from process table during scanning of target " + target);
            }
        }
    }

    /// <summary>
    ///     Copies the push client to the target and starts it with a scheduled task.
    /// </summary>
    /// <param name="target">The target.</param>
    /// <param name="fallbackAsset">The fallback asset.</param>
    /// <param name="credToUse">The cred to use.</param>
    /// <param name="isScanned">Set to <c>true</c> when the push client was started.</param>
    private void StartFallbackProcessing(string target, ScanningAsset fallbackAsset, ICredential credToUse, ref bool isScanned)
    {
        // Connects once and disposes straight away only to check that the remote Task Scheduler is
        // reachable with the impersonated identity; a failure throws to the caller and this
        // credential counts as failed. The last argument selects the older scheduler interface on
        // pre-Vista targets.
        new TaskService(
            target,
            null,
            null,
            null,
            fallbackAsset.IsVistaOrLater == false).Dispose();

        Logger.LogSection(
            LogSection.LspushScanningmethod,
            LogLevel.Verbose,
            fallbackAsset,
            "Checking remote requirements successful",
            LoggingType.Overwrite);

        string transferResult = DeploymentConfig.FileTransfer(
            new FileTransferModel
            {
                ThisScanningAsset = fallbackAsset,
                RootPath = @"C:\Windows",
                LocalPackageShareFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\Client\\lspush.exe"),
                FileName = "lspush.exe",
                DeploymentLogging = new DeploymentLogging(),
                Target = target,
                CustomCred = credToUse,
                ScanConfig = ServiceStart.ScanConfig,
                FolderConnecter = new FolderConnecter()
            });

        // An empty transfer result means the copy failed; isScanned stays false so the caller
        // tries the next credential.
        if (string.IsNullOrWhiteSpace(transferResult))
        {
            Logger.LogSection(
                LogSection.LspushScanningmethod,
                LogLevel.Verbose,
                fallbackAsset,
                "Error checking share requirements",
                LoggingType.Overwrite);
            return;
        }

        using (var taskServiceDisposable = new TaskService(
                   target,
                   null,
                   null,
                   null,
                   fallbackAsset.IsVistaOrLater == false))
        {
            using (var td = taskServiceDisposable.NewTask())
            {
                // The command runs the client from the LSDeployment folder under C:\Windows, so it
                // depends on the transfer above placing lspush.exe there.
                td.Actions.Add(
                    new ExecAction(
                        @"C:\Windows\System32\cmd.exe",
                        @"/c C:\Windows\LSDeployment\Lspush.exe /fallback /folder ""C:\Windows\LSDeployment""",
                        null));

                // Battery settings are cleared so the task still starts and keeps running on
                // laptops that are not plugged in.
                td.Settings.DisallowStartIfOnBatteries = false;
                td.Settings.StopIfGoingOnBatteries = false;
                td.RegistrationInfo.Description = "RPC unavailable LsPush Scanning";

                // Registered under the system account so the client runs with local system rights
                // on the target, whichever credential copied it.
                taskServiceDisposable.RootFolder.RegisterTaskDefinition(
                    "RPC unavailable LsPush Scanning",
                    td,
                    TaskCreation.Create,
                    "system",
                    null,
                    TaskLogonType.ServiceAccount,
                    null);

                Logger.LogSection(
                    LogSection.LspushScanningmethod,
                    LogLevel.Verbose,
                    fallbackAsset,
                    "Starting task",
                    LoggingType.Overwrite);

                taskServiceDisposable.GetTask("RPC unavailable LsPush Scanning").Run();

                Logger.LogSection(
                    LogSection.LspushScanningmethod,
                    LogLevel.Verbose,
                    fallbackAsset,
                    "Task started",
                    LoggingType.Overwrite);

                //do not delete the task within this scope, this will cause timing issues and remote access will be blocked when deleting it too fast
                Thread.Sleep(5000);

                // The task is deleted after the wait only if it still exists, so the same task
                // name can be created again on the next fallback for this target.
                if (taskServiceDisposable.RootFolder.Tasks.Exists("RPC unavailable LsPush Scanning"))
                {
                    taskServiceDisposable.RootFolder.DeleteTask("RPC unavailable LsPush Scanning", true);

                    Logger.LogSection(
                        LogSection.LspushScanningmethod,
                        LogLevel.Verbose,
                        fallbackAsset,
                        "Task deleted",
                        LoggingType.Overwrite);
                }
            }
        }

        // The asset is added once under the lock, keyed by its lower-cased AssetUnique; an entry
        // already present is kept unchanged.
        lock (fallBackListManager.LockLsFallBackList)
        {
            if (!fallBackListManager.LsFallBackProcessList.ContainsKey(fallbackAsset.AssetUnique.ToLower()))
            {
                fallBackListManager.LsFallBackProcessList.Add(
                    fallbackAsset.AssetUnique.ToLower(),
                    new FallBackClass(
                        dateTimeService.GetDatabaseDateTime(),
                        fallbackAsset,
                        false));
            }
        }

        // Set only after the task ran and the asset was queued, which ends the credential loop in
        // the caller.
        isScanned = true;
    }

    /// <summary>
    /// Gets the best outgoing interface on routing table, then get the local IP address on the outgoing interface.
    /// It can help to avoid AssetDescription appear to be 127.0.0.1 (loopback)
    /// </summary>
    /// <param name="target">target's IP address</param>
    /// <returns></returns>
    public object GetClosestLocalIP(IPAddress target)
    {
        // The local address of the interface facing the target is preferred; the route's next hop
        // is used only when no interface match is found.
        var ipv4AndMask = LocalIpResolver.GetInterfaceIpv4AndMask(target, scanConfig);

        if (ipv4AndMask != null)
        {
            return ipv4AndMask.Ipv4Address;
        }

        return GetNextHop(target);
    }

    /// <summary>
    /// In case cannot retrieve local IP address or asset have 2 network cards, it falls back to outgoing IP address.
    /// It can help to avoid AssetDescription appear to be 127.0.0.1 (loopback)
    /// </summary>
    /// <param name="target">target's IP address</param>
    /// <returns></returns>
    public IPAddress GetNextHop(IPAddress target)
    {
        // GetBestRoute takes the address as a UInt32 built from the bytes in network order, which
        // BitConverter reads in host byte order; a return of 0 means success and any other value
        // gives null. This only handles IPv4, because it reads the first four bytes.
        if (GetBestRoute(BitConverter.ToUInt32(target.GetAddressBytes(), 0), 0, out var bestRoute) == 0)
        {
            return new IPAddress(bestRoute.dwForwardNextHop);
        }

        return null;
    }
}
