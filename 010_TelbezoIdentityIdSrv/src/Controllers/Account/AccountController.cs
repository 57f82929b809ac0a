using System;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using IdentityModel;
using IdentityServer4;
using IdentityServer4.Events;
using IdentityServer4.Extensions;
using IdentityServer4.Models;
using IdentityServer4.Services;
using IdentityServer4.Stores;
using U2F.Core.Models;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Telbezo.Identity.Configuration;
using Telbezo.Identity.Login;
using Telbezo.Identity.Model;
using IIdentityServerInteractionService = IdentityServer4.Services.IIdentityServerInteractionService;
using System.Text.Json;

namespace Telbezo.Identity.IdSrv.Controllers.Account
{
	[SecurityHeaders]
	[AllowAnonymous]
	public class AccountController : Controller
	{
		private IEventService _eventService;
		private readonly ILogger<AccountController> _logger;
		private readonly LoginManager _loginManager;
		private readonly IIdentityServerInteractionService _interaction;
		private readonly IClientStore _clientStore;
		private readonly IAuthenticationSchemeProvider _schemeProvider;
		private readonly IEventService _events;
		private readonly FidoAppIdProvider _fidoAppIdProvider;

		public AccountController(
			IIdentityServerInteractionService interaction,
			IClientStore clientStore,
			IAuthenticationSchemeProvider schemeProvider,
			IEventService events,
			LoginManager loginManager,
			FidoAppIdProvider fidoAppIdProvider,
			ILogger<AccountController> logger)
		{
			_eventService = events;
			_logger = logger;
			_loginManager = loginManager;

			_interaction = interaction;
			_clientStore = clientStore;
			_schemeProvider = schemeProvider;
			// _events and _eventService refer to the same instance.
			_events = _eventService;
			_fidoAppIdProvider = fidoAppIdProvider;
		}

		/// <summary>
		/// Entry point into the login workflow
		/// </summary>
		[HttpGet]
		public async Task<IActionResult> Login(string returnUrl, string message="")
		{
			// Carries error text that Error forwards when there is no authorization context.
			if(!string.IsNullOrEmpty(message)) {
				ModelState.AddModelError("", message);
			}
			// build a model so we know what to show on the login page
			var vm = await BuildLoginViewModelAsync(HttpContext, returnUrl);
			if (vm.IsExternalLoginOnly)
			{
				return RedirectToAction("Challenge", "External", new  { scheme = vm.ExternalLoginScheme, returnUrl });
			}

			return View(vm);
		}

		/// <summary>
		/// Handle postback from username/password login
		/// </summary>
		[HttpPost]
		[ValidateAntiForgeryToken]
		public async Task<IActionResult> Login(LoginInputModel model, string button)
		{
			// check if we are in the context of an authorization request
			var context = await _interaction.GetAuthorizationContextAsync(model.ReturnUrl);

			// the user clicked the "cancel" button
			if (button != "login")
			{
				if (context != null)
				{
					// if the user cancels, send a result back into IdentityServer as if they 
					// denied the consent (even if this client does not require consent).
					// this will send back an access denied OIDC error response to the client.
					await _interaction.GrantConsentAsync(context, new ConsentResponse { 
						Error = AuthorizationError.AccessDenied
				});

					// we can trust model.ReturnUrl since GetAuthorizationContextAsync returned non-null
					if (await _clientStore.IsPkceClientAsync(context.Client.ClientId))
					{
						// if the client is PKCE then we assume it's native, so this change in how to
						// return the response is for better UX for the end user.
						return View("Redirect", new RedirectViewModel { RedirectUrl = model.ReturnUrl });
					}

					return Redirect(model.ReturnUrl);
				}
				else
				{
					// since we don't have a valid context, then we just go back to the home page
					return Redirect("~/");
				}
			}

			if (ModelState.IsValid)
			{
				LoginData data = new LoginData()
				{
					Tenant = model.Tenant ?? String.Empty,
					Username = model.Username ?? String.Empty,
					Password = model.Password ?? String.Empty,
					ClientInfo = HttpContext.Request.GetClientInfo()
				};

				// The client id is null when the return URL has no authorization context.
				var login_result = await _loginManager.TryToSignIn(HttpContext, context?.Client.ClientId, data);

				switch (login_result)
				{
					case RequiresSecondFactorLoginResult requiresSecondFactor:
						{
							// User Authenticated Successfully, but requires 2FA challenge. 
							return await LoginWith2fa(requiresSecondFactor, model.ReturnUrl);
						}
					case SucceededLoginResult success:
						{
							// The login event takes the subject id as a string, so the integer
							// SubjectId is converted with User.IntToLetters.
							await _events.RaiseAsync(new UserLoginSuccessEvent(success.UserName, Telbezo.Identity.Model.User.IntToLetters(success.SubjectId), success.Name, true));
							return await LoggedIn(model.ReturnUrl);
						}
					case FailedLoginResult failed:
						{
							await _events.RaiseAsync(new UserLoginFailureEvent(data.Username, AccountOptions.InvalidCredentialsErrorMessage, interactive:true));
							// With a return URL, the failure goes through Error. If that URL has a
							// valid context, the client gets access_denied instead of a retry
							// form.
							if (!string.IsNullOrEmpty(model.ReturnUrl))
							{
								return await Error(failed.Message, model.ReturnUrl);
							}
							ModelState.AddModelError("", failed.Message);
							break;
						}
					default:
						{
							ModelState.AddModelError("", AccountOptions.InvalidCredentialsErrorMessage);
							break;
						}
				}
			}

			var vm = await BuildLoginViewModelAsync(HttpContext, model);
			return View(vm);
		}

		private async Task<IActionResult> LoggedIn(string returnUrl)
		{
			// validate return URL and redirect back to authorization endpoint or a local page
			var context = await _interaction.GetAuthorizationContextAsync(returnUrl);

			// A return URL without an authorization context is not followed. The user goes to the
			// home page instead.
			if (context == null) return Redirect("~/");

			if (context != null)
			{
				// we can trust model.ReturnUrl since GetAuthorizationContextAsync returned non-null
				if (await _clientStore.IsPkceClientAsync(context.Client.ClientId))
				{
					// if the client is PKCE then we assume it's native, so this change in how to
					// return the response is for better UX for the end user.
					return View("Redirect", new RedirectViewModel { RedirectUrl = returnUrl });
				}
				return Redirect(returnUrl);
			}

			return Redirect("~/");
		}


		/// <summary>
		/// Load FIDO2/U2F stuff
		/// </summary>
		[NonAction]
		public async Task<IActionResult> LoginWith2fa(RequiresSecondFactorLoginResult signInResult, string returnUrl = null)
		{
			_logger.LogDebug("LoginWith2fa");

			(string u2fRequest, string fido2Request) = _loginManager.StartFidoAuthentication(signInResult);
			LoginWith2faViewModel model= new LoginWith2faViewModel()
			{
				HasYubikey = signInResult.SecondFactors.OfType<YubiKeyFactor>().Any(),
				HasOTP = signInResult.SecondFactors.OfType<OtpFactor>().Any(),

				AssertionOptionsU2f = u2fRequest != null ? Convert.ToBase64String( Encoding.UTF8.GetBytes(u2fRequest)) : null,
				AssertionOptionsFido2 = fido2Request != null ? Convert.ToBase64String(Encoding.UTF8.GetBytes(fido2Request)) : null,

				ReturnUrl = returnUrl
			};

			model.AppId = _fidoAppIdProvider.FidoAppId;
			model.RpId = _fidoAppIdProvider.FidoRpId;
			StartedAuthentication[] parameter = _loginManager.StartU2FAuthentications(model.AppId, signInResult);

			model.Keys = parameter.Select(x => new DeviceKeys
			{
				KeyHandle = x.KeyHandle,
				Version = x.Version
			}).ToArray();
			// Only the first U2F challenge is passed to the view. With no U2F devices, Keys is
			// empty and Challenge is null.
			model.Challenge = parameter.Select(x => x.Challenge).FirstOrDefault();

			// Fails when the user has no usable second factor at all. Otherwise the page would
			// offer nothing to complete.
			if (model.AssertionOptionsU2f is null && model.AssertionOptionsFido2 is null && !model.HasYubikey && !model.HasOTP)
			{
				return await Error(
					"Es wurde kein Token oder Gerät für diesen Benutzer registriert!",
					returnUrl);
			}

			// An empty return URL has no authorization context, so Error redirects back to the
			// Login page with the message.
			if (string.IsNullOrEmpty(returnUrl))
			{
				return await Error("Invalid returnUrl!", returnUrl);
			}

			// SignResponse and OTPResponse read the subject id only from the server session, never
			// from the posted form. The return URL is kept here so the second-factor postback can
			// finish the original authorization request.
			HttpContext.Session.SetString("ReturnUrl", returnUrl);
			HttpContext.Session.SetInt32("SubjectId", signInResult.SubjectId);
			return View("LoginWith2fa", model);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public async Task<IActionResult> SignResponse(LoginWith2faInputModel data)
		{
			_logger.LogInformation("SignResponse");

			int? subjectId = HttpContext.Session.GetInt32("SubjectId");
			_logger.LogDebug("SignResponse: {subjectId}", subjectId);

			string returnUrl = HttpContext.Session.GetString("ReturnUrl");
			// The return URL stored in the session takes precedence. The posted value is used only
			// when the session has none, and it is normalised to empty rather than null.
			if( String.IsNullOrEmpty(returnUrl) )
			{
				returnUrl = data.ReturnUrl ?? String.Empty;
			}
			_logger.LogDebug("SignResponse: {returnUrl}",returnUrl);

			var context = await _interaction.GetAuthorizationContextAsync(returnUrl);
			_logger.LogDebug("SignResponse: {context?.Client?.ClientId}", context?.Client?.ClientId);

			// The pending second-factor state is single-use. It is cleared before the response is
			// checked, so any failure or cancel needs a fresh password login before another
			// attempt.
			HttpContext.Session.Clear();

			_logger.LogInformation("SignResponse: {subjectId}, {returnUrl}", subjectId, returnUrl);

			// The U2F path is checked before FIDO2. If both fields are posted and U2F returns
			// success or failure, the FIDO2 response is never looked at.
			if (!string.IsNullOrEmpty(data.SignatureData))
			{
				// Cancel pressed
				if (data.SignatureData == "cancelled")
					return await Error("Abbruch", returnUrl);

				if (!subjectId.HasValue)
					return await Error("SubjectId is not defined.", returnUrl);

				_logger.LogInformation("U2FAuthenticateUser");

				var result = await _loginManager.U2FAuthenticateUser(HttpContext,
					context?.Client.ClientId, subjectId.Value,
					data.Challenge,
					data.ClientData,
					data.SignatureData,
					data.KeyHandle,
					data.AuthenticatorData);

				switch (result)
				{
					case SucceededLoginResult succeedlogin:
						{
							_logger.LogInformation("success");
							return await LoggedIn(returnUrl);
						}
					case FailedLoginResult failed:
						{
							_logger.LogInformation("failed: {msg}", failed.Message);
							return await Error(failed.Message, returnUrl);
						}
				}
			}

			if (!string.IsNullOrEmpty( data.FidoResponse))
			{
				// Cancel pressed
				if (data.FidoResponse == "cancelled")
					return await Error("Abbruch", returnUrl);

				_logger.LogDebug("FidoResponse {info}", data.FidoResponse);
				// The browser posts the FIDO2 assertion as base64 of UTF-8 JSON, which must be
				// decoded before deserialising.
				string json = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(data.FidoResponse));

				_logger.LogDebug("json: {json}", json);

				try
				{
					Fido2NetLib.AuthenticatorAssertionRawResponse response_data = System.Text.Json.JsonSerializer.Deserialize<Fido2NetLib.AuthenticatorAssertionRawResponse>(json);

					var result = await _loginManager.FidoAuthenticateUser(HttpContext,
						context?.Client.ClientId, subjectId.Value, response_data);

					switch (result)
					{
						case SucceededLoginResult succeedlogin:
							{
								_logger.LogInformation("success");
								return await LoggedIn(returnUrl);
							}
						case FailedLoginResult failed:
							{
								_logger.LogInformation("failed: {msg}", failed.Message);
								return await Error(failed.Message, returnUrl);
							}
					}
				}
				catch (Exception e)
				{
					_logger.LogError(e, "SignResponse");
				}
			}

			// Reached when no response field was posted, when the result matched neither case, or
			// after an exception in the FIDO2 branch.
			string info = "Unbekannter Fehler beim der Anmeldung mit Token. " + Newtonsoft.Json.JsonConvert.SerializeObject( data ?? new LoginWith2faInputModel());
			_logger.LogInformation(info);

			return await Error(info, returnUrl);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public async Task<IActionResult> OTPResponse(LoginWith2faInputModel data)
		{
			_logger.LogInformation("OTPResponse");

			int? subjectId = HttpContext.Session.GetInt32("SubjectId");

			string returnUrl = HttpContext.Session.GetString("ReturnUrl");
			if( String.IsNullOrEmpty(returnUrl) )
			{
				returnUrl = data.ReturnUrl ?? String.Empty;
			}

			var context = await _interaction.GetAuthorizationContextAsync(returnUrl);

			HttpContext.Session.Clear();

			_logger.LogInformation("OTPResponse: {subjectId}, {returnUrl}", subjectId, returnUrl);

			// Unlike SignResponse, OTP requires a resolvable authorization context and an existing
			// session subject before calling the login manager.
			if (context == null)
				return await Error("Authorizationcontext is not defined.", returnUrl);

			if (!subjectId.HasValue)
				return await Error("SubjectId is not defined.", returnUrl);

			// The page posts "cancelled" as the value when the user aborts.
			if (string.IsNullOrEmpty(data.OTP) || data.OTP == "cancelled")
				return await Error("Abbruch",returnUrl);

			var result = await _loginManager.OtpAuthenticateUser(HttpContext,
				context?.Client.ClientId, subjectId.Value, data.OTP);

			if (result is SucceededLoginResult)
			{
				return await LoggedIn(returnUrl);
			}
			else if (result is FailedLoginResult failed)
			{
				return await Error(failed.Message, returnUrl);
			}

			return await Error("Unbekannter Fehler bei der Anmeldung mit Token.",returnUrl);
		}

		/// <summary>
		/// Show error page
		/// </summary>
		public async Task<IActionResult> Error(string message, string returnUrl)
		{
			var context = await _interaction.GetAuthorizationContextAsync(returnUrl);

			if (context != null)
			{
				// Ends the client's authorization request with access_denied and the message as
				// its description. The Redirect view then sends the browser back to the client.
				await _interaction.DenyAuthorizationAsync(context, AuthorizationError.AccessDenied, message);
				return this.View("Redirect", new RedirectViewModel { RedirectUrl = returnUrl, Reason = message });
			}
			else
			{
				// Without an authorization context, the message is shown on the Login page through
				// its message parameter.
				return RedirectToAction("Login", new { returnUrl = returnUrl, message=message });
			}
		}


		/// <summary>
		/// Show logout page
		/// </summary>
		[HttpGet]
		public async Task<IActionResult> Logout(string logoutId)
		{
			// build a model so the logout page knows what to display
			var vm = await BuildLogoutViewModelAsync(logoutId);

			if (!vm.ShowLogoutPrompt)
			{
				// if the request for logout was properly authenticated from IdentityServer, then
				// we don't need to show the prompt and can just log the user out directly.
				return await Logout((LogoutInputModel)vm);
			}

			return View(vm);
		}

		/// <summary>
		/// Handle logout page postback
		/// </summary>
		[HttpPost]
		[ValidateAntiForgeryToken]
		public async Task<IActionResult> Logout(LogoutInputModel model)
		{
			// build a model so the logged out page knows what to display
			var vm = await BuildLoggedOutViewModelAsync(model.LogoutId);

			if (User?.Identity.IsAuthenticated == true)
			{
				// delete local authentication cookie
				await HttpContext.SignOutAsync();

				// raise the logout event
				await _events.RaiseAsync(new UserLogoutSuccessEvent(User.GetSubjectId(), User.GetDisplayName()));
			}

			// check if we need to trigger sign-out at an upstream identity provider
			if (vm.TriggerExternalSignout)
			{
				// build a return URL so the upstream provider will redirect back
				// to us after the user has logged out. this allows us to then
				// complete our single sign-out processing.
				string url = Url.Action("Logout", new { logoutId = vm.LogoutId });

				// this triggers a redirect to the external provider for sign-out
				return SignOut(new AuthenticationProperties { RedirectUri = url }, vm.ExternalAuthenticationScheme);
			}

			return View("LoggedOut", vm);
		}

		/*****************************************/
		/* helper APIs for the AccountController */
		/*****************************************/
		private async Task<LoginViewModel> BuildLoginViewModelAsync(HttpContext httpContext, string returnUrl)
		{
			var context = await _interaction.GetAuthorizationContextAsync(returnUrl);
			_logger.LogDebug("Building viewmode for '{clientId}'", context?.Client.ClientId);

            // With no authorization context, a null client id is passed here.
            bool requiresTenant = ClientConfiguration.RequiresTenant(context?.Client.ClientId);

			var schemes = await _schemeProvider.GetAllSchemesAsync();

			var providers = schemes
				.Where(x => x.DisplayName != null)
				.Select(x => new ExternalProvider
				{
					DisplayName = x.DisplayName ?? x.Name,
					AuthenticationScheme = x.Name
				}).ToList();

			// Local login stays enabled when there is no client or the client is not found as
			// enabled.
			var allowLocal = true;
			if (context?.Client.ClientId != null)
			{
				var client = await _clientStore.FindEnabledClientByIdAsync(context.Client.ClientId);
				if (client != null)
				{
					allowLocal = client.EnableLocalLogin;

					_logger.LogDebug("check Client '{client}' for ldf",client.ClientName);
                    // An empty restriction list means all providers remain available.
                    if (client.IdentityProviderRestrictions != null && client.IdentityProviderRestrictions.Any())
					{
						providers = providers.Where(provider => client.IdentityProviderRestrictions.Contains(provider.AuthenticationScheme)).ToList();

						// wenn der Client ein LFD-Cliemt ist dann soll nur diese Auswahl angezeigt werden
						if (providers.Where(x => x.AuthenticationScheme == "LocalDeviceFlow").Any() &&
						    client.ClientId.EndsWith(".ldf"))
						{
							_logger.LogDebug("LocalDeviceFlow -> allowLocal = false");
							allowLocal = false;
						}
					}
				}
			}

			var model = new LoginViewModel
            {
				SelectTenant = requiresTenant,
				Tenant = requiresTenant ? await _loginManager.GetTenant(httpContext) : string.Empty,
                ReturnUrl = returnUrl,
				ExternalProviders = providers.ToArray(),
                EnableLocalLogin = allowLocal
			};

			_logger.LogDebug("LoginViewModel: {allowLocal}, '{providers}'", allowLocal,String.Join(",",providers.Select(x => x.DisplayName)));
			return model;
		}

		private async Task<LoginViewModel> BuildLoginViewModelAsync(HttpContext httpContext, LoginInputModel model)
		{
			var vm = await BuildLoginViewModelAsync(httpContext, model.ReturnUrl);
			// When the form is shown again, the username is kept but the password is not.
			vm.Username = model.Username;
			return vm;
		}

		private async Task<LogoutViewModel> BuildLogoutViewModelAsync(string logoutId)
		{
			var vm = new LogoutViewModel { LogoutId = logoutId, ShowLogoutPrompt = AccountOptions.ShowLogoutPrompt };

			if (User?.Identity.IsAuthenticated != true)
			{
				// if the user is not authenticated, then just show logged out page
				vm.ShowLogoutPrompt = false;
				return vm;
			}

			var context = await _interaction.GetLogoutContextAsync(logoutId);
			// A null context does not match false, so the prompt stays enabled when the logoutId
			// is unknown.
			if (context?.ShowSignoutPrompt == false)
			{
				// it's safe to automatically sign-out
				vm.ShowLogoutPrompt = false;
				return vm;
			}

			// show the logout prompt. this prevents attacks where the user
			// is automatically signed out by another malicious web page.
			return vm;
		}

		private async Task<LoggedOutViewModel> BuildLoggedOutViewModelAsync(string logoutId)
		{
			// get context information (client name, post logout redirect URI and iframe for federated signout)
			var logout = await _interaction.GetLogoutContextAsync(logoutId);

			var vm = new LoggedOutViewModel
			{
				AutomaticRedirectAfterSignOut = AccountOptions.AutomaticRedirectAfterSignOut,
				PostLogoutRedirectUri = logout?.PostLogoutRedirectUri,
				ClientName = string.IsNullOrEmpty(logout?.ClientName) ? logout?.ClientId : logout?.ClientName,
				SignOutIframeUrl = logout?.SignOutIFrameUrl,
				LogoutId = logoutId
			};

			if (User?.Identity.IsAuthenticated == true)
			{
				var idp = User.FindFirst(JwtClaimTypes.IdentityProvider)?.Value;
				if (idp != null && idp != IdentityServerConstants.LocalIdentityProvider)
				{
					var providerSupportsSignout = await HttpContext.GetSchemeSupportsSignOutAsync(idp);
					if (providerSupportsSignout)
					{
						// The logout context must exist before leaving for the upstream provider.
						// Without it, the client details needed for single sign-out after
						// returning would be lost.
						if (vm.LogoutId == null)
						{
							// if there's no current logout context, we need to create one
							// this captures necessary info from the current logged in user
							// before we signout and redirect away to the external IdP for signout
							vm.LogoutId = await _interaction.CreateLogoutContextAsync();
						}

						vm.ExternalAuthenticationScheme = idp;
					}
				}
			}

			return vm;
		}
	}
}
