/*
 * Dialog view model that searches subjects while the user types in five address fields. Each edit
 * to those fields restarts a 250 ms DispatcherTimer. The timer's tick runs Search, which queries
 * the current tenant with the Telbezo provider and then every tenant from VmgrTenantProvider
 * (fetched once, then cached). Within each tenant's results, Search merges duplicate hits and
 * appends them, sorted, to SearchResults. An AsyncLock lets only one search run at a time, and a
 * tick that arrives during a search is skipped. Ok and Cancel close the enclosing dialog host with
 * a result, and OkText changes depending on whether the selected item is the synthetic new entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using Caliburn.Micro;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.Poco.CQRS;
using Connect = Telbezo.Data.Poco.CQRS.Connect;
using Telbezo.Index.Service;
using Telbezo.Index.Service.Model;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.Geonames;
using Telbezo.Module.Administration.VereinsManager;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Utils;

namespace Telbezo.Module.Administration.CreateSubject;

public class SearchSubjectViewModel : Screen, IHideDialogTitle
{
    /// <summary>
    /// Names of the properties whose change notification restarts the delay timer; Country is not
    /// listed, so changing only the country starts no search.
    /// </summary>
    private static string[] Fields = ["Name1", "Name2", "Street", "City", "Postcode"];

    /// <summary>
    /// Id of the synthetic "neu" result; NotifyOfPropertyChange compares SelectedItem.Id with it to
    /// choose between DescriptionOkNew and DescriptionOk.
    /// </summary>
    public const string NewId = "*";
    /// <summary>
    /// Held for the whole body of Search; the tick handler checks IsLocked so a tick during a
    /// running search does nothing.
    /// </summary>
    private readonly AsyncLock _lock = new();

    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly VmgrTenantProvider _vmgrTenantProvider;
    private readonly IAuthenticationContext _authenticationContext;
    /// <summary>
    /// Debounce timer: each edit restarts it, so a search runs 250 ms after the last edit rather
    /// than on every keystroke.
    /// </summary>
    private readonly DispatcherTimer _delayTimer;
    private string _description;
    private bool _autoEntryForNewEntityEnabled;
    private SubjectSearchResult _selectedItem;
    private string _descriptionOk;
    private string _descriptionOkNew;
    private string _name1;
    private string _name2;
    private string _street;
    private string _postcode;
    private string _city;
    private string _country;
    private bool _isBusy;
    private string _okText = "Ok";
    /// <summary>
    /// Null until the first search loads it; it is never reset, so later searches in this instance
    /// reuse the same tenant list.
    /// </summary>
    private string[] _vmgrTenants;

    public ObservableCollection<SubjectSearchResult> SearchResults { get; } = [];

    public SearchSubjectViewModel(ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext, VmgrTenantProvider vmgrTenantProvider)
    {
        _cmdQryEngine = cmdQryEngine;
        _vmgrTenantProvider = vmgrTenantProvider;
        _authenticationContext = authenticationContext;
        _delayTimer = new DispatcherTimer(DispatcherPriority.Input)
        {
            Interval = TimeSpan.FromMilliseconds(250)
        };
        _delayTimer.Tick += _delayTimer_Tick;
    }

    public string Description
    {
        get => _description;
        set => this.SetProperty(ref _description, value);
    }

    public bool AutoEntryForNewEntityEnabled
    {
        get => _autoEntryForNewEntityEnabled;
        set => this.SetProperty(ref _autoEntryForNewEntityEnabled, value);
    }

    public SubjectSearchResult SelectedItem
    {
        get => _selectedItem;
        set => this.SetProperty(ref _selectedItem, value);
    }

    public string DescriptionOk
    {
        get => _descriptionOk;
        set => this.SetProperty(ref _descriptionOk, value);
    }

    public string DescriptionOkNew
    {
        get => _descriptionOkNew;
        set => this.SetProperty(ref _descriptionOkNew, value);
    }

    public string Name1
    {
        get => _name1;
        set => this.SetProperty(ref _name1, value);
    }

    public string Name2
    {
        get => _name2;
        set => this.SetProperty(ref _name2, value);
    }

    public string Street
    {
        get => _street;
        set => this.SetProperty(ref _street, value);
    }

    public string Postcode
    {
        get => _postcode;
        set => this.SetProperty(ref _postcode, value);
    }

    public string City
    {
        get => _city;
        set => this.SetProperty(ref _city, value);
    }

    public string Country
    {
        get => _country;
        set => this.SetProperty(ref _country, value);
    }

    public bool IsBusy
    {
        get { return _isBusy; }
        set
        {
            this.SetProperty(ref _isBusy, value);
        }
    }

    public string OkText
    {
        get { return _okText; }
        set
        {
            this.SetProperty(ref _okText, value);
        }
    }

    public IEnumerable<string> CountryNames => CountriesProvider.List.Select(x => x.Value);

    /// <summary>
    /// Builds a new delegate on each get; the country code is looked up from Country when the
    /// delegate runs, so choosing another country affects the next postcode lookup.
    /// </summary>
    public Func<string, Task<IEnumerable<object>>> PostcodeSearchStrategy
    {
        get
        {
            return text =>
            {
                var countryCode = CountriesProvider.GetCountryCode(Country);
                return new PostcodeSearchStrategy().Search(countryCode, text);
            };
        }
    }

    public void Cancel()
    {
        Close(DialogResult.Cancel);
    }

    public void Ok()
    {
        Close(DialogResult.Ok);
    }

    public void Close(object dialogResult)
    {
        // Does nothing when no dialog host is found for this view model.
        DialogHostViewModel.GetCurrent(this)?.TryClose(dialogResult);
    }

    /// <summary>
    /// Every notification for a named property passes through this override, which adds side
    /// effects: restarting the search timer, updating OkText and defaulting Country.
    /// </summary>
    public override void NotifyOfPropertyChange([CallerMemberName]string propertyName = null)
    {
        base.NotifyOfPropertyChange(propertyName);

        if (Fields.Contains(propertyName))
        {
            // Stopping before starting resets the interval, so the 250 ms count begins again from
            // this change.
            _delayTimer.Stop();
            _delayTimer.Start();
        }

        if (propertyName == nameof(SelectedItem))
        {
            var okText = SelectedItem?.Id == NewId ? DescriptionOkNew : DescriptionOk;
            // Falls back to "Ok" when the chosen caption is null or empty, e.g. when the new entry
            // is selected but DescriptionOkNew was never set.
            OkText = string.IsNullOrEmpty(okText) ? "Ok" : okText;
        }

        // A four-digit postcode such as "1010" with no country set makes Country "Österreich";
        // "12345", or a country already chosen, leaves Country unchanged.
        if (propertyName == nameof(Postcode) 
            && !string.IsNullOrEmpty(Postcode) && string.IsNullOrEmpty(Country) 
            && new Regex(@"^\d{4}$").IsMatch(Postcode.Trim()))
        {
            Country = "Österreich";
        }
    }

    private async void _delayTimer_Tick(object sender, EventArgs e)
    {
        // A DispatcherTimer keeps ticking until stopped, so a skipped tick retries one interval
        // later until the running search releases the lock.
        if (_lock.IsLocked())
        {
            return;
        }

        // Awaited only so that a failed search is logged and clears IsBusy; Search stops the timer
        // itself.
        try
        {
            await Search();
        }
        catch (Exception ex)
        {
            IsBusy = false;
            LogManager.GetLog(typeof(SearchSubjectViewModel)).Error(ex);
        }
    }

    /// <summary>
    /// Queries the current tenant in Telbezo, then every linked club-management tenant, and
    /// appends each tenant's merged, sorted hits to SearchResults.
    /// </summary>
    private async Task Search()
    {
        IsBusy = true;
        // Stopping the timer here makes each burst of edits trigger one search instead of one
        // every 250 ms.
        _delayTimer.Stop();

        using (await _lock.LockAsync())
        {
            // A null principal yields a null tenant, which is still queried with the Telbezo
            // provider.
            var principal = await _authenticationContext.GetPrincipal();

            var currentTenant = principal?.Tenant;
            // The current tenant is queried first, so its hits form the first block of
            // SearchResults.
            var tenantAndProviders = new List<(string tenant, string provider)>
            {
                (currentTenant, Connect.Providers.Telbezo)
            };

            if (_vmgrTenants == null)
            {
                _vmgrTenants = await _vmgrTenantProvider.GetTenants();
            }

            tenantAndProviders.AddRange(_vmgrTenants.Select(x => (x, Connect.Providers.Vmgr)));

            // Cleared once before the loop; each tenant's hits are then appended as a separate
            // block, sorted only within that block.
            SearchResults.Clear();

            foreach (var (tenant, provider) in tenantAndProviders)
            {
                // Null filter fields are sent as empty strings.
                var result = (await _cmdQryEngine.QueryEx(
                    new SubjectSearchQuery
                    {
                        Tenant = tenant,
                        Provider = provider,
                        Likeness = Telbezo.Data.Cqrs.Subjects.Likeness.Fifty,
                        Name1 = Name1 ?? string.Empty,
                        Name2 = Name2 ?? string.Empty,
                        Street = Street ?? string.Empty,
                        Postcode = Postcode ?? string.Empty,
                        City = City ?? string.Empty
                    })).ToList();
                
                foreach (var item in result)
                {
                    // Removes an "@tenant" suffix, e.g. "clubX@acme" becomes "clubX" when the
                    // current tenant is "acme". A match at position 0 is left alone. With a null
                    // tenant the search string is just "@", so everything from the first later '@'
                    // is cut.
                    var tenantOccurance = item.Origin.IndexOf("@" + currentTenant, StringComparison.CurrentCultureIgnoreCase); 
                    item.Origin = tenantOccurance > 0 ? item.Origin.Substring(0, tenantOccurance) : item.Origin;
                }

                // Hits sharing a non-empty EntityId collapse into one; the "telbezo" hit is kept
                // first and the origins are joined, e.g. "telbezo,clubX".
                foreach (var entityId in result.Select(x => x.EntityId)
                    .Where(x => !string.IsNullOrEmpty(x))
                    .GroupBy(x => x)
                    .Where(x => x.Count() > 1)
                    .Select(x => x.Key)
                    .ToList())
                {
                    // OrderBy is stable: the hit whose origin is exactly "telbezo" comes first,
                    // and the others keep their list order.
                    var sameEntityHits = result
                        .Where(x => x.EntityId == entityId)
                        .OrderBy(x => x.Origin != "telbezo" ? 1 : 0)
                        .ToList();

                    // Only Origin is merged; all other fields of the kept hit stay as they were.
                    sameEntityHits[0].Origin = string.Join(",", sameEntityHits.Select(x => x.Origin));

                    foreach (var subtractive in sameEntityHits.Skip(1))
                    {
                        result.Remove(subtractive);
                    }
                }

                /*
                 * this code block matches results they doesn't have the same entity id with reliable attributes
                 */
                MatchSearchResults(result);

                // Sorts by Name1, then Name2, within the current tenant's block only.
                foreach (var item in result.OrderBy(x => x.Name1).ThenBy(x => x.Name2))
                {
                    SearchResults.Add(item);
                }
            }

            // Adds a selectable entry that stands for creating a new subject from the typed
            // values.
            if (AddEntryForNewEntity())
            {
                var newEntry = new SubjectSearchResult
                {
                    Id = NewId,
                    Origin = "neu",
                    Name1 = Name1,
                    Name2 = Name2,
                    Street = Street,
                    City = City,
                    Postcode = Postcode,
                };

                // Inserted at the top only when no result has the same Text, ignoring case, so an
                // existing identical hit is not duplicated.
                if (!SearchResults.Where(x => string.Equals(x.Text, newEntry.Text, StringComparison.CurrentCultureIgnoreCase)).Any())
                {
                    SearchResults.Insert(0, newEntry);
                }
            }

            if (SearchResults.Count == 1)
            {
                // Auto-selecting a single result also updates OkText through
                // NotifyOfPropertyChange.
                SelectedItem = SearchResults.First();
            }

            // Cleared here only when the search succeeds; when it throws, the tick handler clears
            // it.
            IsBusy = false;
        }
    }

    /// <summary>
    /// Pairs each Telbezo hit with the first other hit whose attributes compare at Ninenty
    /// likeness, joins its origin in and removes that other hit from the list.
    /// </summary>
    private void MatchSearchResults(List<SubjectSearchResult> result)
    {
        // Origin must equal "telbezo" exactly, so a hit already merged to "telbezo,clubX" falls
        // into the second group.
        var offeredByTelbezo = result
            .Where(x => x.Origin == "telbezo")
            .Select(x => new { Entry = x, Attributes = CreateAttributes(x) })
            .ToArray();

        var offeredByVmgr = result
            .Where(x => x.Origin != "telbezo")
            .Select(x => new { Entry = x, Attributes = CreateAttributes(x) })
            .ToArray();

        var comparer = new AttributeComparer();

        foreach (var telbezo in offeredByTelbezo)
        {
            // Each Telbezo hit takes only the first match, and removal from result does not
            // remove the entry from offeredByVmgr, so one hit can be matched by several Telbezo
            // hits.
            var vmgr = offeredByVmgr
                .FirstOrDefault(x => comparer.Compare(IndexAttributesCompareRequest.Create(telbezo.Attributes, x.Attributes)).Likeness == Telbezo.Index.Service.Model.Likeness.Ninenty);
            
            if (vmgr != null)
            {
                // For example, "telbezo" and "clubY" become "telbezo,clubY".
                telbezo.Entry.Origin = string.Join(",", [telbezo.Entry.Origin,  vmgr.Entry.Origin]);
                result.Remove(vmgr.Entry);
            }
        }
    }

    /// <summary>
    /// Uses the same five fields the query filters on; Country is not compared.
    /// </summary>
    private IndexAttribute[] CreateAttributes(SubjectSearchResult result)
    {
        return
        [
            IndexAttribute.Create(AttributeType.Name1, result.Name1),
            IndexAttribute.Create(AttributeType.Name2, result.Name2),
            IndexAttribute.Create(AttributeType.Street, result.Street),
            IndexAttribute.Create(AttributeType.Postcode, result.Postcode),
            IndexAttribute.Create(AttributeType.City, result.City),
        ];
    }

    /// <summary>
    /// Requires the flag and all five fields to be non-empty; whitespace-only text counts as
    /// non-empty.
    /// </summary>
    private bool AddEntryForNewEntity()
    {
        return AutoEntryForNewEntityEnabled
                && !string.IsNullOrEmpty(Name1) && !string.IsNullOrEmpty(Name2)
                && !string.IsNullOrEmpty(Street) && !string.IsNullOrEmpty(Postcode)
                && !string.IsNullOrEmpty(City);
    }
}
