using Google.Protobuf.Reflection;

namespace Telbezo.Data.Fensavio;

/// <summary>
/// Zero means no referrer was set; OtherValmetraReferrer = 9 is the explicit catch-all, so the two are
/// not interchangeable.
/// </summary>
public enum ValmetraReferrer
{
    [OriginalName("UNDEFINED_VALMETRA_REFERRER")]
    UndefinedValmetraReferrer = 0,

    [OriginalName("FAMILY_DOCTOR_REFERRER")]
    FamilyDoctorReferrer = 1,

    [OriginalName("MEDICAL_SPECIALIST_REFERRER")]
    MedicalSpecialistReferrer = 2,

    [OriginalName("RELATIVES_REFERRER")] RelativesReferrer = 3,

    [OriginalName("LKH_RANKWEIL_REFERRER")]
    LkhRankweilReferrer = 4,

    [OriginalName("HOME_HEALTH_CARE_REFERRER")]
    HomeHealthCareReferrer = 5,

    [OriginalName("CASE_MANAGEMENT_REFERRER")]
    CaseManagementReferrer = 6,

    [OriginalName("MOBILE_CARE_SERVICE_REFERRER")]
    MobileCareServiceReferrer = 7,

    [OriginalName("SELF_REFERRER")] SelfReferrer = 8,

    [OriginalName("OTHER_VALMETRA_REFERRER")] OtherValmetraReferrer = 9
}
