namespace Telbezo.Index.Service.Model
{
    /// <summary>
    /// Short forms the callers use to build an attribute and a compare request (the messages are
    /// generated in Telbezo.Common, so these stand here as static extension members).
    /// </summary>
    public static class IndexMessageFactories
    {
        extension(IndexAttribute)
        {
            public static IndexAttribute Create(AttributeType type, string value) => new() { Type = type, Value = value ?? string.Empty };
        }

        extension(IndexAttributesCompareRequest)
        {
            public static IndexAttributesCompareRequest Create(IEnumerable<IndexAttribute> sideA, IEnumerable<IndexAttribute> sideB)
            {
                var request = new IndexAttributesCompareRequest();
                request.SideA.Add(sideA);
                request.SideB.Add(sideB);
                return request;
            }
        }
    }
}
