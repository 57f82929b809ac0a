/*
 * Carries a device id with its unsigned counter and an optional date.
 */
namespace Telbezo.Identity.Legacy.Model;

public record DeviceCounterDTO(string DeviceID, uint Counter, DateTime? Date);
