namespace Ralvorix.Scanning.Extensions;

public static class StringExtensions
{
    /// <summary>The first <paramref name="length"/> characters (all of a shorter string).</summary>
    public static string Left(this string value, int length) =>
        value == null || value.Length <= length ? value : value.Substring(0, length);

    public static string LCase(this string value) => value?.ToLowerInvariant();

    /// <summary>The text without control and format characters (zero-width spaces, direction marks, …).</summary>
    public static string RemoveInvisibleChars(this string value) =>
        value == null ? null : new string(value.Where(c => !char.IsControl(c) && char.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.Format).ToArray());
}
