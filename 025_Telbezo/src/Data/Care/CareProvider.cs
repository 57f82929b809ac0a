/*
 * Lists the kinds of care provider and mirrors a protobuf enum. Each member carries its proto
 * name, and its number is fixed to match that enum.
 */
namespace Telbezo.Data.Care;

/// <summary>
/// Entspricht: hkpv.grpc.care_enums.CareProvider
/// </summary>
public enum CareProvider
{
    [Google.Protobuf.Reflection.OriginalNameAttribute("CARE_PROVIDER_UNSPECIFIED")] Unspecified = 0,
    [Google.Protobuf.Reflection.OriginalNameAttribute("CARE_PROVIDER_MOHI")] Mohi = 1,
    [Google.Protobuf.Reflection.OriginalNameAttribute("CARE_PROVIDER_24_H")] _24H = 2,
    [Google.Protobuf.Reflection.OriginalNameAttribute("CARE_PROVIDER_RELATIVE")] Relative = 3,
}
