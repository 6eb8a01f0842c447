using System.Data;
using PrineMex.BL;
using PrineMex.Config;
using PrineMex.DL.Infrastructure;

namespace PrineMex.Utilities;

/// <summary>The debug output that the setting WWW-HEADERS asks for.</summary>
public static class ExtraDebugInfoEx
{
    public static void CreateDbFields(IDbConnection conn, DB db)
    {
    }

    /// <summary>Keeps the raw output of a scan step on the asset, only when WWW-HEADERS is set.</summary>
    public static void SetDebugField(ref string field, string value, IScanConfig scanConfig)
    {
        if ((scanConfig as ScanConfiguration)?.WWWHeaders == true)
        {
            field = value;
        }
    }
}
