namespace Telbezo
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Puts <paramref name="newItem"/> at the place of <paramref name="oldItem"/>; nothing
        /// changes when the old item is not in the list.
        /// </summary>
        public static void Replace<T>(this IList<T> list, T oldItem, T newItem)
        {
            var index = list.IndexOf(oldItem);
            if (index >= 0) list[index] = newItem;
        }
    }
}
