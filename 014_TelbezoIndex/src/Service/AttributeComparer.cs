/*
 * Combines several attribute comparers into one verdict on whether two index records match. Each
 * strategy compares the same request, results equal to Undefined are dropped, and the rest are
 * keyed by strategy type. If every remaining result is Equal, or each is Equal or AlmostEqual,
 * that verdict is returned directly. Otherwise a weighted average of their likenesses picks
 * AlmostEqual, MaybeEqual or NotEqual.
 */
namespace Telbezo.Index.Service
{
    using System.Collections.Generic;
    using System.Linq;

    using Telbezo.Index.Service.Model;

    public class AttributeComparer : IAttributeComparer
    {
        /// <summary>
        /// Results are keyed by the strategy's type, so each class can appear only once here or
        /// ToDictionary would throw.
        /// </summary>
        private readonly IAttributeComparer[] _strategies;

        public AttributeComparer()
        {
            _strategies = new[]
            {
                new SsnComparer() as IAttributeComparer,
                new NameComparer(),
                new StreetComparer(),
                new CityComparer(),
            };
        }

        public IndexAttributesCompareResult Compare(IndexAttributesCompareRequest request)
        {
            var results = _strategies
                .Select(x => new { Type = x.GetType(), Result =  x.Compare(request) })
                .Where(x => !IndexAttributesCompareResult.Undefined.Equals(x.Result))
                .ToDictionary(x => x.Type, x => x.Result);

            // No strategy had data on both sides, so nothing can be said.
            if (!results.Any())
            {
                return IndexAttributesCompareResult.Undefined;
            }

            if (results.All(x => x.Value.Likeness == Likeness.Equal))
            {
                return IndexAttributesCompareResult.Equal;
            }

            if (results.All(x => x.Value.Likeness == Likeness.Equal
                                  || x.Value.Likeness == Likeness.AlmostEqual))
            {
                return IndexAttributesCompareResult.AlmostEqual;
            }

            var likenessWeight = new Dictionary<Likeness, double>
            {
                { Likeness.Equal, 1 },
                { Likeness.AlmostEqual, 0.6 },
                { Likeness.MaybeEqual, 0.4 },
                { Likeness.NotEqual, -1 },
                { Likeness.Undefined, 0 },
            };

            // Entries carrying Likeness.Undefined are left out, so they neither add weight nor
            // count toward the divisor.
            var likenessArray = results
                .Where(x => (x.Value?.Likeness ?? Likeness.Undefined) != Likeness.Undefined)
                .Select(x => x.Value.Likeness)
                .ToArray();

            // Mean of the weights. For example, Equal, Equal, MaybeEqual gives (1+1+0.4)/3 = 0.8
            // and so AlmostEqual, while Equal, MaybeEqual, NotEqual gives 0.4/3 ≈ 0.13 and so
            // NotEqual. If no entries remain, 0/0 yields NaN, both checks below fail and NotEqual
            // is returned.
            var score = likenessArray.Select(x => likenessWeight[x]).Sum() / likenessArray.Length;

            if (score >= 0.6)
            {
                return IndexAttributesCompareResult.AlmostEqual;
            }

            if (score >= 0.4)
            {
                return IndexAttributesCompareResult.MaybeEqual;
            }

            return IndexAttributesCompareResult.NotEqual;
        }
    }
}
