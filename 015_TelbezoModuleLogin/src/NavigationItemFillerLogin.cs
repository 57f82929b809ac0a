/*
 * Supplies the login navigation entries for a session level. At Login level or below, it yields a
 * display item that navigates to Start and creates LoginViewModel through its factory. At every
 * level, it yields an action item that runs the logout strategy. The iterator produces the items
 * lazily, and they are returned in an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;

namespace Telbezo.Module.Login;

public class NavigationItemFillerLogin : INavItemProvider
{
    private readonly Lazy<ILogoutStrategy> _logoutStrategy;
    private readonly Func<LoginViewModel> _loginViewModel;

    public NavigationItemFillerLogin(Lazy<ILogoutStrategy> logoutStrategy, Func<LoginViewModel> loginViewModel)
    {
        _logoutStrategy = logoutStrategy;
        _loginViewModel = loginViewModel;
    }

    public Task<IEnumerable<INavItem>> GetItems(SessionLevel level)
    {
        return Task.FromResult(GetItems_internal(level));
    }

    private IEnumerable<INavItem> GetItems_internal(SessionLevel level)
    {
        // This comparison relies on the order of SessionLevel values. Levels above Login get only
        // the logout item.
        if (level <= SessionLevel.Login)
        {
            var NavItem = new NavItemForDisplays(
                                    new NavUri(NavType.Navigate, NavScope.Full, "Start", "Start"),
                                    _loginViewModel, 0)
            {
                IconValue = "appbar_power",
                Foreground = TelbezoColors.WhiteBrush
            };
            yield return NavItem;
        }

        var NavItem2 = new NavItemForAction(
                                new NavUri(NavType.Action, NavScope.Full, "Logout", "Logout"),
                                () => _logoutStrategy.Value.Logout(),null, -999)
        {
            IconValue = "appbar_power",
            Foreground = TelbezoColors.WhiteBrush
        };
        yield return NavItem2;
    }
}
