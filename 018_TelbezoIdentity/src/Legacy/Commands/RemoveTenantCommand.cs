namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to remove a tenant based on its unique identifier.
/// </summary>
public record RemoveTenantCommand(string Id) {
	/// <summary>
	/// Gets the unique identifier of the tenant to be removed.
	/// </summary>
	public string Id { get; init; } = Id;
}
