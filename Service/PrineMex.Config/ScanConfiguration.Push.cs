using System.Collections;
using System.Collections.Concurrent;
using System.Data;
using PrineMex.BL.DatabaseCache;
using PrineMex.Utilities;
using PrineMex.Utilities.Data;

namespace PrineMex.Config;

/// <summary>
/// What the push and agent scan import reads from the configuration: exclusions, the in-memory
/// ids of the unique tables (by their lower-cased key), and the newest event and uptime event
/// imported per asset (read from the database on first use).
/// </summary>
public partial class ScanConfiguration
{
    public TableCache<TsysDoNotScanCachedRow> TsysDoNotScan { get; } = new("SELECT DoNotScanID, Name FROM tsysDoNotScan",
        row => new TsysDoNotScanCachedRow { Id = Utils.FixDbNull<int>(row["DoNotScanID"]), Name = Utils.FixDbNull<string>(row["Name"]) });

    public TsysDomainExcludeCache TsysDomainExclude { get; } = new TsysDomainExcludeCache();

    public TableCache<TsysMailConfigCachedRow> TsysMailConfig { get; } = new("SELECT SendEventAlerts FROM tsysMailConfig",
        row => new TsysMailConfigCachedRow { SendEventAlerts = Utils.FixDbNull<bool?>(row["SendEventAlerts"]) });

    /// <summary>The serial number as it is stored (trimmed).</summary>
    public string TranslateSerial(string serial) => serial?.Trim();

    public DateTime? GetLastScannedEvent(int assetId, IDbConnection conn, IDB db) =>
        LastScannedEvents.TryGetValue(assetId.ToString(), out var time) ? time : null;

    public void SetLastScannedEvent(int assetId, DateTime eventTime) => LastScannedEvents[assetId.ToString()] = eventTime;

    public DateTime? GetLastScannedUptime(int assetId, IDbConnection conn, IDB db) =>
        LastScannedUptimes.TryGetValue(assetId.ToString(), out var time) ? time : null;

    public void SetLastScannedUptime(int assetId, DateTime eventTime) => LastScannedUptimes[assetId.ToString()] = eventTime;

    /// <summary>The newest imported time of each asset, by AssetID, from <paramref name="sql"/> (AssetID, newest time).</summary>
    private static ConcurrentDictionary<string, DateTime> ReadLastScanned(IDbConnection conn, IDB db, string sql)
    {
        using var table = db.ExecuteDataset(conn, sql);
        return new ConcurrentDictionary<string, DateTime>(table.Rows.Cast<DataRow>().Where(r => r[1] != DBNull.Value)
            .Select(r => new KeyValuePair<string, DateTime>(Convert.ToString(r[0]), Convert.ToDateTime(r[1]))));
    }

    public object LockNTLogFileTable { get; } = new object();

    public Hashtable NTLogFileTable { get; } = new Hashtable();

    public object LockNTLogSourceTable { get; } = new object();

    public Hashtable NTLogSourceTable { get; } = new Hashtable();

    public object LockNTLogUserTable { get; } = new object();

    public Hashtable NTLogUserTable { get; } = new Hashtable();

    public object LockFeatureUniTable { get; } = new object();

    public Hashtable FeatureUniTable { get; } = new Hashtable();

    public object LockServiceUniTable { get; } = new object();

    public Hashtable ServiceUniTable { get; } = new Hashtable();

    public object LockBootConfigurationUniTable { get; } = new object();

    public Hashtable BootConfigurationUniTable { get; } = new Hashtable();

    public object LockGroupUniTable { get; } = new object();

    public Hashtable GroupUniTable { get; } = new Hashtable();

    public object LockShareUniTable { get; } = new object();

    public Hashtable ShareUniTable { get; } = new Hashtable();

    public object LockAutorunLocTable { get; } = new object();

    public Hashtable AutorunLocTable { get; } = new Hashtable();

    public object LockAutorunUniTable { get; } = new object();

    public Hashtable AutorunUniTable { get; } = new Hashtable();

    public object LockQFEinstalledByTable { get; } = new object();

    public Hashtable QFEinstalledByTable { get; } = new Hashtable();

    public object LockQFEtable { get; } = new object();

    public Hashtable QFEtable { get; } = new Hashtable();
}
