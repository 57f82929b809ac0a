/*
 * Supplies the quick-access toolbar items for the current navigation scope. Qats is computed on
 * every read from the facade's QAT nodes. A change to the node tree or to the current scope raises
 * a property change for Qats so bindings read it again.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation
{
    public class NavigationQatViewModel : Screen
    {
        private readonly INavigationFacade _navFacade;
        private readonly ICurrent<NavScope> _currentNavScope;
        public NavigationQatViewModel(INavigationFacade navFacade,  ICurrent<NavScope> currentNavScope)
        {
            _navFacade = navFacade;
            _currentNavScope = currentNavScope;
            _navFacade.NavigationNodesChanged += _navFacade_NavigationNodesChanged;
            _currentNavScope.CurrentChanged3 += CurrentNavScope_CurrentChanged2;
        }

        public IEnumerable<Telbezo.Infrastructure.MvvmCommon.NavigationItemViewModel> Qats
        {
            get
            {
                var uri = new NavUri(NavType.QAT, _currentNavScope.Current); 
                // Each read builds a new list of wrapper view models, so earlier results are never
                // refreshed in place.
                return _navFacade.GetNavigationNodes(uri).Select(x => new Telbezo.Infrastructure.MvvmCommon.NavigationItemViewModel(x, _navFacade)).ToList();
            }
        }


        private void _navFacade_NavigationNodesChanged(object? sender, EventArgs e)
        {
            NotifyOfPropertyChange(() => Qats);
        }
        private void CurrentNavScope_CurrentChanged2(object? sender, CurrentChanged2EventArgs<NavScope> e)
        {
            NotifyOfPropertyChange(() => Qats);
        }
    }
}
