/*
 * Starts the web host for a server-side Blazor app: it wires an Autofac container, cookie, OpenID
 * Connect and JWT authentication, the middleware order and a few minimal-API endpoints. The three
 * Configure overrides plug into the base class's host setup. ConfigureServices stores the identity
 * server endpoint and virtual path in fields that the OIDC option delegates read later, when the
 * options are built. Browsers log in through one of two OIDC schemes that sign into the "Cookies"
 * scheme, whose ticket is pruned at sign-in and kept in a server-side ticket store, while API
 * callers send a bearer token in the Authorization header or in an "Auth" cookie. A policy scheme
 * picks between cookie and bearer on each request, and the scheme used at login is saved as a
 * claim so /Logout can sign out of the same provider.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Joonasw.AspNetCore.SecurityHeaders;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Components.Endpoints;
using Microsoft.AspNetCore.Components.Server;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.FluentUI.AspNetCore.Components;
using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using NeoSmart.Caching.Sqlite;
using Prometheus;
using Sentry;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text.RegularExpressions;
using System.Web;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Common.Services;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Data.Read;
using Telbezo.Utils.Web;
using Telbezo.Utils;
using Telbezo.Utils.Web.Middlewares;

namespace Telbezo.Server;

public class Program : ProgramBase
{
    /// <summary>
    /// Set in ConfigureServices and read by the JWT and OIDC option setups, which run after it;
    /// both are null until then.
    /// </summary>
    private string? idSrv;
    private string? virtualPath;

    public static void Main(string[] args)
    {
        var app = new Program();
        app.Run(args);
    }

    public override void ConfigureHostBuilder(IHostApplicationBuilder builder)
    {
        base.ConfigureHostBuilder(builder);

        if (builder is WebApplicationBuilder webBuilder)
        {
            webBuilder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
            webBuilder.Host.ConfigureContainer<ContainerBuilder>(cBuilder =>
            {
                // Container properties make the app metadata and the configuration available to
                // the modules registered below.
                cBuilder.Properties.Add("AppMetadata", AppMetadata.ForBlazor());
                cBuilder.Properties.Add("IConfiguration", webBuilder.Configuration);

                cBuilder.RegisterModule<Common.AutofacModule>();
                cBuilder.RegisterModule<Data.AutofacModule>();
                cBuilder.RegisterModule<Data.Forms.AutofacModule>();
                cBuilder.RegisterModule<AutofacModule>();
                cBuilder.RegisterModule<Data.Poco.AutofacModule>();
                cBuilder.RegisterModule<Telbezo.Module.Data.AutofacModule>();
                cBuilder.RegisterModule<Data.Poco.AutofacModuleInfoProvider>();
                
                // These are registered after the modules, so under Autofac's
                // last-registration-wins rule they become the default for these interfaces even if
                // a module also registered them.
                cBuilder.RegisterType<SigningSubjectRepository>().As<ISigningSubjectRepository>();
                cBuilder.RegisterType<DataObjectAccess>().As<IDataObjectAccess>();

                // One instance is shared for the whole application lifetime.
                cBuilder.RegisterType<RegisterDeviceRedirectedRegistry>().SingleInstance();

                // Annen
                cBuilder.RegisterType<SubjectNameProvider>().Named<IInformationProvider<string, Uid>>("name").InstancePerLifetimeScope();
                // Each provider is keyed by a name, so a consumer resolves a specific one by key,
                // and InstancePerLifetimeScope gives one shared instance per scope, such as a
                // request.
                cBuilder.RegisterType<SubjectInitialProvider>().Named<IInformationProvider<string, Uid>>("initial").InstancePerLifetimeScope();
                cBuilder.RegisterType<SubjectBirthDateProvider>().Named<IInformationProvider<LocalDate, Uid>>("birthdate").InstancePerLifetimeScope();
                cBuilder.RegisterType<SubjectSsnProvider>().Named<IInformationProvider<string, Uid>>("ssn").InstancePerLifetimeScope();
                cBuilder.RegisterType<SubjectAddressProvider>().Named<IInformationProvider<Address, Uid>>("address").InstancePerLifetimeScope();
                cBuilder.RegisterType<GroupInfoProvider>().Named<IInformationProvider<GroupInfo, Uid>>("groups").InstancePerLifetimeScope();
                cBuilder.RegisterType<BranchNameProvider>().Named<IInformationProvider<string, Uid>>("branch").InstancePerLifetimeScope();
                cBuilder.RegisterType<SubjectBadgeProvider>().Named<IInformationProvider<string, Uid>>("badge").InstancePerLifetimeScope();
                cBuilder.RegisterType<SubjectLabelsProvider>().Named<IInformationProvider<string, Uid>>("labels").InstancePerLifetimeScope();
                cBuilder.RegisterType<SubjectTextInitialsProvider>().Named<IInformationProvider<string, Uid>>("allinitials").InstancePerLifetimeScope();
                cBuilder.RegisterType<StandardReasonSystemProvider>().Named<IInformationProvider<string, Uid>>("srs").InstancePerLifetimeScope();
            });
        }
    }

    public override void ConfigureServices(IServiceCollection services, IConfiguration configuration)
    {
        base.ConfigureServices(services, configuration);

        // Clearing the map keeps incoming JWT claim types short (such as "sub" or "role") instead
        // of mapping them to long URI types, which matches the "name" and "role" lookups
        // configured below.
        JwtSecurityTokenHandler.DefaultInboundClaimTypeMap.Clear();

        // The SQLite cache is registered only when a persistence folder is configured; the
        // database goes into a "telbezo.app" subfolder that is created if it is missing.
        var persistConfig = configuration.GetValue<string>("PersistKeysToFileSystem");
        if (!string.IsNullOrEmpty(persistConfig))
        {
            var cachePath = Path.Combine(persistConfig, "telbezo.app");
            if (!Directory.Exists(cachePath))
                Directory.CreateDirectory(cachePath);

            services.AddSqliteCache(options =>
            {
                options.CachePath = Path.Combine(cachePath, "cache.db");
            });
        }



        // The null-forgiving operator only silences warnings; a missing key still leaves the field
        // null.
        idSrv = configuration.GetSection("IdSrv").GetValue<string>("Endpoint")!;
        virtualPath = configuration.GetSection("Hosting").GetValue<string>("VirtualPath")!;

        services.AddRazorPages();
        services.AddRazorComponents().AddInteractiveServerComponents();

        services.AddScoped<IEventAggregator, EventAggregator>();

        // One secret per OIDC client, and both are also captured by the refresh strategy and the
        // two scheme setups below.
        string secret = configuration.GetSection("Clients:td13app").GetValue<string>("secret")!;
        string secretLdf = configuration.GetSection("Clients:td13app.ldf").GetValue<string>("secret")!;

        // The selector returns the LDF secret only for client id "td13app.ldf" and the default
        // secret for any other id; the service is scoped because the cookie events resolve it from
        // each request's services.
        services.AddScoped(sp => new RefreshTokenStrategy(
            clientId => clientId == "td13app.ldf" ? secretLdf : secret,
            sp.GetRequiredService<IMemoryCache>(),
            sp.GetRequiredService<ILogger<RefreshTokenStrategy>>()));

        services
            .AddAuthentication(options => { options.DefaultScheme = "SmartScheme"; })
            .AddPolicyScheme("SmartScheme", "Cookie or Bearer", o =>
            {
                // Checks run in order and the first match wins: a Bearer header, then an "Auth"
                // cookie, then the interactive cookie scheme.
                o.ForwardDefaultSelector = context =>
                {
                    // a) Hvis header er Bearer
                    var authHeader = context.Request.Headers.Authorization.FirstOrDefault();
                    if (!string.IsNullOrEmpty(authHeader) && authHeader.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                    {
                        return "Bearer";
                    }

                    // b) Hvis egendefinert cookie finnes
                    if (context.Request.Cookies.Any(x => x.Key == "Auth"))
                    {
                        // The JWT handler reads the token from this cookie in its
                        // OnMessageReceived event when no header token is present.
                        return "Bearer";
                    }

                    // c) ellers: bruk interaktiv auth (Cookies)
                    return "Cookies";
                };
            })
            .AddCookie("Cookies", options =>
            {
                // LoginPath sends unauthenticated interactive users to a page that chooses between
                // the two OIDC logins, and sliding expiration renews the cookie as it is used.
                options.Cookie.Name = "tdApp";
                options.LoginPath = "/ChooseLogin";
                options.SlidingExpiration = true;

                options.Events = new CookieAuthenticationEvents
                {
                    OnSignedIn = ctx =>
                    {
                        var tenant = ctx.Principal.Claims.Where(x => x.Type == "ltenant").Select(x => x.Value).FirstOrDefault();
                        return Task.CompletedTask;
                    },
                    OnSigningIn = async ctx =>
                    {
                        // MaxAge runs until local midnight five days from today, so a sign-in at
                        // 14:00 gives 4 days and 10 hours; the ticket expiry is set to the same
                        // span in UTC and is persisted across browser restarts.
                        ctx.CookieOptions.MaxAge = DateTime.Today.AddDays(5).Subtract(DateTime.Now);
                        ctx.Properties.IsPersistent = true;
                        ctx.Properties.ExpiresUtc = DateTimeOffset.UtcNow.Add(ctx.CookieOptions.MaxAge.Value);
                        ctx.Properties.AllowRefresh = true;

                        var refreshService = ctx.HttpContext.RequestServices
                            .GetRequiredService<RefreshTokenStrategy>();
                        // The refresh strategy runs before claims and the id_token are pruned, so
                        // it still sees the full principal and stored tokens.
                        await refreshService.Run(ctx);

                        var principal = ctx.Principal;
                        var identity = principal!.Identity as ClaimsIdentity;

                        // Remove unused claims to have a smaller cookie
                        string[] remove = ["oi_au_id", "oi_tkn_id", "cas", "given_name", "family_name"];
                        foreach (var item in identity!.Claims.Where(x => remove.Contains(x.Type)).ToList()) { identity!.RemoveClaim(item); }
                        // Claims are grouped by type and value, and each group with more than one
                        // entry loses one claim, so two copies of the same role claim leave one.
                        foreach (var item in identity!.Claims.GroupBy(x => (x.Type, x.Value)).Where(x => x.Count() > 1).ToList()) { identity!.RemoveClaim(item.First()); }

                        // Fjerne id_token
                        if (ctx.Properties.Items.ContainsKey(".Token.id_token"))
                        {
                            ctx.Properties.Items.Remove(".Token.id_token");
                        }
                    },

                    OnValidatePrincipal = async cookieCtx =>
                    {
                        // This runs on every request that carries the cookie, so the strategy can
                        // renew tokens while the session is in use.
                        var refreshService = cookieCtx.HttpContext.RequestServices.GetRequiredService<RefreshTokenStrategy>();
                        await refreshService.Run(cookieCtx);
                    }
                };
            })
            .AddOpenIdConnect("OpenIdConnect", o => this.ConfigAuthenticationOidCtOptions("OpenIdConnect", "td13app", secret, "/signin-oidc", "/signout-callback-oidc", o))
            .AddOpenIdConnect(Constants.AuthenticationScheme_Ldf, o => this.ConfigAuthenticationOidCtOptions(Constants.AuthenticationScheme_Ldf, "td13app.ldf", secretLdf, "/signin-oidc-ldf", "/signout-callback-oidc-ldf", o))
            .AddJwtBearer(options =>
            {
                // The authority is used for metadata discovery and signing keys, and tokens must
                // carry the "telbezo" audience.
                options.Authority = idSrv;
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    // Only tokens issued for this server's API scope (its resource and audience).
                    ValidAudience = "telbezo",
                    NameClaimType = "name"
                };

                options.Events = new JwtBearerEvents
                {
                    OnMessageReceived = context =>
                    {
                        // A token already taken from the Authorization header is kept, and the
                        // "Auth" cookie is used only as a fallback.
                        if (string.IsNullOrEmpty(context.Token) && context.Request.Cookies.TryGetValue("Auth", out string? token) && !string.IsNullOrEmpty(token))
                            context.Token = token;
                        return Task.CompletedTask;
                    }
                };
            });

        services.AddHttpContextAccessor();
        services.AddCsp(32);
        services.AddHttpClient();
        services.AddFluentUIComponents();


        // Health check results are also exported as Prometheus metrics.
        services.AddHealthChecks()
            .AddCheck<HealthCheck>("HealthCheck")
            .ForwardToPrometheus();

        services.AddControllers();
        services.AddResponseCaching();
        // Setting SessionStore on the named "Cookies" options makes the cookie hold only a session
        // key while the ticket lives in the store, which keeps the cookie small; the store is a
        // singleton, shared by all requests.
        services.AddSingleton<ITicketStore, DistributedCacheTicketStore>();
        services.AddOptions<CookieAuthenticationOptions>("Cookies")
            .Configure<ITicketStore>((o, ticketStore) =>
            {
                o.SessionStore = ticketStore;
            });
    }


    public override void ConfigureApplication(WebApplication app, IConfiguration configuration, IServiceProvider services)
    {
        base.ConfigureApplication(app, configuration, services);

        // The order matters: routing must come before authentication and authorization so endpoint
        // metadata is known, and antiforgery must come after authentication and before the
        // endpoints that validate tokens.
        app.MapStaticAssets();
        app.UseRouting();
        app.UseAuthentication();
        app.UseAuthorization();
        app.UseAntiforgery();

        app.UseMiddleware<RestartOnIdleMiddleware>();

        this.ConfigEndpointRouteBuilder(app);
    }

    [ValidateAntiForgeryToken]
    private Microsoft.AspNetCore.Http.HttpResults.RazorComponentResult<SubjectDossierPartial> RnoteHomeSubjectDossierPartial([FromForm] Guid subjectid, [FromForm] string date, [FromForm] bool includeJournals, [FromForm] bool includeRNotes)
    {
        // Accepts the dashed year-month-day form first, then the compact eight-digit form, and
        // falls back to today at local midnight for an empty or unparsable value.
        DateTime parsedDate =
            DateTime.TryParseExact(date, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var dateOnly)
                ? dateOnly
                : DateTime.TryParseExact(date, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateOnly)
                    ? dateOnly
                    : DateTime.Today;

        // Anonymous object properties are bound by name to the component's parameters.
        return new Microsoft.AspNetCore.Http.HttpResults.RazorComponentResult<SubjectDossierPartial>(new { subjectid = subjectid, Date = parsedDate, includeJournals, includeRNotes, CanExecute = Telbezo.Server.Components.XReportCommandComponent.GetCanExecuteContainer() });
    }

    [ValidateAntiForgeryToken]
    private async System.Threading.Tasks.Task<Microsoft.AspNetCore.Http.HttpResults.RazorComponentResult<RNoteSwapPinComponent>> RnoteHomeSwapPinRNote([FromForm] Guid rnoteId, [FromForm] Guid subjectId, [FromForm] bool isPinned, Telbezo.Data.Cqrs.ICmdQryEngine cmdQryEngine)
    {
        await RNoteSwapPinComponent.SwapPin(rnoteId.ToUidEx(), subjectId.ToUidEx(), isPinned, cmdQryEngine);

        // The component is rendered with the pinned flag flipped, so the returned markup shows the
        // state after the swap.
        return new Microsoft.AspNetCore.Http.HttpResults.RazorComponentResult<RNoteSwapPinComponent>(new { rnoteId, subjectId, isPinned = !isPinned });
    }


    /// <summary>
    /// Request body size limits are lifted for this upload endpoint, and the work is delegated to
    /// the edit component's static upload method.
    /// </summary>
    [ValidateAntiForgeryToken]
    [Microsoft.AspNetCore.Mvc.DisableRequestSizeLimit]
    private async System.Threading.Tasks.Task<string> UploadFileHandler(Microsoft.AspNetCore.Http.HttpRequest request, Telbezo.Data.Cqrs.ICmdQryEngine cmdQryEngine, IEventAggregator eventAggregator, ILogger<Telbezo.Server.Components.RNoteEditComponent> logger)
    {
        return await Telbezo.Server.Components.RNoteEditComponent.UploadFile(cmdQryEngine, eventAggregator, request, logger);
    }

    private void ConfigEndpointRouteBuilder(WebApplication app)
    {
        app.MapControllers();
        // Private instance methods are passed as delegates, so the attributes on them and their
        // form and service parameters are bound by minimal-API routing.
        app.MapPost("/subjectdossierpartial", this.RnoteHomeSubjectDossierPartial);
        app.MapPost("/SwapPinRNote", this.RnoteHomeSwapPinRNote);
        app.MapPost("/RnoteEditUploadFile", this.UploadFileHandler);

        // No-cache headers stop the browser from reusing a cached redirect, and an already
        // signed-in user goes straight to /app instead of a new round trip to the identity server.
        app.MapGet("/Login", async (HttpContext context) =>
        {
            context.Response.Headers.CacheControl = "no-store, no-cache, must-revalidate";
            context.Response.Headers.Pragma = "no-cache";

            // Allerede logget inn? → ikke send til IdSrv
            if (context.User.Identity?.IsAuthenticated ?? false)
            {
                // Send bruker til appen
                return Results.Redirect("/app", permanent: false, preserveMethod: false);
            }

            // The OIDC scheme is named explicitly because the default policy scheme would forward
            // the challenge to Cookies or Bearer; after the callback the user lands on /app.
            return Results.Challenge(
                new AuthenticationProperties { RedirectUri = "/app" },
                new List<string> { "OpenIdConnect" }
            );

        }).AllowAnonymous();

        // Same flow as /Login but it challenges the LDF scheme, which uses its own client id and
        // callback paths.
        app.MapGet("/LoginLdf", async (HttpContext context) =>
        {
            context.Response.Headers.CacheControl = "no-store, no-cache, must-revalidate";
            context.Response.Headers.Pragma = "no-cache";

            if (context.User.Identity?.IsAuthenticated ?? false)
            {
                return Results.Redirect("/app", permanent: false, preserveMethod: false);
            }

            return Results.Challenge(
                new AuthenticationProperties { RedirectUri = "/app" },
                new List<string> { Constants.AuthenticationScheme_Ldf }
            );
        }).AllowAnonymous();

        app.Map("/Logout", async context =>
        {
            var user = context.User;
            // The claim is added in OnTicketReceived and names the OIDC scheme used at login; it
            // is read before signing out.
            var currentLoginAuthSchema = user.Claims.Where(x => x.Type == Constants.ClaimForLoginAuthenticationScheme).Select(x => x.Value).FirstOrDefault();

            // The local cookie is cleared first, then the OIDC scheme signs out at the provider;
            // sessions without the claim fall back to "OpenIdConnect".
            await context.SignOutAsync("Cookies");
            if (string.IsNullOrEmpty(currentLoginAuthSchema)) currentLoginAuthSchema = "OpenIdConnect";
            await context.SignOutAsync(currentLoginAuthSchema);

        });

        app.MapRazorComponents<App>().AddInteractiveServerRenderMode(o =>
        {
            o.DisableWebSocketCompression = true;
        });
    }

    /// <summary>
    /// Shared setup for both OIDC schemes: each gets its own client id, secret and callback paths
    /// so each handler recognises only its own callbacks, and both sign into "Cookies".
    /// </summary>
    void ConfigAuthenticationOidCtOptions(string cAuthSchema, string clientId, string? clientSecret, string callbackPath, string signedOutCallbackPath, OpenIdConnectOptions options)
    {
        options.ClientId = clientId;
        options.ClientSecret = clientSecret;
        options.CallbackPath = new PathString(callbackPath);
        options.SignedOutCallbackPath = signedOutCallbackPath;
        options.SignInScheme = "Cookies";
        options.Authority = idSrv;
        // Authorization code flow, with offline_access asking for a refresh token that the refresh
        // strategy can use.
        options.ResponseType = "code";
        options.Scope.Add("openid");
        options.Scope.Add("telbezo");
        options.Scope.Add("tdapi");
        options.Scope.Add("offline_access");
        // With token lifetime off, the cookie expiry comes from the cookie settings in OnSigningIn
        // rather than from the id_token.
        options.UseTokenLifetime = false;// true hvis annen token skal brukes (IdTokenValidity i IdentityServer config)
        options.SaveTokens = true;



        options.GetClaimsFromUserInfoEndpoint = true;
        options.TokenValidationParameters.NameClaimType = "name";
        // Each action copies a user-info JSON key into a claim of the same type; with inbound
        // mapping off the claim types keep these short names.
        options.ClaimActions.Add(new Microsoft.AspNetCore.Authentication.OAuth.Claims.JsonKeyClaimAction("subjectid", "subjectid", "subjectid"));
        options.ClaimActions.Add(new Microsoft.AspNetCore.Authentication.OAuth.Claims.JsonKeyClaimAction("feature", "feature", "feature"));
        options.ClaimActions.Add(new Microsoft.AspNetCore.Authentication.OAuth.Claims.JsonKeyClaimAction("branchid", "branchid", "branchid"));
        options.ClaimActions.Add(new Microsoft.AspNetCore.Authentication.OAuth.Claims.JsonKeyClaimAction("tenantid", "tenantid", "tenantid"));
        options.ClaimActions.Add(new Microsoft.AspNetCore.Authentication.OAuth.Claims.JsonKeyClaimAction("perm", "perm", "perm"));
        options.ClaimActions.Add(new Microsoft.AspNetCore.Authentication.OAuth.Claims.JsonKeyClaimAction("pvalue", "pvalue", "pvalue"));
        options.ClaimActions.Add(new Microsoft.AspNetCore.Authentication.OAuth.Claims.JsonKeyClaimAction("role", "role", "role"));
        options.MapInboundClaims = false;

        // Pushed authorization requests are used only when the identity server's metadata
        // advertises them.
        options.PushedAuthorizationBehavior = PushedAuthorizationBehavior.UseIfAvailable;
        options.Events.OnRemoteFailure = context =>
        {
            // Only protocol and authentication failures are turned into a redirect; any other
            // failure is logged and left to the handler's default processing.
            if (context.Failure is Microsoft.IdentityModel.Protocols.OpenIdConnect.OpenIdConnectProtocolException || context.Failure is Microsoft.AspNetCore.Authentication.AuthenticationFailureException)
            {
                string path = string.IsNullOrEmpty(virtualPath) ? "/" : virtualPath!;


                if (!string.IsNullOrEmpty(context.Failure.Message))
                {

                    // Captures the text after "error_description: '" up to the next quote or the
                    // end of the message.
                    Regex regex = new Regex("error_description: '(?<error>([^']*))");
                    var match = regex.Match(context.Failure.Message);
                    if (match.Success)
                    {
                        string errorDescription = match.Groups["error"].Value;
                        // With virtual path "/tb" and the description "Access denied" the target
                        // is "/tb/?warning=Access+denied"; with no virtual path it is
                        // "/?warning=Access+denied".
                        path = path + (string.IsNullOrEmpty(virtualPath) ? "" : "/") + "?warning=" + HttpUtility.UrlEncode(HttpUtility.HtmlEncode(errorDescription));
                    }
                }

                context.Response.Redirect(path);


                // Marks the response as handled so the handler does not go on to raise the
                // failure.
                context.HandleResponse();
            }
            else
                Serilog.Log.Logger.Error(context.Failure, "OnRemoteFailure");
            return System.Threading.Tasks.Task.CompletedTask;
        };





        // Records which OIDC scheme issued the ticket so /Logout can sign out of the same one.
        options.Events.OnTicketReceived = context =>
        {
            if (context.Principal?.Identity is ClaimsIdentity identity)
            {
                identity.AddClaim(new Claim(Constants.ClaimForLoginAuthenticationScheme, cAuthSchema));
            }
            return Task.CompletedTask;
        };


    }
}
