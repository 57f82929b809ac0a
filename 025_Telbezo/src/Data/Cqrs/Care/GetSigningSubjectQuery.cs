namespace Telbezo.Data.Cqrs.Care;

/// <summary>
/// The hand-written half of GetSigningSubjectQuery: the signing data of subjects for a period.
/// </summary>
public sealed partial class GetSigningSubjectQuery : IQuery<GetSigningSubjectResponse>
{
}

public sealed partial class ClearSigningSubjectCacheCommand : ICmd;

/// <summary>
/// Answered with the ids of the subjects engaged in the period at the group, branch or owner.
/// </summary>
public sealed partial class GetEngagementsSubjectIdsQuery : IQueryMany<Uid>;
