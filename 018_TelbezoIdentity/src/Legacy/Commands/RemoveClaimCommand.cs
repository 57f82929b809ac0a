namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to remove a typed claim from a subject.
/// </summary>
public record RemoveClaimCommand(string Id, string Type, string Value) {
	/// <summary>
	/// Gets the identifier of the subject from which the claim will be removed.
	/// </summary>
	public string Id { get; init; } = Id;

	/// <summary>
	/// Gets the type of the claim to remove from the subject.
	/// </summary>
	public string Type { get; init; } = Type;

	/// <summary>
	/// Gets the value of the claim to remove from the subject.
	/// </summary>
	public string Value { get; init; } = Value;
}
