/*
 * Signs users in through the OAuth device authorization flow against this same identity server,
 * built as an ASP.NET Core remote authentication handler. On challenge, the handler reads the
 * discovery document and asks for a device code. It puts the device code and polling interval into
 * protected state and sends the browser to a local /localdeviceflow page with the user code and
 * verification URI. On the callback path it unprotects that state and checks the correlation
 * cookie. It then polls the token endpoint with the device code until it gets tokens or the
 * timeout runs out, and turns the validated ID token into the sign-in ticket.
 * LocalDeviceFlowPostConfigureOptions fills in the state format, backchannel and discovery
 * provider, and clamps the timeout, before the handler uses them.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.Client;
using IdentityServer4;
using IdentityServer4.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using Telbezo.Utils.Web;

namespace Telbezo.Identity.IdSrv.LocalDeviceFlow
{
    /// <summary>
    /// Defaults used by the local device flow authentication.
    /// </summary>
    public static class LocalDeviceFlowDefaults
    {
        /// <summary>Default authentication scheme name.</summary>
        public const string AuthenticationScheme = "LocalDeviceFlow";

        /// <summary>Default display name.</summary>
        public static readonly string DisplayName = "DeviceFlow";

        /// <summary>Default callback path.</summary>
        public static readonly PathString CallBackPath = new PathString("/signin-ldf");
    }

    /// <summary>
    /// Capture events related to the Local Device Flow.
    /// </summary>
    public class LocalDeviceFlowEvents : RemoteAuthenticationEvents
    {
    }

    /// <summary>
    /// Authenticates users through the device authorization flow against the local identity server.
    /// </summary>
    public class LocalDeviceFlowHandler : RemoteAuthenticationHandler<LocalDeviceFlowOptions>
    {
        /// <summary>
        /// Discovery result shared by the challenge and the callback within one handler instance,
        /// loaded on first use through Options.DiscoveryProvider and reused after that.
        /// </summary>
        private DiscoveryDocumentResponse _discoDoc;
        /// <summary>
        /// Provides the certificate whose key is the only signing key ValidateToken accepts for the
        /// ID token.
        /// </summary>
        private readonly CertificateProvider _certificateProvider;

        /// <summary>
        /// Initializes a new <see cref="LocalDeviceFlowHandler" />
        /// </summary>
        public LocalDeviceFlowHandler(IOptionsMonitor<LocalDeviceFlowOptions> options, ILoggerFactory logger, UrlEncoder encoder, ISystemClock clock,
            CertificateProvider certificateProvider)
            : base(options, logger, encoder, clock)
        {
            _certificateProvider = certificateProvider;
        }

        /// <summary>
        /// The HTTP client used to talk to the identity server.
        /// </summary>
        protected HttpClient Backchannel => Options.Backchannel;

        /// <summary>
        /// Gets or sets the events of this handler.
        /// </summary>
        protected new LocalDeviceFlowEvents Events
        {
            // The cast needs base.Events to hold a LocalDeviceFlowEvents; the options constructor
            // sets one, and an events object of another type would throw InvalidCastException
            // here.
            get => (LocalDeviceFlowEvents)base.Events;
            set => base.Events = value;
        }

        /// <summary>
        /// Handles login challenge.
        /// </summary>
        protected override async Task HandleChallengeAsync(AuthenticationProperties properties)
        {
            // With no return target given, the user comes back to the current URL, e.g.
            // "/account/login?x=1", after sign-in.
            if (String.IsNullOrEmpty(properties.RedirectUri))
            {
                properties.RedirectUri = OriginalPathBase + OriginalPath + Request.QueryString;
            }

            // Loaded only when not yet cached, from the identity server's own base URL, and
            // cancelled if the client drops the request.
            _discoDoc = this._discoDoc ?? await Options.DiscoveryProvider(
                            Context.GetIdentityServerBaseUrl(),
                            Context.RequestAborted);

            // A null or failed discovery response ends the challenge without a redirect, so the
            // response is left as the pipeline set it.
            if (_discoDoc?.IsError ?? true)
            {
                return;
            }

            // The scope is fixed here; only the client ID and secret come from options.
            var deviceAuthorizationRequest = new DeviceAuthorizationRequest
            {
                Address = _discoDoc.DeviceAuthorizationEndpoint,
                ClientId = Options.ClientId,
                ClientSecret = Options.ClientSecret,
                Scope = "openid profile telbezo",
            };

            var deviceAuthorisationResponse = await Backchannel.RequestDeviceAuthorizationAsync(deviceAuthorizationRequest);
            // Items.Add throws if the caller's properties already hold a "device_code" item.
            properties.Items.Add("device_code", deviceAuthorisationResponse.DeviceCode);
            // The interval is stored only when the server sent a positive value; otherwise the
            // callback polls every 2 seconds.
            if (deviceAuthorisationResponse.Interval > 0)
            {
                properties.Items.Add("interval", deviceAuthorisationResponse.Interval.ToString());
            }

            // Sets the correlation cookie and records its id in the properties; this must come
            // before Protect so the id travels inside the state that ValidateCorrelationId later
            // checks.
            GenerateCorrelationId(properties);
            // The protected string carries the device code, interval, redirect URI and correlation
            // id through the browser round trip.
            var state = Options.StateDataFormat.Protect(properties);

            // The values are inserted as they are; the callback reads the same "state" query key.
            this.Response.Redirect($"{Context.GetIdentityServerBaseUrl()}/localdeviceflow?" +
                                   $"usercode={deviceAuthorisationResponse.UserCode}" +
                                   $"&VerificationUri={deviceAuthorisationResponse.VerificationUri}" +
                                   $"&state={state}");
        }

        /// <summary>
        /// Handles following up remote authentication.
        /// </summary>
        protected override async Task<HandleRequestResult> HandleRemoteAuthenticateAsync()
        {
            // When no "state" key is present this yields an empty StringValues, which converts to
            // null and fails the check below.
            var state = Request.Query.Where(x => x.Key == "state").Select(x => x.Value).FirstOrDefault();

            if (String.IsNullOrEmpty(state))
            {
                return HandleRequestResult.Fail("Resources.MessageStateIsNullOrEmpty");
            }

            // Returns null when the string cannot be decrypted or parsed with this scheme's
            // protector.
            var properties = Options.StateDataFormat.Unprotect(state);
            if (properties == null)
            {
                return HandleRequestResult.Fail("Resources.MessageStateIsInvalid");
            }

            // Correlation
            if (!ValidateCorrelationId(properties))
            {
                // The properties are passed along so failure handlers can see them.
                return HandleRequestResult.Fail("Correlation failed.", properties);
            }

            // A missing item becomes an empty string and is rejected on the next line.
            var deviceCode = properties.Items.TryGetValue("device_code", out var authToken) ? authToken : String.Empty;

            if (String.IsNullOrEmpty(deviceCode)) return HandleRequestResult.Fail("string.IsNullOrEmpty(deviceCode)");

            // The callback can run in a different handler instance from the challenge, so
            // discovery may need to be loaded again here.
            _discoDoc = this._discoDoc ?? await Options.DiscoveryProvider(
                            Context.GetIdentityServerBaseUrl(),
                            Context.RequestAborted);

            // Start of the polling window, measured with the local clock.
            DateTime started = DateTime.Now;
            // A stored "5" gives a 5 second wait; a missing or unparsable value falls back to 2
            // seconds.
            int intervalInSeconds = properties.Items.TryGetValue("interval", out var intervalString)
                ? (Int32.TryParse(intervalString, out var interval) ? interval : 2)
                : 2;

            // Elapsed time is checked only before each request. With the default 60 second timeout
            // and a 5 second interval, that is about twelve token requests. A timeout of zero
            // skips the loop and fails at once.
            while (DateTime.Now.Subtract(started) < Options.TimeOut)
            {
                // Any error response is treated the same way: wait for the interval, then ask
                // again.
                var tokenResponse = await Backchannel.RequestDeviceTokenAsync(new DeviceTokenRequest()
                {
                    Address = _discoDoc.TokenEndpoint,
                    ClientId = this.Options.ClientId,
                    ClientSecret = this.Options.ClientSecret,
                    DeviceCode = deviceCode,
                });

                // Request successful.
                if (!tokenResponse.IsError)
                {
                    var accessToken = tokenResponse.AccessToken;
                    var idToken = tokenResponse.IdentityToken;
                    var refreshToken = tokenResponse.RefreshToken;

                    JwtSecurityToken jwt;
                    // Only the ID token is validated and kept; an invalid or expired token throws
                    // out of this method instead of returning a failure result.
                    var principal = ValidateToken(idToken, properties, Options.TokenValidationParameters, out jwt);

                    var tokens = new List<AuthenticationToken> { new AuthenticationToken { Name = "id_token", Value = tokenResponse.IdentityToken } };
                    // StoreTokens replaces any stored tokens with just the ID token, which stays
                    // in the properties carried by the ticket.
                    properties.StoreTokens(tokens);

                    // The base handler signs this ticket into SignInScheme and then redirects to
                    // properties.RedirectUri.
                    return HandleRequestResult.Success(new AuthenticationTicket(principal, properties, Scheme.Name));
                }

                // The callback request stays open during polling, for up to the timeout.
                await Task.Delay(TimeSpan.FromSeconds(intervalInSeconds));
            }

            //we get here only after timeout - deviceauth failure
            return HandleRequestResult.Fail("timeout");
        }

        /// <summary>
        /// Checks the ID token's signature against the certificate from the provider and its
        /// lifetime, and returns the principal built from its claims; jwt receives the parsed
        /// token.
        /// </summary>
        private ClaimsPrincipal ValidateToken(
            string idToken,
            AuthenticationProperties properties,
            TokenValidationParameters validationParameters,
            out JwtSecurityToken jwt)
        {
            // Whatever key this call returns is the only issuer signing key in the parameters
            // below.
            var signingKeyHolder = _certificateProvider.Get(true);

            // Issuer and audience are not checked; name and role claim types come from the options
            // ("name"/"role" by default) or, if no parameters are given, from the ClaimsIdentity
            // defaults.
            var param = new TokenValidationParameters
            {
                IssuerSigningKey = new X509SecurityKey(signingKeyHolder),
                ValidateAudience = false,
                ValidateIssuer = false,
                ValidateLifetime = true,
                NameClaimType = validationParameters?.NameClaimType ?? ClaimsIdentity.DefaultNameClaimType,
                RoleClaimType = validationParameters?.RoleClaimType ?? ClaimsIdentity.DefaultRoleClaimType,
            };

            var validationHandler = new JwtSecurityTokenHandler();
            // Clearing the map keeps short JWT claim names such as "sub" and "name" as issued
            // instead of rewriting them to long URI claim types.
            validationHandler.InboundClaimTypeMap.Clear();
            // The one remaining entry maps the long name-identifier claim type to "sub".
            validationHandler.InboundClaimTypeMap.Add("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", "sub");

            // Throws on a bad signature or an expired token.
            var principal = validationHandler.ValidateToken(idToken, param, out SecurityToken validatedToken);

            // The "as" cast yields null if the validated token is not a JwtSecurityToken.
            jwt = validatedToken as JwtSecurityToken;
            if (jwt == null)
            {
                throw new SecurityTokenException("Resources.ValidatedSecurityTokenNotJwt");
            }

            if (validatedToken == null)
            {
                throw new SecurityTokenException("Resources.UnableToValidateToken");
            }

            return principal;
        }
    }

   
    /// <summary>
    /// Configuration options for the local device flow handler.
    /// </summary>
    public class LocalDeviceFlowOptions : RemoteAuthenticationOptions
    {
        /// <summary>
        /// Total time spent polling for tokens, 60 seconds by default. PostConfigure turns a
        /// negative value into 1 second and caps it at 1 minute.
        /// </summary>
        public TimeSpan TimeOut { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Gets or sets the <see cref="ISecurityTokenValidator"/> used to validate identity tokens.
        /// </summary>
        /// <value>
        /// The security token validator.
        /// </value>
        public ISecurityTokenValidator SecurityTokenValidator { get; set; }

        /// <summary>
        /// Gets or sets parameters used to validate identity tokens.
        /// </summary>
        /// <value>
        /// Contains the types and definitions required for validating a token.
        /// </value>
        public TokenValidationParameters TokenValidationParameters { get; set; }

        /// <summary>
        /// Initializes a new <see cref="LocalDeviceFlowOptions"/>.
        /// </summary>
        public LocalDeviceFlowOptions()
        {
            SecurityTokenValidator = new JwtSecurityTokenHandler();
            // ValidateToken copies these claim types into its own validation parameters.
            TokenValidationParameters = new TokenValidationParameters
            {
                NameClaimType = "name",
                RoleClaimType = "role"
            };

            // The base handler sends requests on this path ("/signin-ldf") to
            // HandleRemoteAuthenticateAsync.
            CallbackPath = LocalDeviceFlowDefaults.CallBackPath;
            // The ticket is signed into IdentityServer's external cookie scheme.
            SignInScheme = IdentityServerConstants.ExternalCookieAuthenticationScheme;

            // When remote sign-in fails, this sends the browser to a "returnUrl" item from the
            // state, if there is one.
            Events = new LocalDeviceFlowEvents
            {
                OnRemoteFailure = ctx =>
                {
                    // The state is read again from the query; when it is absent the string is
                    // empty and nothing is redirected.
                    string state = ctx.Request.Query.TryGetValue("state", out var s) ? s.FirstOrDefault() : String.Empty;

                    if (!String.IsNullOrEmpty(state))
                    {
                        var properties = ((LocalDeviceFlowOptions)ctx.Options).StateDataFormat.Unprotect(state);
                        // The handler itself sets only "device_code" and "interval", so
                        // "returnUrl" is present only if whoever issued the challenge added it.
                        var returnUrl = properties != null && properties.Items.TryGetValue("returnUrl", out var url) ? url : "";

                        if (!String.IsNullOrEmpty(returnUrl))
                        {
                            ctx.Response.Redirect(returnUrl);
                            // Marks the failure as handled; without this, the base handler treats
                            // it as unhandled and throws.
                            ctx.HandleResponse();
                        }
                    }

                    // Without a return URL, the default failure handling goes ahead.
                    return Task.CompletedTask;
                }
            };
        }

        /// <summary>
        /// Gets or sets the events of the handler.
        /// </summary>
        public new LocalDeviceFlowEvents Events
        {
            // Same cast rule as the handler's Events property: the value must be a
            // LocalDeviceFlowEvents.
            get => (LocalDeviceFlowEvents)base.Events;
            set => base.Events = value;
        }

        /// <summary>
        /// Given the identity server base URL and a cancellation token, returns the discovery
        /// document; PostConfigure supplies a backchannel-based default.
        /// </summary>
        public Func<string, CancellationToken, Task<DiscoveryDocumentResponse>> DiscoveryProvider { get; set; }

        /// <summary>
        /// Gets or sets the client ID used to identify the identity provider to identity server.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the client secret used to identity the identity provider to identity server.
        /// </summary>
        public string ClientSecret { get; set; }

        /// <summary>
        /// Gets or sets the type used to secure data handled by the middleware.
        /// </summary>
        public ISecureDataFormat<AuthenticationProperties> StateDataFormat { get; set; }
    }

    /// <summary>
    /// Runs after all configuration for each named scheme and fills only the settings left unset.
    /// </summary>
    public class LocalDeviceFlowPostConfigureOptions : IPostConfigureOptions<LocalDeviceFlowOptions>
    {
        private readonly IDataProtectionProvider _dp;

        public LocalDeviceFlowPostConfigureOptions(IDataProtectionProvider dataProtection)
        {
            _dp = dataProtection;
        }

        /// <summary>
        /// Invoked to post configure a TOptions instance.
        /// </summary>
        /// <param name="name">The name of the options instance.</param>
        /// <param name="options">The options instance to configure.</param>
        public void PostConfigure(string name, LocalDeviceFlowOptions options)
        {
            // A provider set on the options takes precedence over the injected one.
            options.DataProtectionProvider = options.DataProtectionProvider ?? _dp;

            if (options.StateDataFormat == null)
            {
                // The purposes include the handler type, the scheme name and "v1", so state
                // protected for one scheme does not unprotect under another.
                var dataProtector = options.DataProtectionProvider.CreateProtector(typeof(LocalDeviceFlowHandler).FullName, name, "v1");
                options.StateDataFormat = new PropertiesDataFormat(dataProtector);
            }

            if (options.Backchannel == null)
            {
                // Uses a configured BackchannelHttpHandler if there is one.
                options.Backchannel = new HttpClient(options.BackchannelHttpHandler ?? new HttpClientHandler());
                options.Backchannel.DefaultRequestHeaders.UserAgent.ParseAdd("LocalDeviceFlow handler");
                options.Backchannel.Timeout = options.BackchannelTimeout;
                // Caps buffered response bodies at 10 MB.
                options.Backchannel.MaxResponseContentBufferSize = 1024 * 1024 * 10; // 10 MB
            }

            if (options.DiscoveryProvider == null)
            {
                // The lambda captures the options and uses their Backchannel when it is called.
                options.DiscoveryProvider = (address, cancellationToken) =>
                    options.Backchannel.GetDiscoveryDocumentAsync(address, cancellationToken);
            }

            // A negative timeout becomes 1 second and anything over 1 minute becomes 1 minute;
            // values in between, zero included, are kept.
            if (options.TimeOut < TimeSpan.Zero)
            {
                options.TimeOut = TimeSpan.FromSeconds(1);
            }
            else if (options.TimeOut > TimeSpan.FromMinutes(1))
            {
                options.TimeOut = TimeSpan.FromMinutes(1);
            }
        }
    }

    /// <summary>
    /// Its properties match the values the challenge puts in the /localdeviceflow redirect:
    /// usercode, state and VerificationUri.
    /// </summary>
    public class LocalDeviceFlowViewModel
    {
        public string UserCode { get; set; }
        public string State { get; set; }
        public string VerificationUri { get; set; }
    }
}
