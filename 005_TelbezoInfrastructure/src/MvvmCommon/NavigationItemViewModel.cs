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
