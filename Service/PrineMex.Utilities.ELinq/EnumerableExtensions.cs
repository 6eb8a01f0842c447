namespace PrineMex.Utilities.ELinq;

public static class EnumerableExtensions
{
    /// <summary>The items in lists of at most <paramref name="size"/>, in order.</summary>
    public static IEnumerable<IList<T>> Slice<T>(this IEnumerable<T> source, int size) =>
        source.Chunk(size).Select(chunk => (IList<T>)chunk);

    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();
}
