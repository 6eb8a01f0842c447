namespace PrineMex.Utilities.Strings;

public static class MyStrings
{
    public static string LCase(string value) => value?.ToLowerInvariant();

    /// <summary>The first <paramref name="length"/> characters (all of a shorter string).</summary>
    public static string Left(string value, int length) =>
        value == null || value.Length <= length ? value : value.Substring(0, length);
}
