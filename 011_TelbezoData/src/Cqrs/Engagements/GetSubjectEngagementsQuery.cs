namespace Telbezo.Data.Cqrs.Engagements;

/// <summary>
/// The hand-written half of GetSubjectEngagementsQuery: the engagements of a subject (or at a
/// client) in a period.
/// </summary>
public sealed partial class GetSubjectEngagementsQuery : IQueryMany<SubjectEngagement>
{
}

/// <summary>
/// The hand-written half of GetSubjectEngagementsOfSourceQuery: the engagements of the clients a
/// subject is engaged at.
/// </summary>
public sealed partial class GetSubjectEngagementsOfSourceQuery : IQueryMany<SubjectEngagement>
{
}

/// <summary>
/// The hand-written half of GetSubjectToursQuery: the tours of subjects in a period, one result
/// per subject and day.
/// </summary>
public sealed partial class GetSubjectToursQuery : IQueryMany<GetSubjectToursResult>
{
}

/// <summary>
/// Sets the note of one engagement (008 SubjectTourFinderViewModel).
/// </summary>
public sealed partial class SetSubjectEngagementNoteCommand : ICmd
{
}
