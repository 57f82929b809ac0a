/*
 * Protobuf-mapped MKKP diagnosis groups, with zero as undefined.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Fensavio;

public enum MkkpDiagnosisGroup
{
    [OriginalName("UNDEFINED_MKKP_DIAGNOSIS_GROUP")]
    UndefinedMkkpDiagnosisGroup = 0,

    [OriginalName("ONCOLOGICAL_DISEASE")] OncologicalDisease = 1,

    [OriginalName("PREMATURE")] Premature = 2,

    [OriginalName("METABOLIC_DISEASE")] MetabolicDisease = 3,

    [OriginalName("NEUROLOGICAL_DISEASE")] NeurologicalDisease = 4,

    [OriginalName("SURGICAL_CARE")] SurgicalCare = 5,

    [OriginalName("HEART_DISEASE")] HeartDisease = 6,

    [OriginalName("GENETIC_DISEASE")] GeneticDisease = 7,

    /// <summary>
    /// The palliative groups are numbered 8 to 11, so the value is not the suffix: PalliativeCare1
    /// is 8 and PalliativeCare4 is 11. Code that derives the suffix from the value must subtract 7.
    /// </summary>
    [OriginalName("PALLIATIVE_CARE1")] PalliativeCare1 = 8,

    [OriginalName("PALLIATIVE_CARE2")] PalliativeCare2 = 9,

    [OriginalName("PALLIATIVE_CARE3")] PalliativeCare3 = 10,

    [OriginalName("PALLIATIVE_CARE4")] PalliativeCare4 = 11
}
