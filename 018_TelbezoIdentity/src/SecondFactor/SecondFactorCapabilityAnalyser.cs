using Telbezo.Identity.Db;
using Telbezo.Identity.Login;

namespace Telbezo.Identity.SecondFactor;

/// <summary>The browser a sign-in comes from, as far as its User-Agent tells.</summary>
public class ClientInfo
{
    public string OS { get; set; } = string.Empty;
    public string OS_Major { get; set; } = string.Empty;
    public string Device { get; set; } = string.Empty;
}

/// <summary>
/// Tells which second factors a user can answer with after the password: YubiKeys (public ids of
/// 12 characters in User.Yubikey), a TOTP key, U2F and FIDO2 keys. A user with none of them needs
/// no second factor.
/// </summary>
public class SecondFactorCapabilityAnalyser
{
    public const int YubiKeyPublicIdLength = 12;

    /// <summary>Null when the user has no second factor; the user's devices must be loaded.</summary>
    public RequiresSecondFactorLoginResult? Analyse(User user, string tenant)
    {
        var yubiKeys = (user.Yubikey ?? string.Empty)
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Where(x => x.Length == YubiKeyPublicIdLength)
            .Select(x => new YubiKeyFactor { Key = x })
            .ToArray();
        OtpFactor[] otps = string.IsNullOrEmpty(user.TOTPKey) ? [] : [new OtpFactor { Key = user.TOTPKey }];
        var u2fs = user.U2FDevices.ToArray();
        var fido2s = user.Fido2Devices.ToArray();

        if (yubiKeys.Length == 0 && otps.Length == 0 && u2fs.Length == 0 && fido2s.Length == 0)
            return null;

        var name = $"{user.FamilyName} {user.GivenName}".Trim();
        return new RequiresSecondFactorLoginResult(tenant, user.Id, name, user.UserName ?? string.Empty, yubiKeys, otps, u2fs, fido2s);
    }
}
