namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to remove all claims of a subject.
/// </summary>
public record RemoveSubjectFromClaimsCommand(string SubjectId) {
	/// <summary>
	/// Gets the identifier of the subject whose claims will be removed.
	/// </summary>
	public string SubjectId { get; init; } = SubjectId;
}
