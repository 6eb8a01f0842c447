using System.Collections;
using System.Data;
using System.DirectoryServices;
using PrineMex.DL.Infrastructure;
using PrineMex.Logging;
using Ralvorix.EF.Toolkit;

namespace PrineMex.BL;

/// <summary>
/// The directory lookups of the cleanup, through ADSI (LDAP://domain). A domain that can't be reached
/// is added to the table of unavailable domains (before the
/// cleanup steps read it); a failed lookup never reads as "not in AD" or "disabled".
/// </summary>
public partial class ActiveDirectory
{
    public bool GetDomainCanBeContacted(string domain, Hashtable unavailableDomains, LogSection section)
    {
        try
        {
            using var entry = new DirectoryEntry("LDAP://" + domain);
            _ = entry.Guid;
            return true;
        }
        catch (Exception e)
        {
            Logger.LogSection(section, LogLevel.Info, $"Domain {domain} can't be contacted: {e.Message}");
            unavailableDomains[domain.ToLowerInvariant()] = string.Empty;
            return false;
        }
    }

    public bool ObjectExistsInAD(string samAccountName, string domain, Hashtable unavailableDomains, LogSection section) =>
        Find(samAccountName, domain, unavailableDomains, section, out var found) ? found != null : true;

    public bool ObjectDisabledInAD(string samAccountName, string domain, Hashtable unavailableDomains, LogSection section) =>
        Find(samAccountName, domain, unavailableDomains, section, out var found) && found?.Properties["userAccountControl"].Count > 0 &&
        (Convert.ToInt32(found.Properties["userAccountControl"][0]) & 0x0002) != 0;

    /// <summary>Refreshes the asset's tblADComputers row from its computer account, or removes the row when the account is gone.</summary>
    public void ComputerLookup(string computerName, string domain, string assetId, Hashtable unavailableDomains, IDbConnection conn)
    {
        if (!Find(computerName + "$", domain, unavailableDomains, LogSection.Cleanup, out var found))
        {
            return;
        }

        var db = DB.Instance;
        if (found == null)
        {
            db.ExecuteNonQuery(conn, "DELETE FROM tblADComputers WHERE AssetID = @assetId", db.NewDBParameter("@assetId", assetId));
            return;
        }

        string Value(string name) => found.Properties[name].Count > 0 ? found.Properties[name][0]?.ToString() : null;
        bool enabled = found.Properties["userAccountControl"].Count == 0 || (Convert.ToInt32(found.Properties["userAccountControl"][0]) & 0x0002) == 0;
        db.ExecuteNonQuery(conn, "UPDATE tblADComputers SET Description = @description, Location = @location, IsEnabled = @enabled WHERE AssetID = @assetId",
            db.NewDBParameter("@description", Value("description")), db.NewDBParameter("@location", Value("location")),
            db.NewDBParameter("@enabled", enabled), db.NewDBParameter("@assetId", assetId));
    }

    /// <summary>False when the domain can't be searched; otherwise <paramref name="found"/> is the account or null.</summary>
    private static bool Find(string samAccountName, string domain, Hashtable unavailableDomains, LogSection section, out SearchResult found)
    {
        found = null;
        try
        {
            using var searcher = new DirectorySearcher(new DirectoryEntry("LDAP://" + domain), $"(sAMAccountName={samAccountName})");
            searcher.PropertiesToLoad.AddRange(new[] { "userAccountControl", "description", "location" });
            found = searcher.FindOne();
            return true;
        }
        catch (Exception e)
        {
            Logger.LogSection(section, LogLevel.Info, $"Lookup of {domain}\\{samAccountName} failed: {e.Message}");
            return false;
        }
    }
}

public partial class AssetRadarManager
{
    /// <summary>Removes the asset radar's devices not seen for <paramref name="days"/> days.</summary>
    public void CleanOlderDevices(int days, IDbContext context) =>
        ContextSql.Execute(context, "DELETE FROM tblAssetRadarDevice WHERE LastSeen < @date", ContextSql.P("@date", ContextSql.DaysAgo(days)));
}
