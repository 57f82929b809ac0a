/*
 * Protobuf-mapped match grades rising from NotEqual at 1 to Equal at 4, with zero as Undefined.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.Subjects;

public enum Likeness
{
    [OriginalName("LIKENESS_UNDEFINED")] Undefined = 0,
    [OriginalName("NOT_EQUAL")] NotEqual = 1,
    [OriginalName("MAYBE_EQUAL")] MaybeEqual = 2,
    [OriginalName("ALMOST_EQUAL")] AlmostEqual = 3,
    [OriginalName("EQUAL")] Equal = 4
}
