namespace Ralvorix.Scanning.Extensions;

public static class StringExtensions
{
    /// <summary>The first <paramref name="length"/> characters (all of a shorter string).</summary>
    public static string Left(this string value, int length) =>
        value == null || value.Length <= length ? value : value.Substring(0, length);

    public static string LCase(this string value) => value?.ToLowerInvariant();

    /// <summary>The last <paramref name="length"/> characters (all of a shorter string).</summary>
    public static string Right(this string value, int length) =>
        value == null || value.Length <= length ? value : value.Substring(value.Length - length);

    /// <summary>A scan value with its XML-escaped characters (<c>_xHHHH_</c>) decoded.</summary>
    public static string XMLDecode(this string value) => value == null ? null : System.Xml.XmlConvert.DecodeName(value);

    /// <summary>A processor name without trademark marks and repeated spaces.</summary>
    public static string RemoveJunk(this string value) =>
        value == null ? null : System.Text.RegularExpressions.Regex.Replace(
            System.Text.RegularExpressions.Regex.Replace(value, @"\((R|TM|C)\)", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase), @"\s+", " ").Trim();

    /// <summary>-1, 0 or 1 as this version is older than, equal to or newer than the other (missing or unreadable versions count as 0.0).</summary>
    public static int CompareVersions(this string value, string other)
    {
        static Version Parse(string v) => Version.TryParse(v, out var version) ? version : new Version(0, 0);
        return Math.Sign(Parse(value).CompareTo(Parse(other)));
    }

    public static bool CaseInsensitiveEquals(this string value, string other) =>
        string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

    /// <summary>The text without control and format characters (zero-width spaces, direction marks, …).</summary>
    public static string RemoveInvisibleChars(this string value) =>
        value == null ? null : new string(value.Where(c => !char.IsControl(c) && char.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.Format).ToArray());
}
