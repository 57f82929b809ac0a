/*
 * Supplies four GKK pages (ordering, current, messages, settings) to the navigation. They appear
 * only for session levels from SubInhaber up to, but not including, Principal, and only when the
 * VP-number query returns a non-empty value. Each view model is handed to its item as a factory.
 * Enumerating the items also resolves the new-messages observer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;
using Telbezo.Module.GKK.Bestellung;

namespace Telbezo.Module.GKK;

[SuppressMessage("ReSharper", "StringLiteralTypo")]
[ExcludeFromCodeCoverage]
public class NavigationItemFillerGKK : INavItemProvider
{
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly Func<GKKBestellungViewModel> _gKKBestellungViewModel;
    private readonly Func<GKKMeldungViewModel> _gKKMeldungViewModel;
    private readonly Func<GKKSettingsViewModel> _gKKSettingsViewModel;
    private readonly Func<GKKNachrichtenViewModel> _gKKNachrichtenViewModel;
    private readonly Func<NewMessagesObserver> _newMessagesObserverFactory;

    public NavigationItemFillerGKK(ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext, Func<GKKBestellungViewModel> gKKBestellungViewModel, Func<GKKMeldungViewModel> gKKMeldungViewModel, Func<GKKSettingsViewModel> gKKSettingsViewModel, Func<GKKNachrichtenViewModel> gKKNachrichtenViewModel, Func<NewMessagesObserver> newMessagesObserverFactory)
    {
        _cmdQryEngine = cmdQryEngine;
        _authenticationContext = authenticationContext;
        _gKKBestellungViewModel = gKKBestellungViewModel;
        _gKKMeldungViewModel = gKKMeldungViewModel;
        _gKKSettingsViewModel = gKKSettingsViewModel;
        _gKKNachrichtenViewModel = gKKNachrichtenViewModel;
        _newMessagesObserverFactory = newMessagesObserverFactory;
    }

    public async Task<IEnumerable<INavItem>> GetItems(SessionLevel level)
    {
        var showOegk = false;

        if (level >= SessionLevel.SubInhaber && level < SessionLevel.Principal)
        {
            // The principal is fetched and its result discarded before the query is sent.
            await _authenticationContext.GetPrincipal();

            var r = await _cmdQryEngine.QueryOneEx(new GetGkkVpNummerQuery());
            showOegk = !string.IsNullOrEmpty(r);
        }

        // The sequence is lazy; none of the items are created until the caller enumerates it.
        return GetItems_internal(showOegk);
    }

    private IEnumerable<INavItem> GetItems_internal(bool showOegk)
    {
        if (showOegk)
        {
            yield return new NavItemForDisplays(new NavUri(NavType.Page, NavScope.Admin, "ÖGK", "Bestellung"), _gKKBestellungViewModel, 0);
            yield return new NavItemForDisplays(new NavUri(NavType.Page, NavScope.Admin, "ÖGK", "Aktuelle"), _gKKMeldungViewModel, 0);
            yield return new NavItemForDisplays(new NavUri(NavType.Page, NavScope.Admin, "ÖGK", "Nachrichten lesen"), _gKKNachrichtenViewModel, 0);
            // This runs only when enumeration passes the messages item, and it runs on each
            // enumeration. The observer is registered as a single instance, so each call yields
            // the same object.
            _newMessagesObserverFactory?.Invoke();
            yield return new NavItemForDisplays(new NavUri(NavType.Page, NavScope.Admin, "ÖGK", "Einstellungen"), _gKKSettingsViewModel, 0);
        }
    }
}
