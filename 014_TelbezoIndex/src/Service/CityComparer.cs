/*
 * Judges whether two records share a location from their postcode and city. Both sides are
 * lowercased, and a side with neither value makes the result Undefined. An exact match on both
 * values is Equal. Otherwise the count of missing values decides whether one field is compared
 * alone, the result is simply MaybeEqual, or the city's Jaro-Winkler score and the postcodes'
 * numeric distance are combined.
 */
namespace Telbezo.Index.Service
{
    using System;
    using System.Linq;

    using F23.StringSimilarity;

    using Telbezo.Index.Service.Model;

    public class CityComparer : IAttributeComparer
    {
        public IndexAttributesCompareResult Compare(IndexAttributesCompareRequest request)
        {
            // GetAttribute returns empty rather than null, so ToLower needs no guard; lowercasing
            // makes every comparison below case-insensitive.
            var postCodeA = request.SideA.GetAttribute(AttributeType.Postcode).ToLower();
            var postCodeB = request.SideB.GetAttribute(AttributeType.Postcode).ToLower();
            var cityA = request.SideA.GetAttribute(AttributeType.City).ToLower();
            var cityB = request.SideB.GetAttribute(AttributeType.City).ToLower();

            // ingen sier noe om postnr
            if (postCodeA == string.Empty && cityA == string.Empty)
            {
                return IndexAttributesCompareResult.Undefined;
            }

            // ingen sier noe om postnr
            if (postCodeB == string.Empty && cityB == string.Empty)
            {
                return IndexAttributesCompareResult.Undefined;
            }

            // This also catches sides missing the same field, e.g. "0150 " against "0150 ".
            if (postCodeA + " " + cityA == postCodeB + " " + cityB)
            {
                return IndexAttributesCompareResult.Equal;
            }

            // The early returns leave at least one value per side, so this is 0, 1 or 2.
            var undefined = new[] { postCodeA, postCodeB, cityA, cityB }.Count(x => x == string.Empty);

            if (undefined == 1)
            {
                // An empty value never equals a present one, so only the field present on both
                // sides can match here. For example, "0150"/"" against "0150"/"oslo" is Equal.
                if (postCodeA == postCodeB || cityA == cityB)
                {
                    return IndexAttributesCompareResult.Equal;
                }

                // Both cities are present, so the missing value is a postcode and the cities are
                // compared fuzzily.
                if (cityA != string.Empty && cityB != string.Empty)
                {
                    return new IndexAttributesCompareResult { Likeness = CityLikeness(cityA, cityB) };
                }

                // A city is missing, so the postcodes are compared; this is Undefined when either
                // postcode is not a whole number.
                return new IndexAttributesCompareResult { Likeness = PostCodeLikeness(postCodeA, postCodeB) };
            }

            // One value is missing on each side, e.g. only a postcode on A and only a city on B,
            // or differing postcodes with no cities.
            if (undefined > 1)
            {
                return IndexAttributesCompareResult.MaybeEqual;
            }

            // All four values are present, but at least one pair differs.
            var cityLikeness = CityLikeness(cityA, cityB);
            var postCodeLikeness = PostCodeLikeness(postCodeA, postCodeB);

            // The weaker of the two likenesses wins, unless the postcode likeness is Undefined, in
            // which case the city likeness is used. This relies on the Likeness enum ordering,
            // where a lower value means less alike.
            return
                new IndexAttributesCompareResult
                {
                    Likeness = postCodeLikeness == Likeness.Undefined || cityLikeness < postCodeLikeness ? cityLikeness : postCodeLikeness,
                };
        }

        /// <summary>
        /// Identical cities score 1 and give AlmostEqual, not Equal; they only reach here on the
        /// final path, where the postcodes differ.
        /// </summary>
        private Likeness CityLikeness(string cityA, string cityB)
        {
            var jr = new JaroWinkler();
            var jw = jr.Similarity(cityA, cityB);

            if (jw >= 0.98)
            {
                return Likeness.AlmostEqual;
            }

            if (jw >= 0.95)
            {
                return Likeness.MaybeEqual;
            }

            return Likeness.NotEqual;
        }

        /// <summary>
        /// Compares postcodes as numbers, so leading zeros do not matter. "0150" against "0158"
        /// differs by 8 and is AlmostEqual; against "0165" it differs by 15 and is MaybeEqual.
        /// </summary>
        private Likeness PostCodeLikeness(string pcA, string pcB)
        {
            if (!int.TryParse(pcA.Trim(), out var pca))
            {
                return Likeness.Undefined;
            }

            if (!int.TryParse(pcB.Trim(), out var pcb))
            {
                return Likeness.Undefined;
            }

            if (pca == pcb)
            {
                return Likeness.Equal;
            }

            if (Math.Abs(pca - pcb) < 10)
            {
                return Likeness.AlmostEqual;
            }

            if (Math.Abs(pca - pcb) < 20)
            {
                return Likeness.MaybeEqual;
            }

            return Likeness.NotEqual;
        }
    }
}
