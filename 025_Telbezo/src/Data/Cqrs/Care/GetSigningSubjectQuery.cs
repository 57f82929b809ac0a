namespace Telbezo.Data.Cqrs.Care;

/// <summary>
/// The hand-written half of GetSigningSubjectQuery: the signing data of subjects for a period.
/// </summary>
public sealed partial class GetSigningSubjectQuery : IQuery<GetSigningSubjectResponse>
{
}
