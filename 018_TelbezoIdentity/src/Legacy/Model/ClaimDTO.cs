/*
 * Carries one claim as a pair of type and value strings.
 */
namespace Telbezo.Identity.Legacy.Model;

public record ClaimDTO(string Type, string Value);
