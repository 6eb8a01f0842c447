using System.Data;
using PrineMex.BL;
using PrineMex.BL.DatabaseCache;
using PrineMex.BL.Licenses.Counters;
using PrineMex.Utilities;

namespace PrineMex.Config;

/// <summary>What the Windows scan reads from the configuration.</summary>
public partial class ScanConfiguration
{
    public void IncrementTotalProcessed() => Interlocked.Increment(ref TotalProcessed);

    public bool IsOverAssetLimit(IDbConnection conn) => LicenseCache.License.AboveAssetLimit(new LicensedAssetCounter().Count(conn));

    public CredentialManager CredentialManager { get; } = new CredentialManager();

    public TsysWaitTimeCache TsysWaitTime { get; } = new TsysWaitTimeCache();

    public TableCache<TsysIPExcludeCachedRow> TsysIPExclude { get; } = new("SELECT IPExcludeID, IPAddress FROM tsysIPExclude",
        row => new TsysIPExcludeCachedRow { Id = Utils.FixDbNull<int>(row["IPExcludeID"]), IP = Utils.FixDbNull<string>(row["IPAddress"]) });

    public TableCache<TsysRegistryCachedRow> TsysRegistry { get; } = new("SELECT Rootkey, Regpath, Regvalue FROM tsysRegistry",
        row => new TsysRegistryCachedRow { RootKey = Utils.FixDbNull<string>(row["Rootkey"]), Path = Utils.FixDbNull<string>(row["Regpath"]), Value = Utils.FixDbNull<string>(row["Regvalue"]) ?? string.Empty });

    public TableCache<TsysFilesCachedRow> TsysFiles { get; } = new("SELECT FilePath FROM tsysFiles",
        row => new TsysFilesCachedRow { Path = Utils.FixDbNull<string>(row["FilePath"]) });

    public TableCache<TsysSerialsCachedRow> TsysSerialsCache { get; } = new("SELECT SerialID, Product, Registry, Registryvalue, Serialtype, Variations FROM tsysSerials",
        row => new TsysSerialsCachedRow
        {
            Id = Utils.FixDbNull<string>(row["Product"]),
            RegKey = Utils.FixDbNull<string>(row["Registry"]),
            Value = Utils.FixDbNull<string>(row["Registryvalue"]),
            SerialID = Utils.FixDbNull<int>(row["Serialtype"]),
            Variations = Utils.FixDbNull<bool>(row["Variations"]),
        });

    public TsysAsDomainsCache TsysAsDomainsCache { get; } = new TsysAsDomainsCache();
}
