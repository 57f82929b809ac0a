/*
 * Protobuf-mapped VALMETRA diagnosis groups numbered 1 to 6: dementia, affective, schizophrenia
 * and delusional, anxiety and adjustment, dependence, and non-organic sleep disorders. Zero is
 * undefined.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Fensavio;

public enum ValmetraDiagnosisGroup
{
    [OriginalName("UNDEFINED_VALMETRA_DIAGNOSIS_GROUP")]
    UndefinedValmetraDiagnosisGroup = 0,

    [OriginalName("DEMENTIA_DISEASE")] DementiaDisease = 1,

    [OriginalName("AFFECTIVE_DISORDER")] AffectiveDisorder = 2,

    [OriginalName("SCHIZOPHRENIA_DELUSIONAL_DISORDER")]
    SchizophreniaDelusionalDisorder = 3,

    [OriginalName("ANXIETY_ADJUSTMENT_OBSESSIVE_DISORDER")]
    AnxietyAdjustmentObsessiveDisorder = 4,

    [OriginalName("DEPENDENCE_ILLNESSE")] DependenceIllnesse = 5,

    [OriginalName("NON_ORGANIC_SLEEPING_DISORDER")]
    NonOrganicSleepingDisorder = 6
}
