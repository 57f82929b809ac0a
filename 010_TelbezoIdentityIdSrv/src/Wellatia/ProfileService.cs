/*
 * Fetches extra profile claims for a user from a remote endpoint. The sub and ltenant claims are
 * required. The endpoint comes from an endpoint claim, or else from the issuer with /idsrv2
 * removed. A filtered subset of the incoming claims is packed into a short-lived token and posted
 * to /api2/claims on that host. The response body is read as a JWT and its claims are returned. A
 * failed status gives an empty array.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OpenIddict.Server;
using System;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Telbezo.Identity.IdSrv.Wellatia;

public class Constants
{
  public const string SessionUsername = "SessionUsername";
}

public class ProfileService(IHttpClientFactory httpClientFactory,
                     IOptionsMonitor<OpenIddictServerOptions> oidcOptions,
                     Microsoft.Extensions.Configuration.IConfiguration configuration,
                     ILogger<ProfileService> logger) : IProfileService
{
  private readonly IHttpClientFactory httpClientFactory = httpClientFactory;
  private readonly IOptionsMonitor<OpenIddictServerOptions> oidcOptions = oidcOptions;
  private readonly Microsoft.Extensions.Configuration.IConfiguration configuration = configuration;
  private readonly ILogger<ProfileService> logger = logger;

  public async Task<Claim[]> GetProfileDataAsync(Claim[] claims)
  {
    logger?.LogDebug("Get ProfileData");

    // A missing sub or ltenant throws, whereas a missing endpoint only logs a warning and returns
    // an empty array.
    var sub = claims.Where(x => x.Type == "sub").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
    if (string.IsNullOrEmpty(sub))
      throw new Exception("sub is empty");

    var tenant = claims.Where(x => x.Type == "ltenant").Select(x => x.Value).FirstOrDefault() ?? string.Empty;
    if (string.IsNullOrEmpty(tenant))
      throw new Exception("tenant is empty");

    var endpoint = claims.Where(x => x.Type == "endpoint").Select(x => x.Value).FirstOrDefault();
    if (string.IsNullOrEmpty(endpoint))
    {
      logger?.LogDebug("no endpoint from tenant, using issuer-host as endpoint!");
      endpoint = claims.Where(x => x.Type == "iss").Select(x => x.Value.Replace("/idsrv2", "", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
    }

    if (string.IsNullOrEmpty(endpoint))
    {
      logger?.LogWarning("no endpoint");
      return [];
    }

    var result = new List<Claim>();

    using (var httpClient = httpClientFactory.CreateClient())
    {
      // Only claim types listed in the shared ClaimTypes.All, plus auth_time, are passed on to the
      // remote endpoint.
      var checkingClaims = claims.Where(x => Telbezo.Identity.Configuration.Constants.ClaimTypes.All.Contains(x.Type) || x.Type == "auth_time").ToArray();

      var token = CreateToken(checkingClaims);

      var getClaimsEndpoint = new Uri(new Uri(endpoint), "/api2/claims");

      logger?.LogDebug("Get Claims from {endpoint}", getClaimsEndpoint);

      // The token string is the whole request body.
      var cRes = await httpClient.PostAsync(getClaimsEndpoint, new StringContent(token));
      if (cRes.IsSuccessStatusCode)
      {
        var content = await cRes.Content.ReadAsStringAsync();
        // A body that is not a well-formed JWT makes ReadJwtToken throw, and that exception leaves
        // this method.
        var jwt = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().ReadJwtToken(content);

        logger?.LogDebug("Got {count} additional Claims or type {types}", jwt.Claims.Count(), string.Join(",", jwt.Claims.Select(x => x.Type).Distinct()));

        result.AddRange(jwt.Claims);
      }
      else
        logger?.LogWarning("failed to get claims {statuscode}", cRes.StatusCode);

      logger?.LogDebug("returns {count} claims: {types}", result.Count, string.Join(",", result.Select(x => x.Type).Distinct()));
      return result.ToArray();
    }
  }

  private string CreateToken(Claim[] claims)
  {
    var oidcOpt = oidcOptions.CurrentValue;
    // ToDictionary throws if two selected claims share a type. The token lives 100 seconds, is
    // signed with the first signing credentials and is encrypted with the first encryption
    // credentials unless encryption is disabled.
    var oidcToken = new Microsoft.IdentityModel.Tokens.SecurityTokenDescriptor
    {
      Claims = claims.ToDictionary(x => x.Type, x => (object)x.Value),
      EncryptingCredentials = oidcOpt.DisableAccessTokenEncryption ? null : oidcOpt.EncryptionCredentials.First(),
      Expires = System.DateTime.Now.AddSeconds(100),
      IssuedAt = System.DateTime.UtcNow,
      Issuer = configuration.GetValue<string>("Hosting:Domain"),
      SigningCredentials = oidcOpt.SigningCredentials.First(),
      TokenType = "at+jwt"
    };

    var token = oidcOpt.JsonWebTokenHandler.CreateToken(oidcToken);

    return token;
  }
}
