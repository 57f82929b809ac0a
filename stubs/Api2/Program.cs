// Stand-in for api2, the data server of Telbezo.Server and Telbezo.Data.Views: the host, who may
// ask (the identity server's access tokens) and the endpoints.
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Microsoft.IdentityModel.Tokens;
using OpenIddict.Abstractions;
using OpenIddict.Validation.AspNetCore;
using Telbezo.Utils.Web;
using Api2.Engines;
using Api2.Store;

namespace Api2;

public class Program
{
    public static async Task Main(string[] args)
    {
        var app = await Build(args);
        await app.RunAsync();
    }

    /// <summary>
    /// The program with its tenants' data files loaded, not yet started. Settings: Hosting:Url,
    /// IdSrv:Issuer (the identity server whose access tokens are taken; its keys come from its
    /// discovery document, or from IdSrv:SigningCertFile, the certificate it signs with), Api2
    /// (<see cref="Api2Settings"/>).
    /// </summary>
    public static async Task<WebApplication> Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var configuration = builder.Configuration;
        var url = configuration["Hosting:Url"];
        if (!string.IsNullOrEmpty(url)) builder.WebHost.UseUrls(url);

        var settings = configuration.GetSection("Api2").Get<Api2Settings>() ?? new Api2Settings();
        var contentRoot = builder.Environment.ContentRootPath;
        var provider = new TenantDbContextProvider(settings, contentRoot);
        var factory = new EngineFactory();
        builder.Services.AddSingleton(provider);
        builder.Services.AddSingleton(factory);

        var issuer = configuration["IdSrv:Issuer"] ?? throw new InvalidOperationException("IdSrv:Issuer is missing");
        var certFile = configuration["IdSrv:SigningCertFile"];
        builder.Services.AddOpenIddict().AddValidation(options =>
        {
            options.SetIssuer(issuer);
            if (string.IsNullOrEmpty(certFile))
            {
                options.UseSystemNetHttp();
            }
            else
            {
                var cert = CertHelper.LoadCert(Path.Combine(contentRoot, certFile), false)
                           ?? throw new InvalidOperationException($"no certificate in {certFile}");
                options.SetConfiguration(new OpenIddictConfiguration { Issuer = new Uri(issuer), SigningKeys = { KeyOf(cert) } });
            }

            options.UseAspNetCore();
        });
        builder.Services.AddAuthentication(OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme);
        builder.Services.AddAuthorization();
        // the identity engine reads the request it answers (its bearer token)
        builder.Services.AddHttpContextAccessor();

        var app = builder.Build();
        app.UseAuthentication();
        app.UseAuthorization();
        var api2 = app.MapGroup("/api2");
        api2.MapPost("/cmdqry/query", CmdQryEndpoints.Query).RequireAuthorization();
        api2.MapPost("/cmdqry/execute", CmdQryEndpoints.Execute).RequireAuthorization();
        api2.MapPost("/claims", ClaimsEndpoint.Post);

        await new TenantDataLoader(provider, factory, settings, contentRoot).LoadAll();
        return app;
    }

    /// <summary>
    /// The key as the identity server signs with it: ECDsa when the certificate holds one.
    /// </summary>
    private static SecurityKey KeyOf(X509Certificate2 cert) =>
        cert.GetECDsaPublicKey() is { } ec ? new ECDsaSecurityKey(ec) : new X509SecurityKey(cert);
}
