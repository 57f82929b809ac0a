/*
 * Adapts IFido2Generator to the Fido2 library by packing its arguments into the library's
 * parameter objects. First it creates assertion options for a challenge, then it verifies the
 * authenticator's answer against the stored public key and signature counter.
 */
using Fido2NetLib;
using Fido2NetLib.Objects;
using Telbezo.Identity.Login;

namespace Telbezo.Identity.IdSrv.Services;

/// <summary>IFido2Generator over the Fido2 library configured in Program (AddFido2).</summary>
public class Fido2Generator(IFido2 fido2) : IFido2Generator
{
    /// <summary>
    /// An empty credential list gives options with no allowed credentials, which lets the
    /// authenticator offer a discoverable credential. The AppID extension is sent only when appId
    /// is given.
    /// </summary>
    public AssertionOptions GetAssertionOptions(IReadOnlyList<byte[]> credentialIds, UserVerificationRequirement userVerification, string? appId = null) =>
        fido2.GetAssertionOptions(new GetAssertionOptionsParams
        {
            AllowedCredentials = credentialIds.Select(x => new PublicKeyCredentialDescriptor(x)).ToArray(),
            UserVerification = userVerification,
            Extensions = string.IsNullOrEmpty(appId) ? null : new AuthenticationExtensionsClientInputs { AppID = appId },
        });

    /// <summary>
    /// With an empty userHandle, any user handle in the answer is accepted. Otherwise the answer's
    /// user handle must match byte for byte.
    /// </summary>
    public Task<VerifyAssertionResult> MakeAssertionAsync(AuthenticatorAssertionRawResponse response, AssertionOptions options, byte[] storedPublicKey, uint storedCounter, byte[] userHandle) =>
        fido2.MakeAssertionAsync(new MakeAssertionParams
        {
            AssertionResponse = response,
            OriginalOptions = options,
            StoredPublicKey = storedPublicKey,
            StoredSignatureCounter = storedCounter,
            IsUserHandleOwnerOfCredentialIdCallback = (args, _) => Task.FromResult(userHandle.Length == 0 || args.UserHandle.AsSpan().SequenceEqual(userHandle)),
        });
}
