/*
 * Tracks which navigation scope is current and which scopes the navigation facade offers. When the
 * facade reports new nodes, it reloads the top-level nodes, republishes Items, and moves Current
 * to the first scope if the old one is gone. When the facade's CurrentUri changes, Current follows
 * it. IsHighlighted reports whether a scope other than the current one holds a highlighted node,
 * and it is raised again every time Current changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Navigation;

namespace Telbezo.Module.Navigation;

public class CurrentNavigationScope : ScreenOfCurrent<NavScope>
{
    #region Fields

    private readonly INavigationFacade _navigationFacade;
    private INavNode[] _nodes = Array.Empty<INavNode>();

    #endregion

    #region Constructors

    public CurrentNavigationScope(INavigationFacade navigationFacade)
    {
        _navigationFacade = navigationFacade;
        _navigationFacade.NavigationNodesChanged += _navigationFacade_NavigationNodesChanged;
        _navigationFacade.PropertyChanged += _navigationFacade_PropertyChanged;
        // Current starts at QuickAccess because _nodes stays empty until the first
        // NavigationNodesChanged arrives.
        Current = NavScope.QuickAccess;
    }

    #endregion

    #region Properties

    public IEnumerable<KeyValuePair<NavScope, Item>> Items =>
        _nodes.Select(x => new KeyValuePair<NavScope, Item>(
            x.Uri.NavScope,
            new Item(x.Label, NodeIsHighlighted(x))));

    /// <summary>
    /// Example: with nodes for scope A (highlighted) and scope B, Current = B gives true and
    /// Current = A gives false.
    /// </summary>
    public bool IsHighlighted =>
        _nodes
            .Where(NodeIsHighlighted)
            .Where(x => x.Uri.NavScope != Current)
            .Any();

    #endregion

    #region Methods

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == nameof(Current))
            OnPropertyChanged(nameof(IsHighlighted));
    }

    /// <summary>
    /// Recursive: a node counts if it is highlighted itself with a scope other than Undefined, or
    /// if any descendant counts. A highlighted child under an Undefined node therefore still marks
    /// that node.
    /// </summary>
    private static bool NodeIsHighlighted(INavNode node)
    {
        if (node.IsHighlighted && node.Uri.NavScope != NavScope.Undefined)
            return true;

        if (node.Children.Where(NodeIsHighlighted).Any())
            return true;

        return false;
    }

    private void _navigationFacade_NavigationNodesChanged(
        object? sender,
        EventArgs e)
    {
        _nodes = _navigationFacade.GetNavigationNodes(new NavUri(NavType.Item, NavScope.None)).ToArray();
        OnPropertyChanged(nameof(Items));

        // If the node list is empty, FirstOrDefault yields default(NavScope).
        if (Current == NavScope.None || !_nodes.Where(x => x.Uri.NavScope == Current).Any())
            Current = _nodes.Select(x => x.Uri.NavScope).FirstOrDefault();

        OnPropertyChanged(nameof(IsHighlighted));
    }

    private void _navigationFacade_PropertyChanged(
        object? sender,
        System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == $"{nameof(_navigationFacade.CurrentUri)}")
        {
            // A null CurrentUri maps to QuickAccess. An Undefined scope is ignored, so Current
            // keeps its last value.
            var scope = _navigationFacade.CurrentUri?.NavScope ?? NavScope.QuickAccess;
            if (scope != NavScope.Undefined)
                if (scope != Current)
                    Current = scope;
        }
    }

    #endregion

    #region Classes

    public record Item(string Label, bool IsHighlighted);

    #endregion
}
