// Stand-in for api2: POST /api2/claims, the claims the identity server's userinfo adds
// (010 Wellatia/ProfileService).
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using OpenIddict.Validation;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.Org;
using Api2.Store;

namespace Api2;

/// <summary>
/// The body is a JWT the identity server signed with its own keys (those the access tokens are
/// validated with) about the user: "sub" is the identity id, "ltenant" the tenant. The answer is
/// a JWT (unsigned; the identity server only reads it) with the claims the programs read:
/// subjectid (the employee whose Identification names the identity id), branchid and role (its
/// BranchAttribute entries: branch, role models), perm (what the tenant's settings grant the role
/// models), tenantid (the stored Tenant), feature and pvalue (the tenant's settings).
/// </summary>
public static class ClaimsEndpoint
{
    public static async Task<IResult> Post(HttpContext context, TenantDbContextProvider provider, IOptionsMonitor<OpenIddictValidationOptions> options,
        ILogger<Api2Settings> logger)
    {
        using var reader = new StreamReader(context.Request.Body);
        var token = (await reader.ReadToEndAsync()).Trim();
        var identity = await Validate(token, options.CurrentValue, logger);
        if (identity == null) return Results.Unauthorized();

        var principal = new TelbezoClaimsPrincipalWrapper(new ClaimsPrincipal(identity), string.Empty);
        using var store = provider.Open(principal.Tenant, principal);
        if (store == null) return Results.NotFound();

        var answer = new ClaimsIdentity(Claims(store, identity.FindFirst("sub")?.Value));
        // No exp/iat/nbf: the identity server adds every claim of the answer to the userinfo, where
        // a second exp makes the programs' userinfo parsing fail.
        return Results.Text(new JsonWebTokenHandler { SetDefaultTimesOnTokenCreation = false }
            .CreateToken(new SecurityTokenDescriptor { Subject = answer }));
    }

    private static async Task<ClaimsIdentity?> Validate(string token, OpenIddictValidationOptions options, ILogger logger)
    {
        var configuration = options.Configuration ?? await options.ConfigurationManager!.GetConfigurationAsync(CancellationToken.None);
        var issuer = (configuration.Issuer ?? options.Issuer)!.AbsoluteUri;
        var result = await new JsonWebTokenHandler().ValidateTokenAsync(token, new TokenValidationParameters
        {
            // ProfileService names the issuer as Hosting:Domain, without the closing slash.
            ValidIssuers = [issuer, issuer.TrimEnd('/')],
            IssuerSigningKeys = configuration.SigningKeys,
            ValidateAudience = false,
        });
        if (!result.IsValid) logger.LogWarning(result.Exception, "claims: the posted token is not valid");
        return result.IsValid ? result.ClaimsIdentity : null;
    }

    private static IEnumerable<Claim> Claims(TenantDbContext store, string? identity)
    {
        var tenant = store.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<Tenant>().Build()).FirstOrDefault();
        if (tenant != null) yield return new Claim("tenantid", tenant.SubjectId.ToGuidString());
        foreach (var feature in store.Settings.Features) yield return new Claim("feature", feature);
        if (!string.IsNullOrEmpty(store.Settings.PValue)) yield return new Claim("pvalue", store.Settings.PValue);

        var employee = store.FindEmployee(identity);
        if (employee == null) yield break;
        yield return new Claim("subjectid", employee.ToGuidString());

        var entries = store.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<BranchAttribute>().SetSubjectId(employee).Build())
            .Select(x => x.GetReadOnlyDataObject<BranchAttribute>()).Where(x => x != null).SelectMany(x => x.Entries).ToArray();
        if (entries.FirstOrDefault() is { } first) yield return new Claim("branchid", first.BranchId.ToGuidString());
        var roleModels = entries.SelectMany(x => x.Rolemodels).Distinct().ToArray();
        foreach (var role in roleModels) yield return new Claim("role", role);
        foreach (var perm in roleModels.SelectMany(x => store.Settings.RoleModels.TryGetValue(x, out var p) ? p : []).Distinct())
            yield return new Claim("perm", perm);
    }
}
