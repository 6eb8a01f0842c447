using System.ComponentModel;
using System.Configuration;

namespace PrineMex.Utilities;

public static class Utils
{
    /// <summary>The database value as <typeparamref name="T"/>; NULL gives the default.</summary>
    public static T FixDbNull<T>(object value)
    {
        if (value == null || value == DBNull.Value)
        {
            return default;
        }

        if (value is T typed)
        {
            return typed;
        }

        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        return (T)Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static int FixDbNullInt(this object value) => FixDbNull<int>(value);

    /// <summary>The Windows version of an OS code (Win32_OperatingSystem.Version, e.g. "10.0.19045").</summary>
    public static Domain.Enums.WindowsVersion GetWindowsVersion(string osCode)
    {
        var version = Version.TryParse(osCode, out var v) ? v : new Version(0, 0);
        return (version.Major, version.Minor) switch
        {
            (5, 0) => Domain.Enums.WindowsVersion.Win2000,
            (5, 1) => Domain.Enums.WindowsVersion.WinXP,
            (5, 2) => Domain.Enums.WindowsVersion.Win2003,
            (6, 0) => Domain.Enums.WindowsVersion.WinVista,
            (6, 1) => Domain.Enums.WindowsVersion.Win7,
            (6, 2) => Domain.Enums.WindowsVersion.Win8,
            (6, 3) => Domain.Enums.WindowsVersion.Win81,
            ( >= 10, _) => Domain.Enums.WindowsVersion.Win10,
            _ => Domain.Enums.WindowsVersion.Unknown,
        };
    }

    /// <summary>The build number without its revision part, e.g. "19045.2965" gives "19045".</summary>
    public static string CleanBuildNumber(string buildNumber)
    {
        if (string.IsNullOrWhiteSpace(buildNumber))
        {
            return buildNumber;
        }

        var index = buildNumber.IndexOf('.');
        return (index < 0 ? buildNumber : buildNumber.Substring(0, index)).Trim();
    }

    public static string GetFirst(this IEnumerable<string> values) => values?.FirstOrDefault() ?? string.Empty;
}

public static class ConfigurationReader
{
    /// <summary>The app.config setting as a number, or <paramref name="defaultValue"/> when it is missing or no number.</summary>
    public static int GetIntSetting(string key, int defaultValue, System.Collections.Specialized.NameValueCollection settings = null)
    {
        var value = (settings ?? ConfigurationManager.AppSettings)[key];
        return int.TryParse(value, out var number) ? number : defaultValue;
    }
}

public static class EnumHelper
{
    public static string GetDescription(this Enum value)
    {
        var field = value.GetType().GetField(value.ToString());
        var attribute = field == null
            ? null
            : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
        return attribute?.Description ?? value.ToString();
    }
}

public interface IDateTimeService
{
    void Reset();

    DateTime GetDatabaseDateTime();

    DateTime GetUtcDateTime();

    double GetCurrentServiceAndUtcTimeDifference();

    double GetDatabaseAndUtcTimeDifference();
}

public static class DateTimeExtensions
{
    /// <summary>A number of hours with its sign, e.g. 2 gives "+2" and -5.5 gives "-5.5".</summary>
    public static string AddSignToInputValue(this double hours) =>
        (hours >= 0 ? "+" : "") + (hours + 0.0).ToString(System.Globalization.CultureInfo.InvariantCulture);
}
