namespace Telbezo.Data.Cqrs.Subjects;

/// <summary>
/// The subjects of a tenant and provider that are like the given name and address (006
/// SearchSubjectViewModel, 008 SubjectTourFinderViewModel).
/// </summary>
public sealed partial class SubjectSearchQuery : IQueryMany<SubjectSearchResult>;
