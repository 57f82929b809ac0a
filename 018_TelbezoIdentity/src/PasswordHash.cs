/*
 * Creates and checks salted PBKDF2-SHA256 password hashes. ValidatePassword reads the iteration
 * count, salt and hash length from the stored string, so hashes made with other counts or sizes
 * still verify.
 */
using System.Security.Cryptography;

namespace Telbezo.Identity;

/// <summary>
/// Salted PBKDF2 (SHA-256) password hashes, stored as "iterations:salt:hash" (base64 parts).
/// </summary>
public static class PasswordHash
{
    /// <summary>
    /// Affects only new hashes; stored ones carry their own count.
    /// </summary>
    private const int Iterations = 100_000;
    private const int SaltBytes = 16;
    private const int HashBytes = 32;

    public static string CreateHash(string password)
    {
        var salt = RandomNumberGenerator.GetBytes(SaltBytes);
        var hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, HashBytes);
        return $"{Iterations}:{Convert.ToBase64String(salt)}:{Convert.ToBase64String(hash)}";
    }

    /// <summary>False for a missing or malformed hash.</summary>
    public static bool ValidatePassword(string? password, string? correctHash)
    {
        var parts = correctHash?.Split(':');
        // Three parts and a positive count are required before any key is derived; "abc" or
        // "0:x:y" give false.
        if (password is null || parts is not { Length: 3 } || !int.TryParse(parts[0], out var iterations) || iterations <= 0)
            return false;
        try
        {
            var salt = Convert.FromBase64String(parts[1]);
            var expected = Convert.FromBase64String(parts[2]);
            var actual = Rfc2898DeriveBytes.Pbkdf2(password, salt, iterations, HashAlgorithmName.SHA256, expected.Length);
            // The comparison takes the same time however many leading bytes match.
            return CryptographicOperations.FixedTimeEquals(actual, expected);
        }
        catch (FormatException)
        {
            return false;
        }
    }
}
