using System.Data;
using PrineMex.BL.DatabaseCache;

namespace PrineMex.BL;

/// <summary>What the Windows scan reads from the configuration.</summary>
public partial interface IScanConfig
{
    bool NoGCCollect { get; }

    void IncrementTotalProcessed();

    /// <summary>True when the database holds more assets than the licence allows.</summary>
    bool IsOverAssetLimit(IDbConnection conn);

    CredentialManager CredentialManager { get; }

    TsysWaitTimeCache TsysWaitTime { get; }

    TableCache<TsysIPExcludeCachedRow> TsysIPExclude { get; }

    TableCache<TsysRegistryCachedRow> TsysRegistry { get; }

    TableCache<TsysFilesCachedRow> TsysFiles { get; }

    TableCache<TsysSerialsCachedRow> TsysSerialsCache { get; }

    TsysAsDomainsCache TsysAsDomainsCache { get; }
}
