/*
 * A shared base for history providers. Subclasses supply the raw history points for an id.
 * GetHistoryChangInfos loads those points, prepares the author lookup for every distinct author
 * id, and groups the points into change entries with ten-minute buckets for display.
 */
using System.Collections.ObjectModel;
using Telbezo.Data;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Infrastructure.History;

public abstract class HistoryDataProviderBase : ISubjectTextHistoryDataProvider
{
    private readonly IInformationProvider<string, Uid>? _initalProvider;
    
    public abstract string Name { get; }

    protected abstract Task<HistoryPoint[]> GetHistoryPoints(Uid id);

    public abstract string[]? GetScopeKinds();

    protected HistoryDataProviderBase(IInformationProviderFactory? informationProviderFactory)
    {
        // Stays null when no factory is given, yet GetHistoryChangInfos dereferences it without a
        // check, so a factory is required before history is requested.
        _initalProvider = informationProviderFactory?.OfInitial();
    }

    public object? OptionsViewModel { get; protected set; }

    public virtual bool IsEnabled(SubjectAttribute sa)
    {
        return true;
    }

    public async Task<ObservableCollection<SubjectTextHistoryChangeInfo>> GetHistoryChangInfos(Uid id)
    {
        // The Catch call with all distinct author ids runs before the list is built, because each
        // point is then resolved through the synchronous GetSync lookup.
        var all = await GetHistoryPoints(id);

        // Refresh cache
        await _initalProvider!.Catch(all.Select(x => x.EntryById).Distinct());

        // Build list
        var list = SubjectTextHistoryChangeInfo.CreateList(all.Select(y =>
                new SubjectTextHistoryChangeInfo.Source(y.Date, _initalProvider!.GetSync(y.EntryById),
                    y.EntryById, y.SubjectId, y.SubjectTextId)),
            TimeSpan.TicksPerMinute * 10
        );
        return new ObservableCollection<SubjectTextHistoryChangeInfo>(list);
    }
}
