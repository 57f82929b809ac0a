/*
 * Lists the outcomes recorded when a care task is signed, mirroring the protobuf SigningCode enum.
 * None is zero, so a default-initialised value reads as None.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Care;

/// <summary>
/// Entspricht: hkpv.grpc.care_enums.SigningCode
/// </summary>
public enum SignCode
{
    [OriginalName("none")] None = 0,
    [OriginalName("done")] Done = 1,
    [OriginalName("not_possible")] NotPossible = 2,
    [OriginalName("not_required")] NotRequired = 3,
    [OriginalName("postpone")] Postpone = 4,
    [OriginalName("done_by_self")] DoneBySelf = 5,
    [OriginalName("done_by_other")] DoneByOther = 6,
    [OriginalName("not_welcomed")] NotWelcomed = 7,
}
