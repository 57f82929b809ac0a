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
    OtherPlace = 5,
    // the names the web data collectors (031 DCPds, DCValmetraV1/V2) use for the same places
    Residence = ResidencePlace,
    Hospital = LkhRankweilPlace,
    Base = BasePlace,
    Station = BasePlace,
    MedicalPractice = MedicalOrinationPlace,
    DoctorsOffice = MedicalOrinationPlace,
    Other = OtherPlace
}
