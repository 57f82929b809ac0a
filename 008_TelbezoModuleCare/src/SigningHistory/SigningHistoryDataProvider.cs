/*
 * Supplies the "Dokumentation" signing history for patients, drawn from JournalEntry and RNote
 * records. GetHistoryChangInfos collects the days with changes in the last 60 days into the
 * options view model and returns a shared collection. Selecting a date in the options raises
 * PropertyChanged. FillHistory then reloads that day's history points into the same collection.
 * Callers therefore bind once and see every later refill.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Utils;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Infrastructure.History;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Care.SigningHistory;

public class SigningHistoryDataProvider :  ISubjectTextHistoryDataProvider2
{
    private readonly SigningHistoryOptionsViewModel _optionsVM;
    private readonly ISystemClock _systemClock;
    /// <summary>
    /// The single instance returned to callers; it is cleared and refilled in place rather than
    /// replaced.
    /// </summary>
    private readonly ObservableCollection<SubjectTextHistoryChangeInfo> _currentCollection = new();
    private readonly IInformationProvider<string, Uid> _nameProvider;
    private readonly ICmdQryEngine _cmdQryEngine;
    /// <summary>
    /// Serializes FillHistory runs so rapid date changes do not interleave clears and adds on the
    /// shared collection.
    /// </summary>
    private readonly AsyncLock _lock = new();

    public SigningHistoryDataProvider(
        IInformationProviderFactory informationProviderFactory,
        ICmdQryEngine cmdQryEngine,
        ISystemClock systemClock)
    {
        _systemClock = systemClock;
        _nameProvider = informationProviderFactory?.OfInitial();
        _cmdQryEngine = cmdQryEngine;
        _optionsVM = new SigningHistoryOptionsViewModel();
        _optionsVM.PropertyChanged += _optionsVM_PropertyChanged;
    }
    public object OptionsViewModel => _optionsVM;
    public string Name => "Dokumentation";

    public bool IsEnabled(SubjectAttribute attribute)
    {
        return attribute.Contains(SubjectAttribute.IsPatient);
    }

    public string[] GetScopeKinds()
    {
        return new[] { "dok" };
    }

    public string GetAdditionalQueryString()
    {
        // Formats the selected date as yyyy-MM-dd for the query string.
        return $"From={_optionsVM.SelectedDate.ToDateTime():yyyy-MM-dd}";
    }

    public async Task<ObservableCollection<SubjectTextHistoryChangeInfo>> GetHistoryChangInfos(Uid subjectId)
    {
        _currentCollection.Clear();
        _optionsVM.Dates.Clear();
        // The selection is reset before the dates are rebuilt, so a stale date is not kept.
        _optionsVM.SelectedDate = null;
        var from = _systemClock.LdToday().AddDays(-60);
        var dates = new List<DataObjectChangedDateQueryResponse>();
        dates.AddRange(await GetDates<JournalEntry>(subjectId, from));
        dates.AddRange(await GetDates<RNote>(subjectId, from));

        // A change is listed under the entry's From date when the entry lies outside its change
        // moment (From after ChangedAt, or To before it), else under ChangedAt. E.g. From 12th,
        // changed 10th gives 12th. Dates are sorted newest first with duplicates removed.
        foreach (var date in dates.Select(r=> r.From != null
                                              && r.ChangedAt != null
                                              && (r.From > r.ChangedAt
                                                  || r.To != null
                                                  && r.To < r.ChangedAt)
                                                  ? r.From.Date 
                                                  : r.ChangedAt.Date).ToList().OrderByDescending(x=>x).Distinct())
        {
            _optionsVM.Dates.Add(date);
        }
        _optionsVM.SubjectId = subjectId;
        // Picks the newest date, or the default when there are none; the change notification
        // starts FillHistory.
        _optionsVM.SelectedDate = _optionsVM.Dates.FirstOrDefault();
        return _currentCollection;
    }
    /// <summary>
    /// Queries change dates for type T and this subject over a period from `from` with no end.
    /// </summary>
    private async Task<DataObjectChangedDateQueryResponse[]> GetDates<T>(Uid subjectId, LocalDate from) where T : IDataObject
    {
        var persist = new DataObjectQueryPredicateParameterBuilder();
        var query = new DataObjectChangedDateQuery()
        {
            Where = persist.SetDataObjectInfo<T>()
                .SetSubjectId(subjectId)
                .SetPeriod(from, null)
                .Build()
        };
        var result = await _cmdQryEngine.QueryAsync(query);
        return query.UnpackMany(result);
    }

    private async Task FillHistory()
    {
        using (await _lock.LockAsync())
        {
            _currentCollection.Clear();
            if (_optionsVM.SelectedDate != null)
            {
                var date = _optionsVM.SelectedDate;
                var subjectId = _optionsVM.SubjectId;

                var doa = new DataObjectAccess(_cmdQryEngine);
                var history = new List<HistoryPoint>();
                history.AddRange(await doa.GetDataObjectHistoryRepository<JournalEntry>(null)
                    .GetHistoryPointsForSubjectId(subjectId, DateRange.WholeDay(date)));
                history.AddRange(await doa.GetDataObjectHistoryRepository<RNote>(null)
                    .GetHistoryPointsForSubjectId(subjectId, DateRange.WholeDay(date)));

                // Prefetches names for each distinct author so GetSync can resolve them without
                // awaiting inside the projection.
                await _nameProvider.Catch(history.Select(x => x.EntryById).Distinct());
                foreach (var info in SubjectTextHistoryChangeInfo.CreateList(
                             history.Select(x => new SubjectTextHistoryChangeInfo.Source(x.Date,
                                 _nameProvider.GetSync(x.EntryById), x.EntryById, x.SubjectId, x.SubjectTextId))))
                {
                    _currentCollection.Add(info);
                }
            }
        }
    }

    private void _optionsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Reacts only to SelectedDate changes.
        if (e.PropertyName == Reflect.GetProperty(()=> _optionsVM.SelectedDate).Name)
        {
            FillHistory();
        }
    }
}
