/*
 * Shows a grid with one row per subject and one cell per displayed day, holding each day's
 * engagements, absence marks and notes, all taken from a shared EngagementsViewModel. When the
 * view attaches, Wireup runs once: it reads the signed-in principal, then Init waits for the
 * engagements model and calls Fill(true). Fill(true) builds the rows from one of four sources
 * (only the user's own subject, a group, a branch, or the subjects found in the loaded
 * engagements) and then sorts the loaded engagements into the cells. Later single-engagement
 * changes arrive through the model's OnEngagementChanged event, and outside refreshes arrive
 * through OnAfterFill. The _meCallsEngagementsRefresh flag stops this view model from rebuilding
 * in response to its own reloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.Cqrs.SbXxx;
using Telbezo.Data.Cqrs.SubjectGroups;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Notes;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.Notes;
using InformationProviderFactory=Telbezo.Data.InformationProvider.InformationProviderFactory;
using IInformationProviderFactory=Telbezo.Data.InformationProvider.IInformationProviderFactory;

namespace Telbezo.Module.Care.Engagements
{
    /// <summary>
    /// Screen behind the subjects-by-days engagements view; it reads and changes the shared
    /// engagements model and never owns its data.
    /// </summary>
    public class SubjectsOfEngagementsViewModel : ScreenTD
    {
        private readonly SubjectEngagementsViewTourStrategy _engagementsViewTourStrategy;
        private readonly SubjectEngagementsViewDossierStrategy _engagementsViewDossierStrategy;
        private readonly IDialogManager _dialogManager;
        private readonly IInformationProviderFactory _informationProviderFactory;
        private readonly IAuthenticationContext _authenticationContext;
        private readonly INoteEditStrategy _noteEditStrategy;
        private readonly INoteViewStrategy _noteViewStrategy;

        /// <summary>
        /// Subscribes to the engagements model's PropertyChanged at once, and only
        /// OnDeactivateAsync with close undoes it. The name and badge providers come from the
        /// factory through null-conditional calls, so a null factory leaves both null. The drop
        /// handler gets AfterDropRefreshList as its callback, so a dropped engagement triggers a
        /// rebuild of the affected cell.
        /// </summary>
        public SubjectsOfEngagementsViewModel(EngagementsViewModel engVm, ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory,
            IAuthenticationContext authenticationContext, SubjectEngagementsViewTourStrategy engagementsViewTourStrategy,
            SubjectEngagementsViewDossierStrategy engagementsViewDossierStrategy, IDialogManager dialogManager,
            ISystemClock systemClock, INoteEditStrategy noteEditStrategy, INoteViewStrategy noteViewStrategy,
            INoteViewModelFactory noteViewModelFactory)
        {
            Engagements = engVm;
            Engagements.PropertyChanged += Engagements_PropertyChanged;
            _systemClock = systemClock;
            _cmdQryEngine = cmdQryEngine;
            _engagementsViewTourStrategy = engagementsViewTourStrategy;
            _engagementsViewDossierStrategy = engagementsViewDossierStrategy;
            _dialogManager = dialogManager;
            _informationProviderFactory = informationProviderFactory;
            _authenticationContext = authenticationContext;
            _noteEditStrategy = noteEditStrategy;
            _noteViewStrategy = noteViewStrategy;
            _subjectBadgeProvider = informationProviderFactory?.OfBadge();
            SubjectNameProvider = informationProviderFactory?.OfName();
            DropHandler = new EngagementMoveDropHandler(Engagements, AfterDropRefreshList);
            EngagementDragHandler = new EngagementDragHandler();
            NoteViewModelFactory = noteViewModelFactory;
        }
        
        readonly ISystemClock _systemClock;
        readonly ICmdQryEngine _cmdQryEngine;
        /// <summary>
        /// Kept even when badges are off; SubjectBadgeProvider decides on each read whether to
        /// expose it.
        /// </summary>
        readonly IInformationProvider<string, Uid> _subjectBadgeProvider;

        /// <summary>
        /// Rebuilds one cell after a drag-and-drop move. It reads that subject's engagements for
        /// that date from the model, orders them by ContextId descending and then by Sort, then
        /// clears the cell and adds them again. For example, entries with ContextId 3 and 0 come
        /// out with the context-3 entries first. First throws if the row or the day cell is not
        /// present.
        /// </summary>
        internal void AfterDropRefreshList((Uid subjectId, LocalDate date) arg)
        {
            // Cells are keyed by DateTime while engagements carry a LocalDate, so the date is
            // converted once for the cell lookup and the absence check.
            var date = arg.date.ToDateTime();
            var engs = Engagements.AllEngagements
                .Where(x=>x.Date==arg.date && x.SubjectId==arg.subjectId)
                .OrderByDescending(x=>x.ContextId).ThenBy(x=>x.Sort).ToArray();
            var src = Subjects.First(x => x.Entity.SubjectId == arg.subjectId);
            var item = src.Entity.Items.First(x => x.Date == date);
            item.Engagements.Clear();
            foreach (var eng in engs)
            {
                item.Engagements.Add(SoEngItemEngagement.Create(eng, IsAbsent(eng.EngagedAtSubjectId, date)));
            }
        }

        /// <summary>
        /// Absence belongs to the given subject (callers pass the engaged-at subject) on that day.
        /// It is the IsAbsent flag of the first model day item that matches the date, and false
        /// when the subject has no entry or no item for that date.
        /// </summary>
        internal bool IsAbsent(Uid subjectId, DateTime date)
        {
            return Engagements.Entries
                .Where(x => x.SubjectId == subjectId)
                .SelectMany(x => x.Items)
                .Where(x => date == x.Date)
                .Select(x=>x.IsAbsent).FirstOrDefault();
        }

        public EngagementsViewModel Engagements { get; }

        private bool _isPrintMode;
        public bool IsPrintMode
        {
            get => _isPrintMode;
            set => SetProperty(ref _isPrintMode, value);
        }
        
        private SelectableEntity<SoEngSubject>[] _subjects;
        /// <summary>
        /// Replaced as a whole array by Fill(true). Each entry wraps one subject row with exactly
        /// Settings.Days cells, starting at Settings.DateFrom.
        /// </summary>
        public SelectableEntity<SoEngSubject>[] Subjects
        {
            get => _subjects;
            private set => SetProperty(ref _subjects, value);
        }

        Uid _selectedSubjectId;
        /// <summary>
        /// Only a real change stores the value and calls Fill(false), which reloads the engagements
        /// model for the new subject but keeps the rows. Wireup and Fill write the backing field
        /// directly, so they avoid this reload.
        /// </summary>
        public Uid SelectedSubjectId
        {
            get => _selectedSubjectId;
            set
            {
                if (_selectedSubjectId != value)
                {
                    _selectedSubjectId = value;
                    NotifyOfPropertyChange();
                    Fill(false);
                }
            }
        }

        private bool _justMe;
        /// <summary>
        /// Read only by Fill(true), where it limits the rows to the signed-in user's own subject;
        /// setting it alone does not rebuild anything.
        /// </summary>
        public bool JustMe
        {
            get => _justMe;
            set => SetProperty(ref _justMe, value);
        }

        private bool _hasNotes;

        public bool HasNotes
        {
            get => _hasNotes;
            private set => SetProperty(ref _hasNotes, value);
        }

        public IInformationProvider<string, Uid>? SubjectNameProvider { get; }
        /// <summary>
        /// Returns null while the ShowBadges setting is off, and Fill then skips fetching badges.
        /// </summary>
        public IInformationProvider<string, Uid>? SubjectBadgeProvider => Engagements.Settings.ShowBadges ? _subjectBadgeProvider : null;

        public EngagementDragHandler EngagementDragHandler { get; }
        
        public EngagementMoveDropHandler DropHandler { get; }

        public INoteViewModelFactory NoteViewModelFactory { get; }

        /// <summary>
        /// False when no tour strategy was injected or while in print mode.
        /// </summary>
        public bool CanViewTour => _engagementsViewTourStrategy != null && !IsPrintMode;

        /// <summary>
        /// The tour covers the displayed range, from DateFrom to the end of day DateFrom + Days -
        /// 1; with Days = 7 starting on a Monday it ends at the end of Sunday. The query starts
        /// from the settings stored in the database, then range, spans, A4 portrait format and this
        /// single subject are set on it.
        /// </summary>
        public async Task ViewTour(SelectableEntity<SoEngSubject> entry)
        {
            if (entry == null)
            {
                return;
            }
            
            var from = Engagements.Settings.DateFrom.ToLocalDateEx();
            var to = from.AddDays(Engagements.Settings.Days-1).DayEndDate();
            
            var q = await _engagementsViewTourStrategy.CreateQueryWithDbSettings();
            q.Query.From = from;
            q.Query.To = to;
            q.Query.WithSpans = Engagements.Settings.ShowSpans;
            q.Settings.PageFormat=Telbezo.Data.Cqrs.Engagements.PageFormats.A4Portrait;
            q.Query.SubjectIds.Add(entry.Entity.SubjectId);
            
            await _engagementsViewTourStrategy.View(q);
        }

        /// <summary>
        /// Used from view, zo 'sender' is dan een SelectableEntity(SoEngSubject) uit de List :(
        /// </summary>
        /// <param name="o"></param>
        public async Task ViewTour2(object o)
        {
            // Selects the row behind the clicked object first. For a day cell SetCurrentItem also
            // opens the tour finder dialog before the tour is shown. For any other object nothing
            // is selected, and the row that was already selected is used.
            await SetCurrentItem(o);
            
            var entry = Subjects.Where(x => x.IsSelected).FirstOrDefault();
            if (entry != null)
            {
                await ViewTour(entry);
            }
        }

        /// <summary>
        /// False when no dossier strategy was injected or while in print mode.
        /// </summary>
        public bool CanViewDossier => _engagementsViewDossierStrategy != null && !IsPrintMode;

        /// <summary>
        /// The dossier window is always today minus 14 days to the end of today, whatever range is
        /// displayed.
        /// </summary>
        public async Task ViewDossier(SelectableEntity<SoEngSubject> entry)
        {
            if (entry == null)
            {
                return;
            }
            
            var from = LocalDate.Today.AddDays(-14);
            var to = LocalDate.Today.DayEndDate();

            // Collects a (date, engaged-at subject) pair for each engagement in the row's cells
            // that has an EngagedAtSubjectId; cells with a null Engagements list are skipped.
            var consider = entry.Entity.Items.Where(x=>x.Engagements!=null).SelectMany(x=>x.Engagements.Where(y=>y.EngagedAtSubjectId != null).Select(y=>(y.Date.Date, y.EngagedAtSubjectId))).ToArray();
            await _engagementsViewDossierStrategy.ViewDossier(from, to, consider);
        }

        /// <summary>
        /// Only sets IsSelected; the handler attached in Fill then clears the other rows and
        /// updates SelectedSubjectId.
        /// </summary>
        public static void SetSubject(SelectableEntity<SoEngSubject> entry) => entry.IsSelected = true;

        /// <summary>
        /// Accepts a day cell (SoEngItem) or an engagement (SoEngItemEngagement). It stores the
        /// date as the settings' selected date and selects the matching row. Only a day cell goes
        /// on to open the tour finder.
        /// </summary>
        public async Task SetCurrentItem(object o)
        {
            // The default DateTime works as a 'nothing found' marker, so an unrecognised object
            // changes neither the date nor the selection.
            var date = new DateTime();
            Uid? subjectId = null;

            if (o is SoEngItem item)
            {
                date = item.Date;
                subjectId = item.SubjectId;
            }
            else if (o is SoEngItemEngagement eng)
            {
                date = eng.Date.ToDateTime();
                subjectId = eng.SubjectId;
            }

            if (date != default && subjectId != null)
            {
                Engagements.Settings.SelectedDate = date;

                var it = Subjects.Where(x => x.Entity.SubjectId == subjectId).FirstOrDefault();
                if (it != null)
                {
                    it.IsSelected = true;
                }
            }
            
            if (o is SoEngItem)
            {
                await FindTour();
            }
        }

        /// <summary>
        /// Uses the settings' selected date and the first selected row. The tour finder dialog
        /// opens only when both are set and a dialog manager was injected.
        /// </summary>
        public async Task FindTour()
        {
            var date = Engagements.Settings.SelectedDate;
            var subjectId = Subjects.Where(x => x.IsSelected).Select(x => x.Entity.SubjectId).FirstOrDefault();
            if (date != default && subjectId != null)
            {
                var vm = new SubjectTourFinderViewModel(_cmdQryEngine, _informationProviderFactory, _systemClock);
                vm.Fill(this, date, subjectId);
                if (_dialogManager != null)
                {
                    await _dialogManager.ShowDialogAsync(vm, DialogResults.Ok);
                }
            }
        }

        /// <summary>
        /// Used from view, zo 'sender' is de List :(
        /// </summary>
        /// <param name="o"></param>
        public async Task FindTour(object o)
        {
            // Only engagement objects are handled; a click on anything else does nothing.
            if (o is SoEngItemEngagement eng)
            {
                await SetCurrentItem(eng);
                await FindTour();
            }
        }

        /// <summary>
        /// Handles a click on a date header. The model's SetCurrentDate updates the selected date
        /// first, so the tour finder is filled for that new date and for SelectedSubjectId.
        /// </summary>
        public async Task SetCurrentDate(SelectableEntity<DateTime> se)
        {
            if (se != null)
            {
                Engagements.SetCurrentDate(se);
                var vm = new SubjectTourFinderViewModel(_cmdQryEngine, _informationProviderFactory, _systemClock);
                await vm.Fill(this, Engagements.Settings.SelectedDate, SelectedSubjectId);
                if (_dialogManager != null)
                {
                    await _dialogManager.ShowDialogAsync(vm, DialogResults.Ok);
                }
            }
        }

        /// <summary>
        /// Only engagements with a non-zero ContextId can be removed, and never in print mode.
        /// </summary>
        public bool CanRemoveItem(object o) => !IsPrintMode && o is SoEngItemEngagement { ContextId: not 0 };

        /// <summary>
        /// Passes the engagement's identity to the model. This method does not change the row's
        /// cells itself.
        /// </summary>
        public async Task RemoveItem(object o)
        {
            if (o is SoEngItemEngagement d)
            {
                await Engagements.UnSetSubjectEngagement(d.EngagedAtSubjectId, d.Date.ToDateTime(), d.SubjectId, d.EntryById, d.Span, d.Timing);
            }
        }

        /// <summary>
        /// Does nothing until both the rows and the model entries exist.
        /// </summary>
        public async Task ShowNotes()
        {
            if (Subjects == null || Engagements.Entries == null)
            {
                return;
            }

            // Joins note arrays from the model's day items and from the row cells. Union compares
            // the anonymous pairs by Date and by array reference, so only the same array instance
            // on the same date is dropped as a duplicate. Newest dates come first before the ids
            // are flattened.
            var noteIds = Engagements.Entries.SelectMany(x => x.Items)
                .Where(x => x.Notes?.Length > 0)
                .Select(x => new {Date = x.Date, Notes = x.Notes})
                .Union(Subjects.SelectMany(x => x.Entity.Items)
                    .Where(x => x.Notes?.Length > 0)
                    .Select(x => new {Date = x.Date, Notes = x.Notes}))
                .OrderByDescending(x => x.Date)
                .SelectMany(x => x.Notes)
                .ToArray();
            await _noteViewStrategy.View(noteIds);
        }

        /// <summary>
        /// Makes Wireup a one-time step even when the view is attached more than once.
        /// </summary>
        bool _wasWireUpCalled = false;


        protected override void OnViewAttached(object view, object context)
        {
            Wireup();
            base.OnViewAttached(view, context);
        }

        /// <summary>
        /// The flag is set after the principal is known but before Init, so a second attach during
        /// the first fill returns early. The event handlers are attached only after Init, so the
        /// first full fill is not handled again through them.
        /// </summary>
        public async Task Wireup()
        {
            if (_wasWireUpCalled)
            {
                return;
            }

            _principal = await _authenticationContext?.GetPrincipal();
            // Writing the field bypasses the SelectedSubjectId setter, so no extra Fill(false)
            // runs before Init.
            _selectedSubjectId = _principal?.GetSubjectId();
            _wasWireUpCalled = true;
            await Init();

            Engagements.OnEngagementChanged += async (s, e) => await Engagements_OnEngagementChanged(s, e);
            Engagements.OnAfterFill += Engagements_OnAfterFill;
        }

        /// <summary>
        /// True for the whole of Fill, so Engagements_OnAfterFill ignores model refreshes this view
        /// model started itself through FillEngagements.
        /// </summary>
        bool _meCallsEngagementsRefresh = false;
        private ITelbezoPrincipal _principal;

        /// <summary>
        /// Opens the editor for the cell's first note, so Notes must hold at least one id. The id
        /// of the returned note is added to the cell.
        /// </summary>
        public async Task ShowNote(SoEngItem item)
        {
            var note = await _noteEditStrategy.Edit(item.Notes[0]);
            if (note != null)
            {
                item.AddNote(note.Id);
            }
        }

        /// <summary>
        /// Keeps the busy status for the whole rebuild and waits for any model load already running
        /// before Fill(true) reads the model.
        /// </summary>
        private async Task Init()
        {
            using var _ = StatusWatch.SetBusy();
            await Engagements.IsBusyTask;
            await Fill(true);
        }

        /// <summary>
        /// When the ShowSpans setting is on, cells are the span-aware subtype.
        /// </summary>
        private SoEngItem CreateItem(Uid subjectId, DateTime date)
        {
            if (!Engagements.Settings.ShowSpans)
            {
                return new SoEngItem(subjectId, date);
            }

            return new SoEngItemWithSpan(subjectId, date);
        }
        /// <summary>
        /// With refreshSubjects false it only reloads the engagements model for the selected
        /// subject and leaves the rows and cells as they are. With true it rebuilds the rows, sorts
        /// the engagements into them, wires selection and schedules note loading.
        /// </summary>
        private async Task Fill(bool refreshSubjects)
        {
            _meCallsEngagementsRefresh = true;
            // The wrapper resets the flag on every exit, including the early return and
            // exceptions.
            using var __ = new ExecuteOnDisposeWrapper(() => _meCallsEngagementsRefresh = false);
            using var _ = StatusWatch.SetBusy();

            var dateFrom = Engagements.Settings.DateFrom;
            // In JustMe mode the selected subject is forced to the user's own subject before
            // FillEngagements starts, so the model loads for that subject.
            if (refreshSubjects && JustMe)
            {
                _selectedSubjectId = _principal.GetSubjectId();
            }
            // Starts the model load while the subject source is queried; it is awaited later, or
            // earlier in the session branch, which needs the loaded engagements.
            var taskFillE = FillEngagements();
            if (refreshSubjects)
            {
                if (JustMe)
                {
                    var mySubjectId = _principal.GetSubjectId();
                    _selectedSubjectId = mySubjectId;
                    // Exactly one row, already selected, with Days cells; a missing name becomes
                    // an empty string.
                    Subjects = new[]
                    {
                        new SelectableEntity<SoEngSubject>(new SoEngSubject
                        {
                            SubjectId = mySubjectId,
                            Name = SubjectNameProvider.GetSync(mySubjectId) ?? string.Empty,
                            Items = Enumerable.Range(0, Engagements?.Settings?.Days ?? 0)
                                .Select(xx => CreateItem(mySubjectId, dateFrom.AddDays(xx))).ToArray()
                        }) {IsSelected = true}
                    };
                }
                else
                {
                    Subjects = null;
                    NotifyOfPropertyChange(nameof(Subjects)); // damit ContentControl gestoppt wird
                    
                    // GetSourceId names the row source. With no group, no branch and no session
                    // the fill ends here and Subjects stays null.
                    var (groupId, branchId, useSession) = Engagements.GetSourceId();
                    if (groupId==null && branchId==null && !useSession)
                    {
                        return;
                    }
                    else if (groupId != null)
                    {
                        var q = new FindSubjectsOfGroupIdQuery
                        {
                            Attribute = 2, GroupId = groupId
                        };
                        var r = await _cmdQryEngine.QueryEx(q);

                        // Names for all returned subjects are requested in one call before the
                        // per-row GetSync lookups below.
                        await (SubjectNameProvider?.Catch(r.Select(x => x.SubjectId)) ?? Task.CompletedTask);
                    
                        Subjects = r.Select(x =>
                                {
                                    var vm = new SelectableEntity<SoEngSubject>(new SoEngSubject
                                    {
                                        SubjectId = x.SubjectId,
                                        Name = SubjectNameProvider.GetSync(x.SubjectId),
                                        Items = Enumerable.Range(0, Engagements.Settings.Days)
                                            .Select(xx => CreateItem(x.SubjectId, dateFrom.AddDays(xx))).ToArray()
                                    });
                                    // Keeps the earlier selection by marking the row whose id
                                    // equals the stored selected subject.
                                    vm.IsSelected = x.SubjectId == _selectedSubjectId;
                                    return vm;
                                }
                            ).OrderBy(x => x.Entity.Name)
                            .ToArray();
                    }
                    else if (branchId != null)
                    {
                        // The branch path is chosen only when branchId is set; useSession then
                        // only swaps in the principal's own branch id.
                        var q = new FindSubjectsOfSbxxxAtLevel(useSession ? _principal?.BranchId.ToUidEx() : branchId, SBEntryLevel.Subject,
                            SubjectAttribute.Medewerker);

                        var r = await _cmdQryEngine.QueryEx(q);

                        // One fixed seeded subject id is left out. The rows use the names returned
                        // by the query and are sorted by name.
                        Subjects = r.Where(x=>x.Id != InitialSeedHelper.SubjectUIdDaniel).Select(x =>
                            {
                                var vm = new SelectableEntity<SoEngSubject>(new SoEngSubject
                                {
                                    SubjectId = x.Id,
                                    Name = x.Name,
                                    Items = Enumerable.Range(0, Engagements.Settings.Days)
                                        .Select(xx => CreateItem(x.Id, dateFrom.AddDays(xx))).ToArray()
                                });
                                vm.IsSelected = x.Id == _selectedSubjectId;
                                return vm;
                            }
                        ).OrderBy(x => x.Entity.Name)
                            .ToArray();
                    }
                    else 
                    {
                        // Here the rows come from the subjects that appear in the loaded
                        // engagements, so the model load must finish first. The model's current
                        // subject is always added; for example, engagements for A and B with
                        // current subject C give rows A, B and C, sorted by name.
                        await taskFillE;
                        var ss = Engagements.AllEngagements.Select(x => x.SubjectId).Distinct().ToArray();
                        if (!ss.Contains(Engagements.CurrentSubjectId))
                        {
                            ss= ss.Union(new [] {Engagements.CurrentSubjectId}).ToArray();
                        }
                        
                        await (SubjectNameProvider?.Catch(ss) ?? Task.CompletedTask);
                        
                        Subjects = ss.Select(x =>
                                {
                                    var vm = new SelectableEntity<SoEngSubject>(new SoEngSubject
                                    {
                                        SubjectId = x,
                                        Name = SubjectNameProvider.GetSync(x),
                                        Items = Enumerable.Range(0, Engagements.Settings.Days)
                                            .Select(xx => CreateItem(x, dateFrom.AddDays(xx))).ToArray()
                                    });
                                    vm.IsSelected = x == _selectedSubjectId;
                                    return vm;
                                }
                            ).OrderBy(x => x.Entity.Name)
                            .ToArray();
                    }
                }
            }

            // From here both the rows and the model load are complete.
            await taskFillE;

            if (refreshSubjects)
            {
                if (Engagements.Entries != null)
                {
                    // Groups the engagements by subject and then by date. For example, subject S
                    // with two engagements on Monday and one on Tuesday gives S with a Monday
                    // group of 2 and a Tuesday group of 1.
                    var engagedAtAndCountPerDayPerSubject = Engagements.AllEngagements
                        .OrderBy(x => x.SubjectId).ThenBy(x => x.Date).GroupBy(x => x.SubjectId)
                        .Select(x => new
                        {
                            SubjectId = x.Key,
                            Entries = x.GroupBy(xx => xx.Date).ToArray()
                        }).ToArray();

                    // The engaged-at subjects are the ones shown inside the cells, so their names,
                    // and their badges when badges are on, are fetched together beforehand.
                    var ss = Engagements.AllEngagements.Select(x => x.EngagedAtSubjectId).Distinct().ToArray();

                    await SubjectNameProvider.Catch(ss);
                    if (SubjectBadgeProvider != null)
                    {
                        await SubjectBadgeProvider.Catch(ss);
                    }

                    foreach (var countPerDayOfSubject in engagedAtAndCountPerDayPerSubject)
                    {
                        var subject = Subjects.Select(x => x.Entity).Where(x => x.SubjectId == countPerDayOfSubject.SubjectId).FirstOrDefault();
                        if (subject != null)
                        {
                            foreach (var countPerDay in countPerDayOfSubject.Entries)
                            {
                                // EqualsEx compares the LocalDate group key with the cell's
                                // DateTime; groups with no matching cell are skipped.
                                var item = subject.Items.Where(x => countPerDay.Key.EqualsEx(x.Date)).FirstOrDefault();
                                if (item != null)
                                {
                                    // Clearing before adding stops a repeated fill from
                                    // duplicating engagements in a cell.
                                    item.Engagements?.Clear();
                                    var date = countPerDay.Key.ToDateTime();
                                    foreach (var eng in countPerDay)
                                    {
                                        item.AddEngagement(eng, IsAbsent(eng.EngagedAtSubjectId, date));
                                    }
                                }
                            }
                        }
                    }
                }

                NotifyOfPropertyChange(nameof(Subjects)); // damit ContentControl gestoppt wird
                foreach (var item in Subjects)
                {
                    // Each new row gets a handler that keeps a single selection. Selecting a row
                    // clears every other selected row, and SelectedSubjectId then becomes the
                    // first selected row's id, or the default when none is selected, which runs
                    // Fill(false) when it changed.
                    item.PropertyChanged +=
                        (sender, e) =>
                        {
                            if (e.PropertyName == nameof(item.IsSelected))
                            {
                                var se = sender as SelectableEntity<SoEngSubject>;
                                if (se != null)
                                {
                                    // Subjects is checked for null before each use because a
                                    // rebuild sets it to null.
                                    if (Subjects == null) return;
                                    if (se.IsSelected)
                                    {
                                        foreach (var other in Subjects.Where(x =>
                                                     x.IsSelected && x.Entity.SubjectId != se.Entity.SubjectId).ToArray())
                                        {
                                            other.IsSelected = false;
                                        }
                                    }
                                    
                                    if (Subjects == null) return;
                                    SelectedSubjectId = Subjects
                                        .Where(x => x.IsSelected).Select(x => x.Entity.SubjectId).FirstOrDefault();
                                }
                            }
                        };
                }

                // Starts from the model's HasNotes; FillNotes may set it to true later.
                HasNotes = Engagements.HasNotes;

                if(Engagements.AreNotesEnabled)
                    FillNotesDelayed();
            }
        }

        /// <summary>
        /// Queries the notes of all row subjects over the displayed range and adds each note id to
        /// the matching cell. HasNotes ends up true when the model has notes or the query returned
        /// any.
        /// </summary>
        private async Task FillNotes()
        {
            if (!Engagements.AreNotesEnabled)
            {
                return;
            }

            var from = Engagements.Settings.DateFrom.ToLocalDateEx();
            var to = from.AddDays(Engagements.Settings.Days - 1).DayEndDate();

            // A local copy keeps the loop on one array even if a rebuild replaces Subjects while
            // the query runs.
            var subjects = Subjects;
            if (subjects == null)
            {
                return;
            }

            var notesQuery = new GetAtNotesQuery {From = from, To = to};
            notesQuery.SubjectIds.AddRange(subjects.Select(x => x.Entity.SubjectId));
            var notes = await _cmdQryEngine.QueryEx(notesQuery);
            foreach (var note in notes)
            {
                var date = note.Date.ToDateTime();
                // Notes for a subject or date without a cell are dropped by the null-conditional
                // chain.
                var item = subjects.Where(x => x.Entity.SubjectId == note.SubjectId).FirstOrDefault()?.Entity?.Items
                    .Where(x => x.Date == date.Date).FirstOrDefault();
                item?.AddNote(note.Id);
            }

            HasNotes = Engagements.HasNotes || notes.Length > 0;
        }

        /// <summary>
        /// Waits 350 ms before loading notes.
        /// </summary>
        private async Task FillNotesDelayed()
        {
            await Task.Delay(350);
            await FillNotes();
        }

        /// <summary>
        /// Makes the model load for the selected subject, then waits until the model is no longer
        /// busy.
        /// </summary>
        private async Task FillEngagements()
        {
            await Engagements.SetCurrentSubjectId(SelectedSubjectId);
            await Engagements.IsBusyTask;
        }


        /// <summary>
        /// The tuple's first value is added and the second is removed. Subject and date come from
        /// whichever value is non-null, with the first preferred. Changes for subjects or dates
        /// that have no cell are ignored, and so is a tuple with both values null.
        /// </summary>
        private async Task Engagements_OnEngagementChanged(object sender, GenericEventArgs<(SubjectEngagement, SubjectEngagement)> e)
        {
            var eng = e.Value.Item1 ?? e.Value.Item2;
            var subjectId = eng?.SubjectId;
            var date = e.Value.Item1?.Date.ToDateTime() ?? e.Value.Item2?.Date.ToDateTime();
            var subject = Subjects?.Where(x => x.Entity.SubjectId == subjectId).FirstOrDefault();
            if (subject != null)
            {
                var item = subject.Entity.Items.Where(x => x.Date == date).FirstOrDefault();
                if (item != null)
                {
                    if (e.Value.Item1 != null)
                    {
                        // Fetches the engaged-at subject's name before the engagement appears in
                        // the cell.
                        await SubjectNameProvider.Catch(new[] {e.Value.Item1.EngagedAtSubjectId});
                        item.AddEngagement(e.Value.Item1,
                            IsAbsent(e.Value.Item1.EngagedAtSubjectId, e.Value.Item1.Date.ToDateTime()));
                    }
                    else if (e.Value.Item2 != null)
                    {
                        item.RemoveEngagement(e.Value.Item2);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds everything through Init only when the model was refreshed by something other
        /// than this view model's own Fill.
        /// </summary>
        void Engagements_OnAfterFill(object sender, EventArgs e)
        {
            if (!_meCallsEngagementsRefresh)
            {
                Init();
            }
        }

        /// <summary>
        /// Mirrors the model; Engagements_PropertyChanged passes on its change notification.
        /// </summary>
        public bool CanAddNote => Engagements.CanAddNote;

        /// <summary>
        /// Creates a note for the cell's date and subject; the id goes into the cell only when the
        /// editor returns a note.
        /// </summary>
        public async Task AddNote(SoEngItem item)
        {
            var note = await _noteEditStrategy.Create(item.Date.ToLocalDateEx(), new[] {item.SubjectId});
            if (note != null)
            {
                item?.AddNote(note.Id);
            }
        }

        /// <summary>
        /// Passes on the model's HasNotes and CanAddNote changes so the bound view updates; other
        /// property changes are ignored.
        /// </summary>
        void Engagements_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Engagements.HasNotes))
            {
                HasNotes = Engagements.HasNotes;
            }
            else if (e.PropertyName == nameof(Engagements.CanAddNote))
            {
                NotifyOfPropertyChange(nameof(CanAddNote));
            }
        }
        
        /// <summary>
        /// Stops following the engagements model when the screen is closed. The handlers
        /// subscribed in Wireup stay attached.
        /// </summary>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (close)
                Engagements.PropertyChanged -= Engagements_PropertyChanged;
            return base.OnDeactivateAsync(close, cancellationToken);
        }
    }
}
