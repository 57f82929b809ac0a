/*
 * Splits the letters A to Z into facets for a list of strings, each facet a display text paired
 * with a regular-expression filter. GetFacets counts the items for each initial letter and walks
 * the letters in order, closing a range when the next letter would push its running total above
 * MaxCount. CreateFacet turns each range into text and a pattern, and adds Ä, Ö or Ü when
 * EnthalteneUmlaute finds A, O or U inside the range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Telbezo.Infrastructure
{
    /// <summary>
    /// Erzeugt einfache Initial-Buchstaben-Facetten für eine ViewCollection
    /// </summary>
    public class InitialLetterFacetsFactory
    {
        private static readonly IEnumerable<string> _keys = new[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

        /// <summary>
        /// Upper bound of items per facet; a single letter whose own count exceeds it still forms a
        /// facet by itself.
        /// </summary>
        public int MaxCount { get; set; }

        public IEnumerable<KeyValuePair<string, string>> GetFacets(IEnumerable<string> items)
        {
            // Lazy query: Count, the loop and Last each enumerate it again, recounting items with
            // a culture-aware, case-insensitive prefix test every time.
            var letterKeysWithCount = _keys.OrderBy(x => x).Select(x => new KeyValuePair<string, int>(x, items.Where(y => y.StartsWith(x, StringComparison.CurrentCultureIgnoreCase)).Count()));

            if (letterKeysWithCount.Count() > 0)
            {
                var start = letterKeysWithCount.FirstOrDefault().Key;
                string startNext = null;
                var social = 0;
                foreach (var letter in letterKeysWithCount)
                {
                    social += letter.Value;
                    // Example with MaxCount 2 and the items Anna, Albert, Bernd, Carl: A brings
                    // the total to 2 and is kept, B raises it to 3, so facet A is emitted and B
                    // opens a new range, which the final yield closes as B-Z.
                    if (startNext != null && social > MaxCount)
                    {
                        yield return CreateFacet(start, startNext);

                        social = letter.Value;
                        start = letter.Key;
                    }
                    startNext = letter.Key;
                }
                yield return CreateFacet(start, letterKeysWithCount.Last().Key);
            }
            else
            {
                yield return CreateFacet("A", "Z");
            }
        }

        private KeyValuePair<string, string> CreateFacet(string startKey, string endKey)
        {
            var umlaute = string.Join("", EnthalteneUmlaute(startKey, endKey));
            string txt, filter;
            if (startKey == endKey)
            {
                txt = startKey;
                if (string.IsNullOrEmpty(umlaute))
                {
                    filter = string.Format("^{0}", startKey);
                }
                else
                {
                    filter = string.Format("^[{0}{1}]", startKey, umlaute);
                }
            }
            else
            {
                txt = string.Format("{0}-{1}", startKey, endKey);
                // For example, B to Z gives the text "B-Z" and the filter "^[B-ZÖÜ]", while a lone
                // A gives "A" and "^[AÄ]".
                filter = string.Format("^[{0}-{1}{2}]", startKey, endKey, umlaute);
            }
            return new KeyValuePair<string, string>(txt, filter);
        }

        private IEnumerable<char> EnthalteneUmlaute(string startKey, string endKey)
        {
            var regEx = new Regex(string.Format("[{0}-{1}]", startKey, endKey), RegexOptions.IgnoreCase);
            if (regEx.IsMatch("A"))
            {
                yield return 'Ä';
            }
            if (regEx.IsMatch("O"))
            {
                yield return 'Ö';
            }
            if (regEx.IsMatch("U"))
            {
                yield return 'Ü';
            }
        }
    }
}
