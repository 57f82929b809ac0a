/*
 * Hosts an OpenID Connect server built on OpenIddict, with cookie and bearer sign-in, FIDO2 and
 * YubiKey second factors, keyed profile services and gRPC services; started with a "migrate"
 * argument, it only applies the identity database migrations and exits. ConfigureServices turns
 * the configuration into CORS origins, certificates, a distributed cache, database contexts and
 * service registrations. ConfigureApplication then orders the middleware and maps the logout
 * endpoints, Razor components, controllers and gRPC services. Both overrides call their base
 * versions first. The "td13identity" connection string and the "IdentityDbProvider" setting pick
 * the database in both the running server and Migrate.
 */
using Telbezo.Identity.Db;
using Telbezo.Identity.IdSrv.Components;
using Telbezo.Identity.IdSrv.Services;
using Telbezo.Identity.Services;
using Telbezo.Identity.IdSrv.Wellatia;
using OpenIddict.Abstractions;
using OpenIddict.Client;
using OpenIddict.EntityFrameworkCore.Models;
using OpenIddict.Server.AspNetCore;
using OpenIddict.Validation.AspNetCore;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.EntityFrameworkCore;
using Microsoft.FluentUI.AspNetCore.Components;
using Serilog;
using Telbezo.Identity.IdSrv.Bravizo;
using Telbezo.Utils;
using Telbezo.Utils.Web;
using Telbezo.Utils.Web.Middlewares;

namespace Telbezo.Identity.IdSrv;

public class Program : ProgramBase
{
    public static void Main(string[] args)
    {
        // Any argument equal to "migrate", ignoring case and in any position, switches to
        // migration mode; a null array counts as no arguments.
        var mig = args is not  null && args.Where(x => string.Equals(x, "migrate", StringComparison.CurrentCultureIgnoreCase)).Any();
        if (mig is true)
        {
            // Migration runs on a fresh instance and returns without starting the web host.
            new Program().Migrate();
            return;
        }

        new Program().Run(args);
    }

    public override void ConfigureApplication(WebApplication app, IConfiguration configuration,
        IServiceProvider services)
    {
        base.ConfigureApplication(app, configuration, services);
        // Session state is kept in the distributed cache registered in ConfigureServices, with the
        // 60-second idle timeout set there.
        app.UseSession();
        app.UseForwardedHeaders();
        app.MapStaticAssets();
        // Routing, CORS, authentication, authorization and antiforgery keep this order: CORS and
        // authorization act on the endpoint that routing matched, and authorization needs the user
        // that authentication set.
        app.UseRouting();
        app.UseCors();
        app.UseAuthentication();
        app.UseAuthorization();
        app.UseAntiforgery();

        // Handles the end-session endpoint that OpenIddict passes through. LogoutStrategy gets the
        // request context and returns front-channel logout URIs; when the array is empty this
        // handler writes nothing more, and the response stays as the strategy left it.
        app.Map("/connect/logout", async ([FromServices] IOpenIddictAuthorizationManager openIddictAuthorizationManager, HttpContext context) =>
        {
            var service = new LogoutStrategy(openIddictAuthorizationManager);
            if (await service.LogoutAndGetFrontChannelLogoutUris(context) is var Uris && Uris.Length > 0)
            {
                // The return URL is taken from a Location header already on the response; when
                // there is none, the root of the current scheme and host is used instead.
                var url = context.Response.Headers.Location + "";
                if (string.IsNullOrEmpty(url))
                {
                    url = $"{context.Request.Scheme}://{context.Request.Host}";
                }
                // Clearing Location and forcing status 200 keeps the browser from following a
                // redirect, so it renders FrontChannelLogoutComponent, which gets the URIs and the
                // return URL as parameters.
                context.Response.Headers.Location = string.Empty;
                context.Response.StatusCode = StatusCodes.Status200OK;
                var com = new RazorComponentResult<FrontChannelLogoutComponent>(new { Uris, returnUrl = url ?? string.Empty });
                await com.ExecuteAsync(context);
            }

        });
        app.Map("/connect/logout2", async ([FromServices] IOpenIddictAuthorizationManager openIddictAuthorizationManager, HttpContext context) =>
        {
            // Renders the same component without any parameters.
            var com = new RazorComponentResult<FrontChannelLogoutComponent>();
            await com.ExecuteAsync(context);
        });
        app.MapRazorComponents<App>();
        app.UseMiddleware<RestartOnIdleMiddleware>();
        app.MapControllers();
        // The gRPC services rely on AddGrpc at the end of ConfigureServices.
        app.MapGrpcService<IdMngServiceImpl>();
        app.MapGrpcService<Telbezo.Identity.IdMng.Api.Services.UserService>();
    }

    public override void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        base.ConfigureServices(services, configuration);
        // Hosting:VirtualPath is put in front of most OpenIddict endpoint URIs below, so the
        // server can sit under a path prefix; unset, it is empty and the URIs start at the root.
        var virtualPath = configuration.GetSection("Hosting").GetValue<string>("VirtualPath") ?? string.Empty;

        var persistKeysToFileSystem = configuration.GetValue<string>("PersistKeysToFileSystem");
        OpenIddictBuilder builder;
        // Only when PersistKeysToFileSystem names a directory are the SQLite store and the data
        // protection key ring placed under it: the database file goes to idsrv/identity.db and the
        // keys to keys/idsrv below that root, and both folders are created if missing.
        if (string.IsNullOrEmpty(persistKeysToFileSystem) is false)
        {
            var cachePath = Path.Combine(persistKeysToFileSystem, "idsrv");
            if (Directory.Exists(cachePath) is false)
            {
                Directory.CreateDirectory(cachePath);
            }

            var keyPath = Path.Combine(persistKeysToFileSystem, "keys", "idsrv");
            if (Directory.Exists(keyPath) is false)
            {
                Directory.CreateDirectory(keyPath);
            }

            // Persisted keys keep cookies and other protected payloads readable after a restart,
            // and the application name "bravizo" lets apps that share that name and key folder
            // unprotect each other's data.
            _ = services.AddDataProtection()
                    .SetApplicationName("bravizo")
                    .PersistKeysToFileSystem(new DirectoryInfo(keyPath));

            services.AddDbContext<ApplicationDbContext>(options =>
            {
                var dbFile = Path.Combine(cachePath, "identity.db");
                options.UseSqlite($"Data Source={dbFile};Default Timeout=30");
                // UseOpenIddict adds the OpenIddict entity sets to ApplicationDbContext, which
                // AddCore below uses as its store for applications, authorizations and tokens.
                options.UseOpenIddict();
            }, contextLifetime: ServiceLifetime.Scoped, optionsLifetime: ServiceLifetime.Scoped);
        }

        // IdentityDbProvider "PostgreSQL" puts the identity database and this session cache on
        // PostgreSQL (the cache table is created at first use); SQL Server otherwise.
        var postgres = TdIdentityDbContext.IsPostgres(configuration.GetValue<string>("IdentityDbProvider"));
        if (postgres)
        {
            services.AddDistributedPostgresCache((o) =>
            {
                o.ConnectionString = configuration.GetConnectionString("td13identity");
                o.SchemaName = "public";
                o.TableName = "CacheEntries";
                o.CreateIfNotExists = true;
            });
        }
        else
        services.AddDistributedSqlServerCache((o) =>
        {
            // On SQL Server the cache expects the table dbo.CacheEntries to exist already; unlike
            // the PostgreSQL branch, no creation option is set here.
            o.ConnectionString = configuration.GetConnectionString("td13identity");
            o.SchemaName = "dbo";
            o.TableName = "CacheEntries";
        });

        // Matches a single trailing slash at the end of a string.
        var endingSlash = new System.Text.RegularExpressions.Regex(@"\/$");
        // Collects CORS origins from every Clients child's RedirectUris, a comma-separated list.
        // An absolute http or https entry is cut down to scheme, host and any non-default port;
        // any other entry becomes empty and is dropped, and duplicates are removed. For example,
        // an https redirect on host h, port 8443 with path /cb yields the origin with scheme
        // https, host h and port 8443, and the same host on port 443 yields the origin with no
        // port.
        var cors = configuration.GetSection("Clients")
                                .GetChildren()
                                .Select(x => x.GetValue<string>("RedirectUris"))
                                .Where(x => string.IsNullOrEmpty(x) is false)
                                .SelectMany(x => x!.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                                .Select(x =>
                                {
                                    if (Uri.TryCreate(x, UriKind.Absolute, out var xx) is false || xx.Scheme.StartsWith("http") is false)
                                    {
                                        return string.Empty;
                                    }
                                    // BuildAbsolute without a path appends "/", which the
                                    // trailing-slash regex then strips, so each origin matches the
                                    // form of a browser's Origin header.
                                    return Microsoft.AspNetCore.Http.Extensions.UriHelper.BuildAbsolute(xx.Scheme, xx.IsDefaultPort ? new Microsoft.AspNetCore.Http.HostString(xx.Host) : new Microsoft.AspNetCore.Http.HostString($"{xx.Host}:{xx.Port}"));
                                })
                                .Where(x => string.IsNullOrEmpty(x) is false)
                                .Select(x => endingSlash.Replace(x, ""))
                                .Distinct()
                                .ToArray();
        services.AddCors(options =>
        {
            options.AddDefaultPolicy(p =>
            {
                // With no configured origins the default policy names no origin, so cross-origin
                // requests get no CORS allowance.
                if (cors.Length > 0)
                {
                    _ = p.WithOrigins(cors).AllowAnyHeader();
                }
            });
        });

        services.AddControllers();
        services.AddMvc();
        services.AddRazorComponents();
        services.AddFluentUIComponents();
        // ForwardedHeaders.All takes client address, scheme and host from the X-Forwarded headers,
        // so behind a proxy the scheme and host used by the logout fallback and by OpenIddict
        // match what the client called.
        services.Configure<ForwardedHeadersOptions>(options => { options.ForwardedHeaders = ForwardedHeaders.All; });

        // Telbezo.Common's AddAuthentication(services, options) has the framework's signature, so
        // the options are configured apart and the framework's AddAuthentication() is called.
        services.Configure<Microsoft.AspNetCore.Authentication.AuthenticationOptions>(options =>
                {
                    options.DefaultScheme = "SmartScheme"; // Fallback, entscheidet unten
                    options.DefaultChallengeScheme = "SmartScheme";
                });
        services.AddAuthentication()
                .AddPolicyScheme("SmartScheme", "Cookie or Bearer", options =>
                {
                    // A request whose Authorization header starts with "Bearer " in any case is
                    // authenticated by OpenIddict validation; every other request, including ones
                    // with other authorization schemes, goes to the cookie handler.
                    options.ForwardDefaultSelector = ctx =>
                    {
                        var authHeader = ctx.Request.Headers.Authorization.FirstOrDefault();
                        if (!string.IsNullOrEmpty(authHeader) && authHeader.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                            return OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme;

                        return CookieAuthenticationDefaults.AuthenticationScheme;
                    };
                })
                  .AddCookie(options =>
                  {
                      options.Cookie.Name = "idsrv";
                      options.AccessDeniedPath = new PathString("/connect/login");
                      options.LoginPath = new PathString("/connect/login");
                      options.LogoutPath = new PathString("/connect/logout");
                      // When the cookie handler sends a user to login, a client_id kept in the
                      // authentication properties is added to the login URL as a query parameter,
                      // so /connect/login can see which client started the flow; without one, the
                      // redirect is left unchanged.
                      options.Events.OnRedirectToLogin = context =>
                      {
                          var clientId = context.Properties.GetParameter<string>("client_id");
                          if (string.IsNullOrEmpty(clientId) is false)
                          {
                              context.RedirectUri =
                                  QueryHelpers.AddQueryString(context.RedirectUri, "client_id", clientId);
                          }

                          context.Response.Redirect(context.RedirectUri);
                          return Task.CompletedTask;
                      };
                  });

        // Certificates are loaded before the OpenIddict builder runs, so the server options can
        // choose between configured and development keys.
        var (signingCerts, encryptCert) = LoadCertificates(configuration);
        // The builder is kept so that the optional device-flow client further down can be added to
        // the same OpenIddict registration.
        builder = services.AddOpenIddict()
                          .AddCore(options => { options.UseEntityFrameworkCore().UseDbContext<ApplicationDbContext>(); })
                          .AddServer(options =>
                          {
                              options.SetAuthorizationEndpointUris(virtualPath + "/connect/authorize")
                                     .SetEndSessionEndpointUris(virtualPath + "/connect/logout")
                                     .SetUserInfoEndpointUris(virtualPath + "/connect/userinfo")
                                     .SetTokenEndpointUris(virtualPath + "/connect/token")
                                     .SetDeviceAuthorizationEndpointUris(virtualPath + "/connect/device")
                                     .SetEndUserVerificationEndpointUris(virtualPath + "/connect/verify")
                                     .SetPushedAuthorizationEndpointUris("connect/par");

                              options.AllowAuthorizationCodeFlow()
                                     .AllowClientCredentialsFlow()
                                     .AllowDeviceAuthorizationFlow()
                                     .AllowImplicitFlow()
                                     .AllowRefreshTokenFlow();

                              options.RegisterScopes("profile"); //otherwise, authserver rejects the user info access token
                              options.RegisterClaims("family_name", "given_name", "name", "sub", "id");
                              // The first certificate decides the key type for the whole array: if
                              // it has an ECDsa private key, each certificate is wrapped as an
                              // ECDsaSecurityKey, otherwise all are added as signing certificates.
                              // With no certificates, OpenIddict's development signing certificate
                              // is used.
                              if (signingCerts is not null && signingCerts.Length > 0)
                              {
                                  var ec = signingCerts[0].GetECDsaPrivateKey();
                                  if (ec is not null)
                                  {
                                      Serilog.Log.Debug("Adding {len} ECDsa-Keys as SigningKey: {crt}", signingCerts.Length, signingCerts[0].Subject);
                                      options.AddSigningKeys(signingCerts.Select(x => new Microsoft.IdentityModel.Tokens.ECDsaSecurityKey(x.GetECDsaPrivateKey()!)));
                                  }
                                  else
                                  {
                                      Serilog.Log.Debug("Adding {len} Keys as SigningKey: {crt}", signingCerts.Length, signingCerts[0].Subject);
                                      options.AddSigningCertificates(signingCerts);
                                  }
                              }
                              else
                              {
                                  Serilog.Log.Debug("AddDevelopmentSigningCertificate");
                                  _ = options.AddDevelopmentSigningCertificate();
                              }

                              // Without a loaded encryption certificate, the development
                              // encryption certificate is used instead.
                              if (encryptCert is not null)
                              {
                                  Serilog.Log.Debug("AddEncryptionCertificate {crt}", encryptCert.Subject);
                                  options.AddEncryptionCertificate(encryptCert);
                              }
                              else
                              {
                                  Serilog.Log.Debug("AddDevelopmentEncryptionCertificate");
                                  options.AddDevelopmentEncryptionCertificate();
                              }

                              // Clients using the authorization code flow must send a PKCE code
                              // challenge.
                              _ = options.RequireProofKeyForCodeExchange();

                              // Passthrough hands end-session, authorization, userinfo, end-user
                              // verification and token requests to the application's own handlers
                              // after OpenIddict has checked them; this is how the /connect/logout
                              // map above and the controllers get to answer them.
                              _ = options.UseAspNetCore()
                                         .EnableEndSessionEndpointPassthrough()
                                         .EnableAuthorizationEndpointPassthrough()
                                         .EnableUserInfoEndpointPassthrough()
                                         .EnableEndUserVerificationEndpointPassthrough()
                                         .EnableTokenEndpointPassthrough();
                              // Access tokens are signed but not encrypted, so resource servers
                              // can read them with the public signing keys alone.
                              options.DisableAccessTokenEncryption();

                              // Refresh tokens last 10 days and are issued as reference tokens, so
                              // the client holds only an identifier while the payload stays in the
                              // token store; access tokens last 4 hours.
                              options.SetRefreshTokenLifetime(TimeSpan.FromDays(10));
                              options.UseReferenceRefreshTokens();
                              options.SetAccessTokenLifetime(TimeSpan.FromHours(4));
                          })
                          .AddValidation(options =>
                          {
                              // Validation uses the keys and settings of this local server, so
                              // bearer tokens routed here by the SmartScheme are checked
                              // in-process.
                              options.UseLocalServer();
                              options.UseAspNetCore();
                          });

              
        var domain = configuration.GetValue<string>("Hosting:Domain");
        // The device-flow client is registered only when a Clients:ldf section exists and
        // Hosting:Domain is set. It then uses Hosting:Domain as the issuer, client id "ldf" and
        // the secret from Clients:ldf:Secret; without a domain it only logs a warning.
        if (configuration.GetSection("Clients:ldf").GetChildren().Any())
        {
            if (string.IsNullOrEmpty(domain))
            {
                Serilog.Log.Warning("Hosting:Domain is missing. Cannot use LocalDeviceFlow");
            }
            else
            {
                Serilog.Log.Information("Configuring LocalDeviceFlow");
                builder.AddClient(options =>
                {
                    options.AllowDeviceAuthorizationFlow();

                    // Disable token storage, which is not necessary for non-interactive flows like
                    // authorization code, client credentials, refresh token, password and more.
                    options.DisableTokenStorage();

                    // Register the System.Net.Http integration.
                    _ = options.UseSystemNetHttp().SetProductInformation(typeof(Program).Assembly);

                    options.AddRegistration(new OpenIddictClientRegistration
                    {
                        Issuer = new Uri(domain, UriKind.Absolute),
                        ClientId = "ldf",
                        ClientSecret = configuration.GetValue<string>("Clients:ldf:Secret")
                    });
                });
            }
        }

        services.AddHostedService<Worker>();
        // Flattens ConnectionStrings into a dictionary keyed by name, so the key
        // "ConnectionStrings:td13identity" becomes "td13identity"; the section's own entry has no
        // value and is dropped by the filter.
        var connectionStrings = configuration.GetSection("ConnectionStrings").AsEnumerable()
                                                     .Where(x => string.IsNullOrEmpty(x.Key) is false && string.IsNullOrEmpty(x.Value) is false)
                                                     .ToDictionary(x => x.Key.Replace("ConnectionStrings:", ""), x => x.Value ?? string.Empty);
        // A missing Tenants section gives an empty array rather than null.
        var tenants = configuration.GetSection("Tenants").Get<Tenant[]>() ?? Array.Empty<Tenant>();
        var connectionStringProvider = new ConnectionStringProvider(connectionStrings, tenants);

        services.AddSingleton(connectionStringProvider);

        services.AddHttpContextAccessor();

        services.AddHttpClient();
        services.AddDbContext<TdIdentityDbContext>(options =>
        {
            // Uses the same td13identity connection and provider choice as the distributed cache.
            TdIdentityDbContext.Use(options, configuration.GetConnectionString("td13identity"), postgres);
        }, contextLifetime: ServiceLifetime.Scoped, optionsLifetime: ServiceLifetime.Scoped);
        // The factory resolves the context from the provider it was created from, so callers
        // within one scope share that scope's context.
        services.AddTransient<Func<TdIdentityDbContext>>(sp => () => sp.GetRequiredService<TdIdentityDbContext>());
        // Hosting:Domain is parsed once; a missing or non-absolute value leaves FIDO2 without a
        // default domain and origin.
        var domainUri = (Uri.TryCreate(domain, UriKind.Absolute, out var domainUri2) ? domainUri2 : null);
        var fido = new Telbezo.Identity.Services.FidoConfig();
        configuration.GetSection("Fido").Bind(fido);
        services.AddSingleton(fido);
        // FIDO2 settings come from three sources in turn: Hosting:Domain sets the server domain to
        // its host and the origin to scheme, host and port; then a valid Fido:RpId replaces the
        // domain, and a non-empty Fido:Origins replaces the origins. For example, a domain on host
        // h, port 8443, under some path gives server domain h and one origin with h and port 8443
        // but no path, before any Fido override.
        _ = services.AddFido2(options =>
        {
            if (domainUri is not null)
            {
                options.ServerDomain = domainUri.Host;
                options.Origins = new HashSet<string> { domainUri.GetLeftPart(UriPartial.Authority) };
            }
            options.ServerName = "Telbezo FIDO2 Server";
            if (string.IsNullOrEmpty(fido.RpId) is false && Uri.TryCreate($"https://{fido.RpId}", UriKind.Absolute, out var ul))
            {
                options.ServerDomain = ul.Host;
            }

            if (fido.Origins.Length > 0)
            {
                options.Origins = new HashSet<string>(fido.Origins);
            }

            options.TimestampDriftTolerance = 1000;
            // An empty server domain is only logged as a warning; startup goes on.
            if (string.IsNullOrEmpty(options.ServerDomain))
            {
                Serilog.Log.Warning("Fido2: Serverdomain is empty!");
            }
            else
            {
                Serilog.Log.Debug("Fido2: Serverdomain is '{rpId}'", options.ServerDomain);
            }
        });

        var yubiKeyConfig = new YubiKeyConfig();
        configuration.GetSection("Yubikey").Bind(yubiKeyConfig);
        // YubiKey settings are bound once at startup, and that one instance is passed to every
        // transient validator.
        services.AddTransient(sp => new YubiKeyOTPValidator(yubiKeyConfig, sp.GetRequiredService<ILogger<YubiKeyOTPValidator>>()));

        // The singleton TenantIdProvider gets a factory instead of a context: each call opens a
        // new scope and resolves a fresh scoped TdIdentityDbContext there, because a singleton
        // can't take a scoped service in its constructor.
        services.AddSingleton(sp => new TenantIdProvider(() =>
            sp.CreateScope().ServiceProvider.GetRequiredService<TdIdentityDbContext>()));
        services.AddTransient<Telbezo.Identity.Interfaces.IIdentityDataService, Telbezo.Identity.Services.IdentityDataService>();
        services.AddTransient<Telbezo.Identity.Interfaces.IFidoDataService, Telbezo.Identity.Services.FidoDataService>();
        services.AddTransient<Telbezo.Identity.SecondFactor.SecondFactorCapabilityAnalyser>();
        services.AddTransient<Telbezo.Identity.Login.LoginManager>();
        services.AddSession(o => { o.IdleTimeout = TimeSpan.FromSeconds(60); });
        services.AddTransient<Telbezo.Identity.Login.IFido2Generator, Services.Fido2Generator>();


        services.AddTransient<Td13ProfileService>();
        services.AddTransient<Func<Td13ProfileService>>(sp => () => sp.GetRequiredService<Td13ProfileService>());
        services.AddTransient<Td45ProfileService>();
        services.AddTransient<Func<Td45ProfileService>>(sp => () => sp.GetRequiredService<Td45ProfileService>());
        // Each keyed profile service wraps a profile service in CachedProfileService, passing the
        // key as its first argument, a factory for the inner service and the shared memory cache.
        // "wellatia" wraps Td13ProfileService and "bravizo" wraps Td45ProfileService. The keyed
        // Func registrations let consumers resolve the cached service later under the same key.
        services.AddKeyedTransient<IProfileService>("wellatia", (sp, key) => new CachedProfileService($"{key}", sp.GetRequiredService<Func<Td13ProfileService>>(), sp.GetRequiredService<Microsoft.Extensions.Caching.Memory.IMemoryCache>()));
        services.AddKeyedTransient<Func<IProfileService>>("wellatia", (sp, key) => () => sp.GetRequiredKeyedService<IProfileService>(key));
        services.AddKeyedTransient<IProfileService>("bravizo", (sp, key) => new CachedProfileService($"{key}", sp.GetRequiredService<Func<Td45ProfileService>>(), sp.GetRequiredService<Microsoft.Extensions.Caching.Memory.IMemoryCache>()));
        services.AddKeyedTransient<Func<IProfileService>>("bravizo", (sp, key) => () => sp.GetRequiredKeyedService<IProfileService>(key));

        services.AddTransient<TenantsOfUserProvider>();
        services.AddTransient<UserStore>();
        services.AddTransient<Controllers.Connect.TdTokenIdentityProvider>();
        services.AddSingleton<TenantFromConfigProvider>();
        services.AddSingleton<ConnectionStringProvider45>();
        services.AddGrpc();
    }

    /// <summary>
    /// A configured SigningCertFile that doesn't exist is logged and returns no certificates, which
    /// makes the server fall back to its development certificates; otherwise CertHelper loads
    /// signing and encryption certificates with a logger that writes through Serilog.
    /// </summary>
    private (X509Certificate2[]? signingCerts, X509Certificate2? encryptCert) LoadCertificates(IConfiguration configuration)
    {
        var certFile = configuration.GetValue<string>("SigningCertFile");
        if (string.IsNullOrEmpty(certFile) is false && File.Exists(certFile) is false)
        {
            Serilog.Log.Warning("file not found: {file}", certFile);
            return (null, null);
        }
        var loggerFactory = new LoggerFactory().AddSerilog(Serilog.Log.Logger);
        var logger = loggerFactory.CreateLogger<Program>();

        return Telbezo.Utils.Web.CertHelper.LoadSigningAndEncryptionCerts(certFile, logger);
    }

    /// <summary>
    /// Applies the identity database migrations outside the web host. After the base class sets up
    /// configuration and logging, it builds its own configuration from appsettings.json, the file
    /// for ASPNETCORE_ENVIRONMENT (Production when unset) and environment variables, with later
    /// sources overriding earlier ones. A missing td13identity connection string is logged and
    /// thrown.
    /// </summary>
    public void Migrate()
    {
        var configBuilder = new ConfigurationManager();
        ConfigureConfiguration(configBuilder);
        ConfigureLogger(configBuilder);
        var loggerFactory = new LoggerFactory().AddSerilog(Serilog.Log.Logger);
        var logger = loggerFactory.CreateLogger<Program>();
        logger?.LogInformation("Migrating Database");

        var builder = new ConfigurationBuilder()
          .SetBasePath(Directory.GetCurrentDirectory())
          .AddJsonFile("appsettings.json", optional: true)
          .AddJsonFile($"appsettings.{Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? "Production"}.json",
              optional: true)
          .AddEnvironmentVariables();
        var config = builder.Build();
        var connectionString = config.GetConnectionString("td13identity");
        if (string.IsNullOrEmpty(connectionString))
        {
            logger?.LogError("No ConnectionString provided.");
            throw new Exception("No ConnectionString provided.");
        }

        // The context is built for the configured provider and disposed when Migrate returns,
        // whether or not the migration succeeds.
        using var dbContext = TdIdentityDbContext.Create(connectionString, TdIdentityDbContext.IsPostgres(config.GetValue<string>("IdentityDbProvider")));
        var migrator = new DbMigrator(dbContext, loggerFactory.CreateLogger<DbMigrator>());

        logger?.LogDebug("ApplyMigrations");
        // A failed migration is logged and rethrown, so the process ends with an error.
        try
        {
            migrator.ApplyMigrations();
        }
        catch (Exception ex)
        {
            logger?.LogError(ex, "migrate");
            throw;
        }
    }
}
