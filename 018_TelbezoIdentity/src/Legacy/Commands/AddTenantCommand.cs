using Telbezo.Identity.Legacy.Exceptions;
using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to add a tenant.
/// </summary>
public record AddTenantCommand(string Id) {
	/// <summary>
	/// Gets the identifier of the tenant to add.
	/// </summary>
	public string Id { get; init; } = Id;
}
