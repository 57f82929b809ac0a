/*
 * Holds the rules checked before identity operations. Claim and secret types must be in the
 * configured sets. A subject with role U2FTokenDepot cannot have its claims changed, and it may be
 * declared a depot only while it holds name claims alone. U2F devices may move only out of such a
 * depot. Each rule reads positional arguments from the ValidationContext, with the subject id at
 * index 0, and queries the repository passed as Instance. Rules for one operation run in
 * registration order, and the first failure stops the rest, so type checks run before repository
 * lookups.
 */
using Telbezo.Identity.Configuration;
using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.Legacy.Validation;

public class IdentityOperationValidator : OperationValidator {

    /// <summary>
    /// Take adding a non-role claim of an allowed type to a depot subject under AddClaim. It passes
    /// the type check and skips the depot-declaration rule, because it is not the depot role. It
    /// then fails the rule that freezes the depot.
    /// </summary>
    public IdentityOperationValidator() {
        Register("SetClaim", SetClaimTypeIsValid);
        Register("AddClaim", AddClaimTypeIsValid);
        Register("RemoveClaim", RemoveClaimTypeIsValid);
        Register("SetSecret", SetSecretTypeIsValid);
        Register("MoveU2FDevice", MoveU2FDeviceCheckDevice);
        Register("AddClaim", AddClaim_U2FTokenDepot_NoOtherClaimsAllowedThanName);
        Register("RemoveClaim", RemoveRole_U2FTokenDepot_IsNotAllowed);
        Register("SetClaim", ChangeClaimsOf_U2FTokenDepot_IsNotAllowed);
        Register("AddClaim", ChangeClaimsOf_U2FTokenDepot_IsNotAllowed);
        Register("RemoveClaim", ChangeClaimsOf_U2FTokenDepot_IsNotAllowed);
    }

    /// <summary>
    /// Arguments[1] holds the claim type, which must appear in AllSingle. Add and remove use
    /// AllMultiple instead.
    /// </summary>
    public ValidationResult SetClaimTypeIsValid(ValidationContext context) {
        var claimType = (string)context.Arguments[1];
        return
            (!Constants.SubjectClaimTypes.AllSingle.Contains(claimType)) ? ValidationResult.CreateInvalid($"SetClaim: Ungültiger Claimtype '{claimType}'")
            : ValidationResult.CreateValid();
    }

    public ValidationResult AddClaimTypeIsValid(ValidationContext context) {
        var claimType = (string)context.Arguments[1];
        return
            (!Constants.SubjectClaimTypes.AllMultiple.Contains(claimType)) ? ValidationResult.CreateInvalid($"AddClaim: Ungültiger Claimtype '{claimType}'")
            : ValidationResult.CreateValid();
    }

    public ValidationResult RemoveClaimTypeIsValid(ValidationContext context) {
        var claimType = (string)context.Arguments[1];
        return
            (!Constants.SubjectClaimTypes.AllMultiple.Contains(claimType)) ? ValidationResult.CreateInvalid($"RemoveClaim: Ungültiger Claimtype '{claimType}'")
            : ValidationResult.CreateValid();
    }

    /// <summary>
    /// Only the exact, case-sensitive pair of type "role" and value "U2FTokenDepot" is refused. For
    /// that pair this rule fires before the rule that freezes the depot, so its message is the one
    /// returned.
    /// </summary>
    public ValidationResult RemoveRole_U2FTokenDepot_IsNotAllowed(ValidationContext context) {
        ValidationResult? result = null;
        var type = (string)context.Arguments[1];
        var value = (string)context.Arguments[2];

        if (type == "role" && value == "U2FTokenDepot") {
            result = ValidationResult.CreateInvalid("Die Rolle 'U2FTokenDepot' darf nicht entfernt werden!");
        }
        result ??= ValidationResult.CreateValid();
        return result;
    }

    /// <summary>
    /// Applies only when the role U2FTokenDepot is being added. Every other claim passes this rule.
    /// </summary>
    public ValidationResult AddClaim_U2FTokenDepot_NoOtherClaimsAllowedThanName(ValidationContext context) {
        ValidationResult? result = null;
        var type = (string)context.Arguments[1];
        var value = (string)context.Arguments[2];

        if (type == "role" && value == "U2FTokenDepot") {
            var subjectId = (string)context.Arguments[0];
            var claims = ((IIdentityRepository2)context.Instance).GetClaims(subjectId, Constants.SubjectClaimTypes.All).Result;
            var allowed = new[] { "name", "family_name", "given_name" };
            // Name claims and the role TempTokenDepot may remain. For example, a subject with
            // name, email and role TempTokenDepot leaves only email in other, so the message lists
            // "email".
            var other = claims.Where(x => !allowed.Contains(x.Type)).Where(x => x.Type != "role" || x.Value != "TempTokenDepot").ToArray();

            if (other.Any()) {
                result = ValidationResult.CreateInvalid($"Dieser Eintrag kann nicht als 'U2FTokenDepot' deklariert werden werden! Es gibt bereits ({string.Join(", ", other.Select(x => x.Type))})");
            }
        }

        result ??= ValidationResult.CreateValid();
        return result;
    }

    /// <summary>
    /// Registered for SetClaim, AddClaim and RemoveClaim. Once a subject carries role
    /// U2FTokenDepot, any claim change is refused, whatever type or value is passed.
    /// </summary>
    public ValidationResult ChangeClaimsOf_U2FTokenDepot_IsNotAllowed(ValidationContext context) {
        ValidationResult? result = null;

        var subjectId = (string)context.Arguments[0];
        if (((IIdentityRepository2)context.Instance).GetClaims(subjectId, new[] { "role" }).Result.Select(x => x.Value).Contains("U2FTokenDepot")) {
            result = ValidationResult.CreateInvalid("Eigenschaften eines 'U2FTokenDepot' dürfen nicht geändert werden!");
        }

        result ??= ValidationResult.CreateValid();
        return result;
    }

    /// <summary>
    /// Arguments[1] holds the secret type, which is checked against SubjectSecretTypes.All.
    /// </summary>
    public ValidationResult SetSecretTypeIsValid(ValidationContext context) {
        var type = (string)context.Arguments[1];
        return
            (!Constants.SubjectSecretTypes.All.Contains(type)) ? ValidationResult.CreateInvalid($"Ungültiger Sectettype '{type}'")
            : ValidationResult.CreateValid();
    }

    public ValidationResult MoveU2FDeviceCheckDevice(ValidationContext context) {
        ValidationResult? result = null;

        // Arguments[1] is the device id. The subject at index 0 is not consulted by this rule.
        var deviceId = (string)context.Arguments[1];
        var repository = context.Instance as IIdentityRepository2;
        // If Instance is not an IIdentityRepository2, or no device matches the id, device is null
        // and the move is refused.
        var device = repository?.GetDevice(deviceId)?.Result;

        if (device == null)
            return ValidationResult.CreateInvalid($"Es ist kein Token mit diesem ID registriert!");

        // The device's current owner, not the target subject, must hold role U2FTokenDepot.
        var claimsOfDevicesSubject = repository!.GetClaims(device.SubjectId, new[] { "role" }).Result;
        if (!claimsOfDevicesSubject.Any(x => x.Value == "U2FTokenDepot"))
            result = ValidationResult.CreateInvalid($"Token dürfen nur von einem Depot zu einem Benutzer verschoben werden!");

        result ??= ValidationResult.CreateValid();
        return result;
    }
}
