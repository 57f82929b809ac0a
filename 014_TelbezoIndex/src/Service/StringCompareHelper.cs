// ReSharper disable PossibleMultipleEnumeration
namespace Telbezo.Index.Service
{
    using Telbezo.Index.Service.Model;

    using F23.StringSimilarity;

    public static class StringCompareHelper
    {
        /// <summary>
        /// Measures the longest common subsequence against s1, the shorter length. When s1 is above
        /// four, it must exceed 80 percent of s1, e.g. "Hansen" against "Hanssen" gives 6 &gt; 4.8.
        /// For shorter strings, the shorter one must appear whole as a subsequence.
        /// </summary>
        public static IndexAttributesCompareResult CompareByCommonSubstrings(string a, string b)
        {
            var (s1, s2) = a.Length > b.Length ? (b.Length, a.Length) : (a.Length, b.Length);
            var lcs = new LongestCommonSubsequence();
            var lcl = lcs.Length(a, b);

            if (s1 > 4 && lcl > 0.8 * s1)
            {
                return IndexAttributesCompareResult.MaybeEqual;
            }
            else if (s1 == lcl)
            {
                // An empty shorter string gives 0 == 0 and so MaybeEqual.
                return IndexAttributesCompareResult.MaybeEqual;
            }

            return IndexAttributesCompareResult.NotEqual;
        }
    }
}
