using System.Collections.ObjectModel;

namespace Telbezo.Infrastructure;

public static class ObservableCollectionExtensions
{
    /// <summary>
    /// Puts the items in their natural order in place (by moves, so bound views keep their item
    /// containers); the sort is stable.
    /// </summary>
    public static void Sort<T>(this ObservableCollection<T> collection) where T : IComparable<T>
    {
        var sorted = collection.OrderBy(x => x, Comparer<T>.Create((a, b) => a is null ? (b is null ? 0 : -1) : a.CompareTo(b))).ToList();
        for (var i = 0; i < sorted.Count; i++)
        {
            var from = collection.IndexOf(sorted[i]);
            if (from != i)
            {
                collection.Move(from, i);
            }
        }
    }
}
