/*
 * Sets up the web host for a Razor-component application. It uses an Autofac container that holds
 * shared modules, the command/query engine and string-keyed information providers. Sign-in uses a
 * cookie scheme backed by OpenID Connect code flow, and each cookie validation can refresh the
 * tokens. The pipeline maps Razor components, controllers and form-posting endpoints that each
 * return one partial component. Each override calls its base implementation first and then adds
 * its own registrations. The option methods only record settings; nothing here runs until the host
 * starts handling requests.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using HtmlDiff;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OAuth.Claims;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Sentry.AspNetCore;
using Serilog;
using System.Globalization;
using System.Security.Claims;
using System.Web;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Common.Services;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Forms;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Poco;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Care;
using Telbezo.Data.Read;
using Telbezo.Data.Views.Components;
using Telbezo.Module.Data.CmdQueryEngine;
using Telbezo.Utils;
using Telbezo.Utils.Web;
using Telbezo.Utils.Web.Middlewares;

namespace Telbezo.Data.Views;
public class Program : ProgramBase {
    public static void Main(string[] args) => (new Program()).Run(args);

    /// <summary>
    /// Autofac is installed only when the builder is a WebApplicationBuilder; for any other builder
    /// only the base configuration applies.
    /// </summary>
    public override void ConfigureHostBuilder(IHostApplicationBuilder builder) {
        base.ConfigureHostBuilder(builder);
        if (builder is WebApplicationBuilder wab) {
            wab.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
            wab.Host.ConfigureContainer<ContainerBuilder>(cBuilder => {
                cBuilder.RegisterModule(new Telbezo.Common.AutofacModule());
                cBuilder.RegisterModule(new Data.Poco.AutofacModule());
                cBuilder.RegisterModule(new Data.Poco.AutofacModuleInfoProvider());
                cBuilder.RegisterModule(new Data.Forms.AutofacModule());
                cBuilder.RegisterModule(new AutofacModule());

                // The actor system is a single shared instance, while each resolution of
                // ICmdQryEngine gets a new ActorSystemCmdQueryEngine instance.
                cBuilder.RegisterType<CmdQueryActorSystem>().SingleInstance();
                cBuilder.RegisterType<ActorSystemCmdQueryEngine>().As<ICmdQryEngine>();

                cBuilder.Properties.Add("AppMetadata", AppMetadata.ForBlazor());
                cBuilder.Properties.Add("IConfiguration", builder.Configuration);

                // One authentication context exists per lifetime scope, so every component
                // resolved within a scope sees the same principal.
                cBuilder.RegisterType<AuthenticationStateProviderAsTelbezoPrincipal>().As<IAuthenticationContext>().InstancePerLifetimeScope();

                cBuilder.RegisterType<SigningSubjectRepository>().As<ISigningSubjectRepository>();
                cBuilder.RegisterType<DataObjectAccess>().As<IDataObjectAccess>();
                cBuilder.RegisterType<ContextPolicyClient>().As<IContextPolicyClient>();
                cBuilder.RegisterType<Telbezo.Data.Policy.TdPolicy>().As<Telbezo.Common.Policy.IPolicy>();

                cBuilder.RegisterType<EventAggregator>().As<IEventAggregator>().InstancePerLifetimeScope();

                // These providers are keyed by name rather than by type, because many share
                // IInformationProvider<string, Uid>. Consumers must ask for the exact key, such as
                // "name" or "ssn", and a key that is not listed here cannot be resolved.
                cBuilder.RegisterType<SubjectNameProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("name");
                cBuilder.RegisterType<SubjectInitialProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("initial");
                cBuilder.RegisterType<SubjectBirthDateProvider>().InstancePerLifetimeScope().Named<IInformationProvider<LocalDate, Uid>>("birthdate");
                cBuilder.RegisterType<SubjectSsnProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("ssn");
                cBuilder.RegisterType<SubjectAddressProvider>().InstancePerLifetimeScope().Named<IInformationProvider<Adm.Address, Uid>>("address");
                cBuilder.RegisterType<GroupInfoProvider>().InstancePerLifetimeScope().Named<IInformationProvider<GroupInfo, Uid>>("groups");
                cBuilder.RegisterType<BranchNameProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("branch");
                cBuilder.RegisterType<SubjectBadgeProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("badge");
                cBuilder.RegisterType<SubjectLabelsProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("labels");
                cBuilder.RegisterType<SubjectTextInitialsProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("allinitials");
                cBuilder.RegisterType<StandardReasonSystemProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("srs");
                cBuilder.RegisterType<StandardReasonTitleProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("standardreason");
                cBuilder.RegisterType<StandardTaskTitleProvider>().InstancePerLifetimeScope().Named<IInformationProvider<string, Uid>>("standardtask");
            });
        }
    }

    public override void ConfigureServices(IServiceCollection services, IConfiguration configuration) {
        base.ConfigureServices(services, configuration);

        // A missing entry yields an empty string instead of null, so options such as Authority
        // receive an empty value rather than failing at this point.
        var idSrv = configuration.GetSection("IdSrv").GetValue<string>("Endpoint") ?? string.Empty;
        
        var virtualPath = configuration.GetSection("Hosting").GetValue<string>("VirtualPath") ?? string.Empty;

        var secret = configuration.GetSection("Clients:td13app").GetValue<string>("secret") ?? string.Empty;

        // The strategy is scoped, so each request builds its own instance. The delegate ignores
        // its clientId argument and returns the one configured secret for every client.
        services.AddScoped<RefreshTokenStrategy>(sp => {
            // avoid that the delegate does actually use services from the container!!!
            // this is access to the secret and would then open the database connection ...
            Func<string, string> secretFromDB = (clientId) => secret;

            return new RefreshTokenStrategy(
                secretFromDB,
                sp.GetRequiredService<IMemoryCache>(),
                sp.GetRequiredService<ILogger<RefreshTokenStrategy>>());
        });

        services.AddAuthorization();
        // Requests authenticate from the cookie by default, while challenges go to OpenID Connect,
        // which redirects unauthenticated users to the identity server.
        services.AddAuthentication(options => {
            options.DefaultScheme = "Cookies";
            options.DefaultChallengeScheme = "OpenIdConnect";            
        })
        .AddCookie("Cookies", options => {
            options.Cookie.Name = "tdViews";
            options.SlidingExpiration = true;
            options.LoginPath = "/login";
            options.Events = new CookieAuthenticationEvents {
                OnSignedIn = ctx => {
                    var tenant = ctx.Principal?.Claims.Where(x => x.Type == "ltenant").Select(x => x.Value).FirstOrDefault();
                    Log.Information("Login Views '{tenant}'", tenant);
                    return Task.CompletedTask;
                },
                OnSigningIn = ctx => {
                    // MaxAge runs to midnight five days from today. A sign-in late in the day
                    // therefore gets a little over four days, and one just after midnight gets
                    // almost five.
                    ctx.CookieOptions.MaxAge = DateTime.Today.AddDays(5).Subtract(DateTime.Now);
                    // The ticket itself expires 24 hours from now, separately from the browser
                    // cookie MaxAge set above. Because sliding expiration and AllowRefresh are on,
                    // activity can renew it.
                    ctx.Properties.IsPersistent = true;
                    ctx.Properties.ExpiresUtc = DateTimeOffset.UtcNow.Add(TimeSpan.FromHours(24));
                    ctx.Properties.AllowRefresh = true;

                    var c = ctx.Principal;
                    var i = (ClaimsIdentity?)c!.Identity;
                    string[] remove = ["oi_au_id", "oi_tkn_id", "cas", "given_name", "family_name"]; ;
                    // The matches are copied with ToList before removal, because removing claims
                    // while enumerating the live collection would invalidate the enumeration.
                    foreach (var claim in i!.Claims.Where(x => remove.Contains(x.Type)).ToList()) {
                        i.RemoveClaim(claim);
                    }
                    // duplets
                    foreach (var dup in i.Claims.GroupBy(x => (x.Type, x.Value)).Where(x => x.Count() > 1).ToList()) {
                        i.RemoveClaim(dup.First());
                    }

                    // With SaveTokens on, the handler stores tokens under ".Token.<name>" keys.
                    // Dropping the id token here keeps it out of the cookie.
                    if (ctx.Properties.Items.ContainsKey(".Token.id_token")) {
                        ctx.Properties.Items.Remove(".Token.id_token");
                    }

                    return Task.CompletedTask;
                },
                OnValidatePrincipal = async (CookieValidatePrincipalContext cookieCtx) => {
                    // The strategy is resolved from the request services, so it gets this
                    // request's scoped instance with the memory cache and logger.
                    var refreshService = cookieCtx.HttpContext.RequestServices.GetRequiredService<RefreshTokenStrategy>();
                    await refreshService.Run(cookieCtx);
                }
            };
        })
        .AddOpenIdConnect("OpenIdConnect", o => ConfigureOpenIdConnectOptions(o, "OpenIdConnect", "td13app", secret, "/signin-oidc", "/signout-callback-oidc", virtualPath, idSrv))
        ;

        services.AddRazorComponents();
        services.AddResponseCaching();
        services.AddControllers();
        services.AddMemoryCache();
        services.AddHttpContextAccessor();

        // The embedded archive is read once at startup and registered as a singleton. If the
        // resource name does not match, the stream is null and Load receives null.
        var r = typeof(AspListe).Assembly.GetManifestResourceStream("Telbezo.Data.AspListe.asp.zip")!;
        services.AddSingleton(AspListe.Load(r));
    }

    /// <summary>
    /// These settings request an authorization code with a refresh-capable scope, keep the tokens,
    /// and copy selected userinfo JSON keys into claims of the same name.
    /// </summary>
    private void ConfigureOpenIdConnectOptions(OpenIdConnectOptions options, string cAuthSchema, string clientId, string clientSecret,
        string callbackPath, string signedOutCallbackPath, string virtualPath, string idSrv) {
        options.ClientId = clientId;
        options.ClientSecret = clientSecret;
        options.CallbackPath = new PathString(callbackPath);
        options.SignedOutCallbackPath = signedOutCallbackPath;
        options.SignInScheme = "Cookies";
        options.Authority = idSrv;
        options.ResponseType = "code";
        options.Scope.Add("openid");
        options.Scope.Add("telbezo");
        options.Scope.Add("tdapi");
        options.Scope.Add("offline_access");
        // The cookie lifetime is set by the cookie events above, not by the token's own expiry.
        options.UseTokenLifetime = false;
        options.SaveTokens = true;
        // The JsonKeyClaimActions below only see the JSON returned by the userinfo endpoint, so
        // this setting is what lets them add subjectid, feature, perm and similar claims.
        options.GetClaimsFromUserInfoEndpoint = true;
        options.TokenValidationParameters.NameClaimType = "name";
        options.ClaimActions.Add(new JsonKeyClaimAction("subjectid", "subjectid", "subjectid"));
        options.ClaimActions.Add(new JsonKeyClaimAction("feature", "feature", "feature"));
        options.ClaimActions.Add(new JsonKeyClaimAction("branchid", "branchid", "branchid"));
        options.ClaimActions.Add(new JsonKeyClaimAction("tenantid", "tenantid", "tenantid"));
        options.ClaimActions.Add(new JsonKeyClaimAction("perm", "perm", "perm"));
        options.ClaimActions.Add(new JsonKeyClaimAction("pvalue", "pvalue", "pvalue"));
        options.ClaimActions.Add(new JsonKeyClaimAction("role", "role", "role"));
        // Claim types are kept exactly as the server sends them. That is why the code checks for
        // names such as "name", "role" and "ltenant" rather than mapped URI types.
        options.MapInboundClaims = false;
        // Only OpenIdConnectProtocolException failures are turned into a redirect. Any other
        // failure returns without HandleResponse and is left to the default handling.
        options.Events.OnRemoteFailure = context => {
            /*
                This method detects exceptions relating to user actions, and then redirects the user to the start page. 
                This is an example. Depending on the application, it might indicate to the user what they need to do (for example, use a reset-password mechanism). 
                An alternative, without exception processing, is to use a cookie To indicate if the login attempt was aborted.
            */
            if (context.Failure is OpenIdConnectProtocolException failure) {
                // With an empty virtual path the target is "/". With a virtual path such as
                // "views" the prefix is empty, so the target becomes "views".
                var vp = string.IsNullOrEmpty(virtualPath) ? "/" : "";
                var pr = $"{vp}{virtualPath ?? ""}";
                if (!string.IsNullOrEmpty(failure.Message)) {
                    // error_description: 'An incorrect user name or password has ...
                    const string longMessagePattern = @"error_description: '(?<error>([^']*))";
                    var regex = new System.Text.RegularExpressions.Regex(longMessagePattern);
                    var match = regex.Match(failure.Message);

                    if (match.Success) {
                        var issue = match.Groups["error"];
                        // The text is HTML-encoded and then URL-encoded into a warning query
                        // parameter. An empty virtual path gives "/?warning=…", while "views"
                        // gives "views/?warning=…".
                        pr += (string.IsNullOrEmpty(virtualPath) ? "" : "/") + "?warning=" + HttpUtility.UrlEncode(HttpUtility.HtmlEncode(issue.Value));
                    }
                }
                context.Response.Redirect(pr);
                // HandleResponse stops the handler from also processing the failure, so the
                // redirect above becomes the final response.
                context.HandleResponse();
            }
            return Task.CompletedTask;
        };
    }

    /// <summary>
    /// Order matters here. Routing must run before authentication and authorization so endpoint
    /// metadata is known, and antiforgery must come after them so the token check can see the
    /// signed-in user.
    /// </summary>
    public override void ConfigureApplication(WebApplication app, IConfiguration configuration, IServiceProvider services) {
        base.ConfigureApplication(app, configuration, services);

        app.MapStaticAssets();
        app.UseRouting();

        app.UseAuthentication();
        app.UseAuthorization();
        app.UseAntiforgery();

        app.UseMiddleware<RestartOnIdleMiddleware>();

        app.MapRazorComponents<App>();

        app.MapControllers(); // existing controllers in folder Controllers are discoverd by map controllers ...

        /********************************************************************************************************************************************/
        //  Careprotokoll
        app.MapPost("/subjectdossierpartial", [ValidateAntiForgeryToken] ([FromForm] Guid subjectid, [FromForm] string date, [FromForm] bool includeJournals, [FromForm] bool includeRNotes) => {
            // The date is tried first with dashes and then as eight digits, both in the invariant
            // culture. Anything else, including a null or empty value, falls back to today.
            var d = System.DateTime.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var r1) ? r1
                : System.DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var r2) ? r2
                : DateTime.Today;
            return new RazorComponentResult<SubjectDossierPartial>(new {
                SubjectId = subjectid,
                Date = d,
                IncludeJournals = includeJournals,
                IncludeRNotes = includeRNotes,
                CanExecute = Data.Poco.RazorComponents.CanExecuteContainer.Delegate(commandid => {
                    // Only the three wound commands are reported as not executable in this
                    // partial. Every other command id, including unknown ones, is allowed.
                    return commandid switch {
                        "CreateWound" => false,
                        "HideWound" => false,
                        "ChangeWound" => false,
                        _ => true
                    };
                })
            });
        });
        app.MapPost("/rnoteformspartial", [ValidateAntiForgeryToken] ([FromForm] string id) => {
            // The TryParse result is ignored, so an unparsable or missing id renders the component
            // with Guid.Empty.
            Guid.TryParse(id, out var xid);
            return new RazorComponentResult<RNoteFormsComponentPartial>(new {
                RNoteId = xid
            });
        });
        // This endpoint renders the same component as the one above but also passes StartTask true
        // and StopTask false.
        app.MapPost("/rnoteforms3partial", [ValidateAntiForgeryToken] ([FromForm] string id) => {
            Guid.TryParse(id, out var xid);
            return new RazorComponentResult<RNoteFormsComponentPartial>(new {
                RNoteId = xid,
                StartTask = true,
                StopTask = false
            });
        });
        app.MapPost("/SwapPinRNote", [ValidateAntiForgeryToken] async ([FromForm] Guid rnoteId, [FromForm] Guid subjectId, [FromForm] bool isPinned, ICmdQryEngine cmdQryEngine) => {
            // The pin state is swapped through the engine first. The component is then rendered
            // with the inverted flag, so the returned markup shows the new state.
            await RNoteSwapPinComponent.SwapPin(rnoteId.ToUidEx(), subjectId.ToUidEx(), isPinned, cmdQryEngine);
            return new RazorComponentResult<RNoteSwapPinComponent>(new {
                RNoteId = rnoteId,
                SubjectId = subjectId,
                IsPinned = !isPinned
            });
        });

        /********************************************************************************************************************************************/

        app.MapGet("/logout", async context => {
            // The local cookie is cleared first. The claim read next still comes from the
            // principal attached to this request.
            await context.SignOutAsync("Cookies");

            var scheme = context.User.Claims.Where(x => x.Type == Constants.ClaimForLoginAuthenticationScheme).Select(x => x.Value).FirstOrDefault();
            // If the login scheme claim is missing or empty, the sign-out goes to the OpenID
            // Connect scheme, which can then end the session at the identity server.
            if (string.IsNullOrEmpty(scheme)) {
                scheme = "OpenIdConnect";
            }
            await context.SignOutAsync(scheme);
        });

        app.MapMedicationEndpoints();
    }
}
