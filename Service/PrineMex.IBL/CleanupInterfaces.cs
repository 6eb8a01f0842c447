using System.Collections;
using System.Data;
using PrineMex.Domain;
using PrineMex.Domain.Enums;
using PrineMex.Utilities.BaseClasses;
using Ralvorix.EF.Toolkit;

namespace PrineMex.IBL;

/// <summary>The daily cleanup of old and obsolete data (implemented by CleanupService).</summary>
public interface ICleanup
{
    void CleanUp();

    int DeleteByAssetUnique(IDbConnection conn, string assetUnique);

    void DeleteAssetList(IDbConnection conn, IDbContext context, List<int> assetIds);

    void RemoveMachinesNotInAd(IDbConnection conn, Hashtable unavailableDomainsList, bool rmadcomp);
}

public interface IMemoryHelper
{
    void ForceGarbageCollector();
}

public partial interface IAssetManager
{
    List<Asset> GetAssetRadarAssetsNotLastSeen(DateTime lastSeen, List<AssetTypes> assetTypes, IDbContext context);

    void Remove(List<int> assetIds, IDbContext context);

    void RemoveBy(int assetId, IDbContext context);
}

public partial interface IAssetCustomManager
{
    void SetAssetCustomState(List<int> assetIds, AssetCustomStateEnum state, IDbContext context);
}

public interface IAssetUserRelationManager
{
    int RemoveByUser(string userName, string userDomain, IDbContext context);
}

public interface IAdUserManager
{
    IEnumerable<string> GetAllUserDomains(IDbContext context);
}

public interface IAdGroupManager
{
    int RemoveGroup(int adGroupId, IDbContext context);
}

public interface ILocalInstallationNotificationManager
{
    void DeleteLocalInstallationNotifications(IDbContext context);

    void AddAndSaveNonExistingHighMemoryUsageNotification(string title, string description, IDbContext context);
}

/// <summary>The directory lookups of the cleanup (a domain that can't be reached goes into the table of unavailable domains).</summary>
public partial interface IActiveDirectory
{
    bool GetDomainCanBeContacted(string domain, Hashtable unavailableDomains, Logging.LogSection section);

    bool ObjectExistsInAD(string samAccountName, string domain, Hashtable unavailableDomains, Logging.LogSection section);

    bool ObjectDisabledInAD(string samAccountName, string domain, Hashtable unavailableDomains, Logging.LogSection section);

    void ComputerLookup(string computerName, string domain, string assetId, Hashtable unavailableDomains, IDbConnection conn);
}

public partial interface IAssetRadarManager
{
    void CleanOlderDevices(int days, IDbContext context);
}
