/*
 * Finishes the sign-in started on the login page. LoginUser reads the tenant and user id that
 * earlier htmx posts put in session, clears the session, checks the password through UserStore
 * and, on success, signs in with the Cookies scheme. Every outcome answers 200 with an HX-Redirect
 * header so htmx navigates the browser. Success goes to a local return URL; failures go to /error
 * with the message in session and client_id and returnUrl in the query.
 */
using System.Security.Claims;
using System.Globalization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;

namespace Telbezo.Identity.IdSrv.Bravizo
{
    public class LoginController : ControllerBase
    {
        UserStore userStore;

        public LoginController(UserStore userStore)
        {
            this.userStore = userStore;
        }

        [HttpPost("/bravizo/loginuser")]
        [RequireAntiforgeryToken]
        public async Task<IActionResult> LoginUser([FromForm] string password, 
                                                   [FromForm] string clientId,
                                                   [FromForm] string returnUrl)
        {
            var tenant = HttpContext.Session.GetString(Constants.SessionTenant);
            if (string.IsNullOrEmpty(tenant))
                return Error("Es wurde kein Mandant angegeben!", clientId, returnUrl);

            if (!int.TryParse(HttpContext.Session.GetString(Constants.SessionUserId), out var userId))
                return Error("Es wurde kein Benutzer gewählt!", clientId, returnUrl);

            // Cleared before the password check, so each attempt needs a fresh tenant and user
            // selection.
            HttpContext.Session.Clear();

            // A missing password is checked as an empty string.
            var result = await userStore.ValidateCredentials(userId, password ?? string.Empty, tenant);
            switch (result)
            {
                case UserStore.CredentialValidateResult.Success:
                    var signInSucceeded = await SignInUser(userId, tenant);
                    if (!signInSucceeded)
                        return this.Error("failed SigninUser", clientId, returnUrl);

                    Response.Headers.Append("HX-Redirect", LocalReturnUrl(returnUrl));
                    return Ok();

                case UserStore.CredentialValidateResult.Failed:
                case UserStore.CredentialValidateResult.WrongPassword:
                case UserStore.CredentialValidateResult.UserNotFound:
                    return Error("Anmeldung fehlgeschlagen. (Benutzername oder Kennwort falsch)", clientId, returnUrl);

                default:
                    Response.Headers.Append("HX-Redirect", LocalReturnUrl(returnUrl));
                    return Ok();
            }
        }

        private string LocalReturnUrl(string returnUrl)
        {
            // Example: /connect/authorize?x=1 passes through, while an absolute URL or one
            // starting with // is not local and becomes the app root.
            return Url.IsLocalUrl(returnUrl) ? returnUrl : Url.Content("~/");
        }

        private OkResult Error(string message, string clientId, string returnUrl)
        {
            HttpContext.Session.Clear();
            HttpContext.Session.SetString("message", message);
            // Turns the current absolute URL into the error page URL; this only works while this
            // action stays at "/bravizo/loginuser".
            var redirectUrl = UriHelper.BuildAbsolute(Request.Scheme, Request.Host, Request.PathBase, Request.Path).Replace("/bravizo/loginuser", "/error");

            if (!string.IsNullOrEmpty(clientId))
                redirectUrl = QueryHelpers.AddQueryString(redirectUrl, "client_id", clientId);
            if (!string.IsNullOrEmpty(returnUrl))
            {
                // Example: a returnUrl of /a?b=1 gets the request's scheme and host prefixed
                // before AddQueryString escapes it into the query.
                if (returnUrl.StartsWith("/"))
                    returnUrl = $"{HttpContext.Request.Scheme}{Uri.SchemeDelimiter}{HttpContext.Request.Host}{returnUrl}";

                redirectUrl = QueryHelpers.AddQueryString(redirectUrl, "returnUrl", returnUrl);
            }

            Response.Headers.Append("HX-Redirect", redirectUrl);
            // The response body is empty; the message is passed only through the session.
            return Ok();
        }

        private async Task<bool> SignInUser(int userId, string tenant, bool changePassword = false)
        {
            var claims = await userStore.GetIdentityClaims(userId, tenant);
            // No claims means no sign-in and false, which LoginUser reports as an error.
            if (claims is not null && claims.Length > 0)
            {
                if (changePassword)
                    claims = [.. claims, new Claim("chpass", "true")];

				// The authentication type makes the identity authenticated; the name and role
				// claim types set what Identity.Name and role checks read.
				var identity = new ClaimsIdentity("Cookies", "name", "role");
                identity.AddClaims(claims);
                // Unix seconds formatted with the invariant culture, so the claim value holds only
                // plain digits.
                var nowSeconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
                identity.AddClaim(new Claim("auth_time", nowSeconds, ClaimValueTypes.Integer64));

				await HttpContext.SignInAsync("Cookies", new ClaimsPrincipal(identity));

                return true;
            }

            return false;
        }
    }
}
