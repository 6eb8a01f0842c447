using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.Enums;
using PrineMex.Domain.Scanning;
using PrineMex.Utilities;
using PrineMex.Utilities.Caching;
using PrineMex.Utilities.Credentials;

namespace PrineMex.BL.DatabaseCache;

/// <summary>A configuration table as the scans read it (read again at each use, so console changes count at once).</summary>
public class TableCache<T>
{
    private readonly string _sql;
    private readonly Func<DataRow, T> _map;

    public TableCache(string sql, Func<DataRow, T> map)
    {
        _sql = sql;
        _map = map;
    }

    public IEnumerable<T> GetData()
    {
        using var conn = DB.Instance.NewDbConnection();
        using var table = DB.Instance.ExecuteDataset(conn, _sql);
        return table.Rows.Cast<DataRow>().Select(_map).ToList();
    }
}

/// <summary>How often each scan section is scanned (tsysWaittime).</summary>
public class TsysWaitTimeCache : TableCache<ScannedItemInterval>
{
    public TsysWaitTimeCache() : base("SELECT CFGcode, CFGname, Waitdays, Mode, Trackchanges FROM tsysWaittime", row => new ScannedItemInterval
    {
        Id = Utils.FixDbNull<int>(row["CFGcode"]),
        Name = Utils.FixDbNull<string>(row["CFGname"]).ToLowerInvariant(),
        WaitDays = Utils.FixDbNull<int>(row["Waitdays"]),
        Mode = (ScanItemMode)Utils.FixDbNull<int>(row["Mode"]),
        Trackchanges = row["Trackchanges"] == DBNull.Value ? null : Utils.FixDbNull<bool>(row["Trackchanges"]),
    })
    {
    }

    public ScannedItemInterval GetData(int cfgCode) =>
        GetData().FirstOrDefault(i => i.Id == cfgCode) ?? new ScannedItemInterval { Id = cfgCode, Mode = ScanItemMode.Never };
}

public class TsysAsDomainsCache : TableCache<TsysAsDomainsCachedRow>
{
    public TsysAsDomainsCache() : base("SELECT Domain, NetBiosName FROM tsysASDomains", row => new TsysAsDomainsCachedRow
    {
        Domain = Utils.FixDbNull<string>(row["Domain"]),
        NetBiosName = Utils.FixDbNull<string>(row["NetBiosName"]),
    })
    {
    }

    public TsysAsDomainsCachedRow GetData(string fqdn) =>
        GetData().FirstOrDefault(d => string.Equals(d.Domain, fqdn, StringComparison.OrdinalIgnoreCase));
}

/// <summary>The scanning credentials (tsysCredentials) that are tried on an asset.</summary>
public class CredentialManager
{
    public IEnumerable<ICredential> GetAllCredentialsForAsset(ScanningAsset asset, string oldIpAddress, bool onlyFirst)
    {
        using var conn = DB.Instance.NewDbConnection();
        using var table = DB.Instance.ExecuteDataset(conn, "SELECT CredName, Username, Password, CredType FROM tsysCredentials ORDER BY CredID");
        var credentials = table.Rows.Cast<DataRow>()
            .Select(row => (ICredential)new Credential(Utils.FixDbNull<string>(row["CredName"]), Utils.FixDbNull<string>(row["Username"]),
                Utils.FixDbNull<string>(row["Password"]), (CredentialFamily)Utils.FixDbNull<int>(row["CredType"])))
            .ToList();
        return onlyFirst ? credentials.Take(1) : credentials;
    }
}

public class TsysDomainExcludeCache : TableCache<TsysDomainExcludeCachedRow>
{
    public TsysDomainExcludeCache() : base("SELECT DomainExcludeID, Domain FROM tsysDomainExclude", row => new TsysDomainExcludeCachedRow
    {
        Id = Utils.FixDbNull<int>(row["DomainExcludeID"]),
        Domain = Utils.FixDbNull<string>(row["Domain"]),
    })
    {
    }

    /// <summary>The exclusion of this domain (null when it is scanned).</summary>
    public TsysDomainExcludeCachedRow GetData(string domain) =>
        GetData().FirstOrDefault(d => string.Equals(d.Domain, domain, StringComparison.OrdinalIgnoreCase));
}
