using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to add a U2F or a FIDO2 security key to a subject.
/// </summary>
public record AddU2FDeviceCommand(string Id, U2FDevice Device) {
	/// <summary>
	/// Gets the identifier of the subject to which the U2F or FIDO2 security key will be added.
	/// </summary>
	public string Id { get; init; } = Id;

	/// <summary>
	/// Gets the U2F or FIDO2 device data to be added to the subject.
	/// </summary>
	public U2FDevice Device { get; init; } = Device;
}
