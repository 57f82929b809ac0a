/*
 * Keys a token package by date and owner, storing an empty initial when none is given.
 */
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace Telbezo.Data.Scopes.Care;

public sealed partial class TokenPackageKey {
	public TokenPackageKey( LocalDate date, Uid ownerID, string? ownerInitial ) {
		Date = date;
		OwnerId = ownerID;
		OwnerInitial = ownerInitial ?? string.Empty;
	}
}
