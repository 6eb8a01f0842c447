using System.Data;
using PrineMex.DL.Infrastructure;
using PrineMex.Utilities;

namespace PrineMex.BL.Licenses.Counters;

/// <summary>Counts the assets that use up the licence.</summary>
public class LicensedAssetCounter
{
    public int Count(IDbConnection conn) =>
        Utils.FixDbNull<int>(DB.Instance.ExecuteScalar(conn, "SELECT COUNT(1) FROM tblAssets"));
}
