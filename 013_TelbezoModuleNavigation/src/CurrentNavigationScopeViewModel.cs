/*
 * Screen that exposes the shared CurrentNavigationScope instance to the "NavigationScope" view.
 */
using Caliburn.Micro;

namespace Telbezo.Module.Navigation;

public class CurrentNavigationScopeViewModel : Screen
{
    #region Constructors

    public CurrentNavigationScopeViewModel(CurrentNavigationScope currentNavScope)
    {
        CurrentNavScope = currentNavScope;
    }

    #endregion

    #region Properties

    public CurrentNavigationScope CurrentNavScope { get; }

    #endregion
}
