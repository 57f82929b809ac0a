/*
 * Logs the user out and then ends the application, all while the busy indicator is active. It
 * navigates to the Start view and steps the session controller down to ViewInit, then to Login,
 * with a 250 ms pause between. It signs out of the authentication service only when the service
 * reports a logged-in user. Finally it shuts the application down on its dispatcher. Every
 * dependency is lazy, so none is resolved before the first logout.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;

namespace Telbezo.Module.Login;

public class LogoutStrategy : ILogoutStrategy
{
    private readonly Lazy<INavigationFacade> _navigationFacade;
    private readonly Lazy<IIsBusyController> _busyController;
    private readonly Lazy<ISessionController> _sessionController;
    private readonly Lazy<IAuthenticationService> _authenticationService;
    public LogoutStrategy(
        Lazy<INavigationFacade> nf,
        Lazy<IIsBusyController> busyController,
        Lazy<ISessionController> sessionController,
        Lazy<IAuthenticationService> authenticationService)
    {
        _navigationFacade = nf;
        _busyController = busyController;
        _sessionController = sessionController;
        _authenticationService = authenticationService;
    }

    public async Task Logout()
    {
        using (_busyController.Value.Start())
        {
            await Task.Delay(10);

            // alles was noch geöffnet ist schließen
            var sessionController = _sessionController.Value;
            _navigationFacade.Value.CurrentUri = new NavUri(NavType.Navigate, NavScope.Full, "Start", "Start");

            // logout durchführen
            sessionController.MoveTo(SessionLevel.ViewInit);
            await Task.Delay(250);
            sessionController.MoveTo(SessionLevel.Login);

            var sv = _authenticationService.Value;
            // The property pattern also fails on null, so a missing service skips the sign-out.
            if (sv is { IsLoggedIn: true })
                await sv.LogoutAsync();


            // If Application.Current is null, no shutdown is requested.
            Application.Current?.Dispatcher.Invoke(() => { Application.Current?.Shutdown(); });
        }
    } 
}
