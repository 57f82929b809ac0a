/*
 * Sets up Swagger generation and the Swagger UI from one SwaggerConfiguration. AddTdSwagger
 * registers a single "v1" document, plus an OAuth2 authorization-code scheme when an identity
 * server is set. UseTdSwagger serves that document under the optional virtual path and points the
 * UI at it.
 */
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.OpenApi;
using Telbezo.Utils.Web.Swagger;

namespace Microsoft.Extensions.DependencyInjection;

public static class SwaggerConfigurationExtensions
{
    public static void AddTdSwagger(this IServiceCollection services, SwaggerConfiguration config)
    {
        services.AddSwaggerGen(c =>
        {
            c.SwaggerDoc("v1",
                new OpenApiInfo
                {
                    Title = config.Title,
                    Version = "v1"
                });
            if (!string.IsNullOrEmpty(config.IdSrv))
            {
                // The appended slash keeps the server's path when combining. For an IdSrv ending
                // in /id, the result is /id/connect/authorize, whereas without it
                // "connect/authorize" would replace the id segment.
                c.AddSecurityDefinition("oauth2", new OpenApiSecurityScheme
                {
                    Type = SecuritySchemeType.OAuth2,
                    Flows = new OpenApiOAuthFlows
                    {
                        AuthorizationCode = new OpenApiOAuthFlow
                        {
                            AuthorizationUrl = new Uri(new Uri(config.IdSrv + "/"), "connect/authorize"),
                            TokenUrl = new Uri(new Uri(config.IdSrv + "/"), "connect/token"),
                            Scopes = new Dictionary<string, string>(config.Scopes)
                        }
                    }
                });
            }
        });
    }

    public static void UseTdSwagger(this IApplicationBuilder app, SwaggerConfiguration config)
    {
        var virtualPath = config.VirtualPath ?? string.Empty;
        app.UseSwagger(c =>
        {
            if (!string.IsNullOrEmpty(virtualPath))
            {
                // The virtual path becomes the server URL only when the document lists no servers,
                // so requests sent from the UI carry the prefix.
                c.PreSerializeFilters.Add((swagger, httpReq) =>
                {
                    if (!swagger.Servers.Any())
                    {
                        swagger.Servers.Add(new OpenApiServer { Url = virtualPath });
                    }
                });
            }
        });
        app.UseSwaggerUI(c =>
        {
            // For a virtual path of "/api/", the doubled slash in "/api//swagger/v1/swagger.json"
            // collapses to a single one. An empty path gives "/swagger/v1/swagger.json".
            c.SwaggerEndpoint(
                (virtualPath + "/swagger/v1/swagger.json").Replace("//", "/"),
                config.Title + " V1");
            if (!string.IsNullOrEmpty(config.ClientId))
            {
                c.OAuthClientId(config.ClientId);
            }

            if (!string.IsNullOrEmpty(config.ClientSecret))
            {
                c.OAuthClientSecret(config.ClientSecret);
            }

            // PKCE is enabled even when no client id or secret is configured.
            c.OAuthUsePkce();
        });
    }
}
