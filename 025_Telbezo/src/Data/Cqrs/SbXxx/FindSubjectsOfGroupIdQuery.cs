using Telbezo.Data.Cqrs.SubjectGroups;

namespace Telbezo.Data.Cqrs.SbXxx;

/// <summary>
/// The members of a group (optionally with an attribute and a period); callers read SubjectId.
/// </summary>
public sealed partial class FindSubjectsOfGroupIdQuery : IQueryMany<SubjectOfGroupResult>;
