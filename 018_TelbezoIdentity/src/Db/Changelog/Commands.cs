using System.Text.Json.Serialization;

namespace Telbezo.Identity.Db.Changelog;

// What the identity data services record in the changelog: one record per kind of change, stored
// as JSON with its type name.

public record AddRoleToUserCommand(int RoleId, string RoleName);

public record RemoveRoleFromUserCommand(int RoleId, string RoleName);

public record UpdateUserPropertyCommand(string Property, string? Value);

/// <summary>The secret's value itself is not written to the changelog.</summary>
public record UpdateUserSecretCommand(string Type, [property: JsonIgnore] string? Value);

public record AddUserToTenantCommand(int TenantId, string? TenantName);

public record RemoveUserFromTenantCommand(int TenantId, string? TenantName);

public record RemoveUserCommand(int UserId);

public record ResetPasswordCommand(string UserId);

public record SetPasswordCommand(string UserId);

public record AddFido2DeviceCommand(string DeviceId, Fido2Device Device);

public record MoveTokenCommand(string TokenId, string FromUserId);

public record RemoveDeviceCommand(string DeviceId);

/// <summary>The public parts of a FIDO2 key as written to the changelog (base64).</summary>
public record Fido2Device(string DeviceId, string CredentialId, string PublicKey, string UserHandle, DateTime Created, string Rp)
{
    public static Fido2Device Create(string deviceId, byte[] credentialId, byte[] publicKey, byte[] userHandle, DateTime created, string rp) =>
        new(deviceId, Convert.ToBase64String(credentialId), Convert.ToBase64String(publicKey), Convert.ToBase64String(userHandle), created, rp);
}
