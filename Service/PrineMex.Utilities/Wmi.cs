using System.Globalization;

namespace PrineMex.Utilities;

public static class WmiUtils
{
    /// <summary>A WMI CIM_DATETIME ("yyyyMMddHHmmss.ffffff+UUU", UUU the offset in minutes) as local time.</summary>
    public static DateTime WmiDateToDate(string wmiDate)
    {
        var local = DateTime.ParseExact(wmiDate.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        if (wmiDate.Length >= 25 && int.TryParse(wmiDate.Substring(21), out var offsetMinutes))
        {
            return DateTime.SpecifyKind(local.AddMinutes(-offsetMinutes), DateTimeKind.Utc).ToLocalTime();
        }

        return local;
    }
}
