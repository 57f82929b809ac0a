namespace Telbezo.Data.Cqrs.Care;

/// <summary>
/// The hand-written half of GetEngagementsSubjectIdsQuery: the ids of the subjects with
/// engagements in the period, of a group, a branch or one owner.
/// </summary>
public sealed partial class GetEngagementsSubjectIdsQuery : IQueryMany<Uid>
{
}

/// <summary>
/// Drops the cached signing data of a subject (after its pinned notes changed).
/// </summary>
public sealed partial class ClearSigningSubjectCacheCommand : ICmd
{
}

/// <summary>
/// Makes the server fail while reading signing data (the error page of the views tries it).
/// </summary>
public sealed partial class GetSigningSubjectCrashTestQuery : IQuery<GetSigningSubjectResponse>
{
}
