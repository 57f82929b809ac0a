/*
 * Immutable record bundling an Id, a claim Type and a Value to set.
 */
namespace Telbezo.Identity.Legacy.Commands;

public record SetTenantsClaimCommand(string Id, string Type, string Value);
