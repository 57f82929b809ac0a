/*
 * Lists one day's journal entries for the current employee that carry codes relevant to the
 * tenant's report type, and lets the user edit those codes in a dialog. A change of employee, a
 * change of date, or a finished edit clears the list and starts FillList. FillList queries the
 * day's entry IDs, loads the entries, filters their tokens and computes a value per code. A load
 * counter lets an older load notice that a newer one has started and drop its results. Edits go
 * through a unit of work that is committed only when the dialog is confirmed.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Fensavio;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.LVCode.HKP;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;
using Telbezo.Data.UnitOfWork;
using Telbezo.Data.Org;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Common.Session;

namespace Telbezo.Module.Fensavio.LPEdit
{
    public class LPEditViewModel : ScreenTD
    {
        /// <summary>
        /// One list row: client and employee display names, the journal entry itself, and its
        /// per-code values.
        /// </summary>
        public class Entry
        {
            public string Client { get; set; }

            public string Employee { get; set; }

            public JournalEntry JournalEntryText { get; set; }

            /// <summary>
            /// Pairs of code and number. For LP the number is the code's summed points; for MK and
            /// AG it is the token's Span parsed as an integer, or 0 if Span is not numeric.
            /// </summary>
            public Tuple<string, int>[] Codes { get; set; }
        }

        private readonly IDialogManager _dialogManager;
        private readonly ObservableCollection<Entry> _entries = new ObservableCollection<Entry>();
        private readonly ICurrent<Uid> _currentEmployee;
        private LocalDate _date = LocalDate.Today;
        /// <summary>
        /// Increased on every reload; FillList compares it with its captured value to find out
        /// whether it was superseded.
        /// </summary>
        private int _loadVersion;
        private readonly IUnitOfWork _uow;
        private readonly IDataCollectorFactory _dataCollectorFactory;
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;
        private readonly IInformationProvider<long, Uid> _tenantTypeProvider;
        private readonly ICmdQryEngine _cmdQryEngine;
        private readonly IContextPolicyClient _contextPolicyClient;

        public LPEditViewModel(ICurrentEntityMediator mediator, ICmdQryEngine cmdQryEngine,
            IUnitOfWorkManager uowManager, IInformationProviderFactory informationProviderFactory, IDialogManager dialogManager,
            IDataCollectorFactory dataCollectorFactory, IContextPolicyClient contextPolicyClient)
        {
            _dataCollectorFactory = dataCollectorFactory;
            _subjectNameProvider = informationProviderFactory?.OfName();
            _tenantTypeProvider = informationProviderFactory.OfTenantType();
            _dialogManager = dialogManager;
            _uow = uowManager.GetUoW();
            // SetCurrentEmployee ignores its argument and reads the returned holder's Current
            // instead.
            _currentEmployee = mediator.Subscribe<Uid>(SetCurrentEmployee, this, "current_employee");
            _cmdQryEngine = cmdQryEngine;
            _contextPolicyClient = contextPolicyClient;

            // Subscriptions are removed when the screen deactivates, so the mediator stops calling
            // back into it.
            AddDependent(new ExecuteOnDeactivateWrapper(_ => mediator.UnSubscribeAll(this)));

            // Initial load for whichever employee is already current.
            SetCurrentEmployee(null);
        }

        public LocalDate Date
        {
            get { return _date; }
            // A new date reloads the list for the same employee.
            set { if (SetProperty(ref _date, value, () => Date)) SetCurrentEmployee(null); }
        }

        public IEnumerable<Entry> Entries { get { return _entries; } }

        /// <summary>
        /// A token qualifies only if it has a non-empty data collection holding a key for the
        /// report type: LP, BP or BT for Lp, MK for Mk, AG or PD for Ag. Any other report type
        /// matches nothing.
        /// </summary>
        private bool FilterDataCollection(JournalEntryEntry x, VodamepReportType reportType)
        {
            if (x.DataCollection == null)
                return false;
            if (x.DataCollection.Count == 0)
                return false;
            switch (reportType)
            {
                case VodamepReportType.Lp:
                    return x.DataCollection.ContainsKey("LP") || x.DataCollection.ContainsKey("BP") || x.DataCollection.ContainsKey("BT");
                case VodamepReportType.Mk:
                    return x.DataCollection.ContainsKey("MK");
                case VodamepReportType.Ag:
                    return x.DataCollection.ContainsKey("AG") || x.DataCollection.ContainsKey("PD");
            }

            return false;
        }

        private async Task<VodamepReportType> GetReportType()
        {
            var principal = await _uow.AuthContext.GetPrincipal();
            // Looks up the tenant's type by the principal's tenant ID and converts it to the
            // report type, which decides which code keys apply.
            var reportType = ((TenantType)(await _tenantTypeProvider.GetAsync(principal.TenantId.ToUidEx()))).ToVodamepReportType(); 
            return reportType;
        }

        public async Task Edit(Entry entry)
        {
            using (StatusWatch.SetBusy("Edit"))
            {
                var je = entry.JournalEntryText;
                var reportType = await GetReportType();
                // Only non-deleted tokens that match the report type are handed to the dialog
                // model.
                var tokens = je.Tokens
                    .Where(x => !x.Deleted)
                    .Where(x => FilterDataCollection(x, reportType)).ToList();
                var headerText = $"Klient: {entry.Client}\r\nMitarbeiter: {entry.Employee}\r\nDatum: {entry.JournalEntryText.Date:dd.MMM.yyyy}";
                var vm = new LPEditEntryViewModel(tokens, headerText, _dataCollectorFactory);
                // Commits only on Ok; the list reloads after either answer.
                if (await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, "Leistungspunkte ändern", DialogResult.Ok, DialogResult.Cancel) ==
                    DialogResult.Ok)
                    await _uow.DoE.CommitAsync();
                SetCurrentEmployee(null);
            }
        }

        private void SetCurrentEmployee(object id)
        {
            // Bumping the version before clearing makes any load still in progress discard its
            // results. FillList is started without being awaited, so this method returns before
            // the list is filled.
            _loadVersion++;
            _entries.Clear();
            if (_currentEmployee?.Current != null)
                FillList(_currentEmployee.Current);
        }

        private async Task FillList(Uid employeeId)
        {
            // Captured before the awaits below. If SetCurrentEmployee runs in the meantime, the
            // values differ at the check below.
            var version = _loadVersion;
            using (StatusWatch.SetBusy("FillList"))
            {
                var from = Date.Date;
                var to = Date.DayEndDate();

                IDataObjectRepository<JournalEntry> repJE = _uow.DoE.GetDataObjectRepository<JournalEntry>();
                DataObjectQueryPredicateParameterBuilder predicateBuilder = new DataObjectQueryPredicateParameterBuilder()
                    .SetDataObjectInfo<JournalEntry>()
                    .SetPeriod(from, to)
                    .SetOwnerId(employeeId);

                DataObjectQuerySelectParameterBuilder selectBuilder = new DataObjectQuerySelectParameterBuilder()
                    .SetSelect<Uid>(x => x.Id);

                // First only the IDs of the employee's journal entries for that day are queried;
                // the full objects are then loaded by ID through the repository.
                DataObjectQuery query = new DataObjectQuery(predicateBuilder.Build(), selectBuilder.Build(), true);
                var ids = (await _cmdQryEngine.QueryEx<Uid>(query)).ToArray();
                var jeCont = await repJE.GetDataObjectsById(ids);

                var reportType = await GetReportType();
                // An entry is kept when at least one non-deleted token matches the report type.
                List<JournalEntry> je = jeCont
                    .Where(x => x.Tokens.Any(y=>!y.Deleted && FilterDataCollection(y, reportType)))
                    .ToList();

                // Names for all clients and for non-null owners are requested in one batch before
                // the synchronous GetSync lookups below. A missing owner is looked up as
                // Uid.Empty.
                var subjectIds = je.Select(x => x.SubjectId).Union(je.Where(x => x.OwnerId != null).Select(x => x.OwnerId)).Distinct();
                await _subjectNameProvider.Catch(subjectIds);
                // This sequence is lazy: the name lookups and Entry objects are built while the
                // loop below enumerates it.
                var entries = je.Select(x =>
                    new Entry
                    {
                        Employee = _subjectNameProvider.GetSync(x.OwnerId ?? Uid.Empty),
                        Client = _subjectNameProvider.GetSync(x.SubjectId),
                        JournalEntryText = x
                    });

                // A newer reload has already cleared the list, so these rows would belong to
                // another day or employee.
                if (version != _loadVersion)
                    return;
                var analyser = new LVCodeAnalyser();
                foreach (Entry entry in entries)
                {
                    switch (reportType)
                    {
                        // Only LP tokens become codes here, so an entry kept only for BP or BT
                        // gets an empty array. Each LP value's points from the analyser at the
                        // entry's date are summed; for example, pairs with points 3 and 5 give 8.
                        case VodamepReportType.Lp:
                            entry.Codes =
                                entry.JournalEntryText.Tokens.Where(x => !x.Deleted && x.DataCollection != null && x.DataCollection.ContainsKey("LP"))
                                    .Select(x => x.DataCollection["LP"])
                                    .Select(x => 
                                        new Tuple<string, int>(
                                            x, 
                                            analyser.GetLvAndLp(x, entry.JournalEntryText.Date.ToDateTimeEx2()).Select(xx => xx.Item2).Sum()))
                                    .ToArray();
                            break;
                        case VodamepReportType.Mk:
                            // Each MK token yields its code paired with its Span value.
                            entry.Codes =
                                entry.JournalEntryText.Tokens.Where(x => !x.Deleted && x.DataCollection != null && x.DataCollection.ContainsKey("MK"))
                                    .Select(x => new { mkkp = x.DataCollection["MK"], span = x.DataCollection["Span"] })
                                    .Select(
                                        x =>
                                            new Tuple<string, int>(
                                                x.mkkp,
                                                int.TryParse(x.span, out var durance) ? durance : 0
                                            )).ToArray();
                            break;
                        case VodamepReportType.Ag:
                            // AG is preferred, and PD is used only when AG is absent; the number
                            // is Span, as for MK.
                            entry.Codes =
                                entry.JournalEntryText.Tokens.Where(x =>
                                        !x.Deleted && x.DataCollection != null && (x.DataCollection.ContainsKey("PD") || x.DataCollection.ContainsKey("AG")))
                                    .Select(x => new
                                    {
                                        valmetra = x.DataCollection.TryGetValue("AG", out var value) ? value : x.DataCollection["PD"],
                                        span = x.DataCollection["Span"]
                                    })
                                    .Select(
                                        x =>
                                            new Tuple<string, int>(
                                                x.valmetra,
                                                int.TryParse(x.span, out var durance) ? durance : 0
                                            )).ToArray();
                            break;
                    }

                    // Rows are added one at a time, so the bound list fills while the loop runs.
                    _entries.Add(entry);
                }
            }
        }
    }
}
