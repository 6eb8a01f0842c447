using System.Data;
using System.Text.RegularExpressions;
using System.DirectoryServices;
using PrineMex.DL.Infrastructure;
using PrineMex.Domain.ActiveDirectory;

namespace PrineMex.AD;

/// <summary>
/// An object read from Active Directory (computer, user, group, OU): the attributes that the
/// subtype loads, its OU, its parents (groups), and on <see cref="Write"/> its row in
/// tblADObjects, its subtype row and its BitLocker recovery keys.
/// </summary>
public abstract class ADObject
{
    protected readonly Dictionary<string, object> AdValues = new(StringComparer.OrdinalIgnoreCase);

    protected readonly List<BitLockerRecoveryKey> _bitLockerRecoveryKeys = new();

    protected ADObject()
    {
    }

    protected ADObject(DirectoryEntry e, string domain)
    {
        foreach (var property in PropertiesToLoad.Where(e.Properties.Contains))
        {
            AdValues[property] = e.Properties[property].Value;
        }

        DistinguishedName = e.Properties["distinguishedName"].Value?.ToString();
        Name = e.Properties["name"].Value?.ToString() ?? e.Name;
        ObjectGuid = e.Guid;
        AdValues["domain"] = domain;
        // The OU is the container that holds the object.
        AdValues["OU"] = Regex.Match(DistinguishedName ?? string.Empty, @"(?<!\\),(.*)$").Groups[1].Value;
        foreach (var group in e.Properties["memberOf"])
        {
            Parents.Add(group.ToString());
        }
    }

    public string DistinguishedName { get; set; }

    public string Name { get; set; }

    public Guid ObjectGuid { get; private set; }

    /// <summary>The distinguished name of the container (OU) that holds the object.</summary>
    public string OU => AdValues.TryGetValue("OU", out var ou) ? ou?.ToString() : null;

    public string SAMAccountName => AdValues.TryGetValue("sAMAccountName", out var name) ? name?.ToString() : null;

    /// <summary>The distinguished names of the groups the object is a member of.</summary>
    public List<string> Parents { get; } = new();

    public string Manager { get; set; }

    /// <summary>The object's id in tblADObjects; -1 until written.</summary>
    public int ObjectId { get; private set; } = -1;

    public IReadOnlyList<BitLockerRecoveryKey> BitLockerRecoveryKeys => _bitLockerRecoveryKeys;

    protected virtual HashSet<string> PropertiesToLoad => new() { "distinguishedName", "name", "sAMAccountName" };

    /// <summary>The table of the subtype's own columns (one row per object, keyed by ADObjectID).</summary>
    public virtual string SubtypeTableName => null;

    protected virtual List<AdField> SubtypeDict => new();

    protected virtual bool IsValid() => true;

    /// <summary>The distinguished name of the object's primary group (its primaryGroupID is the group's primaryGroupToken).</summary>
    protected static string GetPrimaryGroup(DirectoryEntry e)
    {
        if (!e.Properties.Contains("primaryGroupID"))
        {
            return string.Empty;
        }

        var dn = e.Properties["distinguishedName"].Value?.ToString() ?? string.Empty;
        var domainDn = string.Join(",", dn.Split(',').Where(part => part.Trim().StartsWith("DC=", StringComparison.OrdinalIgnoreCase)));
        using var searcher = new DirectorySearcher(new DirectoryEntry("LDAP://" + domainDn),
            $"(&(objectClass=group)(primaryGroupToken={Convert.ToInt32(e.Properties["primaryGroupID"].Value)}))");
        return searcher.FindOne()?.Properties["distinguishedName"][0]?.ToString() ?? string.Empty;
    }

    /// <summary>Writes a valid object: its tblADObjects row (found again by its GUID), its subtype row and its BitLocker keys.</summary>
    public bool Write(IDbConnection connection)
    {
        if (!IsValid())
        {
            return false;
        }

        var db = DB.Instance;
        IDbDataParameter[] Row() => new[]
        {
            db.NewDBParameter("@guid", ObjectGuid.ToString()),
            db.NewDBParameter("@domain", AdValues.TryGetValue("domain", out var d) ? d : null),
            db.NewDBParameter("@dn", DistinguishedName),
            db.NewDBParameter("@name", Name),
            db.NewDBParameter("@sam", SAMAccountName),
            db.NewDBParameter("@manager", Manager)
        };
        if (db.ExecuteNonQuery(connection, "UPDATE tblADObjects SET Domain = @domain, DistinguishedName = @dn, Name = @name, "
                + "SAMAccountName = @sam, Manager = @manager WHERE ObjectGUID = @guid", Row()) == 0)
        {
            db.ExecuteNonQuery(connection, "INSERT INTO tblADObjects (ObjectGUID, Domain, DistinguishedName, Name, SAMAccountName, Manager) "
                + "VALUES (@guid, @domain, @dn, @name, @sam, @manager)", Row());
        }

        ObjectId = Convert.ToInt32(db.ExecuteScalar(connection, "SELECT ADObjectID FROM tblADObjects WHERE ObjectGUID = @guid",
            db.NewDBParameter("@guid", ObjectGuid.ToString())));
        WriteSubtype(connection);

        db.ExecuteNonQuery(connection, "DELETE FROM tblADBitLockerRecoveryKeys WHERE ADObjectID = @id", db.NewDBParameter("@id", ObjectId));
        foreach (var key in _bitLockerRecoveryKeys)
        {
            db.ExecuteNonQuery(connection, "INSERT INTO tblADBitLockerRecoveryKeys (ADObjectID, RecoveryKey) VALUES (@id, @key)",
                db.NewDBParameter("@id", ObjectId), db.NewDBParameter("@key", key.RecoveryKey));
        }

        return true;
    }

    /// <summary>Writes the subtype's columns (SubtypeDict) into its table's row for this object.</summary>
    protected virtual void WriteSubtype(IDbConnection connection)
    {
        if (string.IsNullOrEmpty(SubtypeTableName) || ObjectId < 0)
        {
            return;
        }

        var db = DB.Instance;
        var fields = SubtypeDict;
        IDbDataParameter[] Values() => fields.Select((f, i) => db.NewDBParameter("@p" + i, ColumnValue(f)))
            .Append(db.NewDBParameter("@id", ObjectId)).ToArray();
        var sets = string.Join(", ", fields.Select((f, i) => $"{f.ColumnName} = @p{i}"));
        if (db.ExecuteNonQuery(connection, $"UPDATE {SubtypeTableName} SET {sets} WHERE ADObjectID = @id", Values()) == 0)
        {
            db.ExecuteNonQuery(connection, $"INSERT INTO {SubtypeTableName} (ADObjectID, {string.Join(", ", fields.Select(f => f.ColumnName))}) "
                + $"VALUES (@id, {string.Join(", ", fields.Select((f, i) => "@p" + i))})", Values());
        }
    }

    private object ColumnValue(AdField field)
    {
        if (!AdValues.TryGetValue(field.AdName, out var value) || value == null)
        {
            return null;
        }

        var text = value switch
        {
            Guid guid => guid.ToString(),
            object[] values => string.Join("; ", values),
            string s => s,
            _ => null
        };
        if (text == null)
        {
            return value;
        }

        return field.MaxLength > 0 && text.Length > field.MaxLength ? text.Substring(0, field.MaxLength) : text;
    }
}
