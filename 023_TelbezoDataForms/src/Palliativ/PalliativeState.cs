/*
 * Three-state palliative flag: 0 is undefined, so an unset field never reads as a yes or a no.
 */
namespace Telbezo.Data.Forms.Palliativ
{
public enum PalliativeState
{
[Google.Protobuf.Reflection.OriginalName("PALLIATIVE_STATE_UNDEFINED")]
Undefined = 0,
[Google.Protobuf.Reflection.OriginalName("IS_PALLIATIVE")]
IsPalliative = 1,
[Google.Protobuf.Reflection.OriginalName("NOT_IS_PALLIATIVE")]
NotIsPalliative = 2,
}
}
