namespace Telbezo.Data.Cqrs.Care;

/// <summary>
/// The hand-written half of GetSigningSubjectQuery: the signing data of subjects for a period.
/// </summary>
public sealed partial class GetSigningSubjectQuery : IQuery<GetSigningSubjectResponse>
{
}

/// <summary>
/// The crash test of the signing-subject query: answered like GetSigningSubjectQuery, or by the error it raises.
/// </summary>
public sealed partial class GetSigningSubjectCrashTestQuery : IQuery<GetSigningSubjectResponse>
{
}

public sealed partial class ClearSigningSubjectCacheCommand : ICmd;
