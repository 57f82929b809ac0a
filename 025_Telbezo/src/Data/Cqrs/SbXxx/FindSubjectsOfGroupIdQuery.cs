namespace Telbezo.Data.Cqrs.SbXxx;

/// <summary>
/// The subjects of the attribute (client, employee) in the group during the period.
/// </summary>
public sealed partial class FindSubjectsOfGroupIdQuery : IQueryMany<FindSubjectResult>;
