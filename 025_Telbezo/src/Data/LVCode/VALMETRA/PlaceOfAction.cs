namespace Telbezo.Data.LVCode.VALMETRA;

/// <summary>
/// Not protobuf-mapped; the numbers are stored as they stand, so keep them fixed.
/// </summary>
public enum PlaceOfAction
{
    UndefinedPlace = 0,
    ResidencePlace = 1,
    LkhRankweilPlace = 2,
    BasePlace = 3,
    MedicalOrinationPlace = 4,
    OtherPlace = 5
}
