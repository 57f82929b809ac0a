/*
 * Builds the web server's container the way Telbezo.Server.Program configures it, with in-memory
 * settings. It then walks every concrete Razor component of three assemblies. For each constructor
 * parameter type and each [Inject] property type, it resolves the service in a fresh scope and
 * collects every missing or failing one into one assertion message. It also checks that the
 * settings provider differs between two scopes. Finally it checks that JWT bearer sign-in,
 * validated against a test key given in place of the identity server's discovery document, accepts
 * only the audience "telbezo".
 */
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace Telbezo.Tests;

public class ServerCompositionTests
{
    [Fact]
    public async Task Every_server_component_gets_the_services_it_injects()
    {
        // the container as ProgramBase.Run builds it, with the settings of 031's appsettings.json
        var builder = WebApplication.CreateBuilder();
        builder.Configuration.AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Hosting:VirtualPath"] = "/app",
            ["IdSrv:Endpoint"] = "https://127.0.0.1:5010/idsrv2",
            ["PersistKeysToFileSystem"] = Path.Combine(Path.GetTempPath(), "telbezo-tests"),
            ["Clients:td13app:secret"] = "td13app",
            ["Clients:td13app.ldf:secret"] = "td13app.ldf",
        });
        var program = new Telbezo.Server.Program();
        program.ConfigureHostBuilder(builder);
        program.ConfigureServices(builder.Services, builder.Configuration);
        // the identity server's discovery document, with a key of the test's own
        var key = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
        var issuer = builder.Configuration["IdSrv:Endpoint"];
        // With Configuration set, the JWT handler validates against this issuer and key instead of
        // fetching metadata from the endpoint.
        builder.Services.Configure<JwtBearerOptions>(JwtBearerDefaults.AuthenticationScheme,
            o => o.Configuration = new OpenIdConnectConfiguration { Issuer = issuer, SigningKeys = { key } });
        using var app = builder.Build();

        // 031, 026 and 024 (whose form components 026 loads by type name)
        Assembly[] assemblies = [typeof(Telbezo.Server.Program).Assembly, typeof(Telbezo.Data.Poco.RazorComponents.Care.DokuSelectDateCommand).Assembly,
            Assembly.Load("Telbezo.Data.Forms.RazorComponents")];
        var failures = new List<string>();
        // Only classes implementing IComponent that can be created are checked.
        foreach (var component in assemblies.SelectMany(a => a.GetTypes()).Where(t => typeof(IComponent).IsAssignableFrom(t) && !t.IsAbstract))
        {
            // Parameters of every constructor are collected, not only those of the one the
            // renderer would pick.
            var needs = component.GetConstructors().SelectMany(c => c.GetParameters()).Select(p => p.ParameterType).ToList();
            // DeclaredOnly on each type up the base chain collects every class's own [Inject]
            // properties, private ones too, once per declaring class.
            for (var t = component; t != null; t = t.BaseType)
                needs.AddRange(t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(p => p.IsDefined(typeof(InjectAttribute))).Select(p => p.PropertyType));

            // A fresh scope per component lets scoped services resolve and keeps instances from
            // leaking between components.
            using var scope = app.Services.CreateScope();
            foreach (var need in needs.Distinct())
            {
                try
                {
                    // A null answer means the type is not registered. An exception while building
                    // the service is recorded with its base message.
                    if (scope.ServiceProvider.GetService(need) == null) failures.Add($"{component.FullName}: {need} is not registered");
                }
                catch (Exception e)
                {
                    failures.Add($"{component.FullName}: {need}: {e.GetBaseException().Message}");
                }
            }
        }

        // All failures go into one message, so a single run lists every missing service.
        Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));

        // the settings of the signed-in user: one provider per circuit, not one for every user
        using var circuit1 = app.Services.CreateScope();
        using var circuit2 = app.Services.CreateScope();
        // Two scopes give two instances, so the provider is not shared as a singleton.
        Assert.NotSame(circuit1.ServiceProvider.GetRequiredService<Telbezo.Data.Settings.IDbSettingsProvider>(),
            circuit2.ServiceProvider.GetRequiredService<Telbezo.Data.Settings.IDbSettingsProvider>());

        // a bearer token of the identity server signs in only when it was issued for this server
        async Task<bool> SignsIn(string audience)
        {
            // Each sign-in attempt runs as its own request scope.
            using var request = app.Services.CreateScope();
            var http = new DefaultHttpContext { RequestServices = request.ServiceProvider };
            // Same issuer and key as configured, so the two tokens differ only in their audience.
            http.Request.Headers.Authorization = "Bearer " + new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Issuer = issuer, Audience = audience, Subject = new ClaimsIdentity([new Claim("sub", "1")]),
                SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256),
            });
            // Succeeded is true only if the JwtBearer scheme validates the token.
            return (await http.AuthenticateAsync(JwtBearerDefaults.AuthenticationScheme)).Succeeded;
        }
        Assert.True(await SignsIn("telbezo"));
        // A token for "elgaapi" is refused even though it is signed with the right key.
        Assert.False(await SignsIn("elgaapi"));
    }
}
