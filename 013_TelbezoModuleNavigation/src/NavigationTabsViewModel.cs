/*
 * Supplies the tab row and the page row for the current navigation scope. Tabs is rebuilt from the
 * facade on each read, and Pages is derived from the tab marked selected. A change to the node
 * tree or to the scope notifies both properties. A change to the current URI notifies Pages alone.
 * A scope switch can also move the current URI back to the start tab.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation
{
    public class NavigationTabsViewModel : Screen
    {
        private readonly INavigationFacade _navFacade;
        private readonly ICurrent<NavScope> _currentNavScope;
        public NavigationTabsViewModel(INavigationFacade navFacade, ICurrent<NavScope> currentNavScope)
        {
            _navFacade = navFacade;
            _currentNavScope = currentNavScope;
            _navFacade.NavigationNodesChanged += _navFacade_NavigationNodesChanged;
            _currentNavScope.CurrentChanged3 += CurrentNavScope_CurrentChanged2;
            // Only Pages depends on the selection, so the tab list itself is not re-read when the
            // current URI changes.
            _navFacade.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(INavigationFacade.CurrentUri)) NotifyOfPropertyChange(() => Pages); };
        }
        /// <summary>
        /// Exposes the facade itself, which views can bind to.
        /// </summary>
        public INavigationFacade NavFacade
        {
            get   { return _navFacade; }
        }

        public IEnumerable<Telbezo.Infrastructure.MvvmCommon.NavigationItemViewModel> Tabs
        {
            get
            {
                // Tabs is rebuilt with new wrappers on every read, so Pages, which goes through
                // it, gets fresh children too.
                var uri = new NavUri(NavType.Tab, _currentNavScope.Current);
                return _navFacade.GetNavigationNodes(uri).Select(x => new Telbezo.Infrastructure.MvvmCommon.NavigationItemViewModel(x, _navFacade)).ToList();
            }
        }

        /// <summary>
        /// The pages of the tab that holds CurrentUri, shown in the row below the tabs.
        /// </summary>
        public IEnumerable<Telbezo.Infrastructure.MvvmCommon.NavigationItemViewModel>? Pages => Tabs.FirstOrDefault(x => x.IsSelected)?.Children;

        private void _navFacade_NavigationNodesChanged(object? sender, EventArgs e)
        {
            NotifyOfPropertyChange(() => Tabs);
            NotifyOfPropertyChange(() => Pages);
        }

        private void CurrentNavScope_CurrentChanged2(object? sender, CurrentChanged2EventArgs<NavScope> e)
        {
            // If the current URI is null or belongs to another scope, it is reset to the start
            // tab. This keeps the page row from pointing into the scope that was just left.
            if(e.ToEntity != _navFacade.CurrentUri?.NavScope)
                _navFacade.CurrentUri = new NavUri(NavType.Tab, NavScope.Start, "Start", "Start");
            NotifyOfPropertyChange(() => Tabs);
            NotifyOfPropertyChange(() => Pages);
        }
    }
}
