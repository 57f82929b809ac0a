/*
 * Reads the caller's User-Agent to pick the two download links the page shows, and, for non-Edge
 * browsers on other platforms, takes the versioned paths from the published manifests under
 * wwwroot. It also stores the request's subdomain in a cookie and checks the user for tenant
 * claims. All of this runs once in OnInitializedAsync. Without an HttpContext every field keeps
 * its initial value, so HasTenant stays true.
 */
namespace Telbezo.Start.Components.Pages;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using System.Text.RegularExpressions;
using UAParser;

[Authorize(Policy = "Authorized")]
[Route("/start/launch")]
public partial class Launch
	{
		[Inject]
		private IWebHostEnvironment webHostEnvironment { get; set; }

		[Inject]
		private IHttpContextAccessor contextAccessor { get; set; } = null!;

		bool HasTenant = true;

		string HrefLauncher = "Telbezo.Launcher.application";

		string HrefFernwartung = "Telbezo.Fernwartung.application";

		bool IsWindows;

		bool IsEdge;

		string Host = string.Empty;

		protected override async Task OnInitializedAsync()
		{
			var ctx = contextAccessor.HttpContext;
			if (ctx != null)
			{
				if (ctx.Request.Headers[HeaderNames.UserAgent] is { } ua &&
					!string.IsNullOrEmpty(ua))
				{
					var parser = Parser.GetDefault();
					var client = parser.Parse(ua);
					// Both flags stay false when the header is missing or empty.
					IsWindows = client.OS.Family.Equals("windows", StringComparison.OrdinalIgnoreCase);
					IsEdge = client.UA.Family.Equals("edge", StringComparison.OrdinalIgnoreCase);

					// Android and iOS get the external remote-support URL, while Edge keeps the
					// default manifest names.
					if (client.OS.Family.Equals("Android", StringComparison.OrdinalIgnoreCase))
					{
						HrefFernwartung = "https://get.teamviewer.com/exampleqs";
					}
					else if (client.OS.Family.Equals("iOS", StringComparison.OrdinalIgnoreCase))
					{
						HrefFernwartung = "https://get.teamviewer.com/exampleqs";
					}
					else if (IsEdge == false)
					{
						var fileName = Path.Combine(webHostEnvironment.ContentRootPath, "wwwroot", "Telbezo.Launcher.application");

						if (File.Exists(fileName))
						{
							var fileContent = await File.ReadAllTextAsync(fileName);
							var content = fileContent;
							// .+ is greedy but cannot cross a line end, so on a line holding
							// "Application Files\Telbezo.Installer_1_0\Telbezo.Installer.exe" it
							// takes the whole path. Only the first match is used, and a missing
							// file or no match leaves the default href.
							var regex = new Regex(@"Application Files\\Telbezo\.Installer.+\\Telbezo\.Installer\.exe");
							var match = regex.Match(content);

							if (match.Success)
							{
								HrefLauncher = match.Value;
							}
						}

						fileName = Path.Combine(webHostEnvironment.ContentRootPath, "wwwroot", "Telbezo.Fernwartung.application");
						if (File.Exists(fileName))
						{
							var fileContent = await File.ReadAllTextAsync(fileName);

							var content = fileContent;
							var regex = new Regex(@"Application Files\\Telbezo\.Fernwartung.+\\Telbezo\.Fernwartung\.exe");
							var match = regex.Match(content);

							if (match.Success)
							{
								// Only the file name is swapped; the versioned folder from the
								// manifest is kept.
								HrefFernwartung = match.Value.Replace(@"Telbezo.Fernwartung.exe", "TeamViewerQS.exe");
							}
						}
					}
				}

				Host = ctx.Request.Host.Value ?? string.Empty;
				// \w excludes '.' and '-', so "my-firm.telbezo.example" yields "firm".
				var regEx = new Regex(@"(?<sd>\w+)\.telbezo\.example");
				var matchEx = regEx.Match(Host);

				// A host with no match, such as localhost, writes an empty subdomain value.
				var subdomain = matchEx.Success ? matchEx.Groups["sd"].Value : string.Empty;

				// Max-Age is 100 days, which is 8640000 seconds.
				var cookie = $"{"tdsd"}={subdomain};domain=telbezo.example;Max-Age={TimeSpan.FromDays(100).TotalSeconds}; HttpOnly";
				ctx.Response.Headers.Append(HeaderNames.SetCookie, cookie);

				var tenants = ctx.User.Claims.Where(x => x.Type == "tenant")
					.Select(x => x.Value)
					.ToArray();

				// One or more tenant claims is enough.
				HasTenant = tenants.Length > 0;
			}
		}
	}
