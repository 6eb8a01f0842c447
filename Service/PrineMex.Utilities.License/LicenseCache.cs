using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Utilities.License.Permissions;

namespace PrineMex.Utilities.License;

public enum LicenseStatus
{
    None,
    Invalid,
    Valid,
}

/// <summary>
/// The installation's licence as last read from the database. A licence key can only be
/// verified by the maker's licence service, which is not here: without a key the installation
/// is unlicensed, and a stored key that cannot be verified is refused.
/// </summary>
public class LicenseCache
{
    public License License { get; private set; } = new License(LicenseStatus.None);

    public LicenseStatus LicenseStatus => License.Status;

    public bool HasLicense => LicenseStatus == LicenseStatus.Valid;

    public DateTime LastRefresh { get; private set; }

    public void RefreshLicense(DateTime lastCheck, IDbConnection conn, int installStatus, string serverKey)
    {
        var key = DB.Instance.ExecuteScalar(conn, "SELECT LicenseKey FROM tsysConfig") as string;
        License = new License(string.IsNullOrWhiteSpace(key) ? LicenseStatus.None : LicenseStatus.Invalid);
        LastRefresh = DateTime.Now;
    }
}

public class License : IDeploymentPermission
{
    public License(LicenseStatus status)
    {
        Status = status;
    }

    public LicenseStatus Status { get; }

    /// <summary>The number of assets that the licence allows: none without a verified key.</summary>
    public int Assets { get; init; }

    /// <summary>Without a valid licence the installation is over its asset limit, whatever the count.</summary>
    public bool AboveAssetLimit(int assetCount) => Status != LicenseStatus.Valid || assetCount > Assets;

    public bool HasAccessToFeatures() => Status == LicenseStatus.Valid;

    public bool IsDeploymentAllowed() => Status == LicenseStatus.Valid;

    public override string ToString() => Status switch
    {
        LicenseStatus.None => "No license",
        LicenseStatus.Invalid => "Invalid license",
        _ => "Licensed",
    };
}
