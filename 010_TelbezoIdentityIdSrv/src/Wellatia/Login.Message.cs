using Microsoft.AspNetCore.Http;

namespace Telbezo.Identity.IdSrv.Wellatia;

public partial class Login
{
    /// <summary>A login error left in the session ("message") is shown once.</summary>
    protected override void OnInitialized()
    {
        var session = httpContextAccessor?.HttpContext?.Session;
        Message = session?.GetString("message") ?? string.Empty;
        session?.Remove("message");
    }
}
