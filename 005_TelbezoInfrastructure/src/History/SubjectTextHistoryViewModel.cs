/*
 * Shows the change history of a subject's texts in a web view. Initialize keeps only the providers
 * enabled for the subject kind taken from the export key, and SetCurrentId loads the list of
 * changes for the current id from the selected provider. Setting Index or Mode runs SetDiff, which
 * builds a diff URL for the selected change and loads it into WebBrowserProxy, while SetInfo fills
 * Info. _currentSubject, _currentId and _idMode are shared between these steps: they decide which
 * id is loaded and which entry ids go into the URL.
 */
using System.Runtime.CompilerServices;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.XReport;
using Telbezo.Utils;

namespace Telbezo.Infrastructure.History;

public class SubjectTextHistoryViewModel : ScreenTD
{
    /// <summary>
    /// Set only when Initialize gets an export key and a mediator exists. When set, it supplies the
    /// current id; otherwise _currentId does.
    /// </summary>
    protected ICurrent<Uid> _currentSubject;
    private IEnumerable<SubjectTextHistoryChangeInfo>  _changes;
    /// <summary>
    /// A position in Changes. Null or a negative value means nothing is selected, so SetDiff only
    /// blanks the browser.
    /// </summary>
    private int? _index;
    private SubjectTextHistoryModes _mode;
    private List<ISubjectTextHistoryDataProvider>      _historyDataProviders;
    private ISubjectTextHistoryDataProvider _currentHistoryDataProvider;
    private readonly   SubjectTextHistoryViewModelIOCContainer _container;
    private readonly   IAuthenticationContext                  _authenticationContext;
    /// <summary>
    /// Chooses whether the URL uses the entries' SubjectId (when following the mediator) or their
    /// SubjectTextId.
    /// </summary>
    private IdModes _idMode;
    private Uid _currentId;
    private string              _info;

    public SubjectTextHistoryViewModel(SubjectTextHistoryViewModelIOCContainer container,
                                       IAuthenticationContext                  authenticationContext,
                                       IWebBrowserProxy                        webBrowserProxy)
    {
        _container             = container;
        _authenticationContext = authenticationContext;
        WebBrowserProxy        = webBrowserProxy;
        AddDependent(webBrowserProxy);
    }

    public ISubjectTextHistoryDataProvider CurrentHistoryDataProvider
    {
        get => _currentHistoryDataProvider;
        set
        {
            // When the provider changes, the changes are reloaded for the same id, so the list
            // always matches the selected provider.
            if (SetProperty(ref _currentHistoryDataProvider,
                            value,
                            () => CurrentHistoryDataProvider))
                SetCurrentSubject(null);
        }
    }

    public IEnumerable<ISubjectTextHistoryDataProvider> HistoryDataProvider => _historyDataProviders;

    public IWebBrowserProxy WebBrowserProxy { get; }
    public IEnumerable<SubjectTextHistoryChangeInfo> Changes
    {
        get => _changes;
        private set => SetProperty(ref _changes,
                                   value,
                                   () => Changes);
    }

    public int? Index
    {
        get => _index;
        set
        {
            // Each new selection reruns SetDiff, and StatusWatch shows busy until it completes.
            if (SetProperty(ref _index,
                            value,
                            () => Index))
                StatusWatch.SetBusy(SetDiff(), "SetDiff");
        }
    }

    public SubjectTextHistoryModes Mode
    {
        get => _mode;
        set
        {
            // The mode only changes which dates GetDateString adds to the URL, so the same
            // selection is reloaded.
            if (SetProperty(ref _mode,
                            value,
                            () => Mode))
                StatusWatch.SetBusy(SetDiff(), "SetDiff");
        }
    }

    public string Info
    {
        get => _info;
        private set => SetProperty(ref _info,
                                   value,
                                   () => Info);
    }

    public enum IdModes
    {
        Unspecified,
        SubjectId,
        SubjectTextId
    }

    public Task Initialize(Uid id)
    {
        if (_currentSubject is not null)
            _currentSubject.Current = id;
        _currentId = id;

        // An empty key sets _idMode to SubjectTextId and filters the providers with attribute 0.
        return Initialize(string.Empty);
    }

    public async Task Initialize(string currentExportKey)
    {
        // Stays 0 unless the key is current_client or current_employee. Each provider's IsEnabled
        // decides what 0 admits.
        var sa = (SubjectAttribute) 0;

        if (!string.IsNullOrEmpty(currentExportKey))
        {
            _idMode = IdModes.SubjectId;

            var mediator = _container.CurrentMediator;

            if (mediator is not null)
            {
                // The mediator calls SetCurrentSubject whenever its current value changes. The
                // dependent added next unsubscribes this view model from every key.
                _currentSubject = mediator.Subscribe<Uid>(SetCurrentSubject,
                                                          this,
                                                          currentExportKey);
                AddDependent(new ExecuteOnDeactivateWrapper(_ => mediator.UnSubscribeAll(this)));
            }

            if (currentExportKey == "current_client")
                sa = SubjectAttribute.Receiver;
            else if (currentExportKey == "current_employee")
                sa = SubjectAttribute.Employee;
        }
        else
            _idMode = IdModes.SubjectTextId;

        _historyDataProviders = _container.SubjectTextHistoryDataProviders.Where(x => x.IsEnabled(sa)).ToList();

        // A provider is preselected only when exactly one is enabled. Setting the field directly
        // skips the setter's reload, because SetCurrentId below loads the changes anyway.
        if (_historyDataProviders is not null && _historyDataProviders.Count() == 1)
            _currentHistoryDataProvider = _historyDataProviders[0];


        await SetCurrentId(_currentSubject is not null ? _currentSubject.Current : _currentId);
    }

    private void SetCurrentSubject(object id)
    {
        // The mediator's value is ignored; the id is read back from the current subject, or the
        // stored id when none is subscribed.
        StatusWatch.SetBusy(SetCurrentId(_currentSubject is not null ? _currentSubject.Current : _currentId), "SetCurrentSubject");
    }

    /// <summary>
    /// The browser, Changes and Index are cleared before loading, so an old diff never stays next
    /// to a new id. If no provider is selected, Changes stays null.
    /// </summary>
    public async Task SetCurrentId(Uid id)
    {
        using (StatusWatch.SetBusy("SetCurrentSubject"))
        {
            _currentId = id;
            if (_currentSubject is not null && _currentSubject.Current != id)
                _currentSubject.Current = id;

            _idMode = _currentSubject is not null ? IdModes.SubjectId : IdModes.SubjectTextId;

            WebBrowserProxy.Load(null, null);


            Changes = null;
            // Setting Index to null triggers SetDiff, which only clears Info and the page.
            Index = null;


            if (CurrentHistoryDataProvider is not null)
                Changes = await CurrentHistoryDataProvider.GetHistoryChangInfos(id);
        }
    }

    private async Task SetInfo(SubjectTextHistoryChangeInfo change)
    {
        // All entry authors are fetched in one Catch call, and then each line becomes "HH:mm
        // name". Example: two entries by the same person at 09:15 collapse into one line through
        // Distinct.
        var piSN = _container.InformationProviderFactory.OfName();

        await piSN.Catch(change.Entries.Select(x => x.EntryById));

        var info = string.Join(Environment.NewLine,
                               (change.Entries.Select(x => $"{x.Date.ToDateTimeEx2():HH:mm}  {piSN.GetAsync(x.EntryById).Result}")).Distinct());
        Info = info;
    }

    private async Task SetDiff()
    {
        using (StatusWatch.SetBusy("SetDiff"))
        {
            Info = string.Empty;

            WebBrowserProxy.Load(null, null);

            if (Index is not null && Index >= 0)
            {
                var change = Changes.ElementAt(Index.Value);

                // This call is not awaited, so Info may fill in after the URL has started loading.
                SetInfo(change);

                var range = change.Range;

                if (CurrentHistoryDataProvider is not null)
                {
                    // Only the first distinct id reaches the URL.
                    var ids = _idMode == IdModes.SubjectId
                                  ? change?.Entries.Select(x => x.SubjectId).Distinct().ToArray()
                                  : change?.Entries.Select(x => x.SubjectTextId).Distinct().ToArray();


                    var date     = range.To;
                    // The range end is the later date, and prevDate is derived from the range
                    // start through Dec.
                    var prevDate = range.Date.Dec();

                    var principal = await _authenticationContext.GetPrincipal();

                    var kinds = CurrentHistoryDataProvider.GetScopeKinds();
                    // Each kind is repeated as its own parameter. Example: kinds a and b in Diff
                    // mode give ".../views/diff?id=<guid>&kind=a&kind=b&date1=<prev>&date2=<end>".
                    var uri = $"{principal.Endpoint}/views/diff?id={ids![0].ToGuidString()}&kind={string.Join("&kind=", kinds)}{GetDateString()}";

                    if(CurrentHistoryDataProvider is ISubjectTextHistoryDataProvider2 hdp2)
                    {
                        var s = hdp2.GetAdditionalQueryString();
                        if(s != null && !string.IsNullOrEmpty(s))
                            uri += $"&{s}";
                    }

                    WebBrowserProxy.Load(new XReportUri(new Uri(uri)), null);

                    // Diff sends both dates, Previous sends prevDate only, and Afterwards sends
                    // the range end as date1. Any other mode sends no date.
                    string GetDateString() => Mode switch
                                              {
                                                  SubjectTextHistoryModes.Diff        => $"&date1={prevDate.ToDateTime():yyyy-MM-dd HH:mm:ss}&date2={date.ToDateTime():yyyy-MM-dd HH:mm:ss}",
                                                  SubjectTextHistoryModes.Previous    => $"&date1={prevDate.ToDateTime():yyyy-MM-dd HH:mm:ss}",
                                                  SubjectTextHistoryModes.Afterwards  => $"&date1={date.ToDateTime():yyyy-MM-dd HH:mm:ss}",
                                                  _                                  => ""
                                              };
                }
            }
        }
    }

    /// <summary>
    /// Printing is handed to the proxy, which prints whatever diff page is currently loaded.
    /// </summary>
    private void Print()
    {
        WebBrowserProxy.Print();
    }
}
