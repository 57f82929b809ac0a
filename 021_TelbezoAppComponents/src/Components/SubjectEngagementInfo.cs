/*
 * Mutable data holder keyed by a Guid, carrying optional text fields, a tour type and two note
 * flags, with no validation.
 */
using Telbezo.Data.Cqrs.Engagements;

namespace Telbezo.AppComponents.Components;

public class SubjectEngagementInfo
{
    public Guid SubjectId { get; set; }

    public string? Name { get; set; }

    public string? Note { get; set; }

    public string? Todo { get; set; }

    public string? Address { get; set; }

    public string? Badge { get; set; }

    public string? Information { get; set; }

    public SubjectTourType SubjectTourType { get; set; }

    public string? Absence { get; set; }

    public bool HasNotes { get; set; }

    /// <summary>
    /// Set independently of HasNotes; nothing here keeps the two flags consistent.
    /// </summary>
    public bool HasNewNotes { get; set; }
}
