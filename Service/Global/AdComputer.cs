using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.DirectoryServices;
using System.Linq;
using PrineMex.Domain.ActiveDirectory;
using PrineMex.Logging;
using PrineMex.AD;
using PrineMex.Service;

/// <summary>
/// Computer object from the directory, keyed to an asset by the "domain\cn\site" unique string; it
/// is only written when an asset id was resolved.
/// </summary>
internal sealed class AdComputer : ADObject
{
    protected override HashSet<string> PropertiesToLoad => new()
    {
        "domain",
        "enabled",
        "distinguishedName",
        "sAMAccountName",
        "mail",
        "OU",
        "displayName",
        "name",
        "description",
        "telephoneNumber",
        "facsimileTelephoneNumber",
        "mobile",
        "streetAddress",
        "l",
        "co",
        "primaryGroupID",
        "cn",
        "assetId",
        "department",
        "comment",
        "location",
        "company",
        "objectGUID"
    };

    public override string SubtypeTableName => "tblADComputers";

    protected override List<AdField> SubtypeDict => _subtypeDict;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly List<AdField> _subtypeDict = new()
    {
        new AdField("comment", "Comment", 500),
        new AdField("company", "Company", 500),
        new AdField("description", "Description", 500),
        new AdField("location", "Location", 500),
        new AdField("OU", "OU", 500),
        new AdField("assetId", "assetId", 0),
        new AdField("enabled", "IsEnabled", 0),
        new AdField("objectGUID", "ObjectGUID", 0)
    };


    public AdComputer(
        DirectoryEntry e,
        string domain,
        string assetUnique
    )
        : base(e, domain)
    {
        // Built before the lookup because it is both the database key for the fallback lookup and
        // the log identifier when no asset id exists.
        var assetUniqueColumnName = $"{domain}\\{AdValues["cn"]}\\{ServiceStart.ScanConfig.SiteId}";

        // A caller-supplied unique value takes precedence and skips the database query entirely.
        if (!string.IsNullOrWhiteSpace(assetUnique))
        {
            AdValues["assetId"] = assetUnique;
        }
        else
        {
            var assetId = ServiceStart.ScanConfig.SqlRepository.GetAssetIdForAssetUnique(PrineMex.DL.Infrastructure.DB.Instance, assetUniqueColumnName);
            // Ids of zero or below mean no match, so "assetId" stays absent and IsValid returns
            // false.
            if (assetId > 0)
            {
                AdValues["assetId"] = assetId;
            }
        }

        var pgroup = GetPrimaryGroup(e);
        if (!string.IsNullOrWhiteSpace(pgroup))
        {
            Parents.Add(pgroup);
        }

        Manager = e.Properties.Contains("managedBy")
            ? e.Properties["managedBy"].Value.ToString()
            : string.Empty;

        // Stored separately from PropertiesToLoad so the GUID comes from the entry itself.
        AdValues["objectGUID"] = e.Guid;

        // Runs after the asset id is settled so the log lines can name the asset id when there is
        // one.
        FetchBitLockerRecoveryKeys(e, AdValues.ContainsKey("assetId") ? AdValues["assetId"].ToString() : null, assetUniqueColumnName);

        // The null-conditional means a missing collection or an empty one both leave "enabled"
        // unset.
        if (e.Properties["userAccountControl"]?.Count > 0)
        {
            int flags = Convert.ToInt32(e.Properties["userAccountControl"][0]);
            // Bit 0x0002 is the disabled flag, so a value of 0x0202 yields enabled false and
            // 0x0200 yields true.
            AdValues.Add("enabled", (flags & 0x0002) == 0);
        }
    }

    /// <summary>
    /// Collects recovery keys stored as child objects under the computer entry; any directory
    /// failure is logged and leaves the keys gathered so far.
    /// </summary>
    private void FetchBitLockerRecoveryKeys(DirectoryEntry e, string assetId, string assetUniqueColumnName)
    {
        var objectId = !string.IsNullOrEmpty(assetId)
            ? $"AssetId: {assetId} "
            : $"AssetUnique: {assetUniqueColumnName} ";

        Logger.LogSection(LogSection.ActiveDirectory, LogLevel.Details, objectId + " Fetching BitLocker recovery keys.");

        try
        {
            using var searcher = new DirectorySearcher();
            // Rooting the search at the computer entry limits results to that computer's own
            // recovery objects.
            searcher.SearchRoot = e;

            searcher.Filter = "(&(objectClass=msFVE-RecoveryInformation))";
            searcher.CacheResults = false;

            using (var results = searcher.FindAll())
            {
                // Only the first value of each recovery password is kept; results without the
                // attribute are dropped.
                var candidateKeys = results
                    .Cast<SearchResult>()
                    .Where(e => e.Properties.Contains("msfve-recoverypassword"))
                    .Select(e => (searchResult: e, recoveryKey: e.Properties["msfve-recoverypassword"][0].ToString()))
                    .Select(e => e.recoveryKey);

                foreach (var candidateKey in candidateKeys)
                {
                    // Keys over 256 characters are skipped rather than truncated, so a stored key
                    // is never partial.
                    if (candidateKey.Length > 256)
                    {
                        Logger.LogSection(LogSection.ActiveDirectory, LogLevel.Details, objectId + " BitLocker recovery key too long (max 256 characters).");
                        continue;
                    }

                    _bitLockerRecoveryKeys.Add(new BitLockerRecoveryKey { RecoveryKey = candidateKey });
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogSection(LogSection.ActiveDirectory, LogLevel.Details, ex, objectId + $" Error fetching BitLocker recovery keys.");
        }

        // Logged even after a failure, reporting however many keys were added before it.
        Logger.LogSection(LogSection.ActiveDirectory, LogLevel.Details, $"{objectId} {_bitLockerRecoveryKeys.Count} BitLocker recovery keys found.");
    }

    protected override void WriteSubtype(IDbConnection connection)
    {
        // The link row needs both an asset id and a saved object id; the parse throws if the id is
        // not numeric.
        if (AdValues.ContainsKey("assetId") && ObjectId > -1)
        {
            ServiceStart.ScanConfig.SqlRepository.SetAdObjectForAdComputer(PrineMex.DL.Infrastructure.DB.Instance, connection, ObjectId, int.Parse(AdValues["assetId"].ToString()));
        }

        base.WriteSubtype(connection);
    }

    /// <summary>
    /// A computer with no resolved asset id is not valid.
    /// </summary>
    protected override bool IsValid()
    {
        return AdValues.ContainsKey("assetId")
            && AdValues["assetId"] != null
            && !string.IsNullOrWhiteSpace(AdValues["assetId"].ToString());
    }

    public override string ToString()
    {
        return $"ADComputer: {SAMAccountName}";
    }
}
