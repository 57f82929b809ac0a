using System;
using Telbezo.Identity.Legacy.Exceptions;
using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.Legacy.Commands;

/// <summary>
/// Represents a command to set a typed secret's value to a subject.
/// </summary>
public record SetSecretCommand(string Id, string Type, string Value) {
	/// <summary>
	/// Gets the identifier of the subject to which the secret will be set.
	/// </summary>
	public string Id { get; init; } = Id;

	/// <summary>
	/// Gets the type of the secret to set to the subject.
	/// </summary>
	public string Type { get; init; } = Type;

	/// <summary>
	/// Gets the value of the secret to set to the subject.
	/// </summary>
	public string Value { get; init; } = Value;
}
