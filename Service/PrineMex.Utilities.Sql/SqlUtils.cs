namespace PrineMex.Utilities.Sql;

public static class SqlUtils
{
    /// <summary>Whether SQL Server's datetime can hold the date (1753-01-01 to 9999-12-31).</summary>
    public static bool IsValidSqlDate(DateTime date) => date >= new DateTime(1753, 1, 1);

    /// <summary>The service pack of a SQL Server 2016 build (13.0.4001 SP1, 13.0.5026 SP2, 13.0.6300 SP3); empty for other versions.</summary>
    public static string GenerateSpLevelForSqlServer2016(string version)
    {
        var parts = (version ?? string.Empty).Split('.');
        if (parts.Length < 3 || parts[0] != "13" || !int.TryParse(parts[2], out var build))
        {
            return string.Empty;
        }

        return build >= 6300 ? "3" : build >= 5026 ? "2" : build >= 4001 ? "1" : "0";
    }

    /// <summary>The SQL Server release name of a product version, e.g. "15.0.2000.5" gives "SQL Server 2019".</summary>
    public static string GetSqlServerVersion(string productVersion)
    {
        var major = int.TryParse(productVersion?.Split('.')[0], out var number) ? number : 0;
        return major switch
        {
            10 => "SQL Server 2008",
            11 => "SQL Server 2012",
            12 => "SQL Server 2014",
            13 => "SQL Server 2016",
            14 => "SQL Server 2017",
            15 => "SQL Server 2019",
            16 => "SQL Server 2022",
            _ => "SQL Server",
        };
    }
}
