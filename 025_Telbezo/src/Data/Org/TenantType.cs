/*
 * Protobuf-mapped tenant kinds HKP, MKKP, VALMETRA and PH, with zero as Unspecified.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Org;

public enum TenantType
{
    [OriginalName("TENANT_TYPE_UNSPECIFIED")]
    Unspecified = 0,

    [OriginalName("HKP")] Hkp = 1,

    [OriginalName("MKKP")] Mkkp = 2,

    [OriginalName("VALMETRA")] Valmetra = 3,

    [OriginalName("PH")] Ph = 4
}
