/*
 * Wires login work into the session controller when the module initializes. Three callbacks are
 * registered at SessionLevel.Data: one enables auto-logout if the policy grants logout permission,
 * one applies the update address, and one stores the principal's data address in the local login
 * settings. Between these registrations it resets navigation to the Start view. InitializeAsync
 * awaits nothing and finishes at once; the registered work runs when the session controller
 * reaches that level.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;

namespace Telbezo.Module.Login;

public class LoginModule : IModule
{
    private readonly Lazy<ISessionController> _sessionController;
    private readonly Dispatcher _dispatcher;
    private readonly IContextPolicyClient _policyClient;
    private readonly INavigationFacade _navigationFacade;
    private readonly AutoLogoutController _autoLogoutController;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly Func<UpdateAddressConfigurator> _updateAddressConfiguratorFactory;

    public LoginModule(Lazy<ISessionController> sessionController, 
                    IContextPolicyClient policyClient,
                    INavigationFacade navigationFacade,
                    AutoLogoutController autoLogoutController,
                    IAuthenticationContext authenticationContext,
                    Func<UpdateAddressConfigurator> updateAddressConfiguratorFactory)
    {
        _sessionController = sessionController;
        _policyClient = policyClient;
        _navigationFacade = navigationFacade;
        _autoLogoutController = autoLogoutController;
        _authenticationContext = authenticationContext;
        _updateAddressConfiguratorFactory = updateAddressConfiguratorFactory;
        // Captures the dispatcher of the constructing thread. The permission check is awaited, and
        // Enable is invoked back through this dispatcher.
        _dispatcher = Dispatcher.CurrentDispatcher;
    }

    public Task InitializeAsync()
    {
        // Resolving the lazy controller here, not in the constructor, delays its creation until
        // the module initializes.
        var m = _sessionController.Value;

        m.RegisterAsync(
            async () =>
            {
                if (await _policyClient.HasPermission(Permissions.CanLogout))
                    _dispatcher.Invoke(_autoLogoutController.Enable);
            }, SessionLevel.Data, nameof(AutoLogoutController) + ".Enable()", false);

        _navigationFacade.CurrentUri = new NavUri(NavType.Navigate, NavScope.Full, "Start", "Start");

        m.Register(
           () =>
           {
               var updateAddress = _updateAddressConfiguratorFactory();
               updateAddress.Apply();
           }, SessionLevel.Data, "updateAddress", false);


        m.RegisterAsync(async () =>
        {
            // A null address is stored as an empty string, so LastDataAddress is written on every
            // run of this callback.
            var address = (await _authenticationContext.GetPrincipal()).GetApi2Address();
            var progider = new LocalSettingsProvider<LoginSettings>(LoginSettings.Id);
            progider.SetSettings(x => x.LastDataAddress, address ?? string.Empty);

        },
        SessionLevel.Data,
        "setSettings",
        false);
        return Task.CompletedTask;
    }
}
