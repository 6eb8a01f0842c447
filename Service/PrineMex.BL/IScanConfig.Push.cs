using System.Collections;
using System.Data;
using PrineMex.BL.DatabaseCache;
using PrineMex.Utilities.Data;

namespace PrineMex.BL;

/// <summary>What the push and agent scan import reads from the configuration.</summary>
public partial interface IScanConfig
{
    TableCache<TsysDoNotScanCachedRow> TsysDoNotScan { get; }

    TsysDomainExcludeCache TsysDomainExclude { get; }

    TableCache<TsysMailConfigCachedRow> TsysMailConfig { get; }

    string TranslateSerial(string serial);

    DateTime? GetLastScannedEvent(int assetId, IDbConnection conn, IDB db);

    void SetLastScannedEvent(int assetId, DateTime eventTime);

    DateTime? GetLastScannedUptime(int assetId, IDbConnection conn, IDB db);

    void SetLastScannedUptime(int assetId, DateTime eventTime);

    object LockNTLogFileTable { get; }

    Hashtable NTLogFileTable { get; }

    object LockNTLogSourceTable { get; }

    Hashtable NTLogSourceTable { get; }

    object LockNTLogUserTable { get; }

    Hashtable NTLogUserTable { get; }

    object LockFeatureUniTable { get; }

    Hashtable FeatureUniTable { get; }

    object LockServiceUniTable { get; }

    Hashtable ServiceUniTable { get; }

    object LockBootConfigurationUniTable { get; }

    Hashtable BootConfigurationUniTable { get; }

    object LockGroupUniTable { get; }

    Hashtable GroupUniTable { get; }

    object LockShareUniTable { get; }

    Hashtable ShareUniTable { get; }

    object LockAutorunLocTable { get; }

    Hashtable AutorunLocTable { get; }

    object LockAutorunUniTable { get; }

    Hashtable AutorunUniTable { get; }

    object LockQFEinstalledByTable { get; }

    Hashtable QFEinstalledByTable { get; }

    object LockQFEtable { get; }

    Hashtable QFEtable { get; }
}
