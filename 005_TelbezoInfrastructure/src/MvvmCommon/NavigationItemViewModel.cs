using System.Windows.Input;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Infrastructure.MvvmCommon;

/// <summary>
/// A navigation node as the navigation bars show it (tabs with a title, the quick access bar
/// with an image); the command runs the node's action or opens its page.
/// </summary>
public class NavigationItemViewModel(INavNode node, INavigationFacade facade, object image = null)
{
    public string Title => node.Label;

    public object Image => image ?? node.Label;

    public string FullPath => node.Uri?.ToString();

    /// <summary>
    /// True while the current page lies under this node (the tab whose pages are shown).
    /// </summary>
    public bool IsSelected => facade?.CurrentUri is { } uri && node.Uri is { } own && own.IsBaseOf(uri);

    /// <summary>
    /// The nodes under this one (a tab's pages); a page with several entries (submenu) lists each entry.
    /// </summary>
    public IEnumerable<NavigationItemViewModel> Children =>
        (node is NavNodeForAction { HasSubmenu: true } action
            ? action.Entries.Select(u => (INavNode)new NavNodeForAction(u, () => action.Execute(u)))
            : node.Children).Select(x => new NavigationItemViewModel(x, facade)).ToList();

    public ICommand Command { get; } = new RelayCommand(async _ =>
    {
        if (node is NavNodeForAction action)
        {
            await action.Execute();
        }
        else if (facade != null)
        {
            facade.CurrentUri = node.Uri;
        }
    });
}
