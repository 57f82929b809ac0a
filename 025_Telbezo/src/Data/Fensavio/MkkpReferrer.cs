/*
 * Protobuf-mapped MKKP referrer sources: three named hospitals, private specialists, and
 * OtherMkkpReferrer 5 as the catch-all. Zero UndefinedMkkpReferrer means no referrer was set.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Fensavio;

public enum MkkpReferrer
{
    [OriginalName("UNDEFINED_MKKP_REFERRER")]
    UndefinedMkkpReferrer = 0,

    [OriginalName("LKH_FELDKIRCH_REFERRER")]
    LkhFeldkirchReferrer = 1,

    [OriginalName("KH_DORNBIRN_REFERRER")] KhDornbirnReferrer = 2,

    [OriginalName("LKH_BREGENZ_REFERRER")] LkhBregenzReferrer = 3,

    [OriginalName("PRIVATE_SPECIALISTs_REFERRER")]
    PrivateSpecialistsReferrer = 4,

    [OriginalName("OTHER_MKKP_REFERRER")] OtherMkkpReferrer = 5
}
