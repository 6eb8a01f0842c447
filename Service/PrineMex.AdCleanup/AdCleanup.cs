using System.Collections;
using System.Data;
using PrineMex.BL;
using PrineMex.DL;
using PrineMex.IBL;
using PrineMex.IBL.DatabaseCache;
using PrineMex.Logging;
using PrineMex.Utilities.Data;

namespace PrineMex.AdCleanup;

/// <summary>
/// Removes the directory users (tblADusers) that no longer exist (option RMADUSER) or are disabled
/// (option RMDIUSER) in their domain, with their asset relations. Users in unreachable domains are kept.
/// </summary>
public class AdUserCleanup
{
    private readonly IDB _db;
    private readonly ITsysASServersCachedRow _server;
    private readonly IActiveDirectory _activeDirectory;
    private readonly IAdUserManager _adUserManager;
    private readonly IAssetUserRelationManager _assetUserRelationManager;
    private readonly Hashtable _unavailableDomains;

    public AdUserCleanup(IDB db, ITsysASServersCachedRow server, IActiveDirectory activeDirectory, IAdUserManager adUserManager,
        IAssetUserRelationManager assetUserRelationManager, Hashtable unavailableDomains)
    {
        _db = db;
        _server = server;
        _activeDirectory = activeDirectory;
        _adUserManager = adUserManager;
        _assetUserRelationManager = assetUserRelationManager;
        _unavailableDomains = unavailableDomains;
    }

    public void Cleanup()
    {
        try
        {
            if (!_server.RMADUSER && !_server.RMDIUSER)
            {
                return;
            }

            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup AD users");
            using var context = new DatabaseContext(_db.NewDbConnection());
            using var users = _db.ExecuteDataset(context.Connection, "SELECT Username, Userdomain FROM tblADusers");
            foreach (DataRow row in users.Rows)
            {
                string user = row["Username"].ToString(), domain = row["Userdomain"].ToString();
                if (_unavailableDomains.ContainsKey(domain.ToLowerInvariant()))
                {
                    continue;
                }

                string reason = _server.RMADUSER && !_activeDirectory.ObjectExistsInAD(user, domain, _unavailableDomains, LogSection.Cleanup) ? "does not exist in AD"
                    : _server.RMDIUSER && _activeDirectory.ObjectDisabledInAD(user, domain, _unavailableDomains, LogSection.Cleanup) ? "disabled in AD"
                    : null;
                if (reason == null)
                {
                    continue;
                }

                _assetUserRelationManager.RemoveByUser(user, domain, context);
                _db.ExecuteNonQuery(context.Connection, "DELETE FROM tblADusers WHERE Username = @user AND Userdomain = @domain",
                    _db.NewDBParameter("@user", user), _db.NewDBParameter("@domain", domain));
                Logger.DBG($"User {domain}\\{user} removed by AD user cleanup ({reason})");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP AD USERS");
        }
    }
}

/// <summary>Removes the directory groups (tblADGroups) that no longer exist in their domain (option RemoveNotFoundAdGroups).</summary>
public class AdGroupCleanup
{
    private readonly IDB _db;
    private readonly ITsysASServersCachedRow _server;
    private readonly IActiveDirectory _activeDirectory;
    private readonly IAdGroupManager _adGroupManager;
    private readonly Hashtable _unavailableDomains;

    public AdGroupCleanup(IDB db, ITsysASServersCachedRow server, IActiveDirectory activeDirectory, IAdGroupManager adGroupManager, Hashtable unavailableDomains)
    {
        _db = db;
        _server = server;
        _activeDirectory = activeDirectory;
        _adGroupManager = adGroupManager;
        _unavailableDomains = unavailableDomains;
    }

    public void Cleanup()
    {
        try
        {
            if (!_server.RemoveNotFoundAdGroups)
            {
                return;
            }

            Logger.LogSection(LogSection.Cleanup, LogLevel.Core, "Cleanup AD groups");
            using var context = new DatabaseContext(_db.NewDbConnection());
            using var groups = _db.ExecuteDataset(context.Connection, "SELECT ADGroupID, Name, Domain FROM tblADGroups");
            foreach (DataRow row in groups.Rows)
            {
                string name = row["Name"].ToString(), domain = row["Domain"].ToString();
                if (_unavailableDomains.ContainsKey(domain.ToLowerInvariant()) ||
                    _activeDirectory.ObjectExistsInAD(name, domain, _unavailableDomains, LogSection.Cleanup))
                {
                    continue;
                }

                _adGroupManager.RemoveGroup(Convert.ToInt32(row["ADGroupID"]), context);
                Logger.DBG($"Group {domain}\\{name} removed by AD group cleanup (does not exist in AD)");
            }
        }
        catch (Exception e)
        {
            Logger.Info(e, "CLEANUP AD GROUPS");
        }
    }
}
