using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to move a U2F or FIDO2 device from one subject to another.
/// </summary>
public record MoveU2FDeviceCommand(string DeviceId, string FromSubjectId, string ToSubjectId) {
	/// <summary>
	/// Gets the identifier of the device to be moved.
	/// </summary>
	public string DeviceId { get; init; } = DeviceId;

	/// <summary>
	/// Gets the identifier of the subject from which the device will be moved.
	/// </summary>
	public string FromSubjectId { get; init; } = FromSubjectId;

	/// <summary>
	/// Gets the identifier of the subject to which the device will be moved.
	/// </summary>
	public string ToSubjectId { get; init; } = ToSubjectId;
}
