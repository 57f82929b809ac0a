namespace Telbezo.Identity.Services;

/// <summary>
/// Section "Fido": the relying party id and allowed origins of security-key sign-ins (else taken
/// from Hosting:Domain), the U2F app id for old keys, and a PIN handed to key registrations.
/// </summary>
public class FidoConfig
{
    public string RpId { get; set; } = string.Empty;
    public string[] Origins { get; set; } = [];
    public string AppId { get; set; } = string.Empty;
    public string DefaultPin { get; set; } = string.Empty;
}
