using System.Data;
using System.DirectoryServices;
using PrineMex.AD;
using PrineMex.Utilities.Data;
using PrineMex.Logging;
using PrineMex.Utilities.Jobs;

namespace PrineMex.Jobs;

/// <summary>
/// Runs the Active Directory scans that are due: reads the OUs and computers of each domain in
/// tsysAdsiDomains into tblADObjects (computers linked to their assets, with their BitLocker keys)
/// and keeps the relations of each object to its OU in tblADObjectRelations.
/// </summary>
public class AdsiScheduleJob : JobDefinition
{
    private readonly IDB _db;

    public AdsiScheduleJob(IDB db) : base(TimeSpan.FromMinutes(5))
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        TriggerOnStartup = true;
    }

    public override void Execute(JobExecutionResultEventArgs e)
    {
        using var conn = _db.NewDbConnection();
        _db.OpenConn(conn);
        foreach (DataRow row in _db.ExecuteDataset(conn, "SELECT DnsName, NetBiosName FROM tsysAdsiDomains WHERE Enabled = 1").Rows)
        {
            var model = new AdsiSearchAndResultModel
            {
                SqlConnection = conn,
                LsDomain = new global::PrineMex.AD.Domain { DnsName = row["DnsName"].ToString(), NetBiosName = row["NetBiosName"].ToString() },
                AdsiPath = "LDAP://" + row["DnsName"],
                PreferredDcOrDomainDnsName = row["DnsName"].ToString(),
                DomainNetBiosName = row["NetBiosName"].ToString(),
                OuContents = new List<ADObject>(),
                Exceptions = new List<Tuple<string, Exception>>()
            };
            ScanDomain(model);
            foreach (var (dn, ex) in model.Exceptions)
            {
                Logger.LogSection(LogSection.ActiveDirectory, LogLevel.Error, ex, $"AD scan of {model.PreferredDcOrDomainDnsName}: {dn}");
            }
        }
    }

    private void ScanDomain(AdsiSearchAndResultModel model)
    {
        try
        {
            Read(model, "(objectClass=organizationalUnit)", entry => new AdOrganizationalUnit(entry, model.DomainNetBiosName));
            Read(model, "(objectCategory=computer)", entry => new AdComputer(entry, model.DomainNetBiosName, null));
        }
        catch (Exception ex)
        {
            model.Exceptions.Add(Tuple.Create(model.AdsiPath, ex));
            return;
        }

        WriteOuRelations(model);
        Logger.LogSection(LogSection.ActiveDirectory, LogLevel.Info, $"AD scan of {model.PreferredDcOrDomainDnsName}: {model.OuContents.Count} objects written.");
    }

    /// <summary>Writes each object that the filter finds; an object that is not valid (a computer without an asset) is left out.</summary>
    private static void Read(AdsiSearchAndResultModel model, string filter, Func<DirectoryEntry, ADObject> create)
    {
        using var searcher = new DirectorySearcher(new DirectoryEntry(model.AdsiPath), filter);
        foreach (SearchResult result in searcher.FindAll())
        {
            try
            {
                var adObject = create(result.GetDirectoryEntry());
                if (adObject.Write(model.SqlConnection))
                {
                    model.OuContents.Add(adObject);
                }
            }
            catch (Exception ex)
            {
                model.Exceptions.Add(Tuple.Create(filter, ex));
            }
        }
    }

    /// <summary>
    /// Brings tblADObjectRelations in line with the directory: each written object is a child of the
    /// written OU that holds it; stored relations of the domain that the directory no longer has are removed.
    /// </summary>
    private void WriteOuRelations(AdsiSearchAndResultModel model)
    {
        var ids = model.OuContents.ToDictionary(o => o.DistinguishedName, o => o.ObjectId, StringComparer.OrdinalIgnoreCase);
        var relations = new RelationCache<int>();
        foreach (var adObject in model.OuContents.Where(o => o.OU != null && ids.ContainsKey(o.OU)))
        {
            relations.Add(adObject.ObjectId, ids[adObject.OU]);
        }

        var conn = model.SqlConnection;
        var stored = _db.ExecuteDataset(conn, "SELECT r.ChildADObjectID, r.ParentADObjectID FROM tblADObjectRelations r "
            + "JOIN tblADObjects o ON o.ADObjectID = r.ChildADObjectID WHERE o.Domain = @domain",
            _db.NewDBParameter("@domain", model.DomainNetBiosName));
        foreach (DataRow row in stored.Rows)
        {
            int child = Convert.ToInt32(row[0]), parent = Convert.ToInt32(row[1]);
            if (relations.Contains(child, parent))
            {
                relations.Remove(child, parent);
                continue;
            }

            _db.ExecuteNonQuery(conn, "DELETE FROM tblADObjectRelations WHERE ChildADObjectID = @child AND ParentADObjectID = @parent",
                _db.NewDBParameter("@child", child), _db.NewDBParameter("@parent", parent));
        }

        foreach (var relation in model.OuContents.SelectMany(o => relations.GetRelations(o.ObjectId).Where(r => r.Child == o.ObjectId)))
        {
            _db.ExecuteNonQuery(conn, "INSERT INTO tblADObjectRelations (ChildADObjectID, ParentADObjectID) VALUES (@child, @parent)",
                _db.NewDBParameter("@child", relation.Child), _db.NewDBParameter("@parent", relation.Parent));
        }
    }
}
