/*
 * Immutable record with value equality, holding a name, two codes and an optional address.
 */
namespace Telbezo.Medi;

/// <summary>
/// Street and City default to empty strings, so callers can omit them.
/// </summary>
public record Gda(string Name, string Oid, string Gnv, string Street = "", string City = "");
