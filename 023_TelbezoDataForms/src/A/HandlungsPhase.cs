/*
 * Lists the phases of a wound-care action, from preparation through wet phase, debridement, edge
 * protection, filler and cover to therapy and skin care, with 0 for an unset phase; each
 * OriginalName keeps the mixed-case schema spelling that protobuf's JSON form uses for the value.
 */
namespace Telbezo.Data.Forms.A
{
public enum HandlungsPhase
{
[Google.Protobuf.Reflection.OriginalName("HANDLUNGS_PHASE_UNSPECIFIED")]
Unspecified = 0,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Vorbereitung")]
WundeVorbereitung = 1,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Nassphase")]
WundeNassphase = 2,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Debridement")]
WundeDebridement = 3,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Wundrandschutz")]
WundeWundrandschutz = 4,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Wundfueller")]
WundeWundfueller = 5,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Wundabdeckung")]
WundeWundabdeckung = 6,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Sonstiges")]
WundeSonstiges = 7,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Therapie")]
WundeTherapie = 8,
[Google.Protobuf.Reflection.OriginalName("WUNDE_Hautpflege")]
WundeHautpflege = 9,
}
}
