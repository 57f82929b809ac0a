/*
 * Screen that lists the history points of one subject text, oldest first, and tracks which one is
 * selected. SetSubjectTextId reads every history point for the id, preloads the initials of all
 * users who made entries, and only then replaces Entries. The browser proxy is exposed for the
 * view and registered as a dependent.
 */
using System.Linq;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;
using Telbezo.Infrastructure.Controls;

namespace Telbezo.Infrastructure.History;

public class SubjectTextHistory2ViewModel : ScreenTD
{
    private readonly IDataObjectAccess _doa;

    private readonly IInformationProvider<string, Uid> _initialProvider;
    private SubjectTextHistoryChangeInfo.Source _selectedHistoryPoint;

    public SubjectTextHistory2ViewModel(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory, IWebBrowserProxy webBrowserProxy)
    {
        _doa = new DataObjectAccess(cmdQryEngine);
        _initialProvider = informationProviderFactory.OfInitial();
        WebBrowserProxy = webBrowserProxy;
        AddDependent(webBrowserProxy);
    }

    public async Task SetSubjectTextId(Uid subjectTextId)
    {
        // LocalDate.MinValue as the start date keeps the history from being cut off at any date.
        var hpr = _doa.GetDataObjectHistoryRepository<IDataObject>(LocalDate.MinValue);
        var parameter = new DataObjectQueryPredicateParameterBuilder().SetId(subjectTextId).Build();
        var hp = await hpr.GetHistoryPoints(parameter, null);
        // Distinct passes each author once; for example, three points by the same user send a
        // single id. This call is awaited before Entries is set, so the initials are requested
        // before the list is filled.
        await _initialProvider.Catch(hp.Select(x => x.EntryById).Distinct());

        // Points are sorted ascending by Date, and every entry gets an empty text; the array is
        // rebuilt on each call.
        Entries = hp.OrderBy(x => x.Date).Select(x => new SubjectTextHistoryChangeInfo.Source(x.Date, string.Empty, x.EntryById, x.SubjectId, x.SubjectTextId)).ToArray();
    }

    public IWebBrowserProxy WebBrowserProxy { get; }
    public SubjectTextHistoryChangeInfo.Source[] Entries { get; private set; }

    public SubjectTextHistoryChangeInfo.Source SelectedEntry
    {
        get => _selectedHistoryPoint;
        // SetProperty stores the value and raises change notification for SelectedEntry.
        set => SetProperty(ref _selectedHistoryPoint, value, () => SelectedEntry);
    }
}
