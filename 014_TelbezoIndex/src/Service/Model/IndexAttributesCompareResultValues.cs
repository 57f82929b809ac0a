namespace Telbezo.Index.Service.Model
{
    /// <summary>
    /// The fixed verdicts the comparers hand back, one per Likeness. The message itself is generated
    /// in Telbezo.Common from protos/index/index_messages.proto, so they stand here as static
    /// extension members. Each call gives a fresh message, so a caller cannot change a shared one.
    /// </summary>
    public static class IndexAttributesCompareResultValues
    {
        extension(IndexAttributesCompareResult)
        {
            public static IndexAttributesCompareResult Undefined => new() { Likeness = Likeness.Undefined };

            public static IndexAttributesCompareResult NotEqual => new() { Likeness = Likeness.NotEqual };

            public static IndexAttributesCompareResult MaybeEqual => new() { Likeness = Likeness.MaybeEqual };

            public static IndexAttributesCompareResult AlmostEqual => new() { Likeness = Likeness.AlmostEqual };

            public static IndexAttributesCompareResult Equal => new() { Likeness = Likeness.Equal };
        }
    }
}
