/*
 * Judges whether two records name the same person from family and given names, with no
 * lowercasing. A family name is required on both sides, otherwise the result is Undefined, and a
 * missing given name on either side reduces the check to family names. A hyphenated family name or
 * a space-separated given name on only one side is split, and each part is compared recursively;
 * the best part wins, capped at MaybeEqual. Otherwise Jaro-Winkler scores for both names, backed
 * by a common-subsequence check, choose the likeness.
 */
namespace Telbezo.Index.Service
{
    using System;
    using System.Linq;

    using F23.StringSimilarity;

    using Telbezo.Index.Service.Model;

    public class NameComparer : IAttributeComparer
    {
        public IndexAttributesCompareResult Compare(IndexAttributesCompareRequest request)
        {
            var fA = request.SideA.GetAttribute(AttributeType.Familyname);

            if (string.IsNullOrEmpty(fA))
            {
                return IndexAttributesCompareResult.Undefined;
            }

            var fB = request.SideB.GetAttribute(AttributeType.Familyname);

            if (string.IsNullOrEmpty(fB))
            {
                return IndexAttributesCompareResult.Undefined;
            }

            var gA = request.SideA.GetAttribute(AttributeType.Givenname);
            var gB = request.SideB.GetAttribute(AttributeType.Givenname);

            return Compare(fA, fB, gA, gB);
        }

        private IndexAttributesCompareResult Compare(string nameA, string nameB, string givenA, string givenB)
        {
            if (string.IsNullOrEmpty(givenA) || string.IsNullOrEmpty(givenB))
            {
                return CompareFamiliynameOnly(nameA, nameB);
            }

            // Only this exact match on both names returns Equal from this class; every other path
            // gives at most AlmostEqual.
            if (nameA + " " + givenA == nameB + " " + givenB)
            {
                return IndexAttributesCompareResult.Equal;
            }

            // Hyphens are checked before spaces. When both or neither family names are hyphenated,
            // the full names go on to the given-name checks.
            var hyphenA = nameA.Contains("-");
            var hyphenB = nameB.Contains("-");

            if (hyphenA && !hyphenB)
            {
                return CompareMultipleFamily(nameA, nameB, givenA, givenB);
            }

            if (!hyphenA && hyphenB)
            {
                // The hyphenated name is passed first.
                return CompareMultipleFamily(nameB, nameA, givenA, givenB);
            }

            var multipleA = givenA.Contains(" ");
            var multipleB = givenB.Contains(" ");

            // When both or neither given names contain spaces, the full strings go to
            // CompareSingleGiven.
            if (multipleA && !multipleB)
            {
                return CompareMultipleGiven(nameA, nameB, givenA, givenB);
            }

            if (!multipleA && multipleB)
            {
                // The given name with spaces goes in the third parameter.
                return CompareMultipleGiven(nameA, nameB, givenB, givenA);
            }

            return CompareSingleGiven(nameA, nameB, givenA, givenB);
        }

        private IndexAttributesCompareResult CompareMultipleGiven(string nameA, string nameB, string givenMultiple, string given)
        {
            var parts = givenMultiple.Split(' ')
                .Where(x => x != string.Empty)
                .ToArray();

            if (parts.Length == 0)
            {
                return CompareFamiliynameOnly(nameA, nameB);
            }

            // No part contains a space and the hyphen branches were already passed, so the
            // recursion does not return to this method. Max relies on the Likeness enum ordering,
            // where a lower value means less alike.
            var likeness = parts
                .Select(x => Compare(nameA, nameB, x, given))
                .ToArray()
                .Select(x => x.Likeness)
                .Max();

            // Even an Equal part yields only MaybeEqual, e.g. "Anne Marie" against "Anne" with the
            // same family name.
            if (likeness >= Likeness.MaybeEqual)
            {
                return IndexAttributesCompareResult.MaybeEqual;
            }

            return IndexAttributesCompareResult.NotEqual;
        }

        private IndexAttributesCompareResult CompareMultipleFamily(string nameMultiple, string name, string givenA, string givenB)
        {
            var parts = nameMultiple.Split('-')
                .Where(x => x != string.Empty)
                .ToArray();

            // A family name of hyphens only counts as no family name.
            if (parts.Length == 0)
            {
                return IndexAttributesCompareResult.Undefined;
            }

            // Each family-name part is compared with the whole other name and may still take the
            // given-name branches. For example, "Lund-Berg" against "Berg" with the same given
            // names makes the "Berg" part Equal, which is then capped at MaybeEqual.
            var likeness = parts
                .Select(x => Compare(x, name, givenA, givenB))
                .ToArray()
                .Select(x => x.Likeness)
                .Max();

            if (likeness >= Likeness.MaybeEqual)
            {
                return IndexAttributesCompareResult.MaybeEqual;
            }

            return IndexAttributesCompareResult.NotEqual;
        }

        private IndexAttributesCompareResult CompareSingleGiven(string nameA, string nameB, string givenA, string givenB)
        {
            var jr = new JaroWinkler();
            // Scores are sorted best first and tagged, so the checks below can tell which field
            // scored lower.
            var scores = new[]
                {
                    ("name", jr.Similarity(nameA, nameB)),
                    ("given", jr.Similarity(givenA, givenB)),
                }.OrderByDescending(x => x.Item2)
                .ToArray();

            // One field matches exactly, so the other field's score decides, with a
            // common-subsequence check on that field for scores above 0.5.
            if (scores[0].Item2 == 1)
            {
                if (scores[1].Item2 > 0.95)
                {
                    return IndexAttributesCompareResult.AlmostEqual;
                }

                if (scores[1].Item2 > 0.90)
                {
                    return IndexAttributesCompareResult.MaybeEqual;
                }

                if (scores[1].Item2 > 0.5 && scores[1].Item1 == "given")
                {
                    return StringCompareHelper.CompareByCommonSubstrings(givenA, givenB);
                }

                if (scores[1].Item2 > 0.5 && scores[1].Item1 == "name")
                {
                    return StringCompareHelper.CompareByCommonSubstrings(nameA, nameB);
                }

                return IndexAttributesCompareResult.NotEqual;
            }

            // Neither field is exact; both above 0.95 gives MaybeEqual.
            if (scores.Select(x => x.Item2).Min() > 0.95)
            {
                return IndexAttributesCompareResult.MaybeEqual;
            }

            // Both scores are above 0.7: the result is MaybeEqual if either field scores above
            // 0.95 or passes the common-subsequence check.
            if (scores.Select(x => x.Item2).Min() > 0.7)
            {
                var nameScore = scores.Where(x => x.Item1 == "name").Select(x => x.Item2).First();
                var givenScore = scores.Where(x => x.Item1 == "given").Select(x => x.Item2).First();

                var stringSimilarity =
                    nameScore > 0.95
                    || StringCompareHelper.CompareByCommonSubstrings(nameA, nameB).Likeness >= IndexAttributesCompareResult.MaybeEqual.Likeness;

                var givenSimilarity =
                    givenScore > 0.95
                    || StringCompareHelper.CompareByCommonSubstrings(givenA, givenB).Likeness >= IndexAttributesCompareResult.MaybeEqual.Likeness;

                var hasSimilarity = stringSimilarity || givenSimilarity;

                if (hasSimilarity)
                {
                    return IndexAttributesCompareResult.MaybeEqual;
                }

                return IndexAttributesCompareResult.NotEqual;
            }

            return IndexAttributesCompareResult.NotEqual;
        }

        /// <summary>
        /// Used when a given name is missing or blank, so even identical family names give only
        /// MaybeEqual.
        /// </summary>
        private IndexAttributesCompareResult CompareFamiliynameOnly(string nameA, string nameB)
        {
            var jr = new JaroWinkler();

            if (jr.Similarity(nameA, nameB) > 0.9)
            {
                return IndexAttributesCompareResult.MaybeEqual;
            }

            return IndexAttributesCompareResult.NotEqual;
        }
    }
}
