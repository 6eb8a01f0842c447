namespace PrineMex.Utilities.Strings;

public static class MyStrings
{
    public static string LCase(string value) => value?.ToLowerInvariant();

    /// <summary>The first <paramref name="length"/> characters (all of a shorter string).</summary>
    public static string Left(string value, int length) =>
        value == null || value.Length <= length ? value : value.Substring(0, length);

    /// <summary>Every occurrence of <paramref name="find"/> replaced (case-sensitive); null stays null.</summary>
    public static string Replace(string value, string find, string replacement) =>
        value == null || string.IsNullOrEmpty(find) ? value : value.Replace(find, replacement ?? string.Empty);

    public static string ReplaceFirst(string value, string find, string replacement, StringComparison comparison)
    {
        var index = value == null || string.IsNullOrEmpty(find) ? -1 : value.IndexOf(find, comparison);
        return index < 0 ? value : value.Substring(0, index) + replacement + value.Substring(index + find.Length);
    }

    /// <summary>At most <paramref name="length"/> characters from the 0-based <paramref name="start"/>.</summary>
    public static string Mid(string value, int start, int length) =>
        value == null || start >= value.Length ? string.Empty : value.Substring(start, Math.Min(length, value.Length - start));

    public static string Trim(string value) => value?.Trim();

    public static bool IsNumeric(string value) => decimal.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out _);

    /// <summary>The program name without a trailing copy of its version ("App 1.2" with version "1.2" gives "App").</summary>
    public static string CleanSoftwareName(string name, string version, Action<string> log)
    {
        var cleaned = (name ?? string.Empty).Trim();
        if (!string.IsNullOrWhiteSpace(version) && cleaned.Length > version.Length && cleaned.EndsWith(" " + version.Trim(), StringComparison.OrdinalIgnoreCase))
        {
            cleaned = cleaned.Substring(0, cleaned.Length - version.Trim().Length - 1).TrimEnd();
            log?.Invoke($"Software name '{name}' cleaned to '{cleaned}'");
        }

        return cleaned;
    }
}
