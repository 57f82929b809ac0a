/*
 * Builds the claims issued for a user by combining several sources in order: claims already on the
 * subject, tenant claims from the repository, subject claims from the repository, and claims
 * returned by the tenant's endpoint service. The result is cached for ten seconds under a key
 * built from the subject id and the sorted requested claim types. IsActiveAsync reports every user
 * as active.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Security.Claims;
using System.Threading.Tasks;
using IdentityServer4;
using IdentityServer4.Extensions;
using IdentityServer4.Models;
using IdentityServer4.Services;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Telbezo.Identity.Configuration.Constants;
using Telbezo.Identity.Legacy;
using Telbezo.Identity.Legacy.Model;

namespace Telbezo.Identity.IdSrv.Config;

/// <summary>Available information about a user for the ID Token</summary>
public class ProfileService : IProfileService {
    #region F i e l d s

    private IMemoryCache _memoryCache;
    private IIdentityRepository _repository;
    private IHttpClientFactory _httpClientFactory;
    private IdentityServerTools _tokenTool;
    private ILogger<ProfileService> _logger;

    #endregion

    #region C o n s t r u c t o r

    public ProfileService(IMemoryCache memoryCache, IIdentityRepository repository, IHttpClientFactory httpClientFactory, IdentityServerTools tokenTool, ILogger<ProfileService> logger)
    {
        _memoryCache = memoryCache;
        _repository = repository;
        _httpClientFactory = httpClientFactory;
        _tokenTool = tokenTool;
        _logger = logger;
    }

    #endregion

    #region P u b l i c  M e m b e r s

    /// <summary>Get user profile date in terms of claims when calling /connect/userinfo</summary>
    public async Task GetProfileDataAsync(ProfileDataRequestContext context)
    {
        context.LogProfileRequest(_logger);
        

        // depending on the scope accessing the user profile data
        string subjectId = context.Subject.FindFirstValue("sub");
        
        // Without a subject id there is nothing to look up, so no claims are issued.
        if (string.IsNullOrEmpty(subjectId))
        {
            return;
        }

        // Example: sub "42", requested "sub" and "name", resource claims "role" give the key
        // "profileservice42:name,role,sub". Sorting makes the key independent of request order.
        string cacheKey = $"profileservice{subjectId}:{string.Join(",", context.RequestedClaimTypes.Union(context.RequestedResources.Resources.IdentityResources.SelectMany(x => x.UserClaims)).Distinct().OrderBy(x => x))}";
        
        
        // A cache hit returns the stored array and skips every lookup below.
        if (_memoryCache.TryGetValue(cacheKey, out Claim[] cachedClaims))
        {
            context.IssuedClaims.AddRange(cachedClaims);
            _logger.LogDebug("Got claims from cache.");
            return;
        }
        var requestedClaims = context.RequestedClaimTypes
            .Union(context.RequestedResources.Resources.IdentityResources.SelectMany(x => x.UserClaims))
            .Distinct().ToList();
        
        // These are taken from the full list before the loop below removes anything, so tenant
        // lookups still happen even when the subject already carries those types.
        var tenantClaims = requestedClaims.Where(x => Constants.TenantClaimTypes.All.Contains(x)).ToArray();

        // issue the claims for the user
        {
            // Each pass takes the first subject claim type that is still requested and removes it
            // from the list, so the loop ends when no requested type is left on the subject.
            for (
                // Pegar valores de claims encontrados no subject
                string fromContext = context.Subject.Claims.Where(x => requestedClaims.Contains(x.Type))
                    .Select(x => x.Type).FirstOrDefault();
                // se houver algo, entao
                fromContext != null;
                // dentro do escopo, removemos o valor
                fromContext = context.Subject.Claims.Where(x => requestedClaims.Contains(x.Type)).Select(x => x.Type)
                    .FirstOrDefault())
            {
                requestedClaims.Remove(fromContext);
                // Every subject claim of that type is copied, so multi-valued types keep all their
                // values.
                context.IssuedClaims.AddRange(context.Subject.Claims.Where(x => x.Type == fromContext));

            }
        }

       
        if (requestedClaims.Contains("sub"))
        {
            context.IssuedClaims.Add(new Claim("sub",context.Subject.GetSubjectId()));
            requestedClaims.Remove("sub");
        }

        if (tenantClaims.Length > 0)
        {
            // Tenant types are removed whether or not a tenant is present, which keeps them out of
            // the subject lookup below.
            foreach (var remove in tenantClaims)
                requestedClaims.Remove(remove);

            // The tenant comes from the subject's first "ltenant" claim, not from the issued
            // claims.
            var tenant = context.Subject.Claims.Where(x => x.Type == "ltenant").Select(x => x.Value)
                .FirstOrDefault();
            if (!string.IsNullOrEmpty(tenant))
            {
                var tc = await _repository.GetTenantClaims(tenant, tenantClaims);
                context.IssuedClaims.AddRange(tc.Select(x => new Claim(x.Type, x.Value)));
            }
            else
            {
                _logger.LogWarning("no LoginTenant provided!");
            }
        }

        // grava na resposta todas as claims que estiverem no escopo das solicitadas
        if (requestedClaims.Count > 0)
        {
            // Only types listed as subject claim types are queried. Any other leftovers are
            // silently not issued.
            var subjectClaims = await _repository.GetClaims(context.Subject.GetSubjectId(),
                requestedClaims.Where(x => Constants.SubjectClaimTypes.All.Contains(x)).ToArray());
            context.IssuedClaims.AddRange(subjectClaims.Select(x => new Claim(x.Type, x.Value)));
        }
       


        if (tenantClaims.Length > 0)
        {
            // The endpoint may come from the subject or from a claim issued just above.
            var context_claims = context.Subject.Claims.Union(context.IssuedClaims);
            var endpoint = context_claims.Where(x => x.Type == "endpoint").Select(x => x.Value).FirstOrDefault();
            if (!string.IsNullOrEmpty(endpoint))
            {
                // A JWT with a 100-second lifetime carries all known claims as the request body.
                var token = await _tokenTool.IssueJwtAsync(100, context_claims);
                using (var client = _httpClientFactory.CreateClient())
                {
                    Uri serviceRoute = new Uri(new Uri(endpoint), "/api2/claims");
                    var response = await client.PostAsync(serviceRoute, new StringContent(token));
                    if (response.IsSuccessStatusCode)
                    {
                        string routeClaims = await response.Content.ReadAsStringAsync();
                        // The response body is read as a JWT, and all of its claims are added
                        // without filtering. A failed status adds nothing.
                        var add = new JwtSecurityTokenHandler().ReadJwtToken(routeClaims).Claims;
                        context.IssuedClaims.AddRange(add);
                    }
                }
            }
        }

        var timespan = TimeSpan.FromSeconds(10);

        // Only requests that reach this point are cached, so an early return on a missing subject
        // stores nothing.
        _memoryCache.Set(cacheKey, context.IssuedClaims.ToArray(), timespan);
        context.LogIssuedClaims(_logger);
        
    }


    public Task IsActiveAsync(IsActiveContext context)
    {
        _logger.LogDebug("IsActive called from: {caller}", context.Caller);
        // Every user is reported as active, with no check against stored state.
        context.IsActive = true;
        return Task.CompletedTask;
    }

    #endregion
}
