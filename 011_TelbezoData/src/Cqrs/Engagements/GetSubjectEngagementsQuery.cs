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
/// The tours of the subjects in the period: for each, the subjects engaged at.
/// </summary>
public sealed partial class GetSubjectToursQuery : IQueryMany<GetSubjectToursResult>;

public sealed partial class SetSubjectEngagementNoteCommand : ICmd;

public sealed partial class SubjectEngagement
{
    /// <summary>
    /// Span and timing as one short line (e.g. "30 Mo"), as EngagementEngaged shows them.
    /// </summary>
    public string Info => ((Span != 0 ? Span.ToString() : "") + " " + Timing).Trim();
}
