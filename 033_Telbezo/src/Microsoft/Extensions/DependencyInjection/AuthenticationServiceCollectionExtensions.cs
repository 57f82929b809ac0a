/*
 * Registers authentication for the API with "Bearer" as both the default scheme and the challenge
 * scheme, and sets that scheme up to validate JWTs issued by the configured authority.
 * AddAuthentication applies the defaults through deferred options configuration, and AddJwtBearer
 * is then chained on the builder it returns.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.IdentityModel.Tokens;
using Telbezo.Utils.Web.Authentication;

namespace Microsoft.Extensions.DependencyInjection;

internal static class AuthenticationServiceCollectionExtensions
{
    public static AuthenticationBuilder AddJwtBearer(this AuthenticationBuilder builder,
        AuthenticationConfigurationForApi configuration)
    {
        builder.AddJwtBearer("Bearer",
            options =>
            {
                options.Authority = configuration.IdSrv;

                // When no audience is configured, none is set and ValidateAudience below is false,
                // so tokens for any audience pass. Issuer and lifetime are still checked.
                if (!string.IsNullOrEmpty(configuration.Audience))
                {
                    options.Audience = configuration.Audience;
                }

                options.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidateLifetime = true,
                    ValidateIssuer = true,
                    ValidateAudience = !string.IsNullOrEmpty(configuration.Audience)
                };
            });
        return builder;
    }

    public static AuthenticationBuilder AddAuthentication(this IServiceCollection services,
        Action<AuthenticationOptions>? configureOptions = null)
    {
        var authenticationBuilder = services.AddAuthentication();
        services.Configure<AuthenticationOptions>(options =>
        {
            options.DefaultScheme = "Bearer";
            options.DefaultChallengeScheme = "Bearer";
            // The caller's delegate runs after the two defaults, so it can override either scheme.
            configureOptions?.Invoke(options);
        });
        return authenticationBuilder;
    }
}
