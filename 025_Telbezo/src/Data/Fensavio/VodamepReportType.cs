/*
 * Protobuf-mapped report types; Hkpv, Mkkp and Valmetra use the same numbers 1 to 3 as those
 * TenantType members.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Fensavio;

public enum VodamepReportType
{
    [OriginalName("VODAMEPREPORTTYPE_UNSPECIFIED")]
    Unspecified = 0,

    [OriginalName("HKPV")] Hkpv = 1,

    [OriginalName("MKKP")] Mkkp = 2,

    [OriginalName("VALMETRA")] Valmetra = 3
}
