/*
 * Turns a token from the query string into a cookie sign-in and redirects the browser to the page
 * for the token's use case. ITokenHandler turns the token into claims, AccountEventService
 * subscribers hear of the login before SignInAsync runs, and the use_case claim picks the target
 * page. Every request ends in a redirect, because the next delegate is discarded and nothing later
 * in the pipeline runs. A token that yields no claims, or a use case matching no branch, signs the
 * user out and lands on /loginerror.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;
using System.Security.Claims;


namespace Telbezo.Medi;

public class LoginMiddleware
{
    public LoginMiddleware(RequestDelegate _)
    {
    }

    public async Task InvokeAsync(HttpContext httpContext, ITokenHandler td45TokenHandler, AccountEventService accountEventService, ILogger<LoginMiddleware> logger)
    {

        logger.LogDebug("Invoke LoginMiddleware");


        var token = httpContext.Request.Query["token"].FirstOrDefault();

        // The site root is rebuilt without the login segment: a PathBase of /app/login becomes
        // /app, so redirects go to sibling paths such as /app/blister. Replace removes every
        // case-insensitive occurrence.
        var base_path = $"{httpContext.Request.Scheme}://{httpContext.Request.Host}{httpContext.Request.PathBase.ToString().Replace("/login", "", StringComparison.OrdinalIgnoreCase)}";

        if (!string.IsNullOrEmpty(token))
        {
            var x = await td45TokenHandler.Get(token);

            if (x != null && x.Length > 0)
            {
                var identity = new ClaimsIdentity(x, "auth");
                var principal = new ClaimsPrincipal(identity);
                // A missing or non-numeric pfleger_id gives UserId 0, and a missing session_id
                // gives an empty string.
                var args = new LoginEventArgs()
                {
                    SessionId = principal.Claims.Where(x => x.Type == "session_id").FirstOrDefault()?.Value ?? string.Empty,
                    UserId = int.TryParse(principal.Claims.Where(x => x.Type == "pfleger_id").FirstOrDefault()?.Value ?? string.Empty, out var value) ? value : 0
                };

                // This is awaited before sign-in, so a handler that throws stops the cookie from
                // being issued.
                await accountEventService.RaiseEventAsync(args);
                await httpContext.SignInAsync(principal);

                // Td45TokenHandler omits use_case when it is 0, so a missing claim and an explicit
                // 0 both end up as 0 here.
                var uc = int.TryParse(principal.Claims.Where(x => x.Type == "use_case").FirstOrDefault()?.Value ?? string.Empty, out var usecase) ? usecase : 0;
            

                switch ((TdUseCases)uc)
                {
                    case TdUseCases.Blister:
                        httpContext.Response.Redirect(base_path + "/blister", permanent: false, preserveMethod: false);
                        return;
                    case TdUseCases.Asp:
                        httpContext.Response.Redirect(base_path + "/asp", permanent: false, preserveMethod: false);
                        return;
                    case TdUseCases.Bestellen:
                        httpContext.Response.Redirect(base_path + "/orders", permanent: false, preserveMethod: false);
                        return;
                    case TdUseCases.Vormerken:

                        // MedSenId comes from the login request's own query, not from a claim, and
                        // a non-integer value falls back to the plain list.
                        var MedSenId = httpContext.Request.Query["MedSenId"].FirstOrDefault();
                        if (int.TryParse(MedSenId, out var xx))
                        {
                            httpContext.Response.Redirect($"{base_path}/requisitions/{xx}", permanent: false, preserveMethod: false);
                        }
                        else
                        {
                            httpContext.Response.Redirect(base_path + "/requisitions", permanent: false, preserveMethod: false);
                        }
                        return;

                }
            }
        }
        logger.LogDebug("LoginMiddleware with loginerror");
        await httpContext.SignOutAsync();
        httpContext.Response.Redirect(base_path + "/loginerror", permanent: false, preserveMethod: false);
    }
}
