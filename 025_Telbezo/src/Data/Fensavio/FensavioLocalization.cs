/*
 * Turns Fensavio master data enum values into German display texts, with one Convert overload per
 * enum type, each a switch expression with a discard arm. The overloads share no state and may be
 * called in any order. Which overload runs depends on the argument's static enum type.
 */
namespace Telbezo.Data.Fensavio;

/// <summary>
/// German display texts of the Fensavio (VODAMEP) master data values; an undefined or unknown
/// value gives an empty text.
/// </summary>
public static class FensavioLocalization
{
    /// <summary>
    /// The relational pattern compares underlying values, so any value numbered between L1 and L7
    /// matches, including undefined ones. The number shown is the integer behind the value, not a
    /// position: if L3 is backed by 3, the text is "Pflegestufe 3".
    /// </summary>
    public static string Convert(CareAllowance value) => value switch
    {
        >= CareAllowance.L1 and <= CareAllowance.L7 => $"Pflegestufe {(int)value}",
        CareAllowance.Any => "Pflegestufe beantragt",
        CareAllowance.Unknown => "Pflegestufe unbekannt",
        CareAllowance.None => "keine Pflegestufe",
        _ => string.Empty,
    };

    /// <summary>
    /// A member added to the enum without an arm here falls to the discard and shows no text, so
    /// each new group needs its own arm.
    /// </summary>
    public static string Convert(MkkpDiagnosisGroup value) => value switch
    {
        MkkpDiagnosisGroup.OncologicalDisease => "Onkologische Erkrankung",
        MkkpDiagnosisGroup.Premature => "Frühgeburt",
        MkkpDiagnosisGroup.MetabolicDisease => "Stoffwechselerkrankung",
        MkkpDiagnosisGroup.NeurologicalDisease => "Neurologische Erkrankung",
        MkkpDiagnosisGroup.SurgicalCare => "Chirurgische Versorgung",
        MkkpDiagnosisGroup.HeartDisease => "Herzerkrankung",
        MkkpDiagnosisGroup.GeneticDisease => "Genetische Erkrankung",
        MkkpDiagnosisGroup.PalliativeCare1 => "Palliativversorgung 1",
        MkkpDiagnosisGroup.PalliativeCare2 => "Palliativversorgung 2",
        MkkpDiagnosisGroup.PalliativeCare3 => "Palliativversorgung 3",
        MkkpDiagnosisGroup.PalliativeCare4 => "Palliativversorgung 4",
        _ => string.Empty,
    };

    /// <summary>
    /// The "Sonstige" text here comes from the MKKP member and is separate from the VALMETRA one
    /// below, so each can change on its own.
    /// </summary>
    public static string Convert(MkkpReferrer value) => value switch
    {
        MkkpReferrer.LkhFeldkirchReferrer => "LKH Feldkirch",
        MkkpReferrer.KhDornbirnReferrer => "KH Dornbirn",
        MkkpReferrer.LkhBregenzReferrer => "LKH Bregenz",
        MkkpReferrer.PrivateSpecialistsReferrer => "Niedergelassene Fachärzte",
        MkkpReferrer.OtherMkkpReferrer => "Sonstige",
        _ => string.Empty,
    };

    /// <summary>
    /// The texts follow the member order of the enum, one arm per group.
    /// </summary>
    public static string Convert(ValmetraDiagnosisGroup value) => value switch
    {
        ValmetraDiagnosisGroup.DementiaDisease => "Demenzerkrankung",
        ValmetraDiagnosisGroup.AffectiveDisorder => "Affektive Störung",
        ValmetraDiagnosisGroup.SchizophreniaDelusionalDisorder => "Schizophrenie, wahnhafte Störung",
        ValmetraDiagnosisGroup.AnxietyAdjustmentObsessiveDisorder => "Angst-, Anpassungs- und Zwangsstörung",
        ValmetraDiagnosisGroup.DependenceIllnesse => "Abhängigkeitserkrankung",
        ValmetraDiagnosisGroup.NonOrganicSleepingDisorder => "Nichtorganische Schlafstörung",
        _ => string.Empty,
    };

    /// <summary>
    /// The nine referrers each have a fixed text. Any other value falls to the discard.
    /// </summary>
    public static string Convert(ValmetraReferrer value) => value switch
    {
        ValmetraReferrer.FamilyDoctorReferrer => "Hausarzt",
        ValmetraReferrer.MedicalSpecialistReferrer => "Facharzt",
        ValmetraReferrer.RelativesReferrer => "Angehörige",
        ValmetraReferrer.LkhRankweilReferrer => "LKH Rankweil",
        ValmetraReferrer.HomeHealthCareReferrer => "Hauskrankenpflege",
        ValmetraReferrer.CaseManagementReferrer => "Case Management",
        ValmetraReferrer.MobileCareServiceReferrer => "Mobiler Hilfsdienst",
        ValmetraReferrer.SelfReferrer => "Selbst",
        ValmetraReferrer.OtherValmetraReferrer => "Sonstige",
        _ => string.Empty,
    };
}
