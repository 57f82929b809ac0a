/*
 * Sends a YubiKey OTP to the validation server as a GET request with id, nonce and otp. When a
 * SecretKey is set, the request carries an HMAC-SHA1 signature h. The reply lines are parsed into
 * key/value pairs, and the check requires an OK status, the same otp and nonce, and a matching
 * signature over the other fields. Every error, including a timeout or a malformed reply, is
 * logged and returns false.
 */
using System.Security.Cryptography;
using System.Text;

namespace Telbezo.Identity.IdSrv.Services;

/// <summary>Section "Yubikey": the YubiCloud API client id and key, and the verify URL.</summary>
public class YubiKeyConfig
{
    public string ClientId { get; set; } = string.Empty;
    public string SecretKey { get; set; } = string.Empty;
    public string Url { get; set; } = "https://api.yubico.com/wsapi/2.0/verify";
}

/// <summary>
/// Checks a YubiKey one-time password with the Yubico validation protocol 2.0: the answer must be
/// status=OK, echo otp and nonce, and (with a SecretKey) carry a valid signature.
/// </summary>
public class YubiKeyOTPValidator(YubiKeyConfig config, ILogger<YubiKeyOTPValidator> logger)
{
    /// <summary>
    /// One static client is shared by all instances; the 10-second timeout throws, and the catch in
    /// Validate turns that into false.
    /// </summary>
    private static readonly HttpClient HttpClient = new() { Timeout = TimeSpan.FromSeconds(10) };

    public async Task<bool> Validate(string otp)
    {
        // No request is sent without a client id or when the OTP is shorter than 32 or longer than
        // 48 characters.
        if (string.IsNullOrEmpty(config.ClientId) || otp.Length is < 32 or > 48)
            return false;
        // 16 random bytes give 32 lowercase hex characters. Because the server must echo the
        // nonce, a reply is tied to this request.
        var nonce = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        // Ordinal sorting puts the keys in the order the signature is computed over: id, nonce,
        // otp.
        var query = Sign(new SortedDictionary<string, string>(StringComparer.Ordinal) { ["id"] = config.ClientId, ["nonce"] = nonce, ["otp"] = otp });
        try
        {
            var text = await HttpClient.GetStringAsync($"{config.Url}?{query}");
            // Each line is split only at its first '=', so base64 values keep their padding:
            // "h=ab==" gives key h and value ab==. A duplicate key makes ToDictionary throw, which
            // leads to false.
            var answer = text.Split('\n', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
                             .Select(x => x.Split('=', 2)).Where(x => x.Length == 2)
                             .ToDictionary(x => x[0], x => x[1]);
            // The reply signature covers every returned field except h, in ordinal key order.
            var signed = new SortedDictionary<string, string>(answer.Where(x => x.Key != "h").ToDictionary(), StringComparer.Ordinal);
            var signatureOk = string.IsNullOrEmpty(config.SecretKey) || answer.GetValueOrDefault("h") == Signature(signed);
            var ok = answer.GetValueOrDefault("status") == "OK" && answer.GetValueOrDefault("otp") == otp && answer.GetValueOrDefault("nonce") == nonce && signatureOk;
            if (!ok) logger.LogInformation("YubiKey OTP rejected: {status}", answer.GetValueOrDefault("status"));
            return ok;
        }
        catch (Exception e)
        {
            logger.LogWarning(e, "YubiKey OTP validation failed");
            return false;
        }
    }

    private string Sign(SortedDictionary<string, string> values)
    {
        // In the query, values are URL-escaped, while Signature signs the unescaped key=value
        // pairs.
        var query = string.Join('&', values.Select(x => $"{x.Key}={Uri.EscapeDataString(x.Value)}"));
        return string.IsNullOrEmpty(config.SecretKey) ? query : $"{query}&h={Uri.EscapeDataString(Signature(values))}";
    }

    private string Signature(SortedDictionary<string, string> values)
    {
        var text = string.Join('&', values.Select(x => $"{x.Key}={x.Value}"));
        // SecretKey is the base64 API key; its decoded bytes are the HMAC key.
        return Convert.ToBase64String(HMACSHA1.HashData(Convert.FromBase64String(config.SecretKey), Encoding.UTF8.GetBytes(text)));
    }
}
