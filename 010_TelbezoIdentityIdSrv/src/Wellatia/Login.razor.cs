/*
 * Backs the login component routed at /wellatia/login, which anonymous users can reach; the
 * framework injects a logger, antiforgery service and HTTP context accessor, and fills ClientId
 * and ReturnUrl from the query string.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Telbezo.Identity.IdSrv.Wellatia;

[Microsoft.AspNetCore.Components.Route("/wellatia/login")]
[AllowAnonymous]
public partial class Login
{
    [Microsoft.AspNetCore.Components.Inject]
    ILogger<Login> logger { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    IAntiforgery antiforgery { get; set; }

    [Microsoft.AspNetCore.Components.Inject]
    IHttpContextAccessor httpContextAccessor { get; set; }

    /// <summary>
    /// Uses the explicit client_id query key, which differs from the property name.
    /// </summary>
    [Microsoft.AspNetCore.Components.SupplyParameterFromQuery(Name = "client_id")]
    public string ClientId { get; set; } = string.Empty;

    /// <summary>
    /// With no Name given, the query key is the property name.
    /// </summary>
    [Microsoft.AspNetCore.Components.SupplyParameterFromQuery]
    public string ReturnUrl { get; set; } = string.Empty;

    public string Message { get; set; } = string.Empty;
}
