/*
 * Runs FIDO2 security-key registration in two steps and moves or deletes a user's stored tokens.
 * GetFido2GetAttestationOptions builds credential-creation options for a user, caches them in
 * memory under a fresh GUID for five minutes, and returns that id with the options JSON.
 * RegisterFido2Credentials takes the authenticator's response and that id, finds the cached
 * options, has the Fido2 library verify the response, then saves the new device and writes a
 * changelog command through the base class's Persist. MoveToken and DeleteToken validate the
 * request first, then branch on the device type decoded from the token id.
 */
using Fido2NetLib;
using Fido2NetLib.Objects;
using FluentValidation.Results;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Primitives;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using Telbezo.Identity.Db;
using Telbezo.Identity.Db.Changelog;
using Telbezo.Identity.Interfaces;
using Telbezo.Identity.Models;
using Telbezo.Identity.Validators;
using Fido2Device = Telbezo.Identity.Db.Fido2Device;
using User = Telbezo.Identity.Db.User;

namespace Telbezo.Identity.Services;

public class FidoDataService : DataServiceBase, IFidoDataService
{
    private IFido2 _fido2;
    /// <summary>
    /// Shared between the two registration steps: entries written by GetFido2GetAttestationOptions
    /// are read back by RegisterFido2Credentials using the attestation id.
    /// </summary>
    private readonly IMemoryCache _memoryCache;

    public FidoDataService(TdIdentityDbContext dbContext, IFido2 fido2, IMemoryCache memoryCache) : base(dbContext)
    {
        _fido2 = fido2;
        _memoryCache = memoryCache;
    }

    /// <summary>
    /// Each expected failure returns a SimpleReply with Success false rather than throwing. Checks
    /// run in order: user exists, response deserializes, transports allow USB or NFC, then cached
    /// options match the user.
    /// </summary>
    public async Task<SimpleReply> RegisterFido2Credentials(RegisterCredentialRequest request, ClaimsPrincipal principal)
    {
        try
        {
            var dbUser = await dbContext.Users
                .Include(x => x.Fido2Devices)
                .FirstOrDefaultAsync(User.PredicateE(request.UserId), CancellationToken.None);
            if (dbUser == null)
                return new SimpleReply
                {
                    Success = false,
                    ErrorMsg = "Nutzer konnte nicht gefunden werden!"
                };

            var authenticatorAttestationRawResponse =
                JsonSerializer.Deserialize<AuthenticatorAttestationRawResponse>(request.TokenResponseRaw);
            if (authenticatorAttestationRawResponse == null)
                return new SimpleReply
                    { Success = false, ErrorMsg = "Response konnte nicht deserialisiert werden!" };

            // When the response reports no transports, this check is skipped. When it reports
            // some, at least one must be USB or NFC, so a response listing only "internal" and
            // "hybrid" is rejected.
            if (authenticatorAttestationRawResponse.Response.Transports != null)
                if (!authenticatorAttestationRawResponse.Response.Transports.Any(x =>
                        x == AuthenticatorTransport.Usb || x == AuthenticatorTransport.Nfc))
                    return new SimpleReply
                        { Success = false, ErrorMsg = "Token muss entweder USB oder NFC unterstützen!" };

            // The cached entry must exist and belong to the same user id as the request. Because
            // entries expire after five minutes, a response sent later fails here.
            if (!_memoryCache.TryGetValue(request.AttestationId, out AttestationOptionsStore? optionsStore) || optionsStore == null || optionsStore.UserId != request.UserId)
                return new SimpleReply
                {
                    Success = false,
                    ErrorMsg = "Keine Attestation Optionen gefunden!"
                };
            // Passed to the library as its uniqueness callback. It returns false when a device of
            // any user already has this credential id, not just one of the requesting user's.
            IsCredentialIdUniqueToUserAsyncDelegate isCredentialIdUniqueToUserAsyncDelegate = async (args, cancellationToken) =>
            {
                if (await dbContext.Fido2Devices.Where(x => x.CredentialId == args.CredentialId)
                        .AnyAsync(cancellationToken))
                    return false;
                return true;
            };
            var make =
                await _fido2.MakeNewCredentialAsync(new MakeNewCredentialParams
                {
                    AttestationResponse = authenticatorAttestationRawResponse,
                    OriginalOptions = optionsStore.AttestationOptions,
                    IsCredentialIdUniqueToUserCallback = isCredentialIdUniqueToUserAsyncDelegate
                }, CancellationToken.None);

            if (make != null)
            {
                // One timestamp is used so Created and Last start equal.
                var now = DateTime.Now;

                var device = new Fido2Device
                {
                    UserId = User.LetterToInt(request.UserId),
                    AaGuid = make.AaGuid,
                    PublicKey = make.PublicKey,
                    UserHandle = make.User.Id,
                    CredentialId = make.Id,
                    SignatureCounter = make.SignCount,
                    Created = now,
                    Last = now,
                    Rp = optionsStore.AttestationOptions.Rp.Id ?? string.Empty,

                    ResidentKey = optionsStore.AttestationOptions.AuthenticatorSelection.ResidentKey ==
                                 ResidentKeyRequirement.Required
                };
                dbUser.Fido2Devices.Add(device);

                // The changelog command is built only after this save. If the save throws, control
                // goes to the catch and no changelog entry is written.
                await dbContext.SaveChangesAsync();

                await Persist(new AddFido2DeviceCommand(device.DeviceId,
                        Telbezo.Identity.Db.Changelog.Fido2Device.Create(device.DeviceId, device.CredentialId, device.PublicKey,
                            device.UserHandle, device.Created, device.Rp)),
                    principal,
                    dbUser.Id);
            }

            return new SimpleReply
            {
                Success = true
            };
        }
        catch (Exception e)
        {
            // The exception is written to the console and its message is returned as ErrorMsg.
            Console.WriteLine(e);
            return new SimpleReply
            {
                Success = false,
                ErrorMsg = e.Message
            };
        }
    }

    public async Task<SimpleReply> MoveToken(MoveTokenRequest request, ClaimsPrincipal principal)
    {
        // Any validation failure is returned as the validator's combined text, and nothing is
        // changed.
        var validate = await new MoveTokenRequestValidator(dbContext).ValidateAsync(request);
        if (!validate.IsValid)
            return new SimpleReply { Success = false, ErrorMsg = validate.ToString() };
        switch (DeviceIdStrategy.GetDeviceType(request.TokenId))
        {
            case DeviceType.U2f:
            {
                // FirstAsync throws when no row matches. This method has no catch, so such an
                // exception reaches the caller.
                var u = await dbContext.U2FDevices.FirstAsync(x => x.Id == U2FDevice.LetterToInt(request.TokenId));
                // The previous owner is read before reassignment so the changelog command can
                // carry it in letter form. The new owner's numeric id is passed as the affected
                // user.
                var oldUserId = u.UserId;
                u.UserId = User.LetterToInt(request.UserId);
                await Persist(new MoveTokenCommand(request.TokenId, User.IntToLetters(oldUserId)),
                    principal,
                    User.LetterToInt(request.UserId));
                break;
            }
            case DeviceType.Fido2:
            {
                var d = await dbContext.Fido2Devices.FirstAsync(x => x.Id == Fido2Device.LetterToInt(request.TokenId));
                var oldUserId = d.UserId;
                d.UserId = User.LetterToInt(request.UserId);
                await Persist(new MoveTokenCommand(request.TokenId, User.IntToLetters(oldUserId)),
                principal,
                    User.LetterToInt(request.UserId));
                break;
            }
        }

        return new SimpleReply { Success = true };
    }

    public async Task<SimpleReply> DeleteToken(DeleteTokenRequest request, ClaimsPrincipal principal)
    {
        var validate = await new DeleteTokenRequestValidator(dbContext).ValidateAsync(request);
        if (!validate.IsValid)
            return new SimpleReply { Success = false, ErrorMsg = validate.ToString() };
        // Both device collections are loaded so the matching device can be removed from the user's
        // navigation collection below.
        var u = await dbContext.Users
            .Include(user => user.U2FDevices)
            .Include(x => x.Fido2Devices)
            .FirstAsync(User.PredicateE(request.UserId));
        switch (DeviceIdStrategy.GetDeviceType(request.TokenId))
        {
            case DeviceType.U2f:
            {
                var u2FDevice = u.U2FDevices.First(x => x.Id == U2FDevice.LetterToInt(request.TokenId));
                u.U2FDevices.Remove(u2FDevice);
                await Persist(new RemoveDeviceCommand(request.TokenId), principal, u.Id);
                break;
            }
            case DeviceType.Fido2:
            {
                var u2FDevice = u.Fido2Devices.First(x => x.Id == Fido2Device.LetterToInt(request.TokenId));
                u.Fido2Devices.Remove(u2FDevice);
                await Persist(new RemoveDeviceCommand(request.TokenId), principal, u.Id);
                break;
            }
            default:
                // Any device type other than U2F or Fido2 returns a failure and persists nothing.
                return new SimpleReply { Success = false, ErrorMsg = "Unbekannter Token Typ!" };
        }

        return new SimpleReply { Success = true };
    }

    /// <summary>
    /// Returns Success false with no options when the user is missing or any exception occurs.
    /// </summary>
    public async Task<GetAttestationOptionsReply> GetFido2GetAttestationOptions(
        GetAttestationOptionsRequest request)
    {
        try
        {
            var user = await dbContext.Users.Include(x => x.Fido2Devices)
                .FirstOrDefaultAsync(User.PredicateE(request.UserId)); //Get user account

            if (user == null)
                return new GetAttestationOptionsReply { Success = false };
            // Family name comes first. With a family name of "Muster" and a null given name,
            // Concat gives "Muster " and Trim gives "Muster".
            var displayName = string.Concat(user.FamilyName, " ", user.GivenName).Trim();
            // A 64-byte random user handle is generated. It is drawn again until no stored device
            // already uses it.
            var userId = new byte[64];
            do
            {
                RandomNumberGenerator.Fill(userId);
            } while (await dbContext.Fido2Devices
                         .Where(x => x.UserHandle == userId)
                         .AnyAsync());
            var fidoUser = new Fido2User
            {
                Id = userId,
                Name = displayName,
                DisplayName = displayName
            };
            // Credential ids this user already owns are sent as excluded credentials so the
            // authenticator does not register a second credential for the account. A device is
            // kept only if its owner has no role named "U2FTokenDepot".
            var existingKeys = await dbContext.Fido2Devices
                .Where(x => x.UserId == User.LetterToInt(request.UserId))
                .Where(x => x.User.Roles.All(r => r.Role.Name != "U2FTokenDepot")) //Dont include U2F virtual devices
                .Select(x => x.CredentialId)
                .ToListAsync();
            
            var existingCredentials = existingKeys
                .Select(x => new PublicKeyCredentialDescriptor(x))
                .ToList();

            AuthenticatorSelection authenticatorSelection;
            // Both profiles ask for a cross-platform authenticator. The non-discoverable profile
            // discourages user verification and resident keys, while the discoverable profile
            // requires both.
            if (!request.ResidentKey) //Non-Discoverable
            {
                authenticatorSelection = new AuthenticatorSelection()
                {
                    UserVerification = UserVerificationRequirement.Discouraged,
                    AuthenticatorAttachment = AuthenticatorAttachment.CrossPlatform,
                    ResidentKey = ResidentKeyRequirement.Discouraged,
                };
            }
            else //Discoverable
            {
                authenticatorSelection = new AuthenticatorSelection()
                {
                    UserVerification = UserVerificationRequirement.Required,
                    AuthenticatorAttachment = AuthenticatorAttachment.CrossPlatform,
                    ResidentKey = ResidentKeyRequirement.Required,
                };
            }
            
            var options =
                _fido2.RequestNewCredential(new RequestNewCredentialParams
                {
                    User = fidoUser,
                    ExcludeCredentials =  existingCredentials,
                    AttestationPreference = AttestationConveyancePreference.Indirect,
                    AuthenticatorSelection = authenticatorSelection,
                    Extensions = new AuthenticationExtensionsClientInputs() { CredProps = true } //Return Resident Key
                });
            // The hint steers browsers toward a roaming security key.
            options.Hints = [PublicKeyCredentialHint.SecurityKey];

            // The GUID key and its five-minute lifetime tie this options set to one later
            // RegisterFido2Credentials call for the same user id.
            var attestationId = $"{Guid.NewGuid()}";
            _memoryCache.Set(attestationId, new AttestationOptionsStore(options)
            {
                UserId = request.UserId
            }, TimeSpan.FromMinutes(5));

            return new GetAttestationOptionsReply
            {
                Success = true,
                OptionsJson = options.ToJson(),
                AttestationId = attestationId
            };
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }

        return new GetAttestationOptionsReply { Success = false };
    }

    /// <summary>
    /// Cache entry that pairs the issued options with the user they were issued for. UserId starts
    /// empty and is set through the object initializer when the entry is cached.
    /// </summary>
    private class AttestationOptionsStore
    {
        public AttestationOptionsStore(CredentialCreateOptions attestationOptions)
        {
            UserId = string.Empty;
            AttestationOptions = attestationOptions;
        }

        public string UserId { get; set; }
        public CredentialCreateOptions AttestationOptions { get; set; }
    }
}
