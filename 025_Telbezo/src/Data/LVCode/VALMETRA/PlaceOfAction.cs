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

    // the names the data-collector controls (002, 031) use; PS ("please select") is the unchosen place
    PS = UndefinedPlace,
    Residence = ResidencePlace,
    Hospital = LkhRankweilPlace,
    Clinic = LkhRankweilPlace,
    Base = BasePlace,
    Station = BasePlace,
    MedicalPractice = MedicalOrinationPlace,
    DoctorsOffice = MedicalOrinationPlace,
    Other = OtherPlace
}
