/*
 * Logs out by sending the browser to the relative logout path with a forced full page load, so the
 * request reaches the server instead of the client-side router.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Telbezo.Infrastructure;

namespace Telbezo.Server.Services;

public class LogoutStrategy : ILogoutStrategy
{
    private NavigationManager _navigationManager;

    public LogoutStrategy(NavigationManager navigationManager, 
        IHttpContextAccessor httpContextAccessor)
    {
        _navigationManager = navigationManager;
    }
    
    public Task Logout()
    {
        _navigationManager.NavigateTo("logout", forceLoad: true);
        return Task.CompletedTask;
    }
}
