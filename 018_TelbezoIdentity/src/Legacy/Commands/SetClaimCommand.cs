namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to set a typed claim's value to a subject.
/// </summary>
public record SetClaimCommand(string Id, string Type, string Value) {
	/// <summary>
	/// Gets the identifier of the subject to which the claim will be set.
	/// </summary>
	public string Id { get; init; } = Id;

	/// <summary>
	/// Gets the type of the claim to set to the subject.
	/// </summary>
	public string Type { get; init; } = Type;

	/// <summary>
	/// Gets the value of the claim to set to the subject.
	/// </summary>
	public string Value { get; init; } = Value;
}
