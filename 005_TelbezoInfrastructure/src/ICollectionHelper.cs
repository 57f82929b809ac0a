using System;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Infrastructure {
    /// <summary>
    /// Hilfsmethoden für Collections
    /// </summary>
    public static class ICollectionHelper {
        /// <summary>
        /// Entfernt alle Übereinstimmungen in der Liste
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="predicate">Item kann durchgelassen werden, oder selbst gelöscht werden (TRUE = wird gelöscht)</param>
        public static void RemoveAll<T>(this ICollection<T> list, Func<T, bool> predicate = null) {
            if (list != null) {
                // Iterates over a snapshot, because removing from the collection while enumerating
                // it directly would throw.
                foreach (var item in list.ToArray()) {
                    // A null predicate removes every item, which Assimilate relies on for its fast
                    // clear.
                    if (predicate == null || predicate(item)) {
                        list.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Überarbeitet die collection und fügt die Objekte us newList ein bzw entfernt es
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="newList"></param>
        /// <returns></returns>
        public static ICollection<T> Assimilate<T>(this ICollection<T> collection, IEnumerable<T> newList) {
            // A null collection is returned unchanged; a null or empty newList empties the
            // collection.
            if (collection != null) {
                if (newList == null || !newList.Any()) {
                    // Fast clean-Up
                    collection.RemoveAll();
                } else {
                    // Removal runs before adding, so items kept in both lists are neither removed
                    // nor added again, and existing instances keep their place.
                    AssimilateCollectionRemove(collection, newList);
                    AssimilateCollectionAdd(collection, newList);
                }
            }
            return collection;
        }

        private static void AssimilateCollectionAdd<T>(ICollection<T> col, IEnumerable<T> newList) {
            // Contains uses the element's equality, so duplicates in newList are only added once
            // when the collection is a set, but may repeat in a plain list.
            foreach (var item in newList.Where(i => !col.Contains(i))) {
                col.Add(item);
            }
        }

        private static void AssimilateCollectionRemove<T>(ICollection<T> col, IEnumerable<T> newList) {
            // Aufräumen
            IList<T> toRemove = null;
            // Items to remove are gathered first and removed afterwards, since the collection
            // cannot change during this Where enumeration.
            foreach (var item in col.Where(i => !newList.Contains(i))) {
                if (toRemove == null) {
                    toRemove = new List<T>();
                }
                toRemove.Add(item);
            }
            if (toRemove != null) {
                foreach (var item in toRemove) {
                    col.Remove(item);
                }
            }
        }
    }
}
