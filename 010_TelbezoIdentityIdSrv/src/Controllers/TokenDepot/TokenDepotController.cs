/*
 * Anonymous FIDO2 registration flow that attaches a new security key to the single user holding
 * the "TempTokenDepot" role. MakeCredentialOptions must run first: it prunes that user's old
 * devices, draws a fresh random user handle, and stores the user id, the handle and the serialized
 * attestation options in the session. MakeCredential then reads those session values back, lets
 * Fido2 verify the attestation against the stored options, checks that the handle matches, and
 * saves a Fido2Device row. Failures come back as a normal response body whose Status is "error"
 * with a message, not as an HTTP error.
 */
using Fido2NetLib;
using Fido2NetLib.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Telbezo.Identity.Model;
using Telbezo.Identity.SecondFactor;

namespace Telbezo.Identity.IdSrv.Controllers.TokenDepot
{
    /// <summary>
    /// AllowAnonymous means the token depot user is never taken from the caller's login; it is
    /// looked up by role in MakeCredentialOptions.
    /// </summary>
    [AllowAnonymous, SecurityHeaders]
    public class TokenDepotController : Controller
    {


        private readonly IFido2 _fido2;
        private readonly TdIdentityDbContext _dbContext;
        private readonly Microsoft.Extensions.Logging.ILogger<TokenDepotController> _logger;

        public TokenDepotController(IFido2 fido2, TdIdentityDbContext dbContext, Microsoft.Extensions.Logging.ILogger<TokenDepotController> logger)
        {
            _fido2 = fido2;
            _dbContext = dbContext;
            _logger = logger;
        }

        [HttpGet]
        public IActionResult Index()
        {
            _logger.LogDebug("TokenDepotController.Index");
            return View();
        }

        [HttpPost, ValidateAntiForgeryToken]
        public async Task<CredentialCreateOptions> MakeCredentialOptions()
        {
            // Expects at most one user in the role; when none has it, SingleOrDefaultAsync yields
            // 0, which the next check treats as not found.
            int subjectId = await _dbContext.UserRoles.Where(x => x.Role.Name == "TempTokenDepot").Select(x => x.UserId).SingleOrDefaultAsync();

            if (subjectId == 0)
            {
                return new CredentialCreateOptions
                {
                    Status = "error",
                    ErrorMessage = "Es wurde kein passendes Tokendepot gefunden!",
                };
            }

            _logger.LogDebug($"MakeCredentialOptions {subjectId}");

            // The cutoff is midnight 14 days before today: a device created 15 days ago is
            // removed, while one created 14 days ago at noon is kept.
            var removeDevices = await _dbContext.Fido2Devices.Where(x => x.UserId == subjectId && x.Created < DateTime.Today.AddDays(-14)).ToArrayAsync();
            if (removeDevices.Any())
            {
                _logger.LogInformation($"Removing {removeDevices.Length} Devices");
                _dbContext.Fido2Devices.RemoveRange(removeDevices);
                await _dbContext.SaveChangesAsync();
            }

            try
            {
                // Draws 64 random bytes and repeats until no stored device already uses that
                // handle, so each registration gets a handle unique across all devices.
                byte[] userHandle = new byte[64];
                bool haveUserHandle;
                do
                {
                    System.Security.Cryptography.RandomNumberGenerator.Fill(userHandle);

                    haveUserHandle = await _dbContext.Fido2Devices.Where(x => x.UserHandle == userHandle).AnyAsync();
                } while (haveUserHandle);

                Fido2User user = new() { Id = userHandle };
                // These session values are what MakeCredential later checks the authenticator's
                // answer against; a session that never ran this action has no UserId there.
                HttpContext.Session.SetInt32("UserId", subjectId);
                HttpContext.Session.SetString("UserHandle", System.Convert.ToBase64String(userHandle));

                // Asks for a roaming authenticator without resident key and with user verification
                // discouraged.
                var authenticatorSelection = new AuthenticatorSelection
                {
                    RequireResidentKey = false,
                    UserVerification = UserVerificationRequirement.Discouraged,
                    AuthenticatorAttachment = AuthenticatorAttachment.CrossPlatform,
                };
                var exts = new AuthenticationExtensionsClientInputs()
                {
                    Extensions = true,
                };

                // No credentials are excluded; the list is deliberately empty.
                var existingKeys = new List<PublicKeyCredentialDescriptor>();

                var options = _fido2.RequestNewCredential(user, existingKeys, authenticatorSelection, AttestationConveyancePreference.Indirect, exts);
                // The full options are kept in the session because MakeNewCredentialAsync needs
                // the same challenge that was sent to the browser.
                HttpContext.Session.SetString("fido2.attestationOptions", options.ToJson());

                return options;
            }
            catch (Exception e)
            {
                return new CredentialCreateOptions { Status = "error", ErrorMessage = FormatException(e) };
            }
        }

        /// <summary>
        /// Response type that carries the Fido2 result fields plus the id of the device row created
        /// for it.
        /// </summary>
        public class CredentialMakeResultWithDeviceId : Fido2ResponseBase
        {
            public CredentialMakeResultWithDeviceId(Fido2.CredentialMakeResult credentialMakeResult, string deviceId)
            {
                Status = credentialMakeResult.Status;
                ErrorMessage = credentialMakeResult.ErrorMessage;
                Result = credentialMakeResult.Result;
                DeviceId = deviceId;
            }

            public AttestationVerificationSuccess Result { get; internal set; }

            public string DeviceId { get; set; }
        }

        [HttpPost]
        public async Task<JsonResult> MakeCredential([FromBody] AuthenticatorAttestationRawResponse attestationResponse)
        {
            _logger.LogDebug("MakeCredential");

            try
            {
                // Depends on the session written by MakeCredentialOptions; with no stored options,
                // FromJson is handed null and the catch turns any exception into an error result.
                var jsonOptions = HttpContext.Session.GetString("fido2.attestationOptions");
                var options = CredentialCreateOptions.FromJson(jsonOptions);

                // Treats a credential id as taken when any device row has it, regardless of which
                // user owns it.
                IsCredentialIdUniqueToUserAsyncDelegate callback = async (args, ct) =>
                {
                    bool haveCredentialId = await _dbContext.Fido2Devices.Where(x => x.CredentialId == args.CredentialId).AnyAsync();
                    if (haveCredentialId)
                        return false;
                    return true;
                };

                var success = await _fido2.MakeNewCredentialAsync(attestationResponse, options,
                    callback
                );
                // Unless verification succeeded without an error message, the Fido2 result is
                // returned as it is.
                Fido2ResponseBase result = success;

                if (success.Result != null && string.IsNullOrEmpty(success.ErrorMessage))
                {
                    var clientInfo = Request.GetClientInfo();
                    _logger.LogDebug($"MakeCredential {success.Result.User.Id}");

                    // Both session checks guard against a registration that does not belong to the
                    // options issued in this session.
                    var userId = HttpContext.Session.GetInt32("UserId");
                    if (!userId.HasValue)
                    {
                        return Json(new Fido2.CredentialMakeResult("error", "UserId is missing!", null));
                    }
                    var userHandle = HttpContext.Session.GetString("UserHandle");
                    // The handle from the authenticator's response must equal the one generated in
                    // MakeCredentialOptions, compared in its Base64 form.
                    if (Convert.ToBase64String(success.Result.User.Id) != userHandle)
                    {
                        return Json(new Fido2.CredentialMakeResult("error", "UserHandle is invalid!", null));
                    }

                    var now = DateTime.Now;

                    var device = new Fido2Device
                    {
                        UserId = userId.Value,
                        AaGuid = success.Result.Aaguid,
                        PublicKey = success.Result.PublicKey,
                        UserHandle = success.Result.User.Id,
                        CredentialId = success.Result.CredentialId,
                        SignatureCounter = success.Result.Counter,
                        Created = now,
                        Last = now,
                        Device = clientInfo?.Device ?? string.Empty,
                    };

                    // Created and Last start at the same instant; Device falls back to an empty
                    // string when no client info is available.
                    _dbContext.Fido2Devices.Add(device);

                    await _dbContext.SaveChangesAsync();

                    // DeviceId is read only after SaveChangesAsync, so the response refers to the
                    // saved row.
                    result = new CredentialMakeResultWithDeviceId(success, device.DeviceId);
                }

                return Json(result);
            }
            catch (Exception e)
            {
                return Json(new Fido2.CredentialMakeResult("error", FormatException(e), null));
            }
        }

        /// <summary>
        /// Joins the message with the inner message in brackets: outer "A" with inner "B" gives "A
        /// (B)", and without an inner exception just "A".
        /// </summary>
        private string FormatException(Exception e)
        {
            return string.Format("{0}{1}", e.Message, e.InnerException != null ? " (" + e.InnerException.Message + ")" : "");
        }
    }
}
