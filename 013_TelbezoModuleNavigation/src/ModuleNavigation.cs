using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Autofac;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;

namespace Telbezo.Module.Navigation
{
    public class ModuleNavigation : IModule
    {
        private readonly ISessionController _sessionController;
        private readonly INavigationFacade _navigationFacade;
        private readonly IContextPolicyClient _policyClient;
        public ModuleNavigation(ISessionController sessionController, INavigationFacade navigationFacade, IContextPolicyClient policyClient)
        {
            _sessionController = sessionController;
            _navigationFacade = navigationFacade;
            _policyClient = policyClient;
        }
        /// <summary>
        /// The navigation is built anew at every login (data level) and cleared when the session
        /// falls back to view init (logout closes what is open).
        /// </summary>
        public Task InitializeAsync()
        {
            _sessionController.RegisterAsync(RebuildNavigation, SessionLevel.Data, nameof(RebuildNavigation));
            // Before sign-in too: the login fillers give their items (login page, server page) up to the Login level only.
            _sessionController.RegisterAsync(_navigationFacade.Rebuild, SessionLevel.Login, nameof(INavigationFacade.Rebuild));
            _sessionController.Register(ClearNavigation, SessionLevel.ViewInit, nameof(ClearNavigation));
            return Task.CompletedTask;
        }

        private void ClearNavigation()
        {
            _navigationFacade.CurrentUri= null;
        }

        /// <summary>
        /// Rebuilds the nodes first, then picks the start page: the first child of the Main tabs
        /// when the user has the Month permission, otherwise the first child of the Personal tabs.
        /// </summary>
        private async Task RebuildNavigation()
        {
            await _navigationFacade.Rebuild();

            // With no child nodes, FirstOrDefault yields null and CurrentUri is cleared.
            if (await _policyClient.HasPermission(Permissions.Month))
                _navigationFacade.CurrentUri = _navigationFacade.GetNavigationNodes(new NavUri(NavType.Tab, NavScope.Main, "", "")).SelectMany(x => x.Children).FirstOrDefault()?.Uri;
            else 
                _navigationFacade.CurrentUri = _navigationFacade.GetNavigationNodes(new NavUri(NavType.Tab, NavScope.Personal, "", "")).SelectMany(x => x.Children).FirstOrDefault()?.Uri;

        }
    }
}
