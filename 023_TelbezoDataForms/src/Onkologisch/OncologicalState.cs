/*
 * Three-state oncological flag where 0 means undefined, so both yes and no are explicit values.
 */
namespace Telbezo.Data.Forms.Onkologisch
{
public enum OncologicalState
{
[Google.Protobuf.Reflection.OriginalName("ONCOLOGICAL_STATE_UNDEFINED")]
Undefined = 0,
[Google.Protobuf.Reflection.OriginalName("IS_ONCOLOGICAL")]
IsOncological = 1,
[Google.Protobuf.Reflection.OriginalName("NOT_IS_ONCOLOGICAL")]
NotIsOncological = 2,
}
}
