/*
 * A list with a settable Key, so a ready-made element list can be passed wherever IGrouping is
 * expected.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Common
{
    public class Grouping<TKey, TElement> : List<TElement>, IGrouping<TKey, TElement>
    {
        public Grouping(TKey key, IEnumerable<TElement> items) : base(items)
        {
            Key = key;
        }

        public TKey Key { get; set; }
    }
}
