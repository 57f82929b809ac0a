/*
 * Prepares a second-factor login page from a login result that is stored as JSON in the session
 * under "Result". On a GET, it stores the subject id back into the session, sets flags for which
 * kinds of factor are available, and asks the login manager for U2F and FIDO2 assertion options.
 * Each set of options is exposed as Base64 text. On a POST, it enables both kinds of factor and
 * reads nothing from the session.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using System.Text;
using System.Text.Json;
using Telbezo.Identity.Login;

namespace Telbezo.Identity.IdSrv.Wellatia;

public partial class SecondFactorPage : ComponentBase
{
    [Inject] private Telbezo.Identity.Login.LoginManager loginManager { get; set; } = null!;
    [Inject] private IAntiforgery antiforgery { get; set; } = null!;
    [Inject] private IHttpContextAccessor httpContextAccessor { get; set; } = null!;

    [SupplyParameterFromQuery(Name = "client_id")] public string ClientId { get; set; } = string.Empty;

    [SupplyParameterFromQuery] public string ReturnUrl { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;

    public string AssertionOptionsU2f { get; set; } = string.Empty;
    public string AssertionOptionsFido2 { get; set; } = string.Empty;

    public bool HasOTP { get; set; } = false;

    public bool HasFido2 { get; set; } = false;

    protected override async Task OnParametersSetAsync()
    {
        await base.OnParametersSetAsync();
        HttpContext? ctx = httpContextAccessor.HttpContext;
        if (ctx == null) return;
        // POST requests skip the session entirely, so both flags become true whatever factors the
        // user has registered.
        if (ctx.Request.Method.Equals("post", StringComparison.InvariantCultureIgnoreCase))
        {
            HasOTP = true;
            HasFido2 = true;
            return;
        }
        string? result = ctx?.Session.GetString("Result");
        // A missing or empty "Result" leaves both flags false and both option strings empty.
        if (!string.IsNullOrEmpty(result))
        {
            var authRequest = System.Text.Json.JsonSerializer.Deserialize<RequiresSecondFactorLoginResult>(result);
            if (authRequest != null)
            {
                ctx?.Session.SetInt32("SubjectId", authRequest.SubjectId);

                // The OTP flag also counts YubiKeys, and the FIDO2 flag also counts U2F keys. For
                // example, one YubiKey and no OTP entries still gives HasOTP true.
                HasOTP = authRequest.Otps.Length > 0 || authRequest.YubiKeys.Length > 0;
                HasFido2 = authRequest.Fido2s.Length > 0 || authRequest.U2fs.Length > 0;

                var (assertionOptionsU2f, assertionOptionsFido2) = loginManager.StartFidoAuthentication(authRequest);
                // The options string is encoded as UTF-8, and those bytes are Base64-encoded; null
                // options become an empty string rather than an encoding of null.
                AssertionOptionsU2f = assertionOptionsU2f != null
                    ? Convert.ToBase64String(Encoding.UTF8.GetBytes(assertionOptionsU2f))
                    : string.Empty;

                AssertionOptionsFido2 = assertionOptionsFido2 != null
                    ? Convert.ToBase64String(Encoding.UTF8.GetBytes(assertionOptionsFido2))
                    : string.Empty;
            }
        }
    }

}
