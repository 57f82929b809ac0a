/*
 * Handles the htmx posts of the wellatia login. Each handler returns 200 with an HX-Redirect
 * header, which the htmx client follows itself. The session carries the state between steps. The
 * second-factor result goes under LoginManager.SessionResult and the user id under SubjectId, read
 * by the OTP and FIDO2 steps. A message goes under "message" for the login page, and the cancelled
 * flag goes under SessionCancelled for AuthorizationController.Authorize. Errors go to /error,
 * which AuthorizationController.Error turns back into the login page.
 */
using System.Text;
using System.Text.Json;
using Fido2NetLib;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Telbezo.Identity.IdSrv.Controllers.Connect;
using Telbezo.Identity.Login;

namespace Telbezo.Identity.IdSrv.Wellatia;

/// <summary>
/// The htmx posts of the wellatia login pages (Login, SecondFactorPage). Each answers 200 with
/// HX-Redirect: to the return URL when signed in, to the second-factor page when one is needed,
/// else to /error with the message in the session.
/// </summary>
public class WellatiaController(LoginManager loginManager) : ControllerBase
{
    [HttpPost("/wellatia/loginuser")]
    [RequireAntiforgeryToken]
    public async Task<IActionResult> LoginUser([FromForm] string? username, [FromForm] string? password, [FromForm] string? tenant,
                                               [FromForm] string? clientId, [FromForm] string? returnUrl)
    {
        // Missing form fields become empty strings; the tenant is optional.
        var data = new LoginData(username ?? string.Empty, password ?? string.Empty, clientId ?? string.Empty, Request.GetClientInfo()) { Tenant = tenant ?? string.Empty };
        var result = await loginManager.TryToSignIn(HttpContext, clientId, data);
        switch (result)
        {
            // The serialized second-factor result stays in the session for the second-factor page,
            // which gets the client id and return URL in its query.
            case RequiresSecondFactorLoginResult secondFactor:
                HttpContext.Session.SetString(LoginManager.SessionResult, JsonSerializer.Serialize(secondFactor));
                var url = QueryHelpers.AddQueryString(Request.PathBase + "/wellatia/sf", new Dictionary<string, string?> { ["client_id"] = clientId ?? string.Empty, ["ReturnUrl"] = returnUrl ?? string.Empty });
                Response.Headers.Append("HX-Redirect", url);
                return Ok();
            // This branch is taken when LoginManager returns TenantRequiredLoginResult because no
            // tenant was given.
            case TenantRequiredLoginResult:
                return Error("Bitte geben Sie den Mandanten an.", clientId, returnUrl);
            default:
                // Success and failure results are both handled by Done.
                return Done(result, clientId, returnUrl);
        }
    }

    /// <summary>The authorization endpoint answers the client with access_denied.</summary>
    [HttpPost("/wellatia/cancel")]
    [RequireAntiforgeryToken]
    public IActionResult Cancel([FromForm] string? clientId, [FromForm] string? returnUrl)
    {
        // Clearing the session drops any half-finished login state before the cancelled flag is
        // set.
        HttpContext.Session.Clear();
        HttpContext.Session.SetString(AuthorizationController.SessionCancelled, "1");
        // The return URL is normally the authorize request, so Authorize sees the flag there and
        // answers access_denied.
        Response.Headers.Append("HX-Redirect", LocalReturnUrl(returnUrl));
        return Ok();
    }

    [HttpPost("/wellatia/loginotp")]
    [RequireAntiforgeryToken]
    public async Task<IActionResult> LoginOtp([FromForm] string? otp, [FromForm] string? clientId, [FromForm] string? returnUrl)
    {
        // No SubjectId means no earlier step stored a user in this session, or the session has
        // expired.
        var subjectId = HttpContext.Session.GetInt32("SubjectId");
        if (subjectId is null)
            return Error("Die Anmeldung ist abgelaufen.", clientId, returnUrl);
        // "cancelled" is sent by the page script when the user aborts.
        if (string.IsNullOrEmpty(otp) || otp == "cancelled")
            return Error("Abbruch", clientId, returnUrl);
        return Done(await loginManager.OtpAuthenticateUser(HttpContext, clientId, subjectId.Value, otp), clientId, returnUrl);
    }

    /// <summary>FidoResponse: base64 of the assertion JSON, or "cancelled".</summary>
    [HttpPost("/wellatia/loginfido2")]
    [RequireAntiforgeryToken]
    public async Task<IActionResult> LoginFido2([FromForm(Name = "FidoResponse")] string? fidoResponse, [FromForm] string? clientId, [FromForm] string? returnUrl)
    {
        if (string.IsNullOrEmpty(fidoResponse) || fidoResponse == "cancelled")
            return Error("Abbruch", clientId, returnUrl);
        AuthenticatorAssertionRawResponse? response;
        try
        {
            // The posted value is decoded as base64, then UTF-8, then JSON. Bad base64 or bad JSON
            // is caught; a JSON null gives null. Both lead to the error below.
            response = JsonSerializer.Deserialize<AuthenticatorAssertionRawResponse>(Encoding.UTF8.GetString(Convert.FromBase64String(fidoResponse)));
        }
        catch (Exception e) when (e is FormatException or JsonException)
        {
            response = null;
        }
        if (response is null)
            return Error("Unbekannter Fehler bei der Anmeldung mit Token.", clientId, returnUrl);
        // This is 0 when no user-name step stored an id, as in the sign-in from
        // UsernamelessComponent; LoginManager then receives 0.
        var subjectId = HttpContext.Session.GetInt32("SubjectId") ?? 0;
        return Done(await loginManager.FidoAuthenticateUser(HttpContext, clientId, subjectId, response), clientId, returnUrl);
    }

    private IActionResult Done(LoginResult result, string? clientId, string? returnUrl)
    {
        // Any result other than success is an error. FailedLoginResult supplies its message; other
        // results get a generic one.
        if (result is not SucceededLoginResult)
            return Error((result as FailedLoginResult)?.Message ?? "Unbekannter Fehler bei der Anmeldung.", clientId, returnUrl);
        // After success, the stored user id is removed, so it cannot carry over into a later
        // login.
        HttpContext.Session.Remove("SubjectId");
        Response.Headers.Append("HX-Redirect", LocalReturnUrl(returnUrl));
        return Ok();
    }

    /// <summary>
    /// Url.IsLocalUrl rejects absolute and protocol-relative URLs; those fall back to the
    /// application root (PathBase plus "/").
    /// </summary>
    private string LocalReturnUrl(string? returnUrl) => Url.IsLocalUrl(returnUrl) ? returnUrl! : Url.Content("~/");

    /// <summary>
    /// The redirect goes to an absolute /error URL. The message travels in the session, and the
    /// client id and return URL travel in the query.
    /// </summary>
    private OkResult Error(string message, string? clientId, string? returnUrl)
    {
        HttpContext.Session.SetString("message", message);
        var url = UriHelper.BuildAbsolute(Request.Scheme, Request.Host, Request.PathBase, "/error");
        if (!string.IsNullOrEmpty(clientId)) url = QueryHelpers.AddQueryString(url, "client_id", clientId);
        if (!string.IsNullOrEmpty(returnUrl)) url = QueryHelpers.AddQueryString(url, "returnUrl", returnUrl);
        Response.Headers.Append("HX-Redirect", url);
        return Ok();
    }
}
