/*
 * Central navigation state: the current address, the item list gathered from providers, and a
 * cache of created nodes. Rebuild replaces the items and discards the cached nodes.
 * GetNavigationNodes derives each level's child addresses from the items and creates or reuses
 * nodes through MakeEntry. Highlighted addresses are kept in a list, matched directly or through
 * wildcard expansion, and pushed onto cached nodes by SetHighlighted.
 */
using System.Collections;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Common.Configuration;
using Telbezo.Infrastructure.Session;
using Telbezo.Utils;

namespace Telbezo.Infrastructure.Navigation;

public class NavigationFacade(ISessionController sessionController,
                              Func<IEnumerable<INavItemProvider>> fillerFactory,
                              NavNodeFactory nodeFactory) : NotifyPropertyChangedBase, INavigationFacade
{
    private readonly ISessionController            _sessionController = sessionController;
    private readonly Func<IEnumerable<INavItemProvider>> _fillerFactory = fillerFactory;
    private readonly NavNodeFactory                _nodeFactory = nodeFactory;
    /// <summary>
    /// Filled once by GetFillers and reused on every rebuild.
    /// </summary>
    private INavItemProvider[]                 _navItemProviders;
    private readonly List<INavItem>                _navItems = [];
    /// <summary>
    /// Node cache keyed by address; replaced by a new array on each addition and emptied by
    /// Rebuild.
    /// </summary>
    private          INavNode[]                    _nodes    = [];
    /// <summary>
    /// Highlighted addresses, which may hold wildcards; SetHighlighted keeps each at most once.
    /// </summary>
    private readonly List<NavUri> _highlighted = [];
    private NavUri _currentUri;

    public NavUri CurrentUri
    {
        get { return _currentUri; }
        set { SetProperty(ref _currentUri, value, () => CurrentUri); }
    }

    public event EventHandler NavigationNodesChanged
    {
        add => _navigationNodesChanged += value;
        remove => _navigationNodesChanged -= value;
    }

    event EventHandler _navigationNodesChanged;

    protected void ReportNavigationNodesChanged() { _navigationNodesChanged?.Invoke(this, new EventArgs()); }

    public IEnumerable<INavItem> GetNavigationItems(NavUri uri)
    {
        if (uri == null)
        {
            yield break;
        }

        foreach (var x in _navItems
                         .Where(x => uri.IsBaseOf(x.Uri) && x.Uri.GetLabel(3) == uri.GetLabel(3))
                         .OrderBy(x => x.Sort))
        {
            yield return x;
        }
    }


    public IEnumerable<INavItem> GetCurrentNavigationItems() { return GetNavigationItems(CurrentUri); }

    public async Task Rebuild()
    {
        // Records the stage reached, so the warning in the catch block shows where a failure
        // happened.
        var pos = "a";
        try
        {
            // Cleared before the providers are awaited, so readers see no items until they finish.
            // If a provider fails, the list stays empty and the old nodes are kept.
            _navItems.Clear();
            // A pending target level takes precedence over the current one, falling back to level0
            // without a controller.
            var level = _sessionController?.MovingToState ?? _sessionController?.State ?? SessionLevel.level0;

            // All providers run concurrently, and WhenAll waits for every one before any results
            // are added.
            var list = GetFillers().Select(x => x.GetItems(level)).ToArray();
            await Task.WhenAll(list);

            _navItems.AddRange(list.SelectMany(x => x.Result));
            pos = "b";

            // Old nodes are disposed and deactivated by whichever interfaces they implement, then
            // dropped. Later lookups therefore create fresh nodes from the new items.
            foreach (var disposable in _nodes.OfType<IDisposable>()) { disposable.Dispose(); }

            foreach (var deactivate in _nodes.OfType<IDeactivate2>()) { deactivate.Deactivate2(); }

            foreach (var deactivate in _nodes.OfType<IDeactivate>())
            {
                await deactivate.DeactivateAsync(true);
            }

            _nodes = Array.Empty<INavNode>();
            pos    = "c";
            ReportNavigationNodesChanged();
        }
        catch (Exception e)
        {
            // Failures are logged, not rethrown, so callers awaiting Rebuild do not see them.
            this.Log().Warn($"Fehlerpos {pos}");
            this.Log().Error(e);
        }
    }

    IEnumerable<INavItemProvider> GetFillers()
    {
        if (_navItemProviders == null)
        {
            try
            {
                // A missing factory or null result gives an empty provider array.
                _navItemProviders = _fillerFactory?.Invoke()?.ToArray() ?? Array.Empty<INavItemProvider>();
            }
            catch (Exception e)
            {
                this.Log().Error(e);
            }
        }

        return _navItemProviders;
    }

    INavNode MakeEntry(NavUri itemUri)
    {
        // Reuses a cached node with an equal address, so repeated reads of Children return the
        // same node objects.
        var node = _nodes.FirstOrDefault(x => x.Uri == itemUri);
        if (node != null)
        {
            return node;
        }

        // Null results are not cached, so the factory is asked again next time.
        node = _nodeFactory.Create(this, itemUri) as INavNode;
        if (node != null)
        {
            node.IsHighlighted = IsHighlighted(itemUri);
            _nodes             = [.._nodes, node];
        }

        return node;
    }

    bool IsHighlighted(NavUri uri)
    {
        if (_highlighted.Contains(uri))
        {
            return true;
        }

        // Matches wildcard entries too: a highlighted (any, care, "G") highlights (tab, care,
        // "G").
        if (_highlighted.SelectMany(x => x.Anyfy()).Contains(uri))
        {
            return true;
        }

        return false;
    }

    public IEnumerable<INavNode> GetNavigationNodes(NavUri baseUri)
    {
        if (baseUri == null)
        {
            yield break;
        }

        var depth = baseUri.GetDepth() + 1;

        // Takes each item's ancestor at the child depth and drops items too shallow to have one.
        // Wildcards are expanded, and only results under the base are kept. Duplicates are removed
        // in first-seen order, so care/Plan/Week and care/Plan/Day yield care/Plan once, placed by
        // the lowest Sort.
        var baseUris = _navItems
                      .Where(x => baseUri.IsBaseOf(x.Uri))
                      .OrderBy(x => x.Sort)
                      .Select(x => x.Uri.GetBase(depth))
                      .Where(x => x != null)
                      .SelectMany(x => x.Anyfy())
                      .Where(baseUri.IsBaseOf)
                      .GroupBy(x => x)
                      .Select(x => x.Key)
                      .ToList();

        // Nodes are created lazily as the caller enumerates.
        foreach (var uri in baseUris)
        {
            yield return MakeEntry(uri);
        }
    }

    public void SetHighlighted(NavUri navUri, bool isHighlighted)
    {
        // A value already in the desired state leaves the list unchanged, so repeated calls add no
        // duplicates.
        var hl = _highlighted.Where(x => x.Equals(navUri)).FirstOrDefault();
        if (hl != null && !isHighlighted)
        {
            _highlighted.Remove(hl);
        }
        else if (hl == null && isHighlighted)
        {
            _highlighted.Add(navUri);
        }

        // Refreshes cached nodes whose address equals navUri or is one of its wildcard expansions.
        // Nodes created later read their state in MakeEntry.
        foreach (var x in _nodes.Where(x => x.Uri.Equals(navUri) || (navUri != null && navUri.Anyfy().Contains(x.Uri))))
        {
            x.IsHighlighted = IsHighlighted(x.Uri);
        }

        ReportNavigationNodesChanged();
    }
}
