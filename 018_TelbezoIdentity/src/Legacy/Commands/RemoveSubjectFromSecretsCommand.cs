namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to remove all secrets from a subject.
/// </summary>
public record RemoveSubjectFromSecretsCommand(string SubjectId) {
	/// <summary>
	/// Gets the identifier of the subject whose secrets will be removed.
	/// </summary>
	public string SubjectId { get; init; } = SubjectId;
}
