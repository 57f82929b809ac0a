using System.Net.Http.Headers;
using Duende.IdentityModel.Client;
using Microsoft.Extensions.Caching.Memory;
using Serilog;

namespace Telbezo.Medi.Elga;

/// <summary>
/// Adds a bearer token to every call of the "elga" client. The token is fetched from the identity
/// server (IdSrv) with the client credentials of the "elgaapi" client and cached until shortly
/// before it expires.
/// </summary>
public class ElgaBearerTokenHandler(TdSettings tdSettings, IMemoryCache memoryCache, IHttpClientFactory httpClientFactory) : DelegatingHandler
{
    private const string ClientId = "elgaapi";
    private const string CacheKey = "elga_access_token";

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var token = await GetTokenAsync(cancellationToken);
        if (!string.IsNullOrEmpty(token))
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return await base.SendAsync(request, cancellationToken);
    }

    private async Task<string?> GetTokenAsync(CancellationToken ct)
    {
        if (memoryCache.TryGetValue(CacheKey, out string? cached)) return cached;

        using var client = httpClientFactory.CreateClient();
        var response = await client.RequestClientCredentialsTokenAsync(new ClientCredentialsTokenRequest
        {
            Address = new Uri(new Uri(tdSettings.IdSrv.TrimEnd('/') + "/"), "connect/token").ToString(),
            ClientId = ClientId,
            ClientSecret = tdSettings.ElgaClientSecret,
        }, ct);
        if (response.IsError)
        {
            Log.Warning("Elga token: {error}", response.Error);
            return null;
        }

        memoryCache.Set(CacheKey, response.AccessToken, TimeSpan.FromSeconds(Math.Max(response.ExpiresIn - 60, 30)));
        return response.AccessToken;
    }
}
