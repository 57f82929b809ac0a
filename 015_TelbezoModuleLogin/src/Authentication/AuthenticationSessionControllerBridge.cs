/*
 * Ties the authentication service's login and logout events to the session level. After a login a
 * time check runs on a background task and repeats while the user agrees to retry. Success moves
 * the session to Running, while a declined retry logs out instead. A logout moves the session back
 * to StartingUp.
 */
using System.Windows;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;

namespace Telbezo.Module.Login.Authentication;

public class AuthenticationSessionControllerBridge
{
    /// <summary>
    /// The message box below runs on the dispatcher of the thread that constructed this bridge.
    /// </summary>
    private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

    public AuthenticationSessionControllerBridge(ISessionController sessionController, INavigationFacade navigationFacade, IAuthenticationService authenticationService, IIsBusyController? isBusyController, 
        ILogoutStrategy logoutStrategy, ICmdQryEngine cmdQryEngine, ISystemClock systemClock)
    {
        authenticationService.LoggedIn += (sender, args) =>
        {
            navigationFacade.CurrentUri = null;

            //need not block (esp. the Logout on fails)
            Task.Run(async () =>
            {
                bool success;
                string msg;
                do
                {
                    // The busy indicator lasts only for the check itself, not while the question
                    // is shown.
                    using (isBusyController?.Start())
                    {
                        
                        (success, msg) = await new CheckTimeStrategy(cmdQryEngine, systemClock).CheckAsync();
                    }

                    if (success)
                        break; 

                    MessageBoxResult result = MessageBoxResult.None;
                    await _dispatcher.InvokeAsync(() =>
                    {
                        string m1 = msg + Environment.NewLine + Environment.NewLine + 
                                    "Möchten Sie es erneut versuchen?";

                        result = MessageBox.Show(m1, "Hinweis", MessageBoxButton.YesNo,
                                MessageBoxImage.Warning, MessageBoxResult.No, MessageBoxOptions.DefaultDesktopOnly);
                    });

                    // The default button is No, and any answer other than Yes logs out and returns
                    // before the session reaches Running.
                    if (result != MessageBoxResult.Yes)
                    {
                        await logoutStrategy.Logout();
                        return;
                    }

                } while (true);

                sessionController?.MoveTo(SessionLevel.Running);
            });
        };

        authenticationService.LoggedOut += (sender, args) =>
        {
            sessionController?.MoveTo(SessionLevel.StartingUp);
        };
    }
}
