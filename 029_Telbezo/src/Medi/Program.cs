/*
 * Starts the Medi web application. A first argument that is neither a flag nor a key=value pair
 * runs a console action through PowerArgs; otherwise the shared host base runs. Service setup
 * gathers identity, client, connection-string, tenant and realm settings into one TdSettings
 * singleton, then wires cookie authentication, Razor components, a per-tenant SQLite context
 * factory and an "elga" HTTP client. Application setup builds the pipeline and then migrates one
 * SQLite store per distinct configured tenant database, all under the folder that GetDbFolder
 * derives.
 */
using System.Data;
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.StaticAssets;
using Serilog;
using Telbezo.Utils;
using Telbezo.Medi.Persistence;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.EntityFrameworkCore;
using Telbezo.Data.Cqrs;
using Microsoft.AspNetCore.Components.Authorization;
using Telbezo.Utils.Web;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Caching.Memory;
using Telbezo.Medi.Elga;
using Telbezo.Medi.Asp;
using Telbezo.Data.Medi;
using Telbezo.Medi.Components;
using System.ComponentModel.Design;

namespace Telbezo.Medi;

internal class Program : ProgramBase
{
    static void Main(string[] args)
    {
        // An action name first (ReadAsp, Asp) runs that maintenance action instead of the web host.
        if (args.Length > 0 && !args[0].StartsWith('-') && !args[0].Contains('='))
        {
            // Wait blocks Main until the action completes, and the return keeps the web host from
            // starting afterwards.
            PowerArgs.Args.InvokeActionAsync<ProgramArgs>(args).Wait();
            return;
        }
        // Arguments that start with '-' or contain '=' fall through to here, as does an empty
        // argument list.
        new Program().Run(args);
    }

    public override void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        base.ConfigureServices(services, configuration);

        // When the IdSrv endpoint or the elgaapi secret is missing, it becomes an empty string
        // rather than null.
        var tdSettings = new TdSettings
        {
            IdSrv = configuration.GetSection("IdSrv").GetValue<string>("Endpoint") ?? string.Empty,

            ElgaClientSecret =  configuration.GetSection("Clients:elgaapi").GetValue<string>("secret") ?? string.Empty
        };

        foreach (var item in configuration.GetSection("ConnectionStrings").GetChildren())
        {
            // Each child of ConnectionStrings is copied by its key, and a null value is stored as
            // an empty string.
            tdSettings.ConnectionStrings.Add(item.Key, item.Value ?? string.Empty);
        }

        // Get returns null when the section is absent, so the guard leaves the tenant list empty
        // instead of failing.
        var tenants = configuration.GetSection("Tenants").Get<TenantConfig[]>();
        if (tenants != null)
        {
            tdSettings.Tenants.AddRange(tenants);
        }

        var gdas = configuration.GetSection("Gdas").Get<Realm[]>();
        if (gdas != null)
        {
            tdSettings.Gdas.AddRange(gdas);
        }

        services.AddAntiforgery();
        services.AddHttpContextAccessor();
        services.AddSingleton(tdSettings);
        services.AddSingleton<AccountEventService>();
        services.AddSingleton<ITokenHandler, Td45TokenHandler>();

        var path = configuration.GetValue<string>("Hosting:VirtualPath");

        // The cookie is scoped to Hosting:VirtualPath, and that path stays null when the setting
        // is absent.
        services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
            .AddCookie(o => o.Cookie.Path = path);

        services.AddCascadingAuthenticationState();

        services.AddAuthorization(options =>
        {
            options.AddPolicy("cookieblazorauth", policy =>
            {
                policy.AuthenticationSchemes.Add(CookieAuthenticationDefaults.AuthenticationScheme);
                policy.RequireAuthenticatedUser();
            });
        });

        services.AddRazorComponents();

        services.AddSingleton(AspReader.LoadFromAssembly());
        services.AddSingleton<AspCodefinder>();
        services.AddTransient<ICmdQryEngine, BlazorCmdQryEngine>();

        // Ein eigener Context je Tenant (eigene SQLite-Datei).
        var dbFolder = GetDbFolder(configuration);
        // CreateDirectory does nothing if the folder already exists, and it runs before any
        // context can open a file there.
        Directory.CreateDirectory(dbFolder);
        // A single factory instance serves all tenants and receives the settings, the folder
        // created above and the HTTP context accessor.
        services.AddSingleton<IDbContextFactory<AppDbContext>>(sp =>
            new TenantDbContextFactory(tdSettings, dbFolder, sp.GetRequiredService<IHttpContextAccessor>()));

        services.AddMemoryCache();

        // The handler is registered as transient because AddHttpMessageHandler resolves it from
        // the container for each handler pipeline it builds.
        services.AddTransient<ElgaBearerTokenHandler>();
        services.AddHttpClient("elga", client =>
        {
            // Only the path is replaced with /elga/, so the scheme, host and port all come from
            // IdSrv.
            var elgaUrl = new UriBuilder(tdSettings.IdSrv)
            {
                Path = "/elga/"
            }.Uri;

            Log.Debug("Elga-Baseaddress: {url}", elgaUrl);

            client.BaseAddress = elgaUrl;
        })
            .AddHttpMessageHandler<ElgaBearerTokenHandler>();
    }

    public override void ConfigureApplication(WebApplication app, IConfiguration configuration, IServiceProvider services)
    {
        base.ConfigureApplication(app, configuration, services);

        app.UseRouting();

        app.MapStaticAssets();

        // Login vor der Antiforgery- und Auth-Middleware.
        app.Map("/login", t => t.UseMiddleware<LoginMiddleware>());

        app.UseAuthorization();
        app.UseAntiforgery();

        app.MapEndpoints();

        app.MapRazorComponents<App>();

        // Beim Herunterfahren die DB-Verbindungen freigeben.
        var cancellationToken = app.Lifetime.ApplicationStopping;
        // Clearing the pools on shutdown closes the pooled SQLite connections that still hold the
        // database files open.
        cancellationToken.Register(SqliteConnection.ClearAllPools);
        var dbFolder = GetDbFolder(configuration);

        // Je Tenant eine eigene SQLite-Datei. Für alle in der Konfiguration genannten anlegen/aktualisieren.
        var databases = services.GetRequiredService<TdSettings>().Tenants
            .Select(x => x.Database)
            .Where(x => !string.IsNullOrEmpty(x))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToArray();

        // With no tenants, the loop below does nothing, so only this warning shows that no store
        // exists.
        if (databases.Length == 0)
        {
            Log.Warning("Keine Tenants konfiguriert - es wird kein Medi-Store angelegt.");
        }

        // Names are compared case-insensitively, so "Main" and "main" are migrated only once, and
        // empty names are skipped.
        foreach (var database in databases)
        {
            // A context is built from the path and options helpers for each name, and using
            // disposes it before the next one. Migrate applies pending migrations and creates the
            // file if it does not exist yet.
            using var context = new AppDbContext(TenantDbContextFactory.OptionsFor(TenantDbContextFactory.PathFor(dbFolder, database)));
            context.Database.Migrate();
            Log.Information("Medi-Store migriert: {database}", database);
        }
    }

    /// <summary>
    /// Das Verzeichnis für die Medi-Stores: unter PersistKeysToFileSystem, falls gesetzt,
    /// sonst unter ProgramData.
    /// </summary>
    private static string GetDbFolder(IConfiguration configuration)
    {
        var keyFolder = configuration.GetValue<string>("PersistKeysToFileSystem");
        // For example, a setting of /keys gives /keys/medi, while an unset value gives the
        // CommonApplicationData folder plus telbezo.
        return !string.IsNullOrEmpty(keyFolder)
            ? Path.Combine(keyFolder, "medi")
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "telbezo");
    }
}
