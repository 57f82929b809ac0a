/*
 * Pairs a subject id with one found device, either U2F or FIDO2, and leaves the other slot null.
 */
namespace Telbezo.Identity.Legacy.Model;

public record DeviceSearchResult(string SubjectId, U2FDevice? U2fDevice, Fido2Device? Fido2Device) {
    /// <summary>
    /// The overload is chosen by the static type of the device argument.
    /// </summary>
    public static DeviceSearchResult Create(string subjectId, U2FDevice device) {
        return new DeviceSearchResult(subjectId, device, null);
    }

    public static DeviceSearchResult Create(string subjectId, Fido2Device device) {
        return new DeviceSearchResult(subjectId, null, device);
    }
}
