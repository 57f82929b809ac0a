/*
 * Builds the fixed set of IdentityServer4 client registrations for this identity server, combining
 * hard-coded grant types, scopes and token lifetimes with secrets and URI lists read from
 * configuration. GetClients drives a lazy iterator, GetClients_Internal, which yields one Client
 * per registration and reads the shared configuration section through GetSecret and GetUris.
 * GetClients then makes sure every client's IdentityProviderRestrictions list holds at least one
 * entry. The _withIdAustria flag decides whether the interactive identity-manager and td13app
 * clients are limited to the "idaustria" provider.
 */
using System.Collections.Generic;
using System.Linq;
using IdentityServer4.Models;
using Microsoft.Extensions.Configuration;

namespace Telbezo.Identity.IdSrv.Config
{
    /// <summary>
    /// Each call to GetClients builds new Client objects, so changes to one returned array do not
    /// reach later calls.
    /// </summary>
    public class ClientProvider
    {
        /// <summary>
        /// Lifetimes are given in seconds, so one hour is 3600; eight hours (EineStunde * 8) is
        /// 28800.
        /// </summary>
        const int EineStunde = 1 * 60 * 60;
        /// <summary>
        /// One day is 86400 seconds; the 150-day td13app lifetime comes to 12,960,000 seconds,
        /// which still fits easily in an int.
        /// </summary>
        const int EinTag = 1 * 24 * 60 * 60;
        /// <summary>
        /// When true, motile.identity_idm and td13app get "idaustria" as their only allowed
        /// identity provider; when false, their list starts empty and GetClients later fills it
        /// with "none".
        /// </summary>
        readonly bool _withIdAustria;
        /// <summary>
        /// Holds one subsection per client id, and each subsection holds a "secret" key plus
        /// comma-separated URI keys.
        /// </summary>
        readonly IConfigurationSection _section;

        public Client[] GetClients()
        {
            // The iterator is materialized first so the loop below changes the same instances that
            // are returned; enumerating the iterator again would build fresh, unchanged clients.
            var clients = GetClients_Internal().ToArray();
            // Only clients whose restriction list is still empty are affected, so "idaustria" and
            // "LocalDeviceFlow" entries stay as they are.
            foreach (var client in clients.Where(x => x.IdentityProviderRestrictions.Count == 0))
            {
                // Clients that set no restriction of their own also end up here, because the
                // Client model starts this collection empty.
                client.IdentityProviderRestrictions.Add("none");
            }

            return clients;
        }

        IEnumerable<Client> GetClients_Internal()
        {
            // This is an implicit-grant client, so tokens go straight to the browser. Its redirect
            // and CORS lists come from configuration, but its post-logout URI is fixed here.
            yield return new Client
            {
                ClientId = "motile.identity_idm",
                ClientName = "IdentityManager",
                AllowedGrantTypes = GrantTypes.Implicit,
                RequireConsent = false,
                AlwaysIncludeUserClaimsInIdToken = true,
                AllowedScopes = { "openid", "idmgr" },
                IdentityProviderRestrictions = _withIdAustria
                    ? new List<string> { "idaustria" }
                    : new List<string>(),

                RedirectUris = GetUris("motile.identity_idm", "redirectUris"),
                AllowedCorsOrigins = GetUris("motile.identity_idm", "allowedCorsOrigins"),
                PostLogoutRedirectUris = { "https://test.telbezo.example/idmng" }
            };

            // This is a public client: it has no secret, so PKCE is its only proof at the token
            // endpoint. Its redirect targets are a loopback address and a custom scheme. ReUse
            // lets the same refresh token be redeemed more than once.
            yield return new Client
            {
                ClientId = "td13c",
                AllowedGrantTypes = GrantTypes.Code,
                RequirePkce = true,
                RequireClientSecret = false,
                AllowedScopes = { "openid", "telbezo", "tdapi" },
                RequireConsent = false,

                RedirectUris = { "http://127.0.0.1", "oob://localhost/wpfclient" },

                IdentityTokenLifetime = EineStunde * 8,
                AccessTokenLifetime = EineStunde * 8,
                AlwaysIncludeUserClaimsInIdToken = true,
                AllowOfflineAccess = true,
                RefreshTokenUsage = TokenUsage.ReUse
            };

            // Same scopes, redirects and lifetimes as td13c, but it authenticates with a hashed
            // configured secret instead of PKCE.
            yield return new Client
            {
                ClientId = "td13cs",
                AllowedGrantTypes = GrantTypes.Code,

                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("td13cs").Sha256(), null)
                },

                RequirePkce = false,
                RequireClientSecret = true,
                AllowedScopes = { "openid", "telbezo", "tdapi" },
                RequireConsent = false,

                RedirectUris = { "http://127.0.0.1", "oob://localhost/wpfclient" },

                IdentityTokenLifetime = EineStunde * 8,
                AccessTokenLifetime = EineStunde * 8,
                AlwaysIncludeUserClaimsInIdToken = true,
                AllowOfflineAccess = true,
                RefreshTokenUsage = TokenUsage.ReUse
            };

            // local device flow
            yield return new Client
            {
                ClientId = "td13app.ldf",
                AllowedGrantTypes = GrantTypes.Code,

                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("td13app.ldf").Sha256(), null)
                },

                EnableLocalLogin = true,
                RequirePkce = true,
                RequireClientSecret = true,
                AllowedScopes = { "openid", "profile", "telbezo", "tdapi" },
                RequireConsent = false,

                RedirectUris = GetUris("td13app.ldf", "redirectUris"),
                AllowedCorsOrigins = GetUris("td13app.ldf", "allowedCorsOrigins"),
                PostLogoutRedirectUris = GetUris("td13app.ldf", "postLogoutRedirectUris"),

                IdentityTokenLifetime = EineStunde * 8,
                AccessTokenLifetime = EineStunde * 8,
                UserSsoLifetime = 6 * EinTag,

                AbsoluteRefreshTokenLifetime = 6 * EinTag,
                SlidingRefreshTokenLifetime = 3 * EinTag,

                AlwaysIncludeUserClaimsInIdToken = true,
                AllowOfflineAccess = true,
                RefreshTokenUsage = TokenUsage.OneTimeOnly,
                RefreshTokenExpiration = TokenExpiration.Sliding,

                IdentityProviderRestrictions = ["LocalDeviceFlow"]
            };

            // Compared with td13app.ldf above, the SSO session and absolute refresh lifetime here
            // are 150 days instead of 6. A refresh token that is not used for 5 days (432000 s)
            // expires under sliding expiration. Each use issues a new token, because of
            // OneTimeOnly.
            yield return new Client
            {
                ClientId = "td13app",
                AllowedGrantTypes = GrantTypes.Code,

                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("td13app").Sha256(), null)
                },

                RequirePkce = true,
                RequireClientSecret = true,
                AllowedScopes = { "openid", "profile", "telbezo", "tdapi" },
                RequireConsent = false,

                RedirectUris = GetUris("td13app", "redirectUris"),
                AllowedCorsOrigins = GetUris("td13app", "allowedCorsOrigins"),
                PostLogoutRedirectUris = GetUris("td13app", "postLogoutRedirectUris"),

                IdentityTokenLifetime = EineStunde*8,
                AccessTokenLifetime = EineStunde*8,
                UserSsoLifetime = 150 * EinTag,

                AbsoluteRefreshTokenLifetime = 150 * EinTag,
                SlidingRefreshTokenLifetime = 5 * EinTag,

                AlwaysIncludeUserClaimsInIdToken = true,
                AllowOfflineAccess = true,
                RefreshTokenUsage = TokenUsage.OneTimeOnly,
                RefreshTokenExpiration = TokenExpiration.Sliding,

                IdentityProviderRestrictions = _withIdAustria
                    ? new List<string> { "idaustria" }
                    : new List<string>()
            };

            // Same shape as td13app.ldf but without a provider restriction, so GetClients adds
            // "none". Sliding refresh runs 3 days (259200 s) inside a 6-day (518400 s) absolute
            // cap.
            yield return new Client
            {
                ClientId = "td13app2",
                AllowedGrantTypes = GrantTypes.Code,

                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("td13app2").Sha256(), null)
                },

                RequirePkce = true,
                RequireClientSecret = true,
                AllowedScopes = { "openid", "profile", "telbezo", "tdapi" },
                RequireConsent = false,

                RedirectUris = GetUris("td13app2", "redirectUris"),
                AllowedCorsOrigins = GetUris("td13app2", "allowedCorsOrigins"),
                PostLogoutRedirectUris = GetUris("td13app2", "postLogoutRedirectUris"),

                IdentityTokenLifetime = EineStunde * 8,
                AccessTokenLifetime = EineStunde * 8,
                UserSsoLifetime = 6 * EinTag,

                AbsoluteRefreshTokenLifetime = 6 * EinTag,
                SlidingRefreshTokenLifetime = 3 * EinTag,

                AlwaysIncludeUserClaimsInIdToken = true,
                AllowOfflineAccess = true,
                RefreshTokenUsage = TokenUsage.OneTimeOnly,
                RefreshTokenExpiration = TokenExpiration.Sliding
            };

            // Machine-to-machine client: client credentials only, no user, and a "client_type"
            // claim of "headless" sent with its tokens.
            yield return new Client
            {
                ClientId = "telbezo.connect.wellatia",
                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("telbezo.connect.wellatia").Sha256(), null)
                },
                AllowedGrantTypes = GrantTypes.ClientCredentials,
                AllowedScopes = { "connectapi13" },
                Claims = new List<ClientClaim>
                {
                    new("client_type", "headless")
                },
                AllowedCorsOrigins = GetUris("telbezo.connect.wellatia", "allowedCorsOrigins"),
                AccessTokenLifetime = EineStunde*8
            };

            // Same headless client-credentials pattern, here limited to the "indexapi" scope.
            yield return new Client
            {
                ClientId = "telbezo.index.api",
                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("telbezo.index.api").Sha256(), null)
                },
                AllowedGrantTypes = GrantTypes.ClientCredentials,
                AllowedScopes = { "indexapi" },
                Claims = new List<ClientClaim>
                {
                    new("client_type", "headless")
                },
                AllowedCorsOrigins = GetUris("telbezo.index.api", "allowedCorsOrigins"),
                AccessTokenLifetime = EineStunde * 8
            };

            // Same headless pattern for the "vmgrapi" scope. Each of these three reads its own
            // secret and CORS origins under its client id.
            yield return new Client
            {
                ClientId = "telbezo.vmgr.api",
                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("telbezo.vmgr.api").Sha256(), null)
                },
                AllowedGrantTypes = GrantTypes.ClientCredentials,
                AllowedScopes = { "vmgrapi" },
                Claims = new List<ClientClaim>
                {
                    new("client_type", "headless")
                },
                AllowedCorsOrigins = GetUris("telbezo.vmgr.api", "allowedCorsOrigins"),
                AccessTokenLifetime = EineStunde * 8
            };


            // Interactive client that needs both PKCE and a secret and may receive access tokens
            // through the browser. It spans both user scopes and the index and vmgr API scopes.
            yield return new Client
            {
                ClientId = "swagger.div",
                AllowedGrantTypes = GrantTypes.Code,
                AccessTokenType = AccessTokenType.Jwt,
                AllowAccessTokensViaBrowser = true,

                AllowedScopes = { "openid", "indexapi", "vmgrapi", "telbezo", "tdapi" },
                RequireConsent = false,
                RequirePkce = true,
                RequireClientSecret = true,
                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("swagger.div").Sha256(), null)
                },
                RedirectUris = GetUris("swagger.div", "redirectUris"),
                AllowedCorsOrigins = GetUris("swagger.div", "allowedCorsOrigins")
            };

            // Device-authorization client. It keeps the td13 scopes and 8-hour lifetimes, with
            // ReUse refresh tokens.
            yield return new Client
            {
                ClientId = "td13device",
                ClientName = "Device Flow Client",
                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("td13device").Sha256(), null)
                },
                AllowedGrantTypes = GrantTypes.DeviceFlow,
                RequirePkce = true,
                RequireClientSecret = true,
                AllowedScopes = { "openid", "profile", "telbezo", "tdapi" },
                RequireConsent = false,

                RedirectUris = GetUris("td13device", "redirectUris"),
                PostLogoutRedirectUris = GetUris("td13device", "postLogoutRedirectUris"),
                AllowedCorsOrigins = GetUris("td13device", "allowedCorsOrigins"),

                IdentityTokenLifetime = EineStunde * 8,
                AccessTokenLifetime = EineStunde * 8,
                AlwaysIncludeUserClaimsInIdToken = true,
                AllowOfflineAccess = true,
                RefreshTokenUsage = TokenUsage.ReUse
            };

            // local device flow
            yield return new Client
            {
                ClientId = "ldf",
                ClientName = "LocalDeviceFlow Client",
                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("ldf").Sha256(), null)
                },
                AllowedGrantTypes = GrantTypes.DeviceFlow,
                RequirePkce = true,
                RequireClientSecret = true,
                AllowedScopes = { "openid", "profile", "telbezo"},

                AlwaysIncludeUserClaimsInIdToken = true,
            };

            // Unlike "ldf" above, which sets no lifetimes and so uses the library defaults, this
            // client caps the SSO session, access token and identity token at 30 seconds each. It
            // asks only for standard identity scopes.
            yield return new Client
            {
                ClientId = "motile.eid",
                AllowedGrantTypes = GrantTypes.Code,

                ClientSecrets = new List<Secret>
                {
                    new(GetSecret("motile.eid").Sha256(), null)
                },

                RequirePkce = true,
                RequireClientSecret = true,
                AllowedScopes = { "openid", "profile", "email" },
                RequireConsent = false,

                RedirectUris = GetUris("motile.eid", "redirectUris"),
                AllowedCorsOrigins = GetUris("motile.eid", "allowedCorsOrigins"),
                PostLogoutRedirectUris = GetUris("motile.eid", "postLogoutRedirectUris"),

                UserSsoLifetime = 30,
                AccessTokenLifetime = 30,
                IdentityTokenLifetime = 30,

                AlwaysIncludeUserClaimsInIdToken = true
            };
        }

        /// <summary>
        /// Reads the "secret" value under the subsection named after the client id. Callers hash
        /// the result with Sha256 before storing it on the client.
        /// </summary>
        string GetSecret(string name)
        {
            // GetSection in Microsoft.Extensions.Configuration returns an empty section rather
            // than null for an unknown key.
            var section = _section.GetSection(name);
            // If the key is missing, GetValue returns null instead of throwing.
            return section?.GetValue<string>("secret");
        }

        List<string> GetUris(string name, string value)
        {
            // A fresh list is returned on every call, so clients never share a URI collection.
            var uris = new List<string>();
            // The name argument is the client id, so each client's URIs sit in their own
            // subsection.
            var section = _section.GetSection(name);
            // The value argument picks the key, such as "redirectUris" or "allowedCorsOrigins".
            var uri = section?.GetValue<string>(value);
            // A missing or empty value yields an empty list rather than a list holding one empty
            // string.
            if (!string.IsNullOrEmpty(uri))
            {
                // Items are not trimmed, so "a, b" keeps a leading space on its second entry, and
                // "a,,b" gives three entries including an empty one.
                uris.AddRange(uri.Split(','));
            }

            // The caller assigns this list directly to the Client property.
            return uris;
        }
    }
}
