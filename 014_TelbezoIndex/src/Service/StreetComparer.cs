/*
 * Compares the street attribute of both sides and returns Undefined when either is missing. Exact
 * equality is Equal. Otherwise a Jaro-Winkler score above 0.99 or 0.95 gives AlmostEqual or
 * MaybeEqual, and above 0.5 the common-subsequence helper decides.
 */
namespace Telbezo.Index.Service
{
    using System.Text.RegularExpressions;

    using F23.StringSimilarity;

    using Telbezo.Index.Service.Model;

    public class StreetComparer : IAttributeComparer
    {
        private static Regex _removeDigits = new Regex(@"\d");

        public IndexAttributesCompareResult Compare(IndexAttributesCompareRequest request)
        {
            var a = request.SideA.GetAttribute(AttributeType.Street);

            if (string.IsNullOrEmpty(a))
            {
                return IndexAttributesCompareResult.Undefined;
            }

            var b = request.SideB.GetAttribute(AttributeType.Street);

            if (string.IsNullOrEmpty(b))
            {
                return IndexAttributesCompareResult.Undefined;
            }

            return Compare(a, b);
        }

        private IndexAttributesCompareResult Compare(string streetA, string streetB)
        {
            // Case-sensitive; digits such as house numbers stay part of the compared strings.
            if (streetA == streetB)
            {
                return IndexAttributesCompareResult.Equal;
            }

            var jr = new JaroWinkler();
            var rs = jr.Similarity(streetA, streetB);

            if (rs > 0.99)
            {
                return IndexAttributesCompareResult.AlmostEqual;
            }

            if (rs > 0.95)
            {
                return IndexAttributesCompareResult.MaybeEqual;
            }

            // Middling scores get a second chance, where a long common subsequence can still lift
            // the result to MaybeEqual.
            if (rs > 0.5)
            {
                return StringCompareHelper.CompareByCommonSubstrings(streetA, streetB);
            }

            return IndexAttributesCompareResult.NotEqual;
        }
    }
}
