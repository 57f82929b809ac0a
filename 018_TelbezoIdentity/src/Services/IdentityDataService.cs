/*
 * Reads and changes identity data through one shared TdIdentityDbContext: users with their roles,
 * tenants, second-factor settings and passwords, plus tenants and deployments. Most user-changing
 * methods follow the same order: a FluentValidation validator checks the request, the user is
 * loaded with Roles→Role and Tenants→Tenant included, the entities are changed, a command is
 * handed to Persist with the principal and user id, and SaveChangesAsync stores the result. Users
 * are exchanged by letter ids that Db.User.IntToLetters, LetterToInt and PredicateE/PredicateF
 * convert from and to the integer key. Failures come back as replies with Success false and an
 * ErrorMsg; only UpdateUser catches an exception.
 */
using FluentValidation.Results;
using Google.Protobuf.WellKnownTypes;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Security.Claims;
using System.Text.RegularExpressions;
using Telbezo.Identity.Db;
using Telbezo.Identity.Db.Changelog;
using Telbezo.Identity.Interfaces;
using Telbezo.Identity.Models;
using Telbezo.Identity.SecondFactor;
using Telbezo.Identity.Validators;
using Fido2Device = Telbezo.Identity.Db.Fido2Device;

namespace Telbezo.Identity.Services;

/// <summary>
/// Service API implementation for identity.
/// </summary>
public class IdentityDataService : DataServiceBase, IIdentityDataService
{
    /// <summary>
    /// Written only by the constructor and read only in the catch block of UpdateUser, which logs a
    /// failed insert of a new user id.
    /// </summary>
    private readonly ILogger<TdIdentityDbContext> logger;


    /// <summary>
    /// Constructor.
    /// </summary>
    public IdentityDataService(TdIdentityDbContext dbContext, ILogger<TdIdentityDbContext> logger) : base(dbContext)
    {
        this.logger = logger;
    }

    /// <inheritdoc />
    public async Task<IdReply> GetNextUserId()
    {
        // Takes the highest integer Id in Users; with an empty table FirstOrDefaultAsync yields 0,
        // so the proposed id is IntToLetters(1).
        int lastNumber = await dbContext.Users.OrderByDescending(x => x.Id).Select(x => x.Id).FirstOrDefaultAsync();
        // The "new" suffix marks the id as not yet stored; UpdateUser accepts a new user only if
        // its id equals what this method returns at that moment.
        return new IdReply { Id = Db.User.IntToLetters(lastNumber + 1) + "new", Success = true };
    }

    /// <inheritdoc />
    public async Task<UsersReply> GetUsers(UsersRequest request)
    {
        // The filter may hold a "tenant:" or "mandant:" token (any case), which restricts results
        // to one tenant and is removed from the free-text part.
        string tenant = string.Empty;
        if (request.Filter.Contains(':'))
        {
            // Match takes only the first token, while the Replace below removes every token from
            // the free text.
            var tenantMatch = TenantFilterPattern.Match(request.Filter);
            if (tenantMatch.Success)
                tenant = tenantMatch.Groups["tenant"].Value;
        }
        // The remaining text is used untrimmed. For "tenant:Nord" the tenant is "Nord" and the
        // filter becomes "", so the LIKE patterns below are "%%" and every user of that tenant
        // matches.
        string filter = TenantFilterPattern.Replace(request.Filter, string.Empty);
        var dbQuery = dbContext.Users.Include(x => x.Roles).ThenInclude(x => x.Role).Include(x => x.Tenants).ThenInclude(x => x.Tenant).AsQueryable();
        // The test is on the raw request filter, so a filter that held only a tenant token still
        // applies the text condition, with an empty filter string.
        if (string.IsNullOrEmpty(request.Filter) == false)
            dbQuery = dbQuery.Where(x => x.Id == Db.User.LetterToInt(filter) || (EF.Functions.Like(x.UserName ?? string.Empty, $"%{filter}%") || EF.Functions.Like(x.FamilyName ?? string.Empty, $"%{filter}%") || EF.Functions.Like(x.GivenName ?? string.Empty, $"%{filter}%") || EF.Functions.Like(x.ExternalReference ?? string.Empty, $"%{filter}%")));
        if (string.IsNullOrEmpty(tenant) == false)
            dbQuery = dbQuery.Where(x => x.Tenants.Any(t => t.Tenant.Name_Lower == tenant.ToLower()));
        // Counted before paging, so TotalCount covers all matching users while the list holds at
        // most request.Count of them starting at request.Start.
        int total = await dbQuery.CountAsync();
        // Ordering by Id keeps Skip/Take pages stable between calls.
        var result = await dbQuery.OrderBy(x => x.Id).Skip(request.Start).Take(request.Count).ToListAsync();

        UsersReply reply = new() { Success = true, TotalCount = total };
        reply.Users.AddRange(DbUsersToProtobufUsers(result));
        return reply;
    }

    /// <summary>
    /// Needs user.Roles loaded with Role; without the Include the membership test below would miss
    /// existing roles. Returns early if the user already has the role, so repeated calls add
    /// nothing and persist nothing.
    /// </summary>
    private async Task AddRoleToUser(Db.User user, string roleName, ClaimsPrincipal principal)
    {
        if (user.Roles.Any(x => x.Role.Name == roleName))
            return;
        // An unknown role name is created on the spot and saved at once, so role.Id is set before
        // it goes into the command.
        var role = dbContext.Roles.FirstOrDefault(x => x.Name == roleName);
        if (role == null)
        {
            role = new Role { Name = roleName };
            dbContext.Roles.Add(role);
            await dbContext.SaveChangesAsync();
        }
        user.Roles.Add(new UserRole { Role = role });
        // This save also commits any other pending changes on the context, such as property edits
        // made earlier in UpdateUser.
        await dbContext.SaveChangesAsync();
        await Persist(new AddRoleToUserCommand(role.Id, role.Name), principal, user.Id);
    }

    /// <summary>
    /// Does nothing if no role of that name exists. If the role exists but the user does not hold
    /// it, the save and the removal command still run.
    /// </summary>
    private async Task RemoveRoleFromUser(Db.User user, string roleName, ClaimsPrincipal principal)
    {
        var role = dbContext.Roles.FirstOrDefault(x => x.Name == roleName);
        if (role == null)
            return;
        if (user.Roles.Any(x => x.Role.Name == roleName))
            user.Roles.Remove(user.Roles.First(x => x.Role.Name == roleName));
        await dbContext.SaveChangesAsync();
        await Persist(new RemoveRoleFromUserCommand(role.Id, role.Name), principal, user.Id);
    }

    /// <summary>
    /// Reduces a comma-separated list of YubiKey entries to their public ids. Entries are trimmed,
    /// those shorter than YubiKeyPublicIdLength are dropped, and each kept one is cut to that
    /// length.
    /// </summary>
    private string GetYubiKeyDbString(string yubikey)
    {
        List<string> result = new();
        var keys = yubikey.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length >= SecondFactorCapabilityAnalyser.YubiKeyPublicIdLength);
        foreach (string key in keys)
        {
            string pubId = key[..SecondFactorCapabilityAnalyser.YubiKeyPublicIdLength];
            result.Add(pubId);
        }
        // Distinct collapses entries from the same key: two entries that begin with the same
        // public id store that id once. The ids are joined with bare commas, and empty input gives
        // "".
        return string.Join(',', result.Distinct());
    }

    /// <summary>
    /// Inserts the row for a new user if needed, then copies each changed field onto the stored
    /// user and hands a command to Persist for each change. Optional protobuf fields are applied
    /// only when their Has flag is set; user name, family name and given name are always compared.
    /// </summary>
    public async Task<SimpleReply> UpdateUser(Models.User reqUser, ClaimsPrincipal? principal)
    {
        ValidationResult validationResult = await new UserValidator(dbContext).ValidateAsync(reqUser);
        if (validationResult.IsValid == false)
            return new SimpleReply { Success = false, ErrorMsg = validationResult.ToString() };
        // New-user path: the proposed id must equal the current GetNextUserId result, so a user
        // created by someone else in between makes this call fail and the client must fetch a
        // fresh id.
        if (Models.User.IsNew(reqUser.Id))
        {
            var nextId = await GetNextUserId();
            if (nextId.Id != reqUser.Id)
                return new SimpleReply { Success = false, ErrorMsg = "check GetNextUserId failed" };
            reqUser.Id = Models.User.FromNew(reqUser.Id);
#pragma warning disable EF1002 // Risk of vulnerability to SQL injection.
            // IDENTITY_INSERT lets the row be inserted with an explicit Id equal to the integer
            // form of the letter id. It can be on for only one table per session, so it is
            // switched off again in the same batch.
            string sql = "SET IDENTITY_INSERT [dbo].[Users] ON\n" +
                       $"Insert dbo.Users (Id) values ({Db.User.LetterToInt(reqUser.Id)})\n" +
                       "SET IDENTITY_INSERT [dbo].[Users] OFF";
            try
            {
                // Only the Id is inserted here; all other columns are filled by the common update
                // path below, which finds this row by its id.
                await dbContext.Database.ExecuteSqlRawAsync(sql);
            }
            catch (Exception e)
            {
                logger.LogError(e, "UpdateUser");
                return new SimpleReply { Success = false, ErrorMsg = "Fehlgeschlagen" };
            }
#pragma warning restore EF1002 // Risk of vulnerability to SQL injection.
        }
        // Roles and Tenants are loaded because the role flags below test and change dbUser.Roles.
        var dbUser = await dbContext.Users.Include(x => x.Roles).ThenInclude(x => x.Role).Include(x => x.Tenants).ThenInclude(x => x.Tenant).FirstAsync(Db.User.PredicateE(reqUser.Id));
        if (dbUser == null)
            return new SimpleReply { Success = false, ErrorMsg = "User not found!" };
        if (reqUser.UserName != dbUser.UserName)
        {
            dbUser.UserName = reqUser.UserName;
            await Persist(new UpdateUserPropertyCommand("username", reqUser.UserName), principal, dbUser.Id);
        }
        if (reqUser.FamilyName != dbUser.FamilyName)
        {
            dbUser.FamilyName = reqUser.FamilyName;
            await Persist(new UpdateUserPropertyCommand("family_name", reqUser.FamilyName), principal, dbUser.Id);
        }
        if (reqUser.GivenName != dbUser.GivenName)
        {
            dbUser.GivenName = reqUser.GivenName;
            await Persist(new UpdateUserPropertyCommand("given_name", reqUser.GivenName), principal, dbUser.Id);
        }
        // GbrNumber, Qualification and ExternalReference change only when the request sets them
        // and they differ, so an unset field keeps the stored value.
        if (reqUser.HasGbrNumber && reqUser.GbrNumber != dbUser.Gbr)
        {
            dbUser.Gbr = reqUser.GbrNumber;
            await Persist(new UpdateUserPropertyCommand("gbr", reqUser.GbrNumber), principal, dbUser.Id);
        }
        if (reqUser.HasQualification && reqUser.Qualification != dbUser.Qualification)
        {
            dbUser.Qualification = reqUser.Qualification;
            await Persist(new UpdateUserPropertyCommand("q", reqUser.Qualification), principal, dbUser.Id);
        }
        if (reqUser.HasExternalReference && reqUser.ExternalReference != dbUser.ExternalReference)
        {
            dbUser.ExternalReference = reqUser.ExternalReference;
            await Persist(new UpdateUserPropertyCommand("refid", reqUser.ExternalReference), principal, dbUser.Id);
        }
        if (reqUser.HasYubikey)
        {
            // Normalising before comparing means input that reduces to the stored public ids, in
            // any spacing or repetition, causes no change and no command.
            string dbYubikey = GetYubiKeyDbString(reqUser.Yubikey);
            if (dbUser.Yubikey != dbYubikey)
            {
                dbUser.Yubikey = dbYubikey;
                // YubiKey and TOTP changes go through UpdateUserSecretCommand rather than
                // UpdateUserPropertyCommand.
                await Persist(new UpdateUserSecretCommand("yubikey_identity", dbYubikey), principal, dbUser.Id);
            }
        }
        if (reqUser.HasTotp && reqUser.Totp != dbUser.TOTPKey)
        {
            dbUser.TOTPKey = reqUser.Totp;
            await Persist(new UpdateUserSecretCommand("totp_key", reqUser.Totp), principal, dbUser.Id);
        }
        if (reqUser.HasVerwaltung)
        {
            // Only a mismatch between the requested flag and the current membership adds or
            // removes the role, so sending the current state is a no-op.
            if (reqUser.Verwaltung != dbUser.Roles.Any(x => x.Role.Name == "Verwaltung"))
            {
                if (reqUser.Verwaltung)
                    await AddRoleToUser(dbUser, "Verwaltung", principal);
                else
                    await RemoveRoleFromUser(dbUser, "Verwaltung", principal);
            }
        }
        if (reqUser.HasTrainee)
        {
            // Same scheme as the Verwaltung flag, applied to the "Auszubildend" role.
            if (reqUser.Trainee != dbUser.Roles.Any(x => x.Role.Name == "Auszubildend"))
            {
                if (reqUser.Trainee)
                    await AddRoleToUser(dbUser, "Auszubildend", principal);
                else
                    await RemoveRoleFromUser(dbUser, "Auszubildend", principal);
            }
        }
        // A message-typed Timestamp field defaults to null, so this check means a birth date was
        // sent; sending none leaves the stored date alone.
        if (reqUser.BirthDate != default)
        {
            // The stored date is compared in local time, since the incoming UTC timestamp is
            // converted to local time before comparing and storing.
            if (reqUser.BirthDate.ToDateTime().ToLocalTime() != dbUser.BirthDate)
            {
                dbUser.BirthDate = reqUser.BirthDate.ToDateTime().ToLocalTime();
                // The changelog value is written as dd.MM.yyyy, for example 03.07.1990.
                await Persist(new UpdateUserPropertyCommand("birthdate", dbUser.BirthDate == null ? "null" : dbUser.BirthDate.Value.ToString("dd.MM.yyyy")), principal, dbUser.Id);
            }
        }
        // Commits whatever earlier steps have not saved yet; role changes above have already saved
        // on their own.
        await dbContext.SaveChangesAsync();
        return new SimpleReply { Success = true };
    }

    /// <summary>
    /// State true adds the user to the named tenant and false removes the user; asking for the
    /// current state returns an error instead of doing nothing.
    /// </summary>
    public async Task<SimpleReply> UpdateUserTenant(UpdateUserTenantRequest request, ClaimsPrincipal? principal)
    {
        ValidationResult validationResult = await new UpdateUserTenantRequestValidator(dbContext).ValidateAsync(request);
        if (validationResult.IsValid == false)
            return new SimpleReply { Success = false, ErrorMsg = validationResult.ToString() };

        var dbUser = await dbContext.Users.Include(x => x.Roles).ThenInclude(x => x.Role).Include(x => x.Tenants).ThenInclude(x => x.Tenant).FirstAsync(Db.User.PredicateE(request.UserId));
        // The tenant is looked up case-insensitively through its Name_Lower column.
        var tenant = await dbContext.Tenants.Where(x => x.Name_Lower == request.Tenant.ToLower()).FirstAsync();
        if (request.State)
        {
            if (dbUser.Tenants.All(x => x.Tenant.Id != tenant.Id))
            {
                dbUser.Tenants.Add(new UserTenant { Tenant = tenant });
                await Persist(new AddUserToTenantCommand(tenant.Id, tenant.Name), principal, dbUser.Id);
            }
            else
            {
                // Returns before SaveChangesAsync, so nothing is stored on this branch.
                return new SimpleReply { Success = false, ErrorMsg = "Person ist diesem Mandanten bereits zugeordnet!" };
            }
        }
        else
        {
            if (dbUser.Tenants.Any(x => x.Tenant.Id == tenant.Id))
            {
                dbUser.Tenants.Remove(dbUser.Tenants.First(x => x.Tenant.Id == tenant.Id));
                await Persist(new RemoveUserFromTenantCommand(tenant.Id, tenant.Name), principal, dbUser.Id);
            }
            else
            {
                return new SimpleReply { Success = false, ErrorMsg = "Person ist nicht diesem Mandanten zugeordnet!" };
            }
        }
        await dbContext.SaveChangesAsync();
        return new SimpleReply { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> CreateUserClaim(UserClaimRequest request, ClaimsPrincipal? principal)
    {
        // The validator gets false here and true in DeleteUserClaim.
        ValidationResult validationResult = await new UserClaimRequestValidator(dbContext, false).ValidateAsync(request);
        if (validationResult.IsValid == false)
            return new SimpleReply { Success = false, ErrorMsg = validationResult.ToString() };

        var dbUser = await dbContext.Users.Include(user => user.Roles).ThenInclude(userRole => userRole.Role).Include(user => user.Tenants).ThenInclude(userTenant => userTenant.Tenant).FirstAsync(Db.User.PredicateE(request.UserId));
        // Only "role", "tenant" and "tenantv" are handled; any other type falls through and still
        // returns Success true.
        switch (request.Type)
        {
            case "role":
                await AddRoleToUser(dbUser, request.Value, principal);
                break;
            case "tenantv":
            // "tenantv" and "tenant" take the same path and add a plain tenant membership. The
            // tenant is matched by exact Name, not by Name_Lower as in UpdateUserTenant.
            case "tenant":
                {
                    var tenant = await dbContext.Tenants.FirstAsync(x => x.Name == request.Value);
                    dbUser.Tenants.Add(new UserTenant { Tenant = tenant });
                    await Persist(new AddUserToTenantCommand(tenant.Id, tenant.Name), principal, dbUser.Id);
                }
                break;
        }
        return new SimpleReply { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> DeleteUserClaim(UserClaimRequest request, ClaimsPrincipal? principal)
    {
        ValidationResult validationResult = await new UserClaimRequestValidator(dbContext, true).ValidateAsync(request);
        if (validationResult.IsValid == false)
            return new SimpleReply { Success = false, ErrorMsg = validationResult.ToString() };

        var dbUser = await dbContext.Users.Include(user => user.Roles).ThenInclude(userRole => userRole.Role).Include(user => user.Tenants).ThenInclude(userTenant => userTenant.Tenant).FirstAsync(Db.User.PredicateE(request.UserId));
        // Only "role" and "tenant" are handled here; "tenantv" or any other type falls through and
        // still returns Success true.
        switch (request.Type)
        {
            case "role":
                await RemoveRoleFromUser(dbUser, request.Value, principal);
                break;
            case "tenant":
                {
                    var tenant = await dbContext.Tenants.FirstAsync(x => x.Name == request.Value);
                    // First throws if the user holds no membership in that tenant.
                    dbUser.Tenants.Remove(dbUser.Tenants.First(x => x.Tenant.Id == tenant.Id));
                    await Persist(new RemoveUserFromTenantCommand(tenant.Id, tenant.Name), principal, dbUser.Id);
                    break;
                }
        }
        return new SimpleReply { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> DeleteUser(IdRequest request, ClaimsPrincipal? principal)
    {
        // Looks the user up by letter id and returns a failure reply, not an exception, when no
        // user matches.
        Db.User? dbUser = await dbContext.Users.FirstOrDefaultAsync(Db.User.PredicateE(request.Id));
        if (dbUser == null)
            return new SimpleReply { Success = false, ErrorMsg = "Nutzer nicht gefunden!" };
        dbContext.Users.Remove(dbUser);
        await Persist(new RemoveUserCommand(dbUser.Id), principal, dbUser.Id);
        return new SimpleReply { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> CreateTenant(IdRequest request, ClaimsPrincipal? principal)
    {
        ValidationResult validationResult = await new CreateTenantRequestValidator(dbContext).ValidateAsync(request);
        if (validationResult.IsValid == false)
            return new SimpleReply { Success = false, ErrorMsg = validationResult.ToString() };
        // The tenant name comes from request.Id; no command is handed to Persist for tenants.
        Db.Tenant dbTenant = new Db.Tenant { Name = request.Id };
        await dbContext.Tenants.AddAsync(dbTenant);
        await dbContext.SaveChangesAsync();
        return new SimpleReply { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> UpdateTenant(UpdateTenantRequest request, ClaimsPrincipal? principal)
    {
        ValidationResult validationResult = await new UpdateTenantRequestValidator(dbContext).ValidateAsync(request);
        if (validationResult.IsValid == false)
            return new SimpleReply { Success = false, ErrorMsg = validationResult.ToString() };
        Db.Tenant tenant = await dbContext.Tenants.FirstAsync(x => x.Name_Lower == request.Name.ToLower());
        // A null field means leave unchanged; a non-null value replaces the stored one.
        if (request.Features != null && request.Features != tenant.Features)
            tenant.Features = request.Features;
        if (request.Deployment != null && request.Deployment != tenant.Deployment)
            tenant.Deployment = string.IsNullOrWhiteSpace(request.Deployment) ? null : request.Deployment;
        await dbContext.SaveChangesAsync();
        return new SimpleReply { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> DeleteTenant(IdRequest request, ClaimsPrincipal? principal)
    {
        Db.Tenant? dbTenant = await dbContext.Tenants.FirstOrDefaultAsync(Db.Tenant.PredicateE(request.Id));
        if (dbTenant == null)
            return new SimpleReply { Success = false, ErrorMsg = "Mandant konnte nicht gefunden werden!" };
        // A tenant can be deleted only once no UserTenant row points at it.
        if (await dbContext.UserTenants.AnyAsync(x => x.Tenant.Id == dbTenant.Id))
            return new SimpleReply { Success = false, ErrorMsg = "Diesem Mandanten sind noch Personen zugeordnet!" };
        dbContext.Tenants.Remove(dbTenant);
        await dbContext.SaveChangesAsync();
        return new SimpleReply { Success = true };

    }

    /// <inheritdoc />
    public async Task<SimpleReply> ResetUserPassword(IdRequest request, ClaimsPrincipal? principal)
    {
        Db.User? dbUser = dbContext.Users.FirstOrDefault(Db.User.PredicateE(request.Id));
        if (dbUser == null)
            return new SimpleReply { Success = false, ErrorMsg = "Nutzer konnte nicht gefunden werden!" };
        // An empty hash marks "no password": CheckPassword then rejects every input and the user's
        // PasswordSet flag reads false.
        dbUser.PasswordHash = string.Empty;
        await dbContext.SaveChangesAsync();
        await Persist(new ResetPasswordCommand(request.Id), principal, dbUser.Id);
        return new SimpleReply { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> SetUserPassword(IdRequest request, string password, ClaimsPrincipal? principal)
    {
        Db.User? dbUser = dbContext.Users.FirstOrDefault(Db.User.PredicateE(request.Id));
        if (dbUser == null)
            return new SimpleReply { Success = false, ErrorMsg = "Nutzer konnte nicht gefunden werden!" };
        // Only the hash from PasswordHash.CreateHash is stored, never the plain password.
        dbUser.PasswordHash = PasswordHash.CreateHash(password);
        await dbContext.SaveChangesAsync();
        await Persist(new SetPasswordCommand(request.Id), principal, dbUser.Id);
        return new SimpleReply { Success = true };
    }

    /// <inheritdoc />
    public async Task<bool> CheckPassword(CheckPasswordRequest request)
    {
        // Returns false for an empty id, an unknown user, an empty stored hash or a wrong
        // password, so callers cannot tell these cases apart.
        if (string.IsNullOrEmpty(request.Id))
            return false;
        // Projects only the id and hash into LoginCheck instead of loading the whole user.
        var dbPasswordHash = await dbContext.Users.Where(Db.User.PredicateE(request.Id)).Select(x => new LoginCheck(x.Id, x.PasswordHash)).FirstOrDefaultAsync();
        if (dbPasswordHash == null)
            return false;
        // No password set (never, or reset): no input confirms the user, the identifier included.
        if (string.IsNullOrEmpty(dbPasswordHash.PasswordHash))
        {
            return false;
        }
        return PasswordHash.ValidatePassword(request.Password, dbPasswordHash.PasswordHash);
    }

    /// <inheritdoc />
    public async Task<GetTenantsReply> GetTenants(GetTenantsRequest request)
    {
        // A case-insensitive prefix match on the name; an empty filter returns all tenants.
        // Features is not filled here, unlike in GetTenant.
        var dbTenants = await dbContext.Tenants.Where(x => string.IsNullOrEmpty(request.Filter) || x.Name.ToLower().StartsWith(request.Filter.ToLower())).Select(x => new Models.Tenant { Name = x.Name ?? string.Empty, Deployment = x.Deployment ?? string.Empty, IsV = x.IsV }).ToListAsync();
        GetTenantsReply reply = new() { Success = true };
        reply.Tenants.AddRange(dbTenants);
        return reply;
    }

    /// <inheritdoc />
    public Task<GetTenantReply> GetTenant(IdRequest request)
    {
        // Queries synchronously and wraps the result in a completed Task.
        Db.Tenant? tenant = dbContext.Tenants.FirstOrDefault(Db.Tenant.PredicateE(request.Id));
        if (tenant == null)
            return Task.FromResult<GetTenantReply>(new() { Success = false, ErrorMsg = "Mandant konnte nicht gefunden werden!" });
        return Task.FromResult<GetTenantReply>(new()
        {
            Success = true,
            Tenant = new()
            {
                Name = tenant.Name ?? string.Empty,
                Deployment = tenant.Deployment ?? string.Empty,
                Features = tenant.Features ?? string.Empty,
                IsV = tenant.IsV,
            }
        });
    }

    /// <inheritdoc />
    public async Task<GetDeploymentsReply> GetDeployments(GetDeploymentsRequest request)
    {
        // Same prefix filtering as GetTenants, applied to the deployment Id.
        var dbDeployments = await dbContext.Deployments.Where(x => string.IsNullOrEmpty(request.Filter) || x.Id.ToLower().StartsWith(request.Filter.ToLower())).Select(x => new Models.Deployment { Id = x.Id ?? string.Empty, Features = x.Features ?? string.Empty, PreferredDomain = x.PreferredDomain ?? string.Empty }).ToListAsync();
        GetDeploymentsReply reply = new() { Success = true };
        reply.Deployments.AddRange(dbDeployments);
        return reply;
    }

    /// <inheritdoc />
    public async Task<GetDeploymentReply> GetDeployment(IdRequest request)
    {
        if (string.IsNullOrEmpty(request.Id))
            return new() { Success = false, ErrorMsg = "DeploymentId ist falsch" };
        // Matches the deployment Id exactly, case included.
        var deployment = dbContext.Deployments.FirstOrDefault(x => x.Id == request.Id);
        if (deployment == null)
            return new() { Success = false, ErrorMsg = "Deployment Id nicht gefunden" };
        var result = new Models.Deployment { Id = deployment.Id, Features = deployment.Features ?? string.Empty, PreferredDomain = deployment.PreferredDomain ?? string.Empty };
        return new() { Success = true, Deployment = result };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> DeleteDeployment(IdRequest request)
    {
        var dbDeployment = await dbContext.Deployments.FirstOrDefaultAsync(x => x.Id == request.Id);
        if (dbDeployment == null)
            return new() { Success = false, ErrorMsg = "Deployment nicht gefunden" };
        // Tenant.Deployment holds a deployment Id, so a deployment still named by any tenant
        // cannot be deleted.
        if (dbContext.Tenants.Where(x => x.Deployment == request.Id).ToList().Any())
            return new() { Success = false, ErrorMsg = "Das Deployment wird noch von Mandanten genutzt" };
        dbContext.Deployments.Remove(dbDeployment);
        await dbContext.SaveChangesAsync();
        return new() { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> CreateDeployment(IdRequest request)
    {
        // Refuses an Id that already exists; the new deployment starts with only its Id set.
        if (await dbContext.Deployments.FirstOrDefaultAsync(x => x.Id == request.Id) != null)
            return new() { Success = false, ErrorMsg = "Deployment mit Id bereits vorhanden" };
        Db.Deployment deployment = new() { Id = request.Id };
        dbContext.Deployments.Add(deployment);
        await dbContext.SaveChangesAsync();
        return new() { Success = true };
    }

    /// <inheritdoc />
    public async Task<SimpleReply> UpdateDeployment(UpdateDeploymentRequest request)
    {
        var deployment = await dbContext.Deployments.FirstOrDefaultAsync(x => x.Id == request.Id);
        if (deployment == null)
            return new() { Success = false, ErrorMsg = "Deployment nicht gefunden" };
        // Both fields are overwritten as sent, so a null in the request clears the stored value.
        deployment.Features = request.Features;
        deployment.PreferredDomain = request.PreferredDomains;
        await dbContext.SaveChangesAsync();
        return new() { Success = true };
    }

    /// <inheritdoc />
    public async Task<bool> CheckIfUserHasRole(int userId, string roleName)
    {
        // Takes the integer key directly, not a letter id, and compares role names exactly.
        var user = await dbContext.Users.Include(x => x.Roles).ThenInclude(x => x.Role).FirstOrDefaultAsync(x => x.Id == userId);
        if (user != null && user.Roles.Any(x => x.Role.Name == roleName))
            return true;

        return false;
    }

    /// <inheritdoc />
    public async Task<UserReply> GetUser(IdRequest request)
    {
        if (string.IsNullOrEmpty(request.Id))
            return new() { Success = false, ErrorMsg = "UserId ist falsch" };
        // Roles and Tenants must be included for DbUserToPtobufUser, which reads Role names.
        var user = await dbContext.Users.Include(x => x.Roles).ThenInclude(x => x.Role).Include(x => x.Tenants).ThenInclude(x => x.Tenant).FirstOrDefaultAsync(Db.User.PredicateE(request.Id));
        if (user == null)
            return new() { Success = false, ErrorMsg = "User nicht gefunden" };
        return new UserReply { Success = true, User = DbUserToPtobufUser(user) };
    }

    /// <inheritdoc />
    public async Task<TokensReply> GetUserTokens(IdRequest request)
    {
        var user = await dbContext.Users.Include(x => x.U2FDevices).Include(x => x.Fido2Devices).Include(x => x.Roles).ThenInclude(x => x.Role).FirstOrDefaultAsync(Db.User.PredicateE(request.Id));
        if (user == null)
            return new() { Success = false, ErrorMsg = "Nutzer nicht gefunden!" };
        // U2F and FIDO2 devices go into one list, U2F first, each id encoded by its own device
        // type. A U2F device with no Date reports DateTime.MinValue as its last use.
        List<Token> u2f = user.U2FDevices.Select(x => new Token { Id = U2FDevice.IntToLetters(x.Id), Created = x.Created.ToUniversalTime().ToTimestamp(), Last = ((x.Date ?? DateTime.MinValue).ToUniversalTime()).ToTimestamp() }).ToList();
        List<Token> fido2 = user.Fido2Devices.Select(x => new Token { Id = Fido2Device.IntToLetters(x.Id), Created = x.Created.ToUniversalTime().ToTimestamp(), Last = x.Last.ToUniversalTime().ToTimestamp() }).ToList();
        // IsDepot is true when the user holds the "U2FTokenDepot" role.
        var isDepot = user.Roles.Any(x => x.Role.Name == "U2FTokenDepot");
        TokensReply result = new() { Success = true, IsDepot = isDepot };
        result.Tokens.AddRange(u2f);
        result.Tokens.AddRange(fido2);
        return result;
    }

    /// <inheritdoc />
    public async Task<UserTenantsReply> GetUserTenants(IdRequest request)
    {
        // An unknown user id gives an empty list with Success true, not an error.
        List<string> tenants = await dbContext.Users.Where(Db.User.PredicateE(request.Id)).SelectMany(x => x.Tenants).Select(x => x.Tenant.Name).ToListAsync();
        UserTenantsReply result = new() { Success = true };
        result.Tenants.AddRange(tenants);
        return result;
    }

    /// <inheritdoc />
    public async Task<UserClaimsReply> GetUserClaims(IdRequest request)
    {
        var user = await dbContext.Users.Where(Db.User.PredicateE(request.Id)).Include(x => x.Roles).ThenInclude(x => x.Role).Include(x => x.Tenants).ThenInclude(x => x.Tenant).FirstOrDefaultAsync();
        if (user == null)
            return new() { Success = false, ErrorMsg = "Nutzer nicht gefunden!" };

        // Roles are listed first, then tenants, each with a fixed claim type of "role" or
        // "tenant".
        List<UserClaim> claims = new();
        foreach (var role in user.Roles)
        {
            claims.Add(new UserClaim { Value = role.Role.Name, Type = "role" });
        }
        foreach (var tenant in user.Tenants)
        {
            claims.Add(new UserClaim { Value = tenant.Tenant.Name, Type = "tenant" });
        }
        UserClaimsReply result = new() { Success = true };
        result.Claims.AddRange(claims);
        return result;
    }

    /// <summary>
    /// Needs Roles with Role loaded; the role flags and PasswordSet are derived, and TOTP and
    /// YubiKey values are returned as stored.
    /// </summary>
    private Models.User DbUserToPtobufUser(Db.User user)
    {
        var result = new Models.User
        {
            Id = Db.User.IntToLetters(user.Id),
            GivenName = user.GivenName ?? string.Empty,
            UserName = user.UserName ?? string.Empty,
            FamilyName = user.FamilyName ?? string.Empty,
            ExternalReference = user.ExternalReference ?? string.Empty,
            Trainee = user.Roles.Any(x => x.Role.Name == "Auszubildend"),
            Verwaltung = user.Roles.Any(x => x.Role.Name == "Verwaltung"),
            GbrNumber = user.Gbr ?? string.Empty,
            PasswordSet = string.IsNullOrEmpty(user.PasswordHash) == false,
            Qualification = user.Qualification ?? string.Empty,
            Totp = user.TOTPKey ?? string.Empty,
            Yubikey = user.Yubikey ?? string.Empty
        };
        if (user.BirthDate.HasValue)
            result.BirthDate = user.BirthDate.Value.ToUniversalTime().ToTimestamp();
        // Only "U2FTokenDepot" is copied into Roles here; DbUsersToProtobufUsers adds the other
        // role names for list results, so GetUser returns a shorter role list than GetUsers.
        if (user.Roles.Any(x => x.Role.Name == "U2FTokenDepot"))
            result.Roles.Add("U2FTokenDepot");
        return result;
    }

    private List<Models.User> DbUsersToProtobufUsers(List<Db.User> users)
    {
        // Maps each user first, then finds its entity again by letter id to add tenant and role
        // names.
        List<Models.User> result = users.Select(DbUserToPtobufUser).ToList();
        foreach (var user in result)
        {
            // PredicateF is used on the in-memory list here, where PredicateE serves the database
            // queries.
            var dbUser = users.Where(Db.User.PredicateF(user.Id)).FirstOrDefault();
            if (dbUser != null && (dbUser.Tenants != null || dbUser.Roles != null))
            {
                if (dbUser.Tenants != null && dbUser.Tenants.Count > 0)
                {
                    var tenants = dbUser.Tenants.Select(x => x.Tenant.Name).ToList();
                    user.Tenants.AddRange(tenants);
                }
                if (dbUser.Roles != null && dbUser.Roles.Count > 0)
                {
                    // Skips names already present, so a user with roles Verwaltung and
                    // U2FTokenDepot ends with Roles [U2FTokenDepot, Verwaltung] and no duplicate.
                    var roles = dbUser.Roles.Select(x => x.Role.Name).Where(x => !user.Roles.Contains(x)).ToList();
                    user.Roles.AddRange(roles);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Spaces may follow the colon, and \w* may match nothing, so "tenant:" alone yields an empty
    /// tenant and no tenant restriction.
    /// </summary>
    private static readonly Regex TenantFilterPattern = new(@"(tenant|mandant): *(?<tenant>\w*)", RegexOptions.IgnoreCase);
}
