/*
 * FluentValidation validators for user, tenant, claim and token requests. Most rules query the
 * identity database with MustAsync, so they must run through asynchronous validation. String ids
 * are turned into numbers with Db.User.LetterToInt or DeviceIdStrategy.LetterToInt before they are
 * compared with stored rows.
 */
using FluentValidation;
using Microsoft.EntityFrameworkCore;
using Telbezo.Identity.Db;
using Telbezo.Identity.Models;

namespace Telbezo.Identity.Validators;

// Checks the identity data services run before they change anything. The services rely on them:
// after a valid result they load the user, tenant or token with First and do not check again.

public class UserValidator : AbstractValidator<Models.User>
{
    public UserValidator(TdIdentityDbContext dbContext)
    {
        RuleFor(x => x.Id).NotEmpty();
        // The user name may contain no whitespace anywhere, not only at the ends.
        RuleFor(x => x.UserName).NotEmpty().Must(x => !x.Any(char.IsWhiteSpace)).WithMessage("Benutzername darf keine Leerzeichen enthalten!");
        // Uniqueness ignores case and skips the user's own row, so changing only the case of one's
        // own name passes. An id ending in "new" loses that suffix before it is converted.
        RuleFor(x => x).MustAsync(async (u, ct) =>
        {
            var id = Db.User.LetterToInt(Models.User.FromNew(u.Id));
            var name = u.UserName.ToLower();
            return !await dbContext.Users.AnyAsync(x => x.Id != id && x.UserName != null && x.UserName.ToLower() == name, ct);
        }).WithMessage("Benutzername bereits vergeben!");
    }
}

public class UpdateUserTenantRequestValidator : AbstractValidator<UpdateUserTenantRequest>
{
    public UpdateUserTenantRequestValidator(TdIdentityDbContext dbContext)
    {
        // The user's existence is checked through Db.User.PredicateE on the request's id.
        RuleFor(x => x.UserId).MustAsync((id, ct) => dbContext.Users.AnyAsync(Db.User.PredicateE(id), ct)).WithMessage("Nutzer nicht gefunden!");
        // The tenant is matched ignoring case through Name_Lower.
        RuleFor(x => x.Tenant).MustAsync((t, ct) => dbContext.Tenants.AnyAsync(x => x.Name_Lower == t.ToLower(), ct)).WithMessage("Mandant nicht gefunden!");
    }
}

public class UserClaimRequestValidator : AbstractValidator<UserClaimRequest>
{
    /// <summary>
    /// The claim types accepted at all; "tenantv" may be added but never deleted.
    /// </summary>
    private static readonly string[] Types = ["role", "tenant", "tenantv"];

    public UserClaimRequestValidator(TdIdentityDbContext dbContext, bool delete)
    {
        RuleFor(x => x.Type).Must(t => Types.Contains(t) && !(delete && t == "tenantv")).WithMessage(x => $"Ungültiger Claimtype '{x.Type}'");
        RuleFor(x => x.Value).NotEmpty();
        RuleFor(x => x.UserId).MustAsync((id, ct) => dbContext.Users.AnyAsync(Db.User.PredicateE(id), ct)).WithMessage("Nutzer nicht gefunden!");
        // Every type except role needs an existing tenant as its value, matched here by exact
        // Name, unlike the case-insensitive tenant checks.
        RuleFor(x => x.Value).MustAsync((v, ct) => dbContext.Tenants.AnyAsync(x => x.Name == v, ct))
            .When(x => x.Type != "role").WithMessage("Mandant nicht gefunden!");
        // Deleting a "tenant" claim also requires the user to be assigned that tenant.
        RuleFor(x => x).MustAsync((r, ct) => dbContext.UserTenants.AnyAsync(x => x.User.Id == Db.User.LetterToInt(r.UserId) && x.Tenant.Name == r.Value, ct))
            .When(x => delete && x.Type == "tenant").WithMessage("Person ist diesem Mandanten nicht zugeordnet!");
    }
}

public class CreateTenantRequestValidator : AbstractValidator<IdRequest>
{
    public CreateTenantRequestValidator(TdIdentityDbContext dbContext)
    {
        // Tenant names must be non-empty and contain no whitespace.
        RuleFor(x => x.Id).NotEmpty().Must(x => !x.Any(char.IsWhiteSpace)).WithMessage("Ungültiger Mandantenname!");
        // A new tenant name must not exist already in any letter case: "Nord" is refused when
        // "nord" exists.
        RuleFor(x => x.Id).MustAsync(async (id, ct) => !await dbContext.Tenants.AnyAsync(x => x.Name_Lower == id.ToLower(), ct)).WithMessage("Mandant bereits vorhanden!");
    }
}

public class UpdateTenantRequestValidator : AbstractValidator<UpdateTenantRequest>
{
    public UpdateTenantRequestValidator(TdIdentityDbContext dbContext)
    {
        RuleFor(x => x.Name).MustAsync((n, ct) => dbContext.Tenants.AnyAsync(x => x.Name_Lower == n.ToLower(), ct)).WithMessage("Mandant nicht gefunden!");
        // A blank deployment is not checked; any other value must be an existing deployment id.
        RuleFor(x => x.Deployment).MustAsync((d, ct) => dbContext.Deployments.AnyAsync(x => x.Id == d, ct))
            .When(x => !string.IsNullOrWhiteSpace(x.Deployment)).WithMessage("Deployment nicht gefunden!");
    }
}

public class MoveTokenRequestValidator : AbstractValidator<MoveTokenRequest>
{
    public MoveTokenRequestValidator(TdIdentityDbContext dbContext)
    {
        RuleFor(x => x.UserId).MustAsync((id, ct) => dbContext.Users.AnyAsync(Db.User.PredicateE(id), ct)).WithMessage("Nutzer nicht gefunden!");
        RuleFor(x => x.TokenId).MustAsync((id, ct) => TokenExists(dbContext, id, null, ct)).WithMessage("Es ist kein Token mit diesem ID registriert!");
    }

    /// <summary>
    /// The device type encoded in the token id picks the table to search, and an unknown type gives
    /// false. A null userId accepts any owner, while a number requires that user to own the token.
    /// </summary>
    internal static Task<bool> TokenExists(TdIdentityDbContext dbContext, string tokenId, int? userId, CancellationToken ct)
    {
        var id = DeviceIdStrategy.LetterToInt(tokenId);
        return DeviceIdStrategy.GetDeviceType(tokenId) switch
        {
            DeviceType.U2f => dbContext.U2FDevices.AnyAsync(x => x.Id == id && (userId == null || x.UserId == userId), ct),
            DeviceType.Fido2 => dbContext.Fido2Devices.AnyAsync(x => x.Id == id && (userId == null || x.UserId == userId), ct),
            _ => Task.FromResult(false),
        };
    }
}

public class DeleteTokenRequestValidator : AbstractValidator<DeleteTokenRequest>
{
    public DeleteTokenRequestValidator(TdIdentityDbContext dbContext)
    {
        RuleFor(x => x.UserId).MustAsync((id, ct) => dbContext.Users.AnyAsync(Db.User.PredicateE(id), ct)).WithMessage("Nutzer nicht gefunden!");
        // Passing the request's user makes a token of another user fail here.
        RuleFor(x => x).MustAsync((r, ct) => MoveTokenRequestValidator.TokenExists(dbContext, r.TokenId, Db.User.LetterToInt(r.UserId), ct))
            .WithMessage("Der Token gehört nicht zu diesem Nutzer!");
    }
}
