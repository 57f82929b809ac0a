/*
 * Protobuf-mapped previous-entry field selector; its only real member is Postcode 1.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Fensavio;

public enum VodamepPreviousEntryField
{
    [OriginalName("VODAMEP_PREVIOUS_ENTRY_FIELD_UNSPECIFIED")]
    Unspecified = 0,

    [OriginalName("POSTCODE")] Postcode = 1
}
