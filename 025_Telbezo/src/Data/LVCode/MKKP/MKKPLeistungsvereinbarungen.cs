namespace Telbezo.Data.LVCode.MKKP;

/// <summary>
/// This PlaceOfAction is the MKKP one declared below, not the VALMETRA enum of the same name.
/// </summary>
public interface IMKKPLeistungsvereinbarungen
{
    bool M1 { get; set; }
    bool M2 { get; set; }
    bool M3 { get; set; }
    bool M4 { get; set; }
    bool M5 { get; set; }
    bool M6 { get; set; }
    bool M7 { get; set; }
    bool M8 { get; set; }
    bool M9 { get; set; }
    PlaceOfAction PlaceOfAction { get; set; }
}

/// <summary>
/// Same name as the VALMETRA enum but different members and numbers; do not cast between them.
/// </summary>
public enum PlaceOfAction
{
    UndefinedPlace = 0,
    None = UndefinedPlace,
    ResidencePlace = 1,
    KindergartenPlace = 2,
    SchoolPlace = 3,
    OutpatientHospitalPlace = 4,
    LocalDoctorPlace = 5,
    OtherPlace = 6,

    // the names the data-collector controls (002, 031) use; PS ("please select") is the unchosen place
    PS = UndefinedPlace,
    Residence = ResidencePlace,
    Kindergarten = KindergartenPlace,
    School = SchoolPlace,
    Hospital = OutpatientHospitalPlace,
    Specialist = LocalDoctorPlace,
    Other = OtherPlace
}
