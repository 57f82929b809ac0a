/*
 * Chooses which lazily created report providers apply to a domain and the current navigation
 * scope, drops those whose permission check fails, and exposes the rest sorted. Two lists are
 * kept: the private list owns the containers, and removing a container from it deactivates that
 * provider's value if it was created. Providers is the sorted copy meant for binding. SetDomain
 * must be called to fill the lists, and each call empties and rebuilds both; Deactivate2 empties
 * both.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.XPdfReport;

namespace Telbezo.Infrastructure.XReport;

public class XReportProviderCollection<T, TMeta> : NotifyPropertyChangedBase2 where T : class
                                                                               where TMeta : XPdfReportComponentsProviderMetadata
{
    private readonly ObservableCollection<IXReportProviderContainer<T>> _xReportProviders;
    private readonly ICurrent<NavScope> _currentNavScope;
    private readonly IEnumerable<Lazy<T, TMeta>> _xReportSectionProviders;
    private readonly IContextPolicyClient _policyClient;

    public XReportProviderCollection(ICurrent<NavScope> currentNavScope,
        IEnumerable<Lazy<T, TMeta>> xReportSectionProviders,
        IContextPolicyClient policyClient)
    {
        this._xReportProviders = new ObservableCollection<IXReportProviderContainer<T>>();
        // The handler is attached before any item is added, so every later removal deactivates
        // created providers. Clear would raise Reset, which the handler rejects, so this list is
        // emptied through RemoveAll instead.
        this._xReportProviders.CollectionChanged += XReportProviders_CollectionChanged;

        _currentNavScope = currentNavScope;
        _xReportSectionProviders = xReportSectionProviders;
        _policyClient = policyClient;
    }

    public string XReportDomain { get; private set; }

    public ObservableCollection<IXReportProviderContainer<T>> Providers { get; } = new();

    public async Task SetDomain(string xReportDomain)
    {
        XReportDomain = xReportDomain;
        ReportPropertyChanged(() => XReportDomain);
        Providers.Clear();
        _xReportProviders.RemoveAll(null);

        // A provider matches when its Domains are null, empty or contain the domain, and when its
        // NavScope is -1 or contains the current scope. For example, Domains {"A"} with domain "B"
        // is excluded, while empty Domains matches every domain.
        var providers = this._xReportSectionProviders.Where(x =>
                (x.Metadata.Domains == null || x.Metadata.Domains.Length == 0 ||
                 x.Metadata.Domains.Contains(this.XReportDomain))
                && (x.Metadata.NavScope == -1 ||
                    ((NavScope)x.Metadata.NavScope).Contains(_currentNavScope.Current)))
            .OrderBy(x => x.Metadata.Sort).ThenBy(x => x.Metadata.Name);
        // Providers are checked one at a time, so permission lookups are awaited in sequence; a
        // null Permission means no check.
        foreach (var provider in providers)
        {
            // Check permissions here
            if (provider.Metadata.Permission != null)
            {
                // check permission
                if (!await _policyClient.HasPermission(provider.Metadata.Permission)) continue;
            }

            // The container's Name comes from Metadata.Group, not Metadata.Name.
            var xReportProviderContainer = new XReportProviderContainer<T>(provider,
                provider.Metadata.Group, provider.Metadata.Sort);
            _xReportProviders.Add(xReportProviderContainer);
            this.AddDependent(xReportProviderContainer);
        }

        // Re-sorts by Sort and then by the container Name, which is the group, so ties can end up
        // in a different order than the Sort and Name order used above.
        var xrep = _xReportProviders.OrderBy(x => x.Sort).ThenBy(x => x.Name);
        foreach (var item in xrep)
        {
            Providers.Add(item);
        }
    }

    private void XReportProviders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action == NotifyCollectionChangedAction.Remove)
        {
            // Only providers whose lazy value already exists are deactivated, so a removal never
            // forces a provider to be created.
            foreach (var x in e.OldItems.Cast<IXReportProviderContainer<T>>().Select(x => x.Provider))
            {
                if (x.IsValueCreated)
                    DeactivationHelper.Instance.Deactivate(x.Value);
            }
        }
        else
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset carries no old items, so created providers could not be deactivated;
                // clearing this list with Clear therefore throws.
                throw new NotImplementedException("Don't reset this list");
            }
        }
    }

    // Override this method to free up any data or handlers related to this instance outside of IDisposable contexts
    public override void Deactivate2()
    {
        // The owning list is emptied first so that the removal handler deactivates created
        // providers before the bound list is cleared.
        _xReportProviders.RemoveAll(null);

        this.Providers.Clear();
        base.Deactivate2();
    }
}
