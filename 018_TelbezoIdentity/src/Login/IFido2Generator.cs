using Fido2NetLib;
using Fido2NetLib.Objects;

namespace Telbezo.Identity.Login;

/// <summary>Makes and checks FIDO2 assertions (sign-in with a security key).</summary>
public interface IFido2Generator
{
    /// <summary>
    /// Options for the browser. No credential ids ask for a discoverable key (sign-in without user
    /// name); an appId lets old U2F keys answer.
    /// </summary>
    AssertionOptions GetAssertionOptions(IReadOnlyList<byte[]> credentialIds, UserVerificationRequirement userVerification, string? appId = null);

    Task<VerifyAssertionResult> MakeAssertionAsync(AuthenticatorAssertionRawResponse response, AssertionOptions options, byte[] storedPublicKey, uint storedCounter, byte[] userHandle);
}
