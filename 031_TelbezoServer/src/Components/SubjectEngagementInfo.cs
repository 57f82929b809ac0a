/*
 * Holds one subject's engagement details as plain settable properties with no logic; the import
 * supplies the SubjectTourType type.
 */
using Telbezo.Data.Cqrs.Engagements;

namespace Telbezo.Server.Components;

public class SubjectEngagementInfo {
    public Guid SubjectId { get; set; }
    /// <summary>
    /// Non-nullable but has no initializer, so it stays null until a caller assigns it.
    /// </summary>
    public string Name { get; set; }
    public string? Note { get; set; }
    public string? Todo { get; set; }
    public string? Address { get; set; }
    public string? Badge { get; set; }
    public string? Information { get; set; }
    public SubjectTourType SubjectTourType { get; set; }
    public string? Absence { get; set; }
    /// <summary>
    /// Nothing here keeps this consistent with HasNewNotes; callers set each flag.
    /// </summary>
    public bool HasNotes { get; set; }
    public bool HasNewNotes { get; set; }
}    
