/*
 * Top-level tab node with selection state. A selection change also announces Children, so views
 * re-read the list. It sends the facade back to the start page when the current address falls
 * outside this tab.
 */
namespace Telbezo.Infrastructure.Navigation;

public class NavNodeForTab : NavNode
{
    bool              _isSelected;
    private readonly INavigationFacade _navFacade;

    public NavNodeForTab(INavigationFacade facade, NavUri uri) : base(facade, uri) { _navFacade = facade; }

    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            if (value != _isSelected)
            {
                _isSelected = value;
                OnPropertyChanged();
                // Makes bindings re-read Children, which NavNode recomputes from the facade on
                // each read.
                OnPropertyChanged("Children");

                // Runs on every change, selecting or deselecting. If current is care/Plan/Week and
                // this tab is data, CurrentUri becomes the Start/Start address with the wildcard
                // scope.
                if (_navFacade != null && Uri != null && _navFacade.CurrentUri != null && !Uri.IsBaseOf(_navFacade.CurrentUri))
                {
                    _navFacade.CurrentUri = new NavUri(NavType.tab, NavScope.any, "Start", "Start");
                }
            }
        }
    }
}
