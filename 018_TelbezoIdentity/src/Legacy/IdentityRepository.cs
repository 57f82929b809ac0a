/*
 * Reads and filters identity data (users, their claims, tenants, deployments and U2F/FIDO2
 * devices) through an Entity Framework Core context. It converts between integer user keys and
 * letter-based subject ids with the model's LetterToInt/IntToLetters helpers. FindAll turns a
 * free-text filter into a chain of query predicates, one keyword at a time, then loads a page with
 * two queries. Single-valued user claims and secrets go through ClaimSurrogate, while tenant and
 * role claims come from link tables. A tenant's claims are resolved through its deployment,
 * addressed by a name carrying DeploymentPrefix. Updating a U2F counter saves the device and then
 * writes a changelog entry through Persist.
 */
namespace Telbezo.Identity.Legacy
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text.Json;
  using System.Text.RegularExpressions;
  using System.Threading.Tasks;
  using Microsoft.Extensions.Logging;
  using Microsoft.EntityFrameworkCore;

  using Models = Telbezo.Identity.Model;
  using LegacyModels = Telbezo.Identity.Legacy.Model;
  using Constants = Telbezo.Identity.Configuration.Constants;

  /// <summary>
  /// GetCurrentUserId is virtual, so a subclass can supply the user recorded as ChangedById in
  /// changelog entries.
  /// </summary>
  public class IdentityRepository : IIdentityRepository
  {
    protected readonly Models.DorlaVelDbContext _dbContext;
    protected readonly ILogger<IdentityRepository> _logger;

    /// <summary>
    /// A tenant name starting with this prefix addresses a deployment row directly, and the rest of
    /// the name is the deployment id: "deployment_production" looks up deployment "production".
    /// </summary>
    public const string DeploymentPrefix = "deployment_";
    public IdentityRepository(Models.DorlaVelDbContext dbContext, ILogger<IdentityRepository> logger)
    {
      _dbContext = dbContext;
      _logger = logger;
    }

    public Task<bool> CheckUser(string subjectId)
    {
      return _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).AnyAsync();
    }

    /// <summary>
    /// A missing user and an empty stored hash both yield false before the validator is called.
    /// </summary>
    public async Task<bool> CheckPassword(string subjectId, string password)
    {
      var passwordHash = await _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).Select(x => x.PasswordHash).FirstOrDefaultAsync();
      if (string.IsNullOrEmpty(passwordHash))
      {
        return false;
      }
      return PasswordHash.ValidatePassword(password, passwordHash);
    }

    /// <summary>
    /// Matches "tenant:" or "mandant:", optional spaces, then a word that may be empty. FindAll
    /// turns an empty capture into "ohne".
    /// </summary>
    internal static Regex TenantFilterPattern = new Regex(@"(tenant|mandant): *(?<tenant>\w*)", RegexOptions.IgnoreCase);

    /// <summary>
    /// Each recognised keyword adds a predicate and is cut out of the filter, so order matters.
    /// "ohne mandant" is rewritten before TenantFilterPattern runs, and "token #id" is handled
    /// before the bare "token" pattern strips the word. Any text that is left is matched against
    /// names.
    /// </summary>
    public async Task<LegacyModels.SubjectFindResult> FindAll(string filter, int start, int count)
    {
      string tenant = null;

      var query = _dbContext.Users.AsQueryable();

      if (!string.IsNullOrEmpty(filter))
      {
        // OHNE MANDANT => mandant:ohne
        filter = new Regex("ohne mandant", RegexOptions.IgnoreCase).Replace(filter, "mandant:ohne");

        // OHNE TOKEN
        var noTokenPattern = new Regex("ohne token", RegexOptions.IgnoreCase);
        // Keeps only users with no U2F device, FIDO2 device, Yubikey or TOTP key, and with no role
        // listed in DemoAndTokenDepotRoles.
        if (noTokenPattern.IsMatch(filter))
        {
          filter = noTokenPattern.Replace(filter, "").Trim();
          query = query.Where(x => !x.U2FDevices.Any() && string.IsNullOrEmpty(x.Yubikey) && string.IsNullOrEmpty(x.TOTPKey) && !x.Fido2Devices.Any());
          // Entferne Benutzer mit Rollen, denen ein Token-Depot zugewiesen werden kann
          query = query.Where(x => !x.Roles.Where(ur => Telbezo.Identity.Configuration.Constants.Roles.DemoAndTokenDepotRoles.Contains(ur.Role.Name)).Any());
        }

        // ALTE TOKENS
        var oldTokenPattern = new Regex("alte token", RegexOptions.IgnoreCase);
        // Keeps users with a U2F device whose Date, or a FIDO2 device whose Last use, is before
        // midnight today minus six months. The same role exclusion follows.
        if (oldTokenPattern.IsMatch(filter))
        {
          filter = oldTokenPattern.Replace(filter, "").Trim();
          query = query.Where(x => x.U2FDevices.Where(d => d.Date < DateTime.Today.AddMonths(-6)).Any() || x.Fido2Devices.Where(d => d.Last < DateTime.Today.AddMonths(-6)).Any());
          // Entferne Benutzer mit Rollen, denen ein Token-Depot zugewiesen werden kann
          query = query.Where(x => !x.Roles.Where(ur => Telbezo.Identity.Configuration.Constants.Roles.DemoAndTokenDepotRoles.Contains(ur.Role.Name)).Any());
        }

        // TOKEN #id
        var tokenPattern = new Regex(@"token (?<token>#?\w{3})", RegexOptions.IgnoreCase);
        // The capture is an optional '#' plus three word characters. U2F ids are compared with it
        // as captured, FIDO2 ids with "#" prepended: "token abc" looks up "abc" as U2F and "#abc"
        // as FIDO2.
        var match = tokenPattern.Match(filter);
        if (match.Success)
        {
          var token = match.Groups["token"].Value;
          query = query.Where(x => x.U2FDevices.Where(d => d.Id == Models.U2FDevice.LetterToInt(token)).Any()
            || x.Fido2Devices.Where(d => d.Id == Models.Fido2Device.LetterToInt($"#{token}")).Any());
          filter = tokenPattern.Replace(filter, "").Trim();
        }

        // TOKEN
        var anyTokenPattern = new Regex(@"token( |$)", RegexOptions.IgnoreCase);
        // A bare "token" followed by a space or the end is removed without adding a predicate, so
        // it never reaches the name match.
        if (anyTokenPattern.Match(filter).Success)
        {
          filter = anyTokenPattern.Replace(filter, "").Trim();
        }

        // MANDANT:ohne
        match = TenantFilterPattern.Match(filter);
        // "mandant:" with nothing after it gives an empty capture, which becomes "ohne".
        if (match.Success)
        {
          filter = TenantFilterPattern.Replace(filter, "").Trim();
          tenant = match.Groups["tenant"].Value?.Trim();
          if (string.IsNullOrEmpty(tenant))
          {
            tenant = "ohne";
          }
        }

        if (!string.IsNullOrEmpty(tenant))
        {
          // "ohne", in any case, selects users linked to no tenant. Any other value is a
          // case-insensitive substring match on the linked tenant names.
          if (string.Equals("ohne", tenant, StringComparison.InvariantCultureIgnoreCase))
          {
            query = query.Where(x => !x.Tenants.Any());
          }
          else
          {
            query = query.Where(x => x.Tenants.Any(t => t.Tenant.Name.ToLower().Contains(tenant.ToLower())));
          }
        }

        filter = filter.Trim();
        if (!string.IsNullOrEmpty(filter))
        {
          if (filter.Contains(" "))
          {
            // With a space, the first two words are name prefixes in either order. "ab cd" matches
            // FamilyName starting "ab" with GivenName starting "cd", or the reverse. Words after
            // the second are ignored.
            var initials = filter.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToArray();
            query = query.Where(x => x.FamilyName.ToLower().StartsWith(initials[0].ToLower()) 
              && x.GivenName.ToLower().StartsWith(initials[1].ToLower())
              || x.GivenName.ToLower().StartsWith(initials[0].ToLower())
              && x.FamilyName.ToLower().StartsWith(initials[1].ToLower()));
          }
          else
          {
            // A single word matches as a case-insensitive substring of either name.
            query = query.Where(x => x.FamilyName.ToLower().Contains(filter.ToLower()) 
              || x.GivenName.ToLower().Contains(filter.ToLower()));
          }
        }
      }

      // Only ids are paged here, ordered by FamilyName, so the related collections are loaded just
      // for the users on this page.
      var ids = await query.OrderBy(x => x.FamilyName).Skip(start).Take(count).Select(x => x.Id).ToArrayAsync();

      // Contains keeps no order, so the reload sorts by FamilyName again to keep the page order.
      var usersQuery = _dbContext.Users.Where(x => ids.Contains(x.Id)).OrderBy(x => x.FamilyName);
      var items = await usersQuery.Select(x => new { 
        x.Id,
        x.UserName,
        x.FamilyName,
        x.GivenName,
        U2fDevices = x.U2FDevices.OrderBy(d => d.Date).ToArray(),
        Fido2Devices = x.Fido2Devices.OrderBy(d => d.Last).ToArray(), 
        Tenants = x.Tenants.Select(t => t.Tenant.Name).OrderBy(t => t).ToArray(),
        Roles = x.Roles.Select(xx => xx.Role.Name).OrderBy(ro => ro).ToArray(),
       }).ToArrayAsync();

      // Total counts every row of the filtered query, not just this page. Devices joins U2F and
      // FIDO2 entries as "id:dd-MM-yyyy", and Union also drops repeated strings.
      var result = new LegacyModels.SubjectFindResult
      {
        Start = start,
        Take = count,
        Result = items.Select(x =>
        {
          return new LegacyModels.SubjectFindResultEntry
          {
            Subject = GetSubjectId(x.Id),
            Name = x.FamilyName + " " + x.GivenName,
            Tenants = x.Tenants,
            Devices = x.U2fDevices.Select(d => $"{ d.DeviceId}:{d.Date:dd-MM-yyyy}").Union(x.Fido2Devices.Select(d => $"{ d.DeviceId}:{d.Last:dd-MM-yyyy}")).ToArray(),
            Roles = x.Roles,
          };
        }).ToArray(),
        Total = await query.CountAsync(),
      };

      return result;
    }

    /// <summary>
    /// Returns the first value of that type, or null when GetClaims drops every entry.
    /// </summary>
    public async Task<string> GetClaim(string subjectId, string claimType)
    {
      var claims = await GetClaims(subjectId, claimType);
      return claims.Select(x => x.Value).FirstOrDefault();
    }

    /// <summary>
    /// Types in AllSingle or SubjectSecretTypes.All are built by ClaimSurrogate from a loader that
    /// keeps the user once found, so later types reuse it. "tenant" and "role" give one claim per
    /// linked row, and any other type throws NotImplementedException. Entries with null or empty
    /// values are removed at the end.
    /// </summary>
    public async Task<LegacyModels.ClaimDTO[]> GetClaims(string subjectId, params string[] claimType)
    {
      var result = new List<LegacyModels.ClaimDTO>();

      Models.User user = null;
      foreach (var type in claimType)
      {
        if (Constants.SubjectClaimTypes.AllSingle.Contains(type) || Constants.SubjectSecretTypes.All.Contains(type))
        {
          var surrogate = await ClaimSurrogate.Create(type, async () =>
          {
            if (user == null)
            {
              user = await _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).FirstOrDefaultAsync();
            }
            return user;
          });
          if (surrogate != null)
          {
            result.Add(new LegacyModels.ClaimDTO(type, surrogate.Value));
          }
          // Skips the switch, so single-valued types never reach the default throw.
          continue;
        }
        switch (type)
        {
          case "tenant":
            {
              var items = _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).SelectMany(x => x.Tenants).Select(x => x.Tenant.Name).ToArray();
              result.AddRange(items.Select(x => new LegacyModels.ClaimDTO(type, x)));
              break;
            }
          case "role":
            {
              var items = _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).SelectMany(x => x.Roles).Select(x => x.Role.Name).ToArray();
              result.AddRange(items.Select(x => new LegacyModels.ClaimDTO(type, x)));
              break;
            }

          default:
            throw new NotImplementedException("GetClaim: " + type);
        }
      }

      return result.Where(x => !string.IsNullOrEmpty(x.Value)).ToArray();
    }

    /// <summary>
    /// Secrets take the same route as claims, through the surrogate branch of GetClaims.
    /// </summary>
    public Task<string> GetSecret(string subjectId, string secretType)
    {
      return GetClaim(subjectId, secretType);
    }

    protected static int GetUserId(string subjectId)
    {
      return Models.User.LetterToInt(subjectId);
    }

    protected static string GetSubjectId(int id)
    {
      return Models.User.IntToLetters(id);
    }

    /// <summary>
    /// The lookup is case-insensitive through the stored lower-case UserName_Lower. Several rows
    /// may share that name, and the first one passing the password check gives the result. Returns
    /// null for an empty username or when no row passes.
    /// </summary>
    public async Task<string> GetSubjectId(string username, string password)
    {
      if (string.IsNullOrEmpty(username))
      {
        return null;
      }

      var result =  await _dbContext.Users
        .Where(x => x.UserName_Lower == username.ToLower())
        .Select(x => new { x.Id, x.PasswordHash }).ToArrayAsync();

      return result
        .Where(x => string.IsNullOrEmpty(x.PasswordHash) && password == x.Id.ToString()
          || PasswordHash.ValidatePassword(password, x.PasswordHash))
        .Select(x => GetSubjectId(x.Id))
        .FirstOrDefault();
    }

    /// <summary>
    /// The nullable projection tells "no row" apart from id 0. When no user has the reference, the
    /// result is an empty string, not null.
    /// </summary>
    public async Task<string> GetSubjectId(string externalReference)
    {
      var id = await _dbContext.Users.Where(x => x.ExternalReference == externalReference).Select(x => (int?)x.Id).FirstOrDefaultAsync();
      return id.HasValue ? GetSubjectId(id.Value) : string.Empty;
    }

    /// <summary>
    /// A prefixed name yields a Tenant with an empty deployment if that deployment row exists. Any
    /// other name yields the tenant with its Deployment. Null when nothing matches.
    /// </summary>
    public async Task<LegacyModels.Tenant> GetTenant(string tenantName)
    {
      if (tenantName.StartsWith(DeploymentPrefix))
      {
        var id = tenantName[DeploymentPrefix.Length..];
        return await _dbContext.Deployments.Where(x => x.Id == id).FirstOrDefaultAsync() != null ? new LegacyModels.Tenant(tenantName, string.Empty) : null;
      }
      else
      {
        var tenant = await _dbContext.Tenants.Where(x => x.Name == tenantName).FirstOrDefaultAsync();
        return tenant != null ? new LegacyModels.Tenant(tenantName, tenant.Deployment) : null;
      }
    }

    public async Task<LegacyModels.ClaimDTO[]> GetTenantClaims(string tenantName, params string[] claimTypes)
    {
      _logger?.LogDebug("GetTenantClaims {tenantId}", tenantName);

      // No requested types or an empty name short-circuits to an empty array before any query.
      if (!claimTypes.Any() || string.IsNullOrEmpty(tenantName))
      {
        return Array.Empty<LegacyModels.ClaimDTO>();
      }

      var result = new List<LegacyModels.ClaimDTO>();

      if (tenantName.StartsWith(DeploymentPrefix))
      {
        // The deployment is loaded only if at least one requested type is in FromDeployment.
        if (claimTypes.Intersect(Constants.TenantClaimTypes.FromDeployment).Any())
        {
          var id = tenantName.Substring(DeploymentPrefix.Length);
          var deployment = await _dbContext.Deployments.Where(x => x.Id == id).FirstOrDefaultAsync();
          if (deployment != null)
          {
            if (claimTypes.Contains("endpoint"))
            {
              result.Add(new LegacyModels.ClaimDTO("endpoint", deployment.Endpoint));
            }
            if (claimTypes.Contains("squirrelurl"))
            {
              result.Add(new LegacyModels.ClaimDTO("squirrelurl", deployment.SquirrelUrl));
            }
            // Features are separated by semicolons, and empty pieces are dropped before trimming:
            // "a; b;;" yields "a" and "b".
            if (!string.IsNullOrEmpty(deployment.Features) && claimTypes.Contains("feature"))
            {
              foreach (var feature in deployment.Features.Split(';').Where(x => !string.IsNullOrEmpty(x)).Select(x => x.Trim()))
              {
                result.Add(new LegacyModels.ClaimDTO("feature", feature));
              }
            }
          }
        }
      }
      else
      {
        // tenant
        var tenant = await _dbContext.Tenants.Where(x => x.Name == tenantName).FirstOrDefaultAsync();
        if (tenant != null)
        {
          if (claimTypes.Intersect(Constants.TenantClaimTypes.FromDeployment).Any())
          {
            // A tenant without a deployment falls back to "production". The prefixed recursion
            // reuses the deployment branch, so deployment features come before the tenant's own.
            var deployment = string.IsNullOrEmpty(tenant.Deployment) ? "production" : tenant.Deployment;
            result.AddRange(await GetTenantClaims($"{DeploymentPrefix}{deployment}", claimTypes));
          }
          if (!string.IsNullOrEmpty(tenant.Deployment) && claimTypes.Contains("deployment"))
          {
            result.Add(new LegacyModels.ClaimDTO("deployment", tenant.Deployment));
          }
          if (!string.IsNullOrEmpty(tenant.Features) && claimTypes.Contains("feature"))
          {
            foreach (var feature in tenant.Features.Split(';').Where(x => !string.IsNullOrEmpty(x)).Select(x => x.Trim()))
            {
              result.Add(new LegacyModels.ClaimDTO("feature", feature));
            }
          }
        }
      }
      // Drops empty values, so a deployment with a null Endpoint yields no "endpoint" claim.
      List<LegacyModels.ClaimDTO> list = new List<LegacyModels.ClaimDTO>();
      list.AddRange(result.Where(x => !string.IsNullOrEmpty(x.Value)));
      return list.ToArray();
    }

    /// <summary>
    /// Deployments come first as prefixed names with an empty deployment, then tenants sorted by
    /// name.
    /// </summary>
    public async Task<LegacyModels.Tenant[]> GetTenants()
    {
      var tenants = await _dbContext.Tenants.OrderBy(x => x.Name).ToArrayAsync();
      return (await _dbContext.Deployments.ToArrayAsync())
        .Select(x => new LegacyModels.Tenant(DeploymentPrefix + x.Id, string.Empty))
        .Union(tenants.Select(x => new LegacyModels.Tenant(x.Name, x.Deployment)))
        .ToArray();
    }

    /// <summary>
    /// The id type is checked first, so a FIDO2 id returns null without a query.
    /// </summary>
    public async Task<LegacyModels.DeviceSearchResult> GetU2FDevice(string deviceId)
    {
      if (Models.DeviceIdStrategy.GetDeviceType(deviceId) != Models.DeviceType.U2f)
      {
        return null;
      }
      var x = await _dbContext.U2FDevices.Where(x => x.Id == Models.DeviceIdStrategy.LetterToInt(deviceId)).FirstOrDefaultAsync();
      if (x == null)
      {
        return null;
      }
      return LegacyModels.DeviceSearchResult.Create(GetSubjectId(x.UserId), GetU2fDevice(x));
    }

    /// <summary>
    /// Ids with no matching device are simply absent, and the result follows database order, not
    /// input order.
    /// </summary>
    public async Task<LegacyModels.DeviceCounterDTO[]> GetU2FDeviceCounters(string[] deviceId)
    {
      int[] ids = deviceId.Select(x => Models.U2FDevice.LetterToInt(x)).ToArray();
      var devices = await _dbContext.U2FDevices.Where(x => ids.Contains(x.Id)).ToArrayAsync();
      var result = new List<LegacyModels.DeviceCounterDTO>();
      result.AddRange(devices.Select(x => new LegacyModels.DeviceCounterDTO(x.DeviceId, x.CounterDevice, x.Date)));
      return result.ToArray();
    }

    public async Task<LegacyModels.DeviceCounterDTO[]> GetFido2DeviceCounters(string[] deviceId)
    {
      int[] ids = deviceId.Select(x => Models.Fido2Device.LetterToInt(x)).ToArray();
      var devices = await _dbContext.Fido2Devices.Where(x => ids.Contains(x.Id)).ToArrayAsync();
      var result = new List<LegacyModels.DeviceCounterDTO>();
      // The last-use date is reported only when it is later than Created, otherwise null.
      result.AddRange(devices.Select(x => new LegacyModels.DeviceCounterDTO(x.DeviceId, x.SignatureCounter, x.Last > x.Created ? x.Last : null)));
      return result.ToArray();
    }

    /// <summary>
    /// Results carry the subjectId as passed in, not one rebuilt from the row.
    /// </summary>
    public async Task<LegacyModels.DeviceSearchResult[]> GetU2FDevices(string subjectId)
    {
      var models = await _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).SelectMany(x => x.U2FDevices).ToArrayAsync();
      var result = new List<LegacyModels.DeviceSearchResult>();
      result.AddRange(models.Select(x => LegacyModels.DeviceSearchResult.Create(subjectId, GetU2fDevice(x))));
      return result.ToArray();
    }

    public async Task<LegacyModels.DeviceSearchResult[]> GetFido2Devices(string subjectId)
    {
      var models = await _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).SelectMany(x => x.Fido2Devices).ToArrayAsync();
      var result = new List<LegacyModels.DeviceSearchResult>();
      result.AddRange(models.Select(x => LegacyModels.DeviceSearchResult.Create(subjectId, GetFido2Device(x))));
      return result.ToArray();
    }

    /// <summary>
    /// Key handle, public key and attestation certificate are passed on as base64 strings.
    /// </summary>
    protected static LegacyModels.U2FDevice GetU2fDevice(Models.U2FDevice x)
    {
      return new LegacyModels.U2FDevice(x.DeviceId, Utils.ByteArrayToBase64String(x.KeyHandle), Utils.ByteArrayToBase64String(x.PublicKey),
        Utils.ByteArrayToBase64String(x.AttestationCert), x.Created, x.AppId);
    }

    protected LegacyModels.Fido2Device GetFido2Device(Models.Fido2Device x)
    {
      return new LegacyModels.Fido2Device(x.DeviceId, Utils.ByteArrayToBase64String(x.CredentialId), Utils.ByteArrayToBase64String(x.PublicKey),
        Utils.ByteArrayToBase64String(x.UserHandle), x.Created, x.Rp);
    }

    public async Task<LegacyModels.DeviceSearchResult> GetFido2Device(string deviceId)
    {
      if (Models.DeviceIdStrategy.GetDeviceType(deviceId) != Models.DeviceType.Fido2)
      {
        return null;
      }
      var x = await _dbContext.Fido2Devices.Where(x => x.Id == Models.DeviceIdStrategy.LetterToInt(deviceId)).FirstOrDefaultAsync();
      if (x == null)
      {
        return null;
      }
      return LegacyModels.DeviceSearchResult.Create(GetSubjectId(x.UserId), GetFido2Device(x));
    }

    /// <summary>
    /// CounterDevice stores the counter reported by the device, Counter counts the updates, and
    /// Date records the update time. The device is saved before the changelog entry is written. An
    /// unknown id changes nothing and logs nothing.
    /// </summary>
    public async Task SetU2FDeviceCounter(string deviceId, uint counter)
    {
      var device = await _dbContext.U2FDevices.Where(x => x.Id == Models.U2FDevice.LetterToInt(deviceId)).FirstOrDefaultAsync();
      if (device != null)
      {
        device.CounterDevice = counter;
        device.Counter++;
        device.Date = DateTime.Now;
        await _dbContext.SaveChangesAsync();
        await Persist(new Telbezo.Identity.Legacy.Commands.SetU2FDeviceCounterCommand(deviceId, counter, device.Date.Value));
      }
    }


    /// <summary>
    /// Records the command's type name and its JSON form. CommandHelper names the member, property
    /// or field, that holds a subject id; a non-empty value is turned into the integer UserId. The
    /// entry is saved straight away with its own SaveChanges.
    /// </summary>
    protected async Task Persist(object cmd)
    {
      var changelog = new Models.Changelog
      {
        Date = DateTime.Now,
        Type = cmd.GetType().Name,
        Data = JsonSerializer.Serialize(cmd),
        ChangedById = await GetCurrentUserId(),
      };
      var userIdPropertyName = Telbezo.Identity.Legacy.Commands.CommandHelper.GetUserIdPropertyName(cmd.GetType().Name);
      if (!string.IsNullOrEmpty(userIdPropertyName))
      {
        var memberInfo = cmd.GetType().GetMember(userIdPropertyName).FirstOrDefault();
        if (memberInfo is System.Reflection.PropertyInfo propertyInfo)
        {
          var userId = (string)propertyInfo.GetValue(cmd);
          if (!String.IsNullOrEmpty(userId))
          {
            changelog.UserId = GetUserId(userId);
          }
        }
        else if (memberInfo is System.Reflection.FieldInfo fieldInfo)
        {
          var userId = (string)fieldInfo.GetValue(cmd);
          if (!String.IsNullOrEmpty(userId))
          {
            changelog.UserId = GetUserId(userId);
          }
        }
      }


      _dbContext.Changelog.Add(changelog);
      _dbContext.SaveChanges();
    }

    /// <summary>
    /// Returning null here leaves ChangedById empty on every changelog entry unless a subclass
    /// overrides it.
    /// </summary>
    protected virtual Task<int?> GetCurrentUserId()
    {
      return Task.FromResult((int?)null);
    }
  }
}
