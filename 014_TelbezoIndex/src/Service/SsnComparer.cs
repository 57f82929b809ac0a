/*
 * Compares the Ssn attribute of both sides as exact strings: Undefined if either is missing,
 * otherwise Equal or NotEqual.
 */
namespace Telbezo.Index.Service
{
    using Telbezo.Index.Service.Model;

    public class SsnComparer : IAttributeComparer
    {
        public IndexAttributesCompareResult Compare(IndexAttributesCompareRequest request)
        {
            var a = request.SideA.GetAttribute(AttributeType.Ssn);

            if (string.IsNullOrEmpty(a))
            {
                return IndexAttributesCompareResult.Undefined;
            }

            var b = request.SideB.GetAttribute(AttributeType.Ssn);

            if (string.IsNullOrEmpty(b))
            {
                return IndexAttributesCompareResult.Undefined;
            }

            // No normalisation is done, so differing spacing or separators give NotEqual.
            if (a != b)
            {
                return IndexAttributesCompareResult.NotEqual;
            }

            return IndexAttributesCompareResult.Equal;
        }
    }
}
