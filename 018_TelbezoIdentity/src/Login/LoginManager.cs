/*
 * Signs users in over several requests against the identity database. TryToSignIn checks user
 * name, password and tenant, and either writes the session cookie at once or returns the pending
 * second-factor result from the analyser. The Start methods put assertion options into the
 * session, and FidoAuthenticateUser reads them back and removes them. OtpAuthenticateUser checks
 * codes directly. Both second-factor paths end in SignInAfterSecondFactor, which reads a pending
 * result stored under SessionResult (this class reads and removes that key but never writes it),
 * before SignIn builds the claims.
 */
using System.Globalization;
using System.Security.Claims;
using System.Text.Json;
using Fido2NetLib;
using Fido2NetLib.Objects;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using OtpNet;
using Telbezo.Identity.Db;
using Telbezo.Identity.IdSrv;
using Telbezo.Identity.IdSrv.Services;
using Telbezo.Identity.SecondFactor;
using Telbezo.Identity.Services;

namespace Telbezo.Identity.Login;

/// <summary>
/// Signs users of the identity database in (the wellatia login): password first, then, when the
/// user has one, a second factor (one-time code, YubiKey or security key). A successful sign-in
/// writes the "Cookies" session the authorization endpoint reads.
/// </summary>
public class LoginManager(
    TdIdentityDbContext dbContext,
    SecondFactorCapabilityAnalyser analyser,
    IFido2Generator fido2Generator,
    YubiKeyOTPValidator yubiKeyValidator,
    TenantIdProvider tenantIdProvider,
    FidoConfig fidoConfig,
    IHttpContextAccessor httpContextAccessor,
    ILogger<LoginManager> logger)
{
    /// <summary>
    /// Public so other code can store the pending second-factor result here;
    /// SignInAfterSecondFactor reads it as JSON of a RequiresSecondFactorLoginResult.
    /// </summary>
    public const string SessionResult = "Result";
    /// <summary>
    /// FIDO2 and U2F options are kept under separate keys, so a user with both kinds of key can
    /// answer with either.
    /// </summary>
    private const string SessionFido2Options = "fido2.assertionOptions";
    private const string SessionU2fOptions = "u2f.assertionOptions";
    /// <summary>
    /// The same text is returned for an unknown user name and for a wrong password, so the answer
    /// does not show which one failed.
    /// </summary>
    private const string WrongCredentials = "Anmeldung fehlgeschlagen. (Benutzername oder Kennwort falsch)";

    public async Task<LoginResult> TryToSignIn(HttpContext httpContext, string? clientId, LoginData data)
    {
        // The stored name is lowered inside the query and compared with UserName_Lower, so that
        // value must already be lower case: "Meier" matches an input lowered to "meier". LoadUser
        // also brings the tenants, roles and devices that the analyser and SignIn read.
        var user = await LoadUser(dbContext.Users.Where(x => x.UserName != null && x.UserName.ToLower() == data.UserName_Lower));
        if (user is null)
            return new FailedLoginResult(WrongCredentials);

        // Before a password is set, the user's number is the password (first login).
        var passwordOk = string.IsNullOrEmpty(user.PasswordHash)
            ? data.Password == user.Id.ToString(CultureInfo.InvariantCulture)
            : PasswordHash.ValidatePassword(data.Password, user.PasswordHash);
        if (!passwordOk)
            return new FailedLoginResult(WrongCredentials);

        // A tenant without a name counts as an empty string here.
        var tenants = user.Tenants.Select(x => x.Tenant.Name ?? string.Empty).ToArray();
        // If no tenant is given, the user's only tenant is taken. If one is given, it is matched
        // ignoring case and the stored spelling is used: tenants ["Nord", "Süd"] with "nord" give
        // "Nord", and with an empty input they give null.
        var tenant = string.IsNullOrEmpty(data.Tenant)
            ? (tenants.Length == 1 ? tenants[0] : null)
            : tenants.FirstOrDefault(x => string.Equals(x, data.Tenant, StringComparison.OrdinalIgnoreCase));
        if (tenant is null)
        {
            // With several tenants and none named, the caller is asked for one. A user with no
            // tenant, or a named tenant the user lacks, fails.
            if (tenants.Length > 1 && string.IsNullOrEmpty(data.Tenant))
                return new TenantRequiredLoginResult();
            return new FailedLoginResult("Kein Zugriff auf diesen Mandanten.");
        }

        // Null means the user has no second factor, so the password alone signs in with amr "pwd".
        // Otherwise the pending result goes back and nothing is signed in yet.
        var secondFactor = analyser.Analyse(user, tenant);
        if (secondFactor is not null)
            return secondFactor;

        return await SignIn(httpContext, user, tenant, "pwd");
    }

    /// <summary>
    /// Assertion options for the user's U2F and FIDO2 keys, as JSON (null where the user has no
    /// such key); both are kept in the session for the answer.
    /// </summary>
    public (string? u2f, string? fido2) StartFidoAuthentication(RequiresSecondFactorLoginResult request)
    {
        string? u2f = null, fido2 = null;
        // User verification is discouraged for keys of a known user, while the usernameless path
        // requires it.
        if (request.Fido2s.Length > 0)
            fido2 = StoreOptions(SessionFido2Options, fido2Generator.GetAssertionOptions(request.Fido2s.Select(x => x.CredentialId).ToArray(), UserVerificationRequirement.Discouraged));
        // U2F options are made only with a configured AppId; without one the user's U2F keys get
        // no options and u2f stays null.
        if (request.U2fs.Length > 0 && !string.IsNullOrEmpty(fidoConfig.AppId))
            u2f = StoreOptions(SessionU2fOptions, fido2Generator.GetAssertionOptions(request.U2fs.Select(x => x.KeyHandle).ToArray(), UserVerificationRequirement.Discouraged, fidoConfig.AppId));
        return (u2f, fido2);
    }

    /// <summary>Options for a sign-in with a discoverable key, without user name.</summary>
    public string StartUsernamelessAuthentication() =>
        StoreOptions(SessionFido2Options, fido2Generator.GetAssertionOptions([], UserVerificationRequirement.Required))!;

    /// <summary>
    /// Checks a key's answer. With subjectId 0 (no user name given) the key itself names the user.
    /// </summary>
    public async Task<LoginResult> FidoAuthenticateUser(HttpContext httpContext, string? clientId, int subjectId, AuthenticatorAssertionRawResponse response)
    {
        var session = httpContext.Session;
        var credentialId = response.RawId;
        // With subjectId 0, a FIDO2 key of any user matches, so the key decides who signs in;
        // otherwise the key must belong to subjectId.
        var fido2 = await dbContext.Fido2Devices.Where(x => x.CredentialId == credentialId && (subjectId == 0 || x.UserId == subjectId)).FirstOrDefaultAsync();
        // U2F keys are looked up only for a known subject and only when no FIDO2 key matched the
        // RawId.
        var u2f = fido2 is null && subjectId != 0
            ? await dbContext.U2FDevices.Where(x => x.KeyHandle == credentialId && x.UserId == subjectId).FirstOrDefaultAsync()
            : null;
        // Both entries are removed right after reading, so stored options serve one answer only
        // and a retry needs a new Start call.
        var json = session.GetString(u2f is null ? SessionFido2Options : SessionU2fOptions);
        session.Remove(SessionFido2Options);
        session.Remove(SessionU2fOptions);
        // Also fails when the session holds no options, e.g. when they were already used.
        if ((fido2 is null && u2f is null) || string.IsNullOrEmpty(json))
            return new FailedLoginResult("Dieser Token ist nicht registriert.");

        try
        {
            var options = AssertionOptions.FromJson(json);
            // A U2F key's stored key handle and public key are converted into the encoded public
            // key form that MakeAssertionAsync takes.
            var publicKey = fido2?.PublicKey ?? U2fConverterUtils.CreateFromU2fRegistrationData(u2f!.KeyHandle, u2f.PublicKey).Encode();
            // U2F keys pass their device counter and an empty user handle.
            var result = await fido2Generator.MakeAssertionAsync(response, options, publicKey, fido2?.SignatureCounter ?? u2f!.CounterDevice, fido2?.UserHandle ?? []);
            // The returned sign count is stored so the next assertion is checked against it; U2F
            // keys also count their uses in Counter.
            if (fido2 is not null)
            {
                fido2.SignatureCounter = result.SignCount;
                fido2.Last = DateTime.Now;
            }
            else
            {
                u2f!.CounterDevice = result.SignCount;
                u2f.Counter++;
                u2f.Date = DateTime.Now;
            }
            // Saving is inside the try, so a failed save also ends in the generic token failure.
            await dbContext.SaveChangesAsync();
        }
        catch (Exception e)
        {
            logger.LogWarning(e, "FidoAuthenticateUser");
            return new FailedLoginResult("Die Anmeldung mit dem Token ist fehlgeschlagen.");
        }

        // The user comes from the device row, not from subjectId; the amr is "hwk" for FIDO2 and
        // "u2f" for U2F.
        return await SignInAfterSecondFactor(httpContext, fido2?.UserId ?? u2f!.UserId, fido2 is not null ? "hwk" : "u2f");
    }

    /// <summary>
    /// A code of 12 characters and more is a YubiKey OTP (its first 12 characters are the key's
    /// public id); otherwise a TOTP code of the user's key.
    /// </summary>
    public async Task<LoginResult> OtpAuthenticateUser(HttpContext httpContext, string? clientId, int subjectId, string otp)
    {
        // No includes are needed: only Yubikey and TOTPKey are read.
        var user = await dbContext.Users.Where(x => x.Id == subjectId).FirstOrDefaultAsync();
        if (user is null)
            return new FailedLoginResult(WrongCredentials);

        otp = otp.Trim();
        bool ok;
        // Only a code longer than 12 characters counts as a YubiKey OTP: a 44-character OTP yields
        // its first 12 characters as public id, while a 6-digit code goes to TOTP.
        if (otp.Length > SecondFactorCapabilityAnalyser.YubiKeyPublicIdLength)
        {
            var publicId = otp[..SecondFactorCapabilityAnalyser.YubiKeyPublicIdLength];
            // The public id must be in the user's comma list (entries trimmed) before the OTP
            // validator is called at all.
            ok = (user.Yubikey ?? string.Empty).Split(',', StringSplitOptions.TrimEntries).Contains(publicId)
                 && await yubiKeyValidator.Validate(otp);
        }
        else
        {
            // The TOTP key is stored as Base32, and the RFC network-delay window also accepts the
            // code of one time step before or after.
            ok = !string.IsNullOrEmpty(user.TOTPKey)
                 && new Totp(Base32Encoding.ToBytes(user.TOTPKey)).VerifyTotp(otp, out _, VerificationWindow.RfcSpecifiedNetworkDelay);
        }

        if (!ok)
            return new FailedLoginResult("Der Code ist ungültig.");
        // YubiKey and TOTP codes both sign in with amr "otp".
        return await SignInAfterSecondFactor(httpContext, user.Id, "otp");
    }

    private async Task<LoginResult> SignInAfterSecondFactor(HttpContext httpContext, int userId, string method)
    {
        var json = httpContext.Session.GetString(SessionResult);
        // No pending result is normal after a usernameless key sign-in.
        var pending = string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize<RequiresSecondFactorLoginResult>(json);
        var user = await LoadUser(dbContext.Users.Where(x => x.Id == userId));
        if (user is null)
            return new FailedLoginResult(WrongCredentials);

        // A key without user name signs in to the user's only tenant.
        var tenant = pending?.SubjectId == userId ? pending.Tenant : user.Tenants.Select(x => x.Tenant.Name).SingleOrDefault();
        if (string.IsNullOrEmpty(tenant))
            return new FailedLoginResult("Kein Zugriff auf diesen Mandanten.");
        // The pending result is removed only once a tenant is settled, so it stays after a failure
        // here.
        httpContext.Session.Remove(SessionResult);
        return await SignIn(httpContext, user, tenant, method);
    }

    private async Task<SucceededLoginResult> SignIn(HttpContext httpContext, User user, string tenant, string method)
    {
        // Trim drops the stray space when a name part is missing, e.g. "Meier" alone.
        var name = $"{user.FamilyName} {user.GivenName}".Trim();
        // A new session id per sign-in, sent both as "sid" and as "id".
        var sid = $"{Guid.NewGuid()}";
        var claims = new List<Claim>
        {
            new("sub", user.Id.ToString(CultureInfo.InvariantCulture)),
            new("name", name),
            new("given_name", user.GivenName ?? string.Empty),
            new("family_name", user.FamilyName ?? string.Empty),
            new("ltenant", tenant),
            new("amr", method),
            new("sid", sid),
            new("id", sid),
            new("auth_time", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture), ClaimValueTypes.Integer64),
        };
        // "tenantid" is added only when the provider knows a number for the tenant.
        if (tenantIdProvider.GetTenantId(tenant) is int tenantId)
            claims.Add(new Claim("tenantid", tenantId.ToString(CultureInfo.InvariantCulture)));
        // All tenants and roles of the user are listed; "ltenant" alone names the chosen tenant.
        claims.AddRange(user.Tenants.Select(x => new Claim("tenant", x.Tenant.Name ?? string.Empty)));
        claims.AddRange(user.Roles.Select(x => new Claim("role", x.Role.Name)));
        // A tenant without a deployment joins the "production" deployment; the endpoint claim is
        // added only when one is found.
        var endpoint = await dbContext.Tenants.Where(x => x.Name == tenant)
            .Join(dbContext.Deployments, t => t.Deployment ?? "production", d => d.Id, (t, d) => d.Endpoint)
            .FirstOrDefaultAsync();
        if (!string.IsNullOrEmpty(endpoint))
            claims.Add(new Claim("endpoint", endpoint));

        // Claims with empty values are dropped, e.g. given_name of a user without one. "name" and
        // "role" are set as the name and role claim types.
        var identity = new ClaimsIdentity(claims.Where(x => !string.IsNullOrEmpty(x.Value)), "Cookies", "name", "role");
        await httpContext.SignInAsync("Cookies", new ClaimsPrincipal(identity));
        return new SucceededLoginResult(user.Id, name, user.UserName ?? string.Empty, method);
    }

    /// <summary>
    /// AsSplitQuery loads each included collection in its own query instead of one join multiplying
    /// the rows.
    /// </summary>
    private static Task<User?> LoadUser(IQueryable<User> query) =>
        query.Include(x => x.Tenants).ThenInclude(x => x.Tenant)
             .Include(x => x.Roles).ThenInclude(x => x.Role)
             .Include(x => x.U2FDevices)
             .Include(x => x.Fido2Devices)
             .AsSplitQuery()
             .FirstOrDefaultAsync();

    /// <summary>
    /// The options are stored only when a current HttpContext exists; the JSON is returned either
    /// way for the browser.
    /// </summary>
    private string? StoreOptions(string key, AssertionOptions options)
    {
        var json = options.ToJson();
        httpContextAccessor.HttpContext?.Session.SetString(key, json);
        return json;
    }
}
