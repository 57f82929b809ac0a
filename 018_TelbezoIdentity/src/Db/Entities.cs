/*
 * Defines the entity classes of the identity database and the mapping between numeric ids and
 * letter ids. Users reach tenants and roles through the join classes UserTenant and UserRole, and
 * own their U2F and FIDO2 devices through UserId. DeviceIdStrategy converts numbers to bijective
 * base-26 letters and back, and User, U2FDevice and Fido2Device wrap it; FIDO2 ids get a leading
 * "#". PredicateE builds expression trees that Entity Framework can turn into SQL, while
 * PredicateF compiles the same test for objects in memory.
 */
using System.Linq.Expressions;

namespace Telbezo.Identity.Db;

/// <summary>
/// A person of the identity database. Outside the database a user is named by letters
/// (IntToLetters), e.g. 1 = "a", 26 = "z", 27 = "aa".
/// </summary>
public class User
{
    public int Id { get; set; }
    public string? UserName { get; set; }
    /// <summary>
    /// Lowered in memory with the current culture; TdIdentityDbContext ignores it, so it has no
    /// column and can't be used in a database query.
    /// </summary>
    public string? UserName_Lower => UserName?.ToLower();
    public string? FamilyName { get; set; }
    public string? GivenName { get; set; }
    public DateTime? BirthDate { get; set; }
    public string? PasswordHash { get; set; }
    public string? ExternalReference { get; set; }
    public string? Qualification { get; set; }
    public string? Gbr { get; set; }
    /// <summary>Comma-separated public ids (first 12 characters) of the user's YubiKeys.</summary>
    public string? Yubikey { get; set; }
    public string? TOTPKey { get; set; }
    public List<UserTenant> Tenants { get; set; } = [];
    public List<UserRole> Roles { get; set; } = [];
    public List<U2FDevice> U2FDevices { get; set; } = [];
    public List<Fido2Device> Fido2Devices { get; set; } = [];

    public static string IntToLetters(int value) => DeviceIdStrategy.IntToLetters(value);

    /// <summary>-1 when the text is empty or holds anything but the letters a to z.</summary>
    public static int LetterToInt(string? text) => DeviceIdStrategy.LettersToInt(text);

    public static Expression<Func<User, bool>> PredicateE(string id)
    {
        // The letters are converted once, outside the lambda, so the expression only compares Id
        // with a captured number; an id that isn't letters becomes -1.
        var i = LetterToInt(id);
        return x => x.Id == i;
    }

    /// <summary>
    /// Compiles the expression anew on each call.
    /// </summary>
    public static Func<User, bool> PredicateF(string id) => PredicateE(id).Compile();
}

public class Tenant
{
    public int Id { get; set; }
    public string? Name { get; set; }
    /// <summary>Computed by the database from Name.</summary>
    public string? Name_Lower { get; private set; }
    public string? Features { get; set; }
    public string? Deployment { get; set; }
    /// <summary>A secondary (td45) tenant.</summary>
    public bool IsV { get; set; }

    /// <summary>
    /// Compares Name exactly as given, without lowering.
    /// </summary>
    public static Expression<Func<Tenant, bool>> PredicateE(string name) => x => x.Name == name;
}

public class UserTenant
{
    /// <summary>
    /// Together with TenantId it forms the key set in TdIdentityDbContext, so a user is linked to a
    /// given tenant at most once.
    /// </summary>
    public int UserId { get; set; }
    public User User { get; set; } = null!;
    public int TenantId { get; set; }
    public Tenant Tenant { get; set; } = null!;
}

public class Role
{
    public int Id { get; set; }
    public string Name { get; set; } = string.Empty;
}

public class UserRole
{
    /// <summary>
    /// UserId and RoleId form the key, so a user holds a given role at most once.
    /// </summary>
    public int UserId { get; set; }
    public User User { get; set; } = null!;
    public int RoleId { get; set; }
    public Role Role { get; set; } = null!;
}

public class Deployment
{
    public string Id { get; set; } = string.Empty;
    public string? Features { get; set; }
    public string? Endpoint { get; set; }
    public string? SquirrelUrl { get; set; }
    public string? PreferredDomain { get; set; }
}

public class ChangelogEntry
{
    public int Id { get; set; }
    public DateTime Date { get; set; }
    /// <summary>
    /// Type names the kind of change and Data holds its record as JSON, as with the command records
    /// in Telbezo.Identity.Db.Changelog.
    /// </summary>
    public string Type { get; set; } = string.Empty;
    public string Data { get; set; } = string.Empty;
    public int? ChangedById { get; set; }
    public int? UserId { get; set; }
}

public class UserIdentificationKey
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public string Key { get; set; } = string.Empty;
    public UserIdentificationKeyType Type { get; set; }
}

/// <summary>A U2F key; its id is its letters, e.g. "abc".</summary>
public class U2FDevice
{
    public int Id { get; set; }
    public int UserId { get; set; }
    [System.Text.Json.Serialization.JsonIgnore]
    public User? User { get; set; }
    public byte[] KeyHandle { get; set; } = [];
    public byte[] PublicKey { get; set; } = [];
    public byte[] AttestationCert { get; set; } = [];
    public string AppId { get; set; } = string.Empty;
    public int Counter { get; set; }
    public uint CounterDevice { get; set; }
    public DateTime Created { get; set; }
    public DateTime? Date { get; set; }
    /// <summary>
    /// Derived from Id and not stored, e.g. Id 28 gives "ab".
    /// </summary>
    public string DeviceId => IntToLetters(Id);

    public static string IntToLetters(int id) => DeviceIdStrategy.IntToLetters(id);
    public static int LetterToInt(string? deviceId) => DeviceIdStrategy.LetterToInt(deviceId);
}

/// <summary>A FIDO2 key; its id is "#" and its letters, e.g. "#abc".</summary>
public class Fido2Device
{
    public int Id { get; set; }
    public int UserId { get; set; }
    [System.Text.Json.Serialization.JsonIgnore]
    public User? User { get; set; }
    public Guid AaGuid { get; set; }
    public byte[] PublicKey { get; set; } = [];
    public byte[] UserHandle { get; set; } = [];
    public byte[] CredentialId { get; set; } = [];
    public uint SignatureCounter { get; set; }
    public DateTime Created { get; set; }
    public DateTime Last { get; set; }
    public string Rp { get; set; } = string.Empty;
    public bool ResidentKey { get; set; }
    public string Device { get; set; } = string.Empty;
    public string DeviceId => IntToLetters(Id);

    /// <summary>
    /// Id 28 gives "#ab"; an Id of 0 or less gives just "#".
    /// </summary>
    public static string IntToLetters(int id) => DeviceIdStrategy.Fido2Prefix + DeviceIdStrategy.IntToLetters(id);
    /// <summary>
    /// Accepts both "#ab" and "ab", since leading "#" characters are trimmed.
    /// </summary>
    public static int LetterToInt(string? deviceId) => DeviceIdStrategy.LetterToInt(deviceId);
}

/// <summary>
/// Device ids: U2F keys are plain letters ("abc"), FIDO2 keys carry the prefix "#" ("#abc").
/// </summary>
public static class DeviceIdStrategy
{
    public const string Fido2Prefix = "#";

    /// <summary>
    /// Null, empty, or letters that don't parse give Undefined: "#abc" is Fido2 and "abc" is U2f,
    /// while "#" and "##a" are Undefined, as only one prefix is removed here.
    /// </summary>
    public static DeviceType GetDeviceType(string? deviceId)
    {
        if (string.IsNullOrEmpty(deviceId)) return DeviceType.Undefined;
        var isFido2 = deviceId.StartsWith(Fido2Prefix);
        if (LettersToInt(isFido2 ? deviceId[Fido2Prefix.Length..] : deviceId) < 0) return DeviceType.Undefined;
        return isFido2 ? DeviceType.Fido2 : DeviceType.U2f;
    }

    /// <summary>Leading "#" are ignored, so "#abc" and "abc" give the same number.</summary>
    public static int LetterToInt(string? deviceId) => LettersToInt(deviceId?.TrimStart('#'));

    public static string IntToLetters(int value)
    {
        var result = string.Empty;
        // Bijective base 26 with digits a to z and no zero digit: 28 gives (27 % 26) = 1, so 'b',
        // then v = 27 / 26 = 1 gives 'a', making "ab"; values of 0 or less give an empty string.
        for (var v = value; v > 0; v = (v - 1) / 26)
            result = (char)('a' + (v - 1) % 26) + result;
        return result;
    }

    public static int LettersToInt(string? text)
    {
        // At most six letters: "zzzzzz" is 321272406, still within int, while seven letters could
        // overflow; ids above that come out of IntToLetters with seven letters and don't convert
        // back.
        if (string.IsNullOrEmpty(text) || text.Length > 6) return -1;
        var result = 0;
        // Lowered first, so "AB" and "ab" both give 1 * 26 + 2 = 28.
        foreach (var c in text.ToLowerInvariant())
        {
            if (c < 'a' || c > 'z') return -1;
            result = result * 26 + (c - 'a' + 1);
        }
        return result;
    }
}
