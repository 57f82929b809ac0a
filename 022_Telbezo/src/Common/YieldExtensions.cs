namespace Telbezo.Common;

public static class YieldExtensions
{
    /// <summary>
    /// The item as a sequence of one, e.g. to Union it into a list.
    /// </summary>
    public static IEnumerable<T> Yield<T>(this T item)
    {
        yield return item;
    }
}
