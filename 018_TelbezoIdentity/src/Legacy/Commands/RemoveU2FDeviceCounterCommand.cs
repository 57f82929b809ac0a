namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to remove the counter of a U2F or FIDO2 security key.
/// </summary>
public record RemoveU2FDeviceCounterCommand(string DeviceId) {
	/// <summary>
	/// Gets the identifier of the U2F or FIDO2 device whose counter will be removed.
	/// </summary>
	public string DeviceId { get; init; } = DeviceId;
}
