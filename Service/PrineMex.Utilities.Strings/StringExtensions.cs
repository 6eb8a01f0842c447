namespace PrineMex.Utilities.Strings;

public static class StringExtensions
{
    public static bool CaseInsensitiveContains(this string text, string value) =>
        text != null && value != null && text.Contains(value, StringComparison.OrdinalIgnoreCase);
}
