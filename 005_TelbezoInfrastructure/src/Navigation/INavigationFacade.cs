using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.Navigation;

/// <summary>
/// Contract for the navigation tree; property changes, such as CurrentUri, can be observed through
/// INotifyPropertyChanged.
/// </summary>
public interface INavigationFacade : INotifyPropertyChanged
{
    NavUri CurrentUri { get; set; }
    Task Rebuild();

    event EventHandler NavigationNodesChanged;

    public IEnumerable<INavItem> GetCurrentNavigationItems();
    public IEnumerable<INavItem> GetNavigationItems( NavUri uri );

    /// <summary>
    /// Returns the full navigation tree but marks an uri as currently visited
    /// </summary>
    public IEnumerable<INavNode> GetNavigationNodes( NavUri baseUri );
    /// <summary>
    /// Highlighting is set per uri, apart from which uri is current.
    /// </summary>
    public void SetHighlighted( NavUri uri, bool isHighlighted );
}
