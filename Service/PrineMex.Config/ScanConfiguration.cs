using System.Collections;
using System.Collections.Concurrent;
using System.Configuration;
using System.Data;
using System.Net;
using System.Reflection;
using PrineMex.BL;
using PrineMex.BL.Credentials;
using PrineMex.DL.Infrastructure;
using PrineMex.Deployment;
using PrineMex.Domain.Enums;
using PrineMex.Domain.ResourceApi;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.IpAddresses;
using PrineMex.Utilities.License;

namespace PrineMex.Config;

/// <summary>The scanning service's configuration: the app.config settings and the cached database settings.</summary>
public partial class ScanConfiguration : IScanConfig
{
    public ScanConfiguration()
    {
        ConnectionString = ConfigurationManager.ConnectionStrings["PrineMex"]?.ConnectionString;
    }

    public string ServiceVersion { get; set; }

    public string ConnectionString { get; set; }

    /// <summary>False on the SQL Server stand-in: the code's SQL-Server-only branches are skipped.</summary>
    public bool IsSqlServer { get; set; }

    public string ThisServer { get; set; }

    public string SiteId { get; set; }

    public string CurrentDomain { get; set; }

    public bool IsNewInstall { get; set; }

    public bool ModeDebug { get; set; }

    public bool NoGCCollect { get; set; }

    public bool WWWHeaders { get; set; }

    public bool ShowQueueStatus { get; set; }

    public bool DisableScanQueue { get; set; }

    public bool EnableServicePortOnHttp { get; set; }

    public bool UseCustomSSLCertificate { get; set; }

    public string CertificateThumbPrint { get; set; }

    public string CertificateHashAlgorithm { get; set; }

    public bool ScanServerIsVistaOrLater { get; set; }

    public int ListenPort { get; set; } = 9524;

    public int ComputerThreads { get; set; } = 10;

    public int IpScanThreads { get; set; } = 20;

    public int SqlServerVersion { get; set; }

    public string SqlServerVersionFull { get; set; }

    public SqlServerEngines SqlServerEngine { get; set; }

    public LicenseCache LicenseCache { get; set; } = new LicenseCache();

    public TsysConfig TsysConfig { get; } = new TsysConfig();

    public TsysAsServersCache TsysAsServersCache { get; } = new TsysAsServersCache();

    public PackageDeploymentQueues PackageDeploymentQueues { get; } = new PackageDeploymentQueues();

    public CredentialEncryption CredentialEncryption { get; private set; }

    public SqlRepository SqlRepository { get; } = new SqlRepository();

    public object LockNTLogMessageTable { get; } = new object();

    /// <summary>Event log message texts by their MessageID (cleared when the cleanup removes messages).</summary>
    public Hashtable NTLogMessageTable { get; } = new Hashtable();

    public int DeploymentThreads { get; set; }

    public object LockLocalIpAddresses { get; } = new object();

    public List<Ipv4AndMask> LocalIpAddresses { get; } = new List<Ipv4AndMask>();

    public IPAddress StartIpRange { get; set; }

    public IPAddress EndIpRange { get; set; }

    public string InterfaceName { get; set; }

    public bool SnmpOptimizationInListOfSwitches { get; private set; }

    public ConcurrentDictionary<string, DateTime> LastScannedEvents { get; private set; } = new();

    public ConcurrentDictionary<string, DateTime> LastScannedUptimes { get; private set; } = new();

    public ConcurrentDictionary<string, string> TsysOsList { get; private set; } = new();

    public ExternalResource ExtendedDisplays { get; private set; }

    public long TotalProcessed;

    public LicenseCache BuildLicenseCache() => new LicenseCache();

    /// <summary>
    /// Creates the tables that are missing (Database/Schema.sql beside the program) and the
    /// installation's configuration row on a new database; an existing database is left as it is.
    /// </summary>
    public void InitDatabase(IDbConnection conn, DB db)
    {
        var script = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, "Database", "Schema.sql");
        IsNewInstall = !TableExists(conn, db, "tsysConfig");
        if (IsNewInstall)
        {
            Logger.LogSection(LogSection.Database, LogLevel.Info, "New database: creating the schema");
        }

        foreach (var statement in System.Text.RegularExpressions.Regex.Split(File.ReadAllText(script), ";\n(?![ \t]|END;)"))
        {
            var sql = string.Join("\n", statement.Split('\n').Where(l => !l.TrimStart().StartsWith("--"))).Trim();
            if (sql.Length > 0)
            {
                db.ExecuteNonQuery(conn, sql);
                AddMissingColumns(conn, db, sql);
            }
        }

        if (Utils.FixDbNull<int>(db.ExecuteScalar(conn, "SELECT COUNT(1) FROM tsysConfig")) == 0)
        {
            db.ExecuteNonQuery(conn,
                "INSERT INTO tsysConfig (ConfigID, AssetState, FirstRun, InstallationMode, InstallStatus) VALUES (1, @key, 1, @mode, @status)",
                db.NewDBParameter("@key", Guid.NewGuid().ToString()),
                db.NewDBParameter("@mode", (int)InstallationMode.Standaard),
                db.NewDBParameter("@status", (int)InstallStatus.Installed));
        }

        // Scans of this server that were running when it stopped will not finish.
        db.ExecuteNonQuery(conn, "DELETE FROM tsysCurrentScans WHERE ScanServer = @server",
            db.NewDBParameter("@server", ThisServer));
    }

    /// <summary>
    /// A table made by an older schema gets the columns that the script has since added to it
    /// (each column definition stands on a line of its own).
    /// </summary>
    private static void AddMissingColumns(IDbConnection conn, DB db, string statement)
    {
        var match = System.Text.RegularExpressions.Regex.Match(statement, @"^CREATE TABLE IF NOT EXISTS (\w+) \((.*)\)$",
            System.Text.RegularExpressions.RegexOptions.Singleline);
        if (!match.Success)
        {
            return;
        }

        var table = match.Groups[1].Value;
        using var existing = db.ExecuteDataset(conn, $"SELECT * FROM {table} WHERE 1 = 0");
        foreach (var line in match.Groups[2].Value.Split('\n').Select(l => l.Trim().TrimEnd(',')).Where(l => l.Length > 0))
        {
            var column = line.Split(' ')[0];
            if (existing.Columns.Contains(column) ||
                new[] { "PRIMARY", "UNIQUE", "FOREIGN", "CONSTRAINT", "CHECK" }.Contains(column.ToUpperInvariant()))
            {
                continue;
            }

            try
            {
                db.ExecuteNonQuery(conn, $"ALTER TABLE {table} ADD COLUMN {line}");
                Logger.LogSection(LogSection.Database, LogLevel.Info, $"Column {table}.{column} added");
            }
            catch (Exception ex)
            {
                Logger.LogSection(LogSection.Database, LogLevel.Warning, ex, $"Column {table}.{column} could not be added");
            }
        }
    }

    private static bool TableExists(IDbConnection conn, DB db, string table)
    {
        try
        {
            db.ExecuteScalar(conn, "SELECT COUNT(1) FROM " + table);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public void SetSnmpOptimizationInListOfSwitchesLogic(IDbConnection conn, DB db)
    {
        SnmpOptimizationInListOfSwitches = ConfigurationManager.AppSettings["SnmpOptimizationInListOfSwitches"] != "0";
    }

    public void InitCredentialEncryption(IDbConnection conn, DB db)
    {
        CredentialEncryption = new CredentialEncryption(
            Utils.FixDbNull<string>(db.ExecuteScalar(conn, "SELECT AssetState FROM tsysConfig")));
    }

    /// <summary>Reads the settings that the web console can change again from the database.</summary>
    public void Refresh(IDbConnection conn, DB db, IDateTimeService dateTimeService)
    {
        TsysConfig.Update(conn);
        TsysAsServersCache.Update(conn, ThisServer);
        var thisServer = TsysAsServersCache.ThisServer;
        if (thisServer != null)
        {
            ListenPort = thisServer.Listenport;
            ComputerThreads = thisServer.Threads;
            IpScanThreads = thisServer.IPThreads;
        }
    }

    public void InitLastScannedEvents(IDbConnection conn, DB db) =>
        LastScannedEvents = ReadLastScanned(conn, db, "SELECT AssetID, MAX(TimeGenerated) FROM tblntlog GROUP BY AssetID");

    public void InitLastScannedUptimes(IDbConnection conn, DB db) =>
        LastScannedUptimes = ReadLastScanned(conn, db, "SELECT AssetID, MAX(EventTime) FROM tblUptime GROUP BY AssetID");

    public void InitTsysOsList(IDbConnection conn, DB db) => TsysOsList = new();

    public void ResetTotalProcessed() => Interlocked.Exchange(ref TotalProcessed, 0);

    public void CacheExtendedDisplays(ExternalResource resource) => ExtendedDisplays = resource;
}
