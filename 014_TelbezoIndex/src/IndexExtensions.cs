/*
 * Looks up one attribute value by type, so the comparers can read each side of a request.
 */
namespace Telbezo.Index
{
    using System.Collections.Generic;
    using System.Linq;

    using Telbezo.Index.Service.Model;

    public static class IndexExtensions
    {
        /// <summary>
        /// Never returns null: a null collection, no match or a null value all yield an empty
        /// string.
        /// </summary>
        public static string GetAttribute(this IEnumerable<IndexAttribute> attributes, AttributeType type)
            => attributes?
                .Where(x => x.Type == type)
                .Select(x => x.Value)
                .FirstOrDefault()
                    ?? string.Empty;
    }
}
