/*
 * Runs once when the host starts, before requests are served. It creates the OpenIddict store,
 * adds any missing API scopes, and creates or updates one application per configured client. The
 * database must exist before the scope and application managers are used, so the order matters. On
 * each start, CreateDescriptor rebuilds every client's descriptor from configuration, so settings
 * removed from configuration also disappear from the stored application.
 */
using OpenIddict.Abstractions;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace Telbezo.Identity.IdSrv;

/// <summary>
/// At start: creates the OpenIddict store and registers the scopes (telbezo, tdapi) and one client
/// application per entry of the Clients section (e.g. td13app, td13app.ldf, start, elgaapi).
/// A client entry holds "secret" (confidential client; also allows client credentials),
/// "RedirectUris" and "PostLogoutRedirectUris" (comma-separated; redirect URIs allow the
/// authorization code flow). Every client may use the device flow, refresh tokens and the scopes
/// openid, profile, telbezo, tdapi and offline_access. Changed settings replace the stored ones.
/// </summary>
public class Worker(IServiceProvider serviceProvider, IConfiguration configuration, ILogger<Worker> logger) : IHostedService
{
    /// <summary>
    /// AuthorizationController.CreatePrincipal also uses this list to pick the token resources.
    /// Adding a name here therefore registers the scope, permits it for every client and makes it
    /// an access token audience.
    /// </summary>
    public static readonly string[] ApiScopes = ["telbezo", "tdapi"];

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        // An async scope is used because the DbContext and the OpenIddict managers are scoped
        // services.
        await using var scope = serviceProvider.CreateAsyncScope();
        var context = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
        // EnsureCreated creates the tables only for a database that does not exist yet.
        await context.Database.EnsureCreatedAsync(cancellationToken);

        var scopeManager = scope.ServiceProvider.GetRequiredService<IOpenIddictScopeManager>();
        foreach (var name in ApiScopes)
        {
            // A missing scope is created with a resource of the same name; an existing scope is
            // left unchanged.
            if (await scopeManager.FindByNameAsync(name, cancellationToken) is null)
                await scopeManager.CreateAsync(new OpenIddictScopeDescriptor { Name = name, Resources = { name } }, cancellationToken);
        }

        var applicationManager = scope.ServiceProvider.GetRequiredService<IOpenIddictApplicationManager>();
        foreach (var client in configuration.GetSection("Clients").GetChildren())
        {
            var descriptor = CreateDescriptor(client);
            // The configuration key is the client id. An existing application is overwritten with
            // the new descriptor.
            var application = await applicationManager.FindByClientIdAsync(client.Key, cancellationToken);
            if (application is null)
                await applicationManager.CreateAsync(descriptor, cancellationToken);
            else
                await applicationManager.UpdateAsync(application, descriptor, cancellationToken);
            logger.LogInformation("Client {client} registered", client.Key);
        }
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    private static OpenIddictApplicationDescriptor CreateDescriptor(IConfigurationSection client)
    {
        // A missing or empty secret makes the client public.
        var secret = client.GetValue<string>("secret");
        var descriptor = new OpenIddictApplicationDescriptor
        {
            ClientId = client.Key,
            DisplayName = client.Key,
            ClientSecret = string.IsNullOrEmpty(secret) ? null : secret,
            ClientType = string.IsNullOrEmpty(secret) ? ClientTypes.Public : ClientTypes.Confidential,
            ConsentType = ConsentTypes.Implicit,
        };
        // A relative or malformed URI throws here, which fails StartAsync.
        foreach (var uri in Split(client.GetValue<string>("RedirectUris")))
            descriptor.RedirectUris.Add(new Uri(uri, UriKind.Absolute));
        foreach (var uri in Split(client.GetValue<string>("PostLogoutRedirectUris")))
            descriptor.PostLogoutRedirectUris.Add(new Uri(uri, UriKind.Absolute));

        // Permissions is a set, so UnionWith ignores entries that are already present.
        descriptor.Permissions.UnionWith(
        [
            Permissions.Endpoints.Token,
            Permissions.Endpoints.DeviceAuthorization,
            Permissions.Endpoints.Revocation,
            Permissions.GrantTypes.DeviceCode,
            Permissions.GrantTypes.RefreshToken,
            Permissions.Scopes.Profile,
            Permissions.Prefixes.Scope + "offline_access",
            .. ApiScopes.Select(x => Permissions.Prefixes.Scope + x),
        ]);
        // Only clients with redirect URIs get the browser endpoints. For example, a client with a
        // secret and no redirect URIs can use only the token, device, revocation and client
        // credentials flows.
        if (descriptor.RedirectUris.Count > 0)
        {
            descriptor.Permissions.UnionWith(
            [
                Permissions.Endpoints.Authorization,
                Permissions.Endpoints.EndSession,
                Permissions.Endpoints.PushedAuthorization,
                Permissions.GrantTypes.AuthorizationCode,
                Permissions.ResponseTypes.Code,
            ]);
        }
        if (descriptor.ClientType == ClientTypes.Confidential)
            descriptor.Permissions.Add(Permissions.GrantTypes.ClientCredentials);
        return descriptor;
    }

    /// <summary>
    /// Empty parts are dropped and entries are trimmed: "a, b,,c" gives a, b and c; null gives an
    /// empty array.
    /// </summary>
    private static string[] Split(string? value) =>
        (value ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
}
