/*
 * Turns an address into a node according to its depth. Depth 1 gives a tab, depth 2 a group, and
 * depth 3 an action node built from the facade's first item at that address. A null address or any
 * other depth gives null.
 */
namespace Telbezo.Infrastructure.Navigation;

public class NavNodeFactory
{
    public INavNode Create(INavigationFacade facade, NavUri uri)
    {
        INavNode result = null;

        if (uri == null)
        {
            result = null;
        }

        if (uri != null)
        {
            var level = uri.GetDepth();
            if (level == 1)
            {
                // The tab starts selected when the facade's current address lies under it, for
                // example tab care over care/Plan/Week.
                var isSelected = facade != null
                              && facade.CurrentUri != null
                              && uri.IsBaseOf(facade.CurrentUri);

                result = CreateTab(facade, uri, isSelected);
            }
            else if (level == 2)
            {
                result = CreateGroup(facade, uri);
            }
            else if (level == 3)
            {
                // The facade orders items by Sort, so the lowest-sorted item wins; with no item,
                // CreateNode gets null and returns null.
                var item = facade.GetNavigationItems(uri).FirstOrDefault();
                result = CreateNode(facade, item);
            }
        }

        return result;
    }

    INavNode CreateNode(INavigationFacade facade, INavItem item)
    {
        INavNode result = null;
        // A display item becomes one entry per view address. Choosing an entry makes that address
        // the facade's CurrentUri. An action item becomes a single entry running its task, and
        // other item types give null.
        if (item is NavItemForDisplays dsp)
        {
            result = new NavNodeForAction(dsp.Factories.Select(x => ((x.Key, (Action)(() =>
            {
                facade.CurrentUri = x.Key;
            })))));
        }
        else if (item is NavItemForAction act)
        {
            result = new NavNodeForAction(item.Uri, act.GetTask());
        }

        return result;
    }

    INavNode CreateTab(INavigationFacade facade, NavUri uri, bool isSelected) { return new NavNodeForTab(facade, uri) { IsSelected = isSelected }; }

    INavNode CreateGroup(INavigationFacade facade, NavUri uri) { return new NavNodeForGroup(facade, uri); }
}
