/*
 * Lists staff qualification levels and mirrors the protobuf Qualification enum. Each member is
 * tagged with its proto name.
 */
namespace Telbezo.Data.Care;

/// <summary>
/// Entspricht: hkpv.grpc.care_enums.Qualification
/// </summary>
public enum Qualification
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("QUALIFICATION_UNSPECIFIED")] Unspecified = 0,
    /// <summary>
    /// The numbers are set by hand and skip 1, 6 and 7, so existing members must keep their values.
    /// </summary>
    [Google.Protobuf.Reflection.OriginalNameAttribute("QUALIFICATION_PA")] Pa = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("QUALIFICATION_PA_DEL")] PaDel = 3,
    [Google.Protobuf.Reflection.OriginalNameAttribute("QUALIFICATION_PFA")] Pfa = 4,
    [Google.Protobuf.Reflection.OriginalNameAttribute("QUALIFICATION_PFA_DEL")] PfaDel = 5,
    [Google.Protobuf.Reflection.OriginalNameAttribute("QUALIFICATION_DGKP")] Dgkp = 8,
}
