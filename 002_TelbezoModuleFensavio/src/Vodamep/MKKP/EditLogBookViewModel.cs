/*
 * Lets a user view and edit the monthly log books of one year. Each month appears as an Entry
 * holding its summed times, two distance totals and the SHA-256 hash of the log book as loaded.
 * Selecting a month builds a LogBookViewModel for it. Before another month is opened, and when the
 * screen is deactivated, Commit saves the open month if its current hash differs from the loaded
 * one. After a save, RefreshEntries reloads the year so that the totals and hashes match storage
 * again. SetEntries sets the subject id that the log book and span queries filter by, so it must
 * run before them.
 */
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Telbezo.Module.Fensavio.Vodamep.MKKP;

using System;
using System.Threading.Tasks;
using Autofac;
using Caliburn.Micro;
using Common;
using Common.Session;
using Telbezo.Data;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.InformationProvider;
using Infrastructure;
using Infrastructure.Busy;
using Telbezo.Data.UnitOfWork;

public class EditLogBookViewModel: ScreenTD
{
    private readonly ICmdQryEngine _engine;

    /// <summary>
    /// Starts at the current calendar year; the Year setter keeps it between 2021 and YearMax.
    /// </summary>
    private int _year;

    /// <summary>
    /// Subject of the signed-in principal, set by SetEntries; GetLogBooks and the span query filter
    /// by it.
    /// </summary>
    private Uid _subjectId;

    private Entry _selectedEntry;

    private Entry[] _entries;

    private LogBookViewModel _vm;

    /// <summary>
    /// Log book of the selected month, or null when nothing is selected; Commit hashes it and saves
    /// its entries.
    /// </summary>
    private LogBook _logBook;
    private readonly IUnitOfWorkManager _uowManager;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly IInformationProviderFactory _informationProviderFactory;
    private readonly IIsBusyController _isBusyController;
    private readonly IFeatureToggle _logBookDistanceFeatureToggle;

    public EditLogBookViewModel(
        ICmdQryEngine engine,
        IAuthenticationContext authenticationContext,
        IUnitOfWorkManager uowManager,
        IIsBusyController isBusyController,
        IFeatureToggle logBookDistanceFeatureToggle,
        IInformationProviderFactory informationProviderFactory)
    {
        _engine = engine;
        _year = DateTime.Today.Year;
        _uowManager = uowManager;
        _authenticationContext = authenticationContext;
        _informationProviderFactory = informationProviderFactory;
        _isBusyController = isBusyController;
        _logBookDistanceFeatureToggle = logBookDistanceFeatureToggle;

        // Loads the current year and preselects the current month.
        SetEntries();
    }

    public Entry SelectedEntry
    {
        get => _selectedEntry;
        set
        {
            if (SetProperty(ref _selectedEntry, value, () => SelectedEntry))
            {
                // Runs only when the selection really changed, and opens the editor for the new
                // month.
                SetVM();
            }
        }
    }

    public LogBookViewModel VM
    {
        get => _vm;
        private set => SetProperty(ref _vm, value, () => VM);
    }

    public int YearMax => DateTime.Today.Year;


    public int Year
    {
        get => _year;
        // Out-of-range values fall back to the current year instead of being stored. For example,
        // with _year 2023 and input 2019, year becomes 2023, SetProperty reports no change, and
        // the notification below pushes 2023 back to the bound view.
        set
        {
            var year = value;
            if (year > YearMax)
                year = _year;
            else if (year < 2021)
                year = _year;
            if (SetProperty(ref _year, year, () => Year))
            {
                // The selection is cleared before reloading, so the old month's editor is closed
                // (and committed) while its year is still set.
                SelectedEntry = null;
                SetEntries();
            }
            else if (year != value)
            {
                NotifyOfPropertyChange(nameof(Year));
            }
        }
    }

    public Entry[] Entries
    {
        get => _entries;
        private set => SetProperty(ref _entries, value, () => Entries);
    }

    /// <summary>
    /// True when a month with no stored hash has gained content, or when a stored month's current
    /// hash differs from the one recorded at load. A placeholder month with no entries gives false.
    /// </summary>
    public bool CanCommit => _logBook != null &&
                             ((SelectedEntry?.Hash == null && _logBook.IsEmpty() == false)
                              || (SelectedEntry?.Hash != null && _logBook.GetSHA256().SequenceEqual(SelectedEntry.Hash) == false));

    private async Task SetVM()
    {
        // The busy indicator covers the commit of the previous month and the building of the new
        // editor.
        var busy = _isBusyController.Start();
       
        try
        {
            await Task.Delay(10);

            bool isMkkp;
            bool isPeople;
            string[] timesNames;
            string[] distanceNames;

            if (_vm != null)
            {
                // Saves the month being left before it is replaced. If the save throws, the switch
                // stops here and the old editor stays attached.
                await Commit();
                // The old editor is unhooked and disposed so its changes no longer raise
                // CanCommit.
                _vm.PropertyChanged -= VM_PropertyChanged;
                (_vm as IDisposable)?.Dispose();
            }
            
            if (_selectedEntry?.LogBook != null)
            {
                var principal = await _authenticationContext.GetPrincipal();
                var tenantType = await _informationProviderFactory.OfTenantType()
                            .GetAsync(principal.TenantId.ToUidEx());

                isMkkp = tenantType == (long)Telbezo.Data.Org.TenantType.Mkkp;
                isPeople = tenantType == (long)Telbezo.Data.Org.TenantType.AlltagsstuetzendePflege;

                // The time column names depend on the tenant type: four names, one name, or none
                // for other tenants.
                timesNames = isMkkp
                    ? new[]
                    {
                        "Fahrzeit", "Information/Beratung", "Qualifizierung",
                        "Organisation"
                    }
                    : isPeople
                        ? new[] { "Fahrzeit" }
                        : Array.Empty<string>();

                distanceNames =  await _logBookDistanceFeatureToggle.IsEnabled()
                    ? new[] { "Km mit priv. Pkw", "Km mit priv. Rad" }
                    : Array.Empty<string>();
                
                var vm = new LogBookViewModel(timesNames, distanceNames);
                vm.SetData(_selectedEntry.LogBook);
                // _logBook is set together with VM, so a Commit made while spans load saves this month.
                _logBook = _selectedEntry.LogBook;
                VM = vm;
                VM.PropertyChanged += VM_PropertyChanged;
                
                // The indicator ends here, and the span query below runs without it.
                busy.Dispose();

                // The query covers the whole selected month, from the first day to the last.
                var date = new LocalDate(Year, SelectedEntry.Month, 1);

                var req = new Telbezo.Data.Cqrs.LvReports.DataEntryReportQuery()
                {
                    From = date,
                    To = date.LastDateInMonth(),
                    DataEntryCode = DataEntryCodes.Span,
                    OwnerId = _subjectId
                };

                var spansResult = await _engine.QueryEx(req);
                var principal2 = await _authenticationContext.GetPrincipal();

                var mySubjetId = principal2.GetSubjectId();
                // Spans whose client is the user's own subject are left out. The rest are summed
                // per calendar day; for example, spans of 30 and 45 on one day give 75 for that
                // day.
                var data = spansResult.Where(x => x.ClientId != mySubjetId)
                    .OrderBy(x => x.Date)
                    .GroupBy(x => x.Date.Date)
                    .Select(x => (x.Key, x.Sum(xx => xx.Span)))
                    .ToArray();

                for (var i = 0; i < data.Length; i++)
                {
                    var span = data[i];
                    // Days with no matching row in the editor are skipped.
                    var logBookEntry = VM.Entries.Where(x => x.Date == span.Key.ToDateTime()).FirstOrDefault();
                    if (logBookEntry != null)
                        logBookEntry.Span = span.Item2;
                }

                // Totals are recomputed after the span values have been written.
                vm.SetSums();
            }
            else
            {
                // With no month selected, both are cleared, so CanCommit is false and Commit does
                // nothing.
                _logBook = null;
                VM = null;
            }
        
        }
        finally
        {
            busy?.Dispose();
        }

    }

    private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only changes to the editor's Data re-evaluate CanCommit.
        if (e.PropertyName == nameof(_vm.Data)) 
            NotifyOfPropertyChange(() => CanCommit);
    }

    private async Task RefreshEntries()
    {
        var data = await GetLogBooks();
        for (var i = 0; i < data.Length; i++)
        {
            var fromDb = data[i];
            // Every loaded month must already be in Entries, because First throws otherwise;
            // Commit reloads only when the year is unchanged.
            var entry = Entries.Where(x => x.Month == fromDb.Month).First();
            // Time is the sum of Time1 to Time4 over all entries. For example, two entries of
            // 10+0+5+0 and 20+0+0+0 give 35.
            entry.Time = fromDb.Entries.Count != 0 ? fromDb.Entries.Select(x => x.Time1 + x.Time2 + x.Time3 + x.Time4).Sum() : 0;
            entry.Distance = fromDb.Entries.Count != 0 ? fromDb.Entries.Select(x => x.Distance).Sum() : 0;
            entry.Distance2 = fromDb.Entries.Count != 0 ? fromDb.Entries.Select(x => x.Distance2).Sum() : 0;
            entry.Hash = fromDb.GetSHA256();
            // Entry.LogBook now points to the stored copy, so the next Commit of this month loads
            // it by id.
            entry.LogBook = fromDb;
        }

        NotifyOfPropertyChange(() => CanCommit);
    }

    private async Task SetEntries()
    {
        // The subject id must be set before GetLogBooks runs, because the query filters by it.
        var principal = await _authenticationContext.GetPrincipal();

        _subjectId = principal.GetSubjectId();

        var logBooks = (await GetLogBooks())
            .Select(x => new Entry
            {
                LogBook = x,
                Month = x.Month,
                Time = x.Entries.Count != 0
                    ? x.Entries.Select(e => e.Time1 + e.Time2 + e.Time3 + e.Time4).Sum()
                    : 0,
                Distance = x.Entries.Count != 0 ? x.Entries.Select(e => e.Distance).Sum() : 0,
                Distance2 = x.Entries.Count != 0 ? x.Entries.Select(e => e.Distance2).Sum() : 0,
                Hash = x.GetSHA256()
            })
            .ToList();


        // The current year lists months up to today's month, and past years list all twelve. For
        // example, in April the current year shows months 1 to 4.
        foreach (var month in Year == DateTime.Today.Year
                     ? Enumerable.Range(1, DateTime.Today.Month)
                     : Enumerable.Range(1, 12))
            if (!(from x in logBooks where x.Month == month select x).Any())
                logBooks.Add(new Entry
                {
                    // Months without a stored log book get an empty one with no Hash, which Commit
                    // treats as not yet stored.
                    LogBook = new LogBook { Year = Year, Month = month },
                    Month = month,
                    Time = 0,
                    Distance = 0
                });

        // The field is written directly, so Entries is announced by hand below.
        _entries = (from x in logBooks orderby x.Month select x).ToArray();
        
        if (Year == DateTime.Today.Year)
        {
            // Picks the current month if it is in the list, otherwise the first month. Past years
            // are left without a selection.
            SelectedEntry = (from x in _entries orderby x.Month == DateTime.Today.Month ? 0 : 1 select x)
                .FirstOrDefault();
        }

        NotifyOfPropertyChange(() => Entries);
        NotifyOfPropertyChange(() => SelectedEntry);
        NotifyOfPropertyChange(() => CanCommit);

    }


    private async Task<LogBook[]> GetLogBooks()
    {
        // The period runs from 1 January to the end of 31 December of Year.
        var predicateParameter = new DataObjectQueryPredicateParameterBuilder()
                                 .SetPeriod(
                                     new LocalDate(Year, 1, 1),
                                     new LocalDate(Year, 12, 31).DayEndDate())
                                 .SetDataObjectInfo<LogBook>()
                                 .SetSubjectId(_subjectId)
                                 .Build();

        return await _engine.QueryEx<LogBook>(new DataObjectQuery(predicateParameter));
    }

    protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
        // Sums are refreshed before the final save when the screen is left. A failed save is
        // passed on, but the screen is still deactivated.
        _vm?.SetSums();
        try
        {
            await Commit();
        }
        finally
        {
            await base.OnDeactivateAsync(close, cancellationToken);
        }
    }

    public async Task Commit()
    {
        
        // A non-null editor means _logBook is set as well, because SetVM assigns both.
        if(_vm != null)
        {
            var currentHash = _logBook.GetSHA256();
            var entry = _entries.Where(x => _logBook.Month == x.Month).First();
            var isChanged = false;

            // A missing hash means the month was never stored, so it counts as changed only if it
            // has content.
            if (entry.Hash == null)
            {
                isChanged = _logBook.IsEmpty() == false;
            }
            else
            {
                isChanged = (currentHash.SequenceEqual(entry.Hash) == false);
            }
            
            if (isChanged)
            {
                var uow = _uowManager.GetUoW();
                LogBook dbLogBook = null;

                if (entry.Hash == null)
                {
                    // A new stored record is created under this subject. Its id and subject are
                    // copied onto the edited log book so that both carry the same identity.
                    dbLogBook = new LogBook { Id = Uid.NewGuid(), SubjectId = _subjectId, Month = entry.Month, Year = _logBook.Year };                        
                    _logBook.Id = dbLogBook.Id;
                    _logBook.SubjectId = dbLogBook.SubjectId;
                    uow.DoE.AddEntity(dbLogBook);
                }
                else
                {
                    dbLogBook = await uow.DoE.GetDataObjectRepository<LogBook>().GetDataObjectById(entry.LogBook.Id);
                }
                
                // The stored entries are replaced as a whole by the edited ones.
                dbLogBook.Entries.Clear();
                dbLogBook.Entries.AddRange(_logBook.Entries);
                try
                {
                    await uow.DoE.CommitAsync();
                }
                catch(Exception ex)
                {
                    // A failed save is logged and passed on to the caller; the month is not reloaded,
                    // so the edits stay pending and CanCommit stays true.
                    this.Log().Error(ex);
                    throw;
                }
        
                // Reloading resets each month's totals and hash, so CanCommit becomes false until
                // the next edit. A month saved after the year was switched is not reloaded, as the
                // list then belongs to the new year.
                if (_logBook.Year == Year)
                    await RefreshEntries();
            }
        }
    }

    /// <summary>
    /// One month row of the list. Only Time, Distance and Distance2 raise change notifications;
    /// Month, LogBook and Hash do not.
    /// </summary>
    public class Entry : INotifyPropertyChanged
    {
        private int _time;

        private int _distance;
        private int _distance2;

        public int Month { get; set; }

        public int Time
        {
            get => _time;
            set
            {
                if (_time != value)
                {
                    _time = value;
                    RaisePropertyChanged();
                }
            }
        }

        public int Distance
        {
            get => _distance;
            set
            {
                if (_distance != value)
                {
                    _distance = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        public int Distance2
        {
            get => _distance2;
            set
            {
                if (_distance2 != value)
                {
                    _distance2 = value;
                    RaisePropertyChanged();
                }
            }
        }

        public LogBook LogBook { get; set; }
        /// <summary>
        /// SHA-256 of the log book when it was loaded or last refreshed; null means the month has
        /// no stored record.
        /// </summary>
        public byte[] Hash { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name of the property whose setter called this.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
