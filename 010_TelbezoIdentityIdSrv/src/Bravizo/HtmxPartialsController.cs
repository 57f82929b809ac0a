/*
 * Two antiforgery-checked POST endpoints answer htmx requests from the login page with Razor
 * component fragments. Each first records the user's choice: the tenant in a cookie and in
 * session, then the chosen user id in session, where LoginUser later reads both.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;

namespace Telbezo.Identity.IdSrv.Bravizo
{
    public class HtmxPartialsController : ControllerBase
    {
        [HttpPost("/bravizo/logins")]
        [RequireAntiforgeryToken]
        public RazorComponentResult<LoginsComponent> Logins([FromForm] string tenant)
        {
            HttpContext.Response.Cookies.Append(Constants.CookieTenant, tenant);
            HttpContext.Session.SetString(Constants.SessionTenant, tenant);

            return new RazorComponentResult<LoginsComponent>(new { Tenant = tenant });
        }

        [HttpPost("/bravizo/enterpassword")]
        [RequireAntiforgeryToken]
        public RazorComponentResult<EnterPasswordComponent> EnterPassword([FromForm] string userId)
        {
            // Stored as text; LoginUser parses it as int and rejects the login if that fails.
            HttpContext.Session.SetString(Constants.SessionUserId, userId);

            return new RazorComponentResult<EnterPasswordComponent>();
        }
    }
}
