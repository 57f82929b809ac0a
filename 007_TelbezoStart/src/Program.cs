/*
 * Configures and runs the start web app: cookie sign-in backed by an OpenID Connect provider,
 * CORS, Razor components, and endpoints that proxy a worker service. The version and setup
 * endpoints first send requests on a "start." host to the subdomain named in the tdsd cookie, then
 * ask the worker for its version. Setup picks an x64 or arm64 installer by user agent and streams
 * it from the worker. Subdomains is a singleton map from configuration whose keys compare through
 * SubdomainComparer, which ignores case, spaces, underscores and pipes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Endpoints;
using Microsoft.AspNetCore.Http.Extensions;

namespace Telbezo.Start;

public class Program : Utils.Web.ProgramBase
{
	public static void Main(string[] args)
	{
		new Program().Run(args);
	}
	
	public override void ConfigureServices(IServiceCollection services, IConfiguration configuration)
	{
		base.ConfigureServices(services, configuration);
		
		var idSrv = configuration.GetSection("IdSrv").GetValue<string>("Endpoint") ?? string.Empty;
		
		services.AddCors(options =>
		{
			options.AddDefaultPolicy(policy =>
			{
				// IdSrv:Endpoint must be an absolute URI, because new Uri throws on an empty or
				// relative string when these CORS options are built.
				policy.WithOrigins("https://" + new Uri(idSrv).Host, "https://start.portal.example");
				policy.AllowAnyHeader();
				policy.AllowAnyMethod();
			});
		});

		services.AddAntiforgery();
		services.AddAuthentication(options =>
		{
			options.DefaultScheme = "Cookies";
			options.DefaultChallengeScheme = "OpenIdConnect";
		})
			.AddCookie(options =>
			{
				options.Cookie.Name = "tdStart";
				// The browser sends this cookie only for paths under /start.
				options.Cookie.Path = "/start";
			})
			.AddOpenIdConnect(options =>
			{
				options.Authority = idSrv;
				options.ClientId = "start";
				options.ClientSecret = configuration.GetSection("Clients:start").GetValue<string>("secret") ?? string.Empty;
				options.SignInScheme = "Cookies";
				options.ResponseType = "code";
				options.SaveTokens = true;
				options.GetClaimsFromUserInfoEndpoint = true;
				// With claim mapping off, claims keep their token names, so the user name comes
				// from the plain "name" claim.
				options.MapInboundClaims = false;
				options.TokenValidationParameters.NameClaimType = "name";
				// Protocol and authentication failures send the user to "/" and HandleResponse
				// stops the default error handling; any other failure is only logged and falls
				// through to that default handling.
				options.Events.OnRemoteFailure = context =>
				{
					if ((context.Failure is Microsoft.IdentityModel.Protocols.OpenIdConnect.OpenIdConnectProtocolException)
					    || (context.Failure is AuthenticationFailureException)
					   )
					{
						context.Response.Redirect("/");
						context.HandleResponse();
					}
					else
					{
						Serilog.Log.Logger.Error(context.Failure, "OnRemoteFailure");
					}
					return Task.CompletedTask;
				};
			});
		services.AddRazorComponents();
		services.AddHttpContextAccessor();
		services.AddAuthorization(options =>
		{
			options.AddPolicy("Authorized", policy =>
			{
				policy.RequireAuthenticatedUser();
			});
		});
		// Null config values become empty strings. The base constructor throws if two keys are
		// equal under SubdomainComparer, for example "a_b" and "ab".
		var subdomains = new Subdomains(
			configuration.GetSection("Subdomains").GetChildren()
			.AsEnumerable()
			.ToDictionary(x => x.Key, x => x.Value ?? string.Empty)
			);
		services.AddSingleton(subdomains);
		services.AddHttpClient();
	}
	
	public override void ConfigureApplication(
		Microsoft.AspNetCore.Builder.WebApplication app,
		IConfiguration configuration,
		IServiceProvider services)
	{
		base.ConfigureApplication(app, configuration, services);

		app.UseStaticFiles(new StaticFileOptions
		{
			ServeUnknownFileTypes = true
		});
		app.UseCors();
		app.UseAuthentication();
		app.UseAuthorization(); 
		// Authentication must precede authorization, and antiforgery comes after both as Razor
		// components require.
		app.UseAntiforgery();

		var workerAddress = configuration.GetSection("Worker").Value ?? string.Empty;
		if (string.IsNullOrEmpty(workerAddress))
		{
			workerAddress = "https://127.0.0.1/worker";
		}
		
		app.Map("/version", (HttpContext context) =>
		{
			Serilog.Log.Debug("got /version, redirect /start/version");
			return Microsoft.AspNetCore.Http.Results.Redirect("/start/version");
		});
		
		app.Map("/start/version", async (HttpContext context, IHttpClientFactory clientFactory) =>
		{
			Serilog.Log.Debug("/start/version");
			
			var tdsd = context.Request.Cookies.TryGetValue("tdsd", out var value) ? value : string.Empty;
			var subdomain = context.Request.Host.Host.Split('.')[0];
			if (subdomain.Equals("start", StringComparison.OrdinalIgnoreCase)
				&& !string.IsNullOrEmpty(tdsd))
			{
				Serilog.Log.Debug("/start/version: redirect {subdomain}", tdsd);
				context.Response.Redirect(context.Request.GetEncodedUrl().Replace("//start.", $"//{tdsd}."));
				return;
			}
			
			var version = await GetWorkerVersion(clientFactory, workerAddress);
			
			if (!string.IsNullOrEmpty(version))
			{
				Serilog.Log.Debug("got version {version}", version);
				await context.Response.WriteAsync(version);
			}
			else
			{
				Serilog.Log.Information("failed to get version");
				// An empty version means the worker call failed, so the reply is 400 with no body.
				context.Response.StatusCode = 400;
			}
		});

		app.Map("/setup", (HttpContext context) =>
		{
			Serilog.Log.Debug("got /setup, redirect /start/setup");
			return Microsoft.AspNetCore.Http.Results.Redirect("/start/setup");
		});

		app.Map("/start/setup", async Task<IResult> (HttpContext context, IHttpClientFactory clientFactory) =>
		{
			Serilog.Log.Debug("/start/setup");

			var tdsd = context.Request.Cookies.TryGetValue("tdsd", out var value) ? value : string.Empty;
			var subdomain = context.Request.Host.Host.Split('.')[0];
			if (subdomain.Equals("start", StringComparison.OrdinalIgnoreCase)
				&& !string.IsNullOrEmpty(tdsd))
			{
				Serilog.Log.Debug("/start/version: redirect {subdomain}", tdsd);
				return Microsoft.AspNetCore.Http.Results.Redirect(context.Request.GetEncodedUrl().Replace("//start.", $"//{tdsd}."));
			}
			
			// A missing header converts to null, which the IsNullOrEmpty check below handles.
			string userAgent = context.Request.Headers.UserAgent!;
			bool isArm64 = false;
			if (!string.IsNullOrEmpty(userAgent))
			{
				// Whole-word, case-insensitive match: "Windows NT 10.0; ARM64" selects arm64,
				// while any other agent, or none, falls back to x64.
				var reArm64 = new Regex(@"\barm64\b", RegexOptions.IgnoreCase);
				isArm64 = reArm64.IsMatch(userAgent);
			}
			else
			{
				Serilog.Log.Debug("no useragent available");
			}
			
			var version = await GetWorkerVersion(clientFactory, workerAddress);

			if (string.IsNullOrEmpty(version))
			{
				Serilog.Log.Warning("no version");
				return Microsoft.AspNetCore.Http.Results.BadRequest("no version");
			}

			// For example, version "1.2.3" on x64 gives "Telbezo-win-x64-Setup_1.2.3.exe".
			var file = isArm64
				? $"Telbezo-win-arm64-Setup_{version}.exe"
				: $"Telbezo-win-x64-Setup_{version}.exe";
			Serilog.Log.Debug("/start/setup: get setup from worker: {file}", file);

			try
			{
				using var client = clientFactory.CreateClient();
				// GetStreamAsync throws on a non-success status, so a missing installer lands in
				// the catch below.
				var stream = await client.GetStreamAsync($"{workerAddress}/vpk/{Uri.EscapeDataString(file)}");
				return Microsoft.AspNetCore.Http.Results.File(stream, "application/vnd.microsoft.portable-executable", file);
			}
			catch (Exception e)
			{
				Serilog.Log.Error(e, "/start/setup");
				// Any network or status failure is returned to the client as 400 with the
				// exception message.
				return Microsoft.AspNetCore.Http.Results.BadRequest(e.Message);
			}
		});

		app.Map("/Logout", async context =>
		{
			// The local cookie is cleared first; the OpenID Connect sign-out then ends the
			// provider session.
			await context.SignOutAsync("Cookies");
			await context.SignOutAsync("OpenIdConnect");
		});

		app.Map("/", (HttpContext context) =>
		{
			return Microsoft.AspNetCore.Http.Results.Redirect("/start");
		});

		// Razor components handle every path not matched by the maps above.
		app.MapRazorComponents<Telbezo.Start.Components.App>();
	}

	/// <summary>
	/// Callers treat the empty string returned after a logged exception as "no version".
	/// </summary>
	private static async Task<string> GetWorkerVersion(IHttpClientFactory clientFactory, string workerAddress)
	{
		Serilog.Log.Debug("/start/version: get version from worker");
		using var client = clientFactory.CreateClient();
		try
		{
			return await client.GetStringAsync($"{workerAddress}/vpk/version");
		}
		catch (Exception e)
		{
			Serilog.Log.Error(e, "/vpk/version");
		}
		return string.Empty;
	}
}


/// <summary>
/// Lookups by key use SubdomainComparer, so "Acme_Corp" finds the entry stored as "acme corp".
/// </summary>
public class Subdomains : Dictionary<string, string>
{
	public Subdomains(IDictionary<string, string> dictionary) : base(dictionary, SubdomainComparer.Instance)
	{ }

	/// <summary>
	/// Plain case-insensitive substring match on keys, without separator stripping; "ac" matches
	/// "acme" and "Tracking", and an empty value matches every key.
	/// </summary>
	public IEnumerable<string?> GetKeys(string value)
	{
		return this.Keys.Where(x => x.Contains(value, StringComparison.InvariantCultureIgnoreCase));
	}
	
	    /// <summary>
    /// Attempts to get the subdomain associated with the specified key.
    /// </summary>
    /// <param name="key">The key to look up in the dictionary.</param>
    /// <param name="value">When this method returns, contains the subdomain value
    /// associated with the specified key, if the key is found; otherwise, the value equal to the key,
    /// if there is one, else an empty string or null.</param>
    /// <returns>
    /// <c>true</c> if the dictionary contains an element with the specified key or value; otherwise, <c>false</c>.
    /// </returns>
    public bool TryGetSubdomain(string key, [MaybeNullWhen(false)] out string? value)
    {
		if (string.IsNullOrEmpty(key))
		{
	        value = string.Empty;
            return false;			
		}
		
		if (this.TryGetValue(key, out var outValue))
		{
	        value = outValue;
            return true;			
		}
		
		// The fallback searches values with an exact case-insensitive match and no separator
		// stripping, taking the first match in enumeration order; with no match value is null and
		// the result is false.
		value = this.Values.Where(x => x.Equals(key, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        return (!string.IsNullOrEmpty(value));
    }
}

public partial class SubdomainComparer : IEqualityComparer<string>
{
	/// <summary>
	/// The character class matches underscore, pipe or space, and each match is removed before
	/// comparing.
	/// </summary>
	[GeneratedRegex("[_| ]")]
	private static partial Regex IgnorePattern();
	private Regex Ignore = IgnorePattern();
	
	public static SubdomainComparer Instance = new SubdomainComparer();

	/// <summary>
	/// When both strings are non-null, separators are stripped first, so "New_York" equals "new
	/// york"; null equals only null.
	/// </summary>
	public bool Equals(string? x, string? y)
	{
		return (x != null && y != null)
			? StringComparer.InvariantCultureIgnoreCase.Equals(Ignore.Replace(x, ""), Ignore.Replace(y, ""))
			: StringComparer.InvariantCultureIgnoreCase.Equals(x, y);
	}

	/// <summary>
	/// The hash uses the same stripped, case-insensitive form as Equals, so keys that compare equal
	/// hash alike.
	/// </summary>
	public int GetHashCode([DisallowNull] string obj)
	{
		return StringComparer.InvariantCultureIgnoreCase.GetHashCode(Ignore.Replace(obj, ""));
	}
}
