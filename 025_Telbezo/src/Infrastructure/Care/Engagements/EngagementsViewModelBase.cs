/*
 * Keeps a per-subject engagement schedule for a date window and lets callers set, remove, move and
 * reorder engagements through a command/query engine. SetCurrentSubjectId runs Init and then Fill.
 * Init loads the principal and timing context and builds the selectable date list. Fill rebuilds
 * Entries (one row per engaged-at subject with day items) and _allEngagements from queries, but
 * only when the source or period changed. Every write sends a command, re-queries the affected
 * subject's engagements, rebuilds that entry and updates _allEngagements, reporting the change
 * through OnEngagementChanged as an (added, removed) pair. Pending tasks are tracked so IsBusyTask
 * can await them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Telbezo.Common.Interval;

#nullable enable

namespace Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.InformationProvider;

using Telbezo.Common.Session;

using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Notes;

public class EngagementsViewModelBase : INotifyPropertyChanged {
	/// <summary>
	/// Flat list of every engagement loaded for the current source and period. SetEngagement copies
	/// it into the day items, and the set and unset methods add or remove single records to keep it
	/// in step with the commands they send.
	/// </summary>
	private readonly ObservableCollection<SubjectEngagement?> _allEngagements;

	#region Init from IEngagementsViewmodelDependencies

	private readonly IInformationProvider<string, Uid> _subjectNameProvider;
	private readonly IInformationProvider<string, Uid> _subjectInitialProvider;
	private readonly ICmdQryEngine _qryEngine;
	private readonly IAuthenticationContext _authenticationContext;
	private readonly IInformationProvider<string, Uid> _subjectBadgeProvider;
	private readonly ITimingContextProvider _timingContextProvider;
	/// <summary>
	/// Set only by Init. GetSourceId and the removal lookups dereference it, so Init has to run
	/// before them.
	/// </summary>
	private ITelbezoPrincipal? _principal;
	private TimingContext? _timingContext;
	/// <summary>
	/// Set to true by SetSubjectEngagement after it has refreshed an entry. It is protected, so
	/// derived classes can read or reset it.
	/// </summary>
	protected bool _wasChanged;

	#endregion

	/// <summary>
	/// Guards Wireup so that its body runs at most once per instance.
	/// </summary>
	private bool _wasWireUpCalled;

	/// <summary>
	/// The last item handled by SetMyEngagement and the time it was handled. Together they let a
	/// repeat of the same item within 350 ms be dropped.
	/// </summary>
	private EngagementItem? _lastItem;
	private DateTime _lastTime;

	/// <summary>
	/// Only stores the dependencies and initialises empty collections. Nothing is loaded until
	/// SetCurrentSubjectId or Wireup is called.
	/// </summary>
	public EngagementsViewModelBase(
		IInformationProviderFactory? informationProviderFactory,
		IAuthenticationContext authenticationContext,
		ICmdQryEngine cmdQryEngine,
		EngagementsSettingsViewModelBase engagementsSettingsViewModel, ITimingContextProvider timingContextProvider) {
		_timingContextProvider = timingContextProvider;
		_allEngagements = [];
		_subjectNameProvider = informationProviderFactory?.OfName();
		_subjectInitialProvider = informationProviderFactory?.OfInitial();

		_qryEngine = cmdQryEngine;
		_authenticationContext = authenticationContext;
		_subjectBadgeProvider = informationProviderFactory.OfBadge();
		_showDates = true;
		_entries = [];
		_tasks = [];

		Settings = engagementsSettingsViewModel;
	}

	#region Public member

	#region Properties

	private bool _showDates;

	public bool ShowDates {
		get => _showDates;
		set {
			if (_showDates == value) {
				return;
			}

			_showDates = value;
			RaisePropertyChanged();
		}
	}

	private Uid? _currentSubjectId;

	public Uid? CurrentSubjectId => _currentSubjectId;

	private EngagementEntry[] _entries;

	/// <summary>
	/// Equals on arrays compares references, so any new array raises PropertyChanged even when its
	/// contents are equal.
	/// </summary>
	public EngagementEntry[] Entries {
		get => _entries;
		private set {
			if (Equals(_entries, value)) {
				return;
			}

			_entries = value;
			RaisePropertyChanged();
		}
	}

	/// <summary>
	/// Tasks that were still running when they were registered through AddTaskToList.
	/// </summary>
	private readonly List<Task> _tasks;

	public EngagementsSettingsViewModelBase Settings { get; }

	/// <summary>
	/// Each access wraps the live collection in a new read-only view, so later changes show through
	/// it.
	/// </summary>
	public ReadOnlyObservableCollection<SubjectEngagement?> AllEngagements => new(_allEngagements);

	/// <summary>
	/// Snapshots the task list at the moment of access; tasks registered afterwards are not part of
	/// the returned task.
	/// </summary>
	public Task IsBusyTask => Task.WhenAll(_tasks.ToArray());

	private SelectableEntity<DateTime>[]? _dates;

	public SelectableEntity<DateTime>[]? Dates {
		get => _dates;
		private set {
			if (Equals(_dates, value)) {
				return;
			}

			_dates = value;
			RaisePropertyChanged();
		}
	}

	private bool _areNotesEnabled;

	public bool AreNotesEnabled {
		get => _areNotesEnabled;
		protected set {
			if (_areNotesEnabled == value) {
				return;
			}

			_areNotesEnabled = value;
			RaisePropertyChanged();
		}
	}

	private bool _hasNotes;

	public bool HasNotes {
		get => _hasNotes;
		protected set {
			if (_hasNotes == value) {
				return;
			}

			_hasNotes = value;
			RaisePropertyChanged();
		}
	}

	#endregion

	#region Events

	/// <summary>
	/// The payload is (added, removed): sets pass (new, null) and removals pass (null, old).
	/// </summary>
	public event EventHandler<GenericEventArgs<(SubjectEngagement?, SubjectEngagement?)>?>? OnEngagementChanged;
	/// <summary>
	/// Raised at the end of every Fill, whether or not any data was reloaded.
	/// </summary>
	public event EventHandler? OnAfterFill;

	#endregion

	#region Methods

	/// <summary>
	/// Init and Fill are awaited one after the other, and CurrentSubjectId is announced only after
	/// both finish. Passing the current id again does nothing.
	/// </summary>
	public async Task SetCurrentSubjectId(Uid? subjectId) {
		if (_currentSubjectId != subjectId) {
			_currentSubjectId = subjectId;
			await AddTaskToList(Init());
			await AddTaskToList(Fill());
			RaisePropertyChanged(nameof(CurrentSubjectId));
		}
	}

	/// <summary>
	/// Only incomplete tasks are kept, and completed ones are pruned on every call. The same task
	/// is returned so the caller can await it directly, and a null task is returned unchanged.
	/// </summary>
	protected Task AddTaskToList(Task t) {
		if (t !=
			null && !t.IsCompleted) {
			_tasks.Add(t);
		}

		foreach (var completed in _tasks.Where(x => x.IsCompleted)
			.ToArray()) {
			_tasks.Remove(completed);
		}

		return t;
	}

	/// <summary>
	/// Accepts an EngagementEngaged or an EngagementItem; any other context returns without doing
	/// anything.
	/// </summary>
	public async Task SetMyEngagement(object? context) {
		EngagementEngaged? se = null;
		switch (context) {
			case EngagementEngaged ee: {
				se = ee;
				if (se.SubjectId != null &&
					se.SubjectId != CurrentSubjectId) {
					// The copy keeps only the item, span and timing and does not take SubjectId
					// from se.
					se = new(se.Item) { Span = se.Span, Timing = se.Timing };
				}

				break;
			}
			case EngagementItem itm:
				se = new(itm);
				break;
		}

		if (se == null) {
			return;
		}

		var item = se.Item;

		// This is a debounce. For example, the same item clicked 200 ms after the previous click
		// is ignored, while the same item after 400 ms, or a different item at any time, is
		// processed.
		if (_lastItem != null) {
			if (DateTime.Now.Subtract(_lastTime)
				.TotalMilliseconds <
				350 &&
				item.Equals(_lastItem)) {
				return;
			}
		}

		_lastItem = item;
		_lastTime = DateTime.Now;

		using (GetBusyToken()) {
			_ = item.Entry;
			// Acts as a toggle: an engagement that is IsMine is removed, and any other one is set.
			await SetSubjectEngagement(se, !se.IsMine);
		}
	}

	/// <summary>
	/// Maps the selected group to a query source. No selection gives no source. The special
	/// MySubjectsGroupId means only the current subject's own engagements. An id equal to or below
	/// the principal's base branch is treated as a branch, and any other id as a group.
	/// </summary>
	public (Uid? GroupId, Uid? BranchId, bool OnlyOwn) GetSourceId() {
		var id = Settings.SelectedGroupId;
		if (id == null) {
			return (null, null, false);
		}

		if (id == EngagementsSettingsViewModelBase.MySubjectsGroupId) {
			return (null, null, true);
		}

		if (BranchHelper.IsEqualOrSubBranch(BranchHelper.GetBranchBaseId(_principal.BranchId),
			id.ToGuid())) {
			return (null, id, false);
		}

		return (id, null, false);
	}

	/// <summary>
	/// Looks for an engagement in four steps. First an exact match in Entries by subject, date,
	/// timing and span, then any engagement of that subject on that date. After that it searches
	/// AllEngagements, exact match first and then by date only. A hit there is turned into a
	/// detached EngagementEngaged. Returns null when nothing matches.
	/// </summary>
	private EngagementEngaged? GetEngagement(SubjectEngagement se) {
		var ee = Entries.Where(x => x.SubjectId == se.EngagedAtSubjectId)
			.SelectMany(x => x.Items.Where(xx => xx.Date == se.Date.ToDateTime()))
			.SelectMany(x => x.Engaged.Where(xx => xx.SubjectId == se.SubjectId && xx.Timing == se.Timing && xx.Span == se.Span))
			.FirstOrDefault();
		if (ee != null) {
			return ee;
		}

		ee = Entries.Where(x => x.SubjectId == se.EngagedAtSubjectId)
			.SelectMany(x => x.Items.Where(xx => xx.Date == se.Date.ToDateTime()))
			.SelectMany(x => x.Engaged.Where(xx => xx.SubjectId == se.SubjectId))
			.FirstOrDefault();

		if (ee != null) {
			return ee;
		}

		var se2 = AllEngagements.Where(x => x?.SubjectId == se.SubjectId &&
				x.EngagedAtSubjectId == se.EngagedAtSubjectId)
			.Where(x => x.Date == se.Date)
			.Where(x => x.Timing == se.Timing)
			.Where(x => x.Span == se.Span)
			.FirstOrDefault();

		if (se2 == null) {
			se2 = AllEngagements.Where(x => x?.SubjectId == se.SubjectId &&
				x.EngagedAtSubjectId == se.EngagedAtSubjectId)
				.Where(x => x.Date == se.Date)
				.FirstOrDefault();
		}

		if (se2 != null) {
			// From and to are both se2.Date, so the temporary entry has one item, which First()
			// takes.
			var entry = new EngagementEntry(se2.EngagedAtSubjectId, string.Empty, null, se2.Date, se2.Date, Settings.ShowSpans, _timingContext);
			var ee2 = entry.Items.First()
				.SetEngaged(se2.Timing,
					se2.Span,
					se2.SubjectId,
					string.Empty,
					null,
					string.Empty, _timingContext);
			return ee2;
		}


		return ee;
	}

	/// <summary>
	/// Moves an engagement to another subject by removing it, changing its SubjectId and setting it
	/// again with the moved engagement's note. Nothing happens when GetEngagement finds no match.
	/// </summary>
	public async Task MoveSubjectEngagement(SubjectEngagement move, Uid subjectId) {
		var engagement = GetEngagement(move);
		if (engagement != null) {
			await SetSubjectEngagement(engagement, false);
			engagement.SubjectId = subjectId;
			await SetSubjectEngagement(engagement, true, move.Note);
		}
	}

	/// <summary>
	/// Reorders move relative to to among one subject's engagements on one date. The sign of dir
	/// selects the neighbour on the other side of to. A different date only logs a warning, and a
	/// different subject becomes a subject move with no ordering.
	/// </summary>
	public async Task MoveSubjectEngagement(SubjectEngagement move, SubjectEngagement to, int dir) {
		if (move.Date != to.Date) {
			this.Log()
				.Warn("MoveSubjectEngagement with different dates is not allowed!");
			return;
		}

		// Sorted the same way the rows are ranked: ContextId descending, then Sort ascending.
		var engagements = _allEngagements.Where(x => x?.Date == to.Date &&
				x.SubjectId == to.SubjectId)
			.OrderByDescending(x => x.ContextId)
			.ThenBy(x => x.Sort)
			.ToList();

		var newSort = GetNewSort(engagements, to, dir);

		if (move.SubjectId == to.SubjectId) {
			// If the midpoint differs from to.Sort there is still a gap, so only move is
			// persisted. For example, to.Sort 200 and neighbour 300 give 250. With a neighbour of
			// 201 the midpoint is 200, which equals to.Sort, so the whole list is renumbered
			// instead.
			if (to.Sort !=
				newSort) {
				move.Sort = newSort;
				await PersistSort(move);
			}
			else {
				move.Sort = newSort + dir;
				engagements.Remove(move);
				// The index of to is read after the removal, and one is added for dir > 0 so that
				// move lands after to.
				engagements.Insert(engagements.IndexOf(to) + (dir > 0 ? 1 : 0), move);
				await ResetSort(engagements);
			}
		}
		else {
			await MoveSubjectEngagement(move, to.SubjectId);
		}
	}

	/// <summary>
	/// Returns the integer midpoint between to.Sort and its neighbour in direction dir. Before the
	/// first row the neighbour counts as 0: to.Sort 100 with dir -1 gives 50. Past the last row it
	/// counts as to.Sort + 200: to.Sort 500 with dir 1 gives 600.
	/// </summary>
	private static int GetNewSort(List<SubjectEngagement> engagements, SubjectEngagement to, int dir) {
		int toIdx = engagements.IndexOf(to);
		int p;

		if (toIdx + dir < 0) {
			p = 0;
		}
		else if (toIdx + dir < engagements.Count) {
			p = engagements[toIdx + dir].Sort;
		}
		else {
			p = to.Sort + 200;
		}

		return (to.Sort + p) /
			2;
	}

	/// <summary>
	/// Requires a single subject and a single date. Sort values are renumbered 100, 200, 300 in
	/// list order, and one command per engagement is awaited in sequence.
	/// </summary>
	private async Task ResetSort(List<SubjectEngagement> engagements) {
		if (engagements.Select(x => x.SubjectId)
				.Distinct()
				.Count() !=
			1) {
			this.Log()
				.Warn("Invalid call of Resort: multiple SubjectIds");
			return;
		}

		if (engagements.Select(x => x.Date)
				.Distinct()
				.Count() !=
			1) {
			this.Log()
				.Warn("Invalid call of Resort: multiple dates");
			return;
		}

		var i = 100;

		foreach (var engagement in engagements) {
			engagement.Sort = i;
			i += 100;

			await PersistSort(engagement);
		}
	}

	private async Task PersistSort(SubjectEngagement se) {
		var cmd = new MoveSubjectEngagementCommand { Id = se.Id, Sort = se.Sort };
		// When Id is 0, the command also carries subject, engaged-at subject, context and date, so
		// it does not depend on the Id alone.
		if (cmd.Id ==
			0) {
			cmd.SubjectId = se.SubjectId;
			cmd.EngagedAtSubjectId = se.EngagedAtSubjectId;
			cmd.ContextId = se.ContextId;
			cmd.Date = se.Date;
		}

		await _qryEngine.ExecuteAsync(cmd);
	}

	/// <summary>
	/// The period is inclusive. Days = 7 starting on a Monday ends on the Sunday, and Days = 1
	/// gives From == To.
	/// </summary>
	private (DateTime From, DateTime To) GetPeriod() {
		var from = Settings.DateFrom;
		var to = Settings.DateFrom.AddDays(Settings.Days - 1);

		return (from, to);
	}

	/// <summary>
	/// First tries to find the engagement in Entries by subject and author, preferring an exact
	/// span and timing match. When found, removal goes through SetSubjectEngagement. Otherwise a
	/// remove command is sent directly and the local copy is dropped.
	/// </summary>
	public async Task UnSetSubjectEngagement(Uid engagedAtSubjectId, DateTime date, Uid subjectId, Uid entryById, int span, string timing) {
		var ee = Entries.Where(x => x.SubjectId == engagedAtSubjectId)
			.SelectMany(x => x.Items.Where(xx => xx.Date == date))
			.SelectMany(x => x.Engaged.Where(xx => xx.SubjectId == subjectId && xx.EntryById == entryById))
			.Where(x => x.Span == span && x.Timing == timing)
			.FirstOrDefault();

		if (ee == null) {
			ee = Entries.Where(x => x.SubjectId == engagedAtSubjectId)
				.SelectMany(x => x.Items.Where(xx => xx.Date == date))
				.SelectMany(x => x.Engaged.Where(xx => xx.SubjectId == subjectId && xx.EntryById == entryById))
				.FirstOrDefault();
		}

		if (ee != null) {
			await SetSubjectEngagement(ee, false);
			return;
		}

		// Uses the first selected context; First() throws if no context is selected.
		var cmd = new SetSubjectEngagementCommand {
			ContextId = Settings.Contexts.Where(x => x.IsSelected)
				.First()
				.Entity.Id,
			Date = date.ToLocalDateEx(),
			EngagedAtSubjectId = engagedAtSubjectId,
			Remove = true,
			SubjectId = subjectId,
			Timing = timing ?? string.Empty,
			Span = span
		};

		await _qryEngine.ExecuteAsync(cmd);

		var r = AllEngagements.Where(x => x?.SubjectId == cmd.SubjectId &&
				x.EngagedAtSubjectId == cmd.EngagedAtSubjectId &&
				x.ContextId == cmd.ContextId)
			.Where(x => x.Date == cmd.Date)
			.Where(x => x.EntryById == (entryById ?? _principal.GetSubjectId()))
			.Where(x => x.Timing == cmd.Timing &&
				x.Span == cmd.Span)
			.FirstOrDefault();

		if (r != null) {
			_allEngagements.Remove(r);
			OnEngagementChanged?.Invoke(this, new(new(null, r)));
		}
	}

	/// <summary>
	/// Returns quietly when the engaged-at subject has no item on that date. Otherwise it reuses
	/// the first engaged slot without a SubjectId, or creates a new slot for subject.
	/// </summary>
	public async Task SetAdditionalSubjectEngagement(Uid engagedAtSubjectId, DateTime date, Uid subject) {
		var item = Entries.Where(x => x.SubjectId == engagedAtSubjectId)
			.SelectMany(x => x.Items.Where(xx => xx.Date == date))
			.FirstOrDefault();

		if (item == null) {
			return;
		}

		var ee = item.Engaged.Where(x => x.SubjectId == null)
			.FirstOrDefault();

		ee ??= new EngagementEngaged(item) { SubjectId = subject };

		await SetSubjectEngagement(ee, true);
	}

	/// <summary>
	/// This is the shared write path. It builds and sends a set or remove command, reloads the
	/// engaged-at subject's engagements for the period, and rebuilds its entry. It then updates
	/// _allEngagements and raises OnEngagementChanged.
	/// </summary>
	public async Task SetSubjectEngagement(EngagementEngaged engaged, bool isEngaged, string? note = null) {
		var sort = 0;

		var engagedAtSubjectId = engaged.Item.Entry.SubjectId;
		var date = engaged.Item.Date;
		var subjectId = engaged.SubjectId;
		var entryById = engaged.EntryById;
		var timing = engaged.Timing;
		var span = engaged.Span;

		// An engagement without a subject is written for the current subject.
		subjectId ??= _currentSubjectId;

		// kein Eintrag ändern falls es identisch einen schon gibts.
		if (isEngaged &&
			_allEngagements.Where(x => x.EngagedAtSubjectId == engagedAtSubjectId &&
				x.SubjectId == subjectId &&
				x.Date.Date ==
				date.Date.ToLocalDateEx() &&
				x.Timing == timing &&
				x.Span == span)
			.Any()) {
			return;
		}

		// The period is read before the command so that the reload covers the same window.
		var p = GetPeriod();
		var from = p.From;
		var to = p.To;

		var cmd = new SetSubjectEngagementCommand {
			ContextId = Settings.Contexts.Where(x => x.IsSelected)
			.First().Entity.Id,
			Date = date.ToLocalDateEx(),
			EngagedAtSubjectId = engagedAtSubjectId,
			Remove = !isEngaged,
			SubjectId = subjectId,
			Note = note ?? string.Empty,
			Timing = timing ?? string.Empty,
			Span = span
		};

		if (!cmd.Remove) {
			// sort is always 0 here, so the new engagement goes after the subject's highest Sort
			// on that date. For example, existing 100 and 300 give 400, and no existing rows give
			// 0 + 100 = 100.
			cmd.Sort = sort != 0
				? sort
				: _allEngagements.Where(x => x?.SubjectId == cmd.SubjectId &&
						x.Date == cmd.Date)
					.OrderByDescending(x => x.Sort)
					.Select(x => x.Sort)
					.FirstOrDefault() +
				  100;
		}

		await _qryEngine.ExecuteAsync(cmd);

		#region Am besten wäre es, hier direkt die veränderte Liste aus dem Cmd zu bekommen. Wegen Workaround müssen wir holen!!

		var q = new GetSubjectEngagementsQuery {
			EngagedAtSubjectId = engagedAtSubjectId,
			DateFrom = from.ToLocalDateEx(),
			DateTo = to.ToLocalDateEx(),
			ShowSpans = Settings.ShowSpans
		};
		// The reloaded list both rebuilds the entry and supplies the stored record, including its
		// Id, for the add event below.
		var result = await _qryEngine.QueryEx(q);

		// Prefetches the initials of subjects and authors, so the GetSync calls in SetEngagement
		// can answer from the cache.
		await _subjectInitialProvider.Catch(
			result.Select(x => x.SubjectId)
				.Union(result.Select(x => x.EntryById))
				.Distinct()
		);


		var entry = Entries.Where(x => x.SubjectId == engagedAtSubjectId)
			.FirstOrDefault();
		if (entry != null) {
			// The entry is cleared before reapplying the result, so that removed engagements
			// disappear from its items.
			entry.ResetSubjectEngagements();
			SetEngagement(entry, result);
		}

		_wasChanged = true;
		#endregion

		#region fire event for allEngagements

		if (isEngaged) {
			var r = result
				.Where(x => x.ContextId == cmd.ContextId)
				.Where(x => x.SubjectId == cmd.SubjectId)
				.Where(x => x.EngagedAtSubjectId == cmd.EngagedAtSubjectId)
				.Where(x => x.Date == cmd.Date)
				.Where(x => x.Timing == cmd.Timing)
				.Where(x => x.Span == cmd.Span)
				.FirstOrDefault();

			if (r != null) {
				// A new SubjectEngagement is built from the query row and stored, and the same
				// instance is passed in the event.
				var r2 = new SubjectEngagement {
					Id = r.Id,
					ContextId = r.ContextId,
					Date = r.Date,
					EngagedAtSubjectId = r.EngagedAtSubjectId,
					EntryById = r.EntryById,
					SubjectId = r.SubjectId,
					Sort = r.Sort,
					Note = r.Note,
					Timing = r.Timing,
					Span = r.Span
				};
				_allEngagements.Add(r2);
				OnEngagementChanged?.Invoke(this, new(new(r2, null)));
			}
			else {
				this.Log()
					.Warn("r == null");
			}
		}
		else {
			// Looks for the local record to drop: an exact timing and span match first, then any
			// record of that author on that date.
			var r = AllEngagements.Where(x => x?.SubjectId == cmd.SubjectId &&
					x.EngagedAtSubjectId == cmd.EngagedAtSubjectId &&
					x.ContextId == cmd.ContextId)
				.Where(x => x.Date == cmd.Date)
				.Where(x => x.EntryById ==
				(entryById ?? _principal.GetSubjectId()))
				.Where(x => x.Timing == cmd.Timing &&
					x.Span == cmd.Span)
				.FirstOrDefault();

			if (r == null) {
				r = AllEngagements.Where(x => x?.SubjectId == cmd.SubjectId &&
						x.EngagedAtSubjectId == cmd.EngagedAtSubjectId &&
						x.ContextId == cmd.ContextId)
					.Where(x => x.Date == cmd.Date)
					.Where(x => x.EntryById ==
					(entryById ?? _principal.GetSubjectId()))
					.FirstOrDefault();
			}

			if (r != null) {
				_allEngagements.Remove(r);
				OnEngagementChanged?.Invoke(this, new(new(null, r)));
			}
		}

		#endregion

		// Moves the selection to the date that was just changed.
		Settings.SelectedDate = date;
	}

	/// <summary>
	/// Loads the principal and timing context, then pulls SelectedDate into the period. The Dates
	/// list is rebuilt only when its first or last day no longer matches the period, with the
	/// selected day flagged.
	/// </summary>
	public virtual async Task Init() {
		_principal = await _authenticationContext.GetPrincipal();
		_timingContext = await _timingContextProvider.Get();
		var p = GetPeriod();
		var from = p.From;
		var to = p.To;

		using (GetBusyToken()) {
			if (Settings.SelectedDate < from ||
				Settings.SelectedDate > to) {
				Settings.SelectedDate = from;
			}

			if (Dates ==
				null ||
				Dates[0]
					.Entity !=
				from ||
				Dates.Last()
					.Entity !=
				to) {
				Dates = new DateRange(from, to)
					.GetEnum()
					.Select(x => x.ToDateTime())
					.Select(x => new SelectableEntity<DateTime>(x)
						{ IsSelected = x == Settings.SelectedDate }).ToArray();
				await Task.Delay(20);
				RaisePropertyChanged(nameof(Dates));
			}

			// Settings are initialised last, inside the same busy scope.
			await Settings.Init();
		}
	}

	/// <summary>
	/// Reloads entries, engagements and notes only when the source, the period, or (for an own-only
	/// source) the current subject has changed. If only the subject changed, it just recomputes the
	/// IsMine flags. The settings used are recorded for the next call.
	/// </summary>
	public async Task Fill() {
		var p = GetPeriod();
		var from = p.From;
		var to = p.To;

		using (GetBusyToken()) {
			var sourceId = GetSourceId();
			if (sourceId != _lastFillEntriesSettings.SourceId ||
				(sourceId.OnlyOwn &&
				_lastFillEntriesSettings.SubjectId !=
				_currentSubjectId) ||
				from != _lastFillEntriesSettings.From ||
				to !=
				_lastFillEntriesSettings.To) {
				await FillEntries(sourceId);
				await FillAllEngagements(sourceId);
				if (AreNotesEnabled) {
					// Notes load on a continuation about 250 ms later that is not awaited, so Fill
					// can finish before notes arrive.
					Task.Delay(250)
						.ContinueWith(_ => FillNotes());
				}
			}
			else if (_lastFillEntriesSettings.SubjectId !=
				_currentSubjectId) {
				SetIsMine();
			}

			_lastFillEntriesSettings = (sourceId, _currentSubjectId, from, to);
			OnAfterFill?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The source filter takes a group first, then a branch, then the owner. The owner is the
	/// current subject only for own-only sources. A null result leaves the previous engagements in
	/// place.
	/// </summary>
	private async Task FillAllEngagements((Uid? GroupId, Uid? BranchId, bool OnlyOwn) sourceId) {
		var p = GetPeriod();
		var from = p.From;
		var to = p.To;
		var query = new GetSubjectEngagementsOfSourceQuery {
			DateFrom = from.ToLocalDateEx(),
			DateTo = to.ToLocalDateEx(),
			ShowSpans = Settings.ShowSpans
		};

		if (sourceId.GroupId !=
			null) {
			query.GroupId = sourceId.GroupId;
		}
		else if (sourceId.BranchId !=
			null) {
			query.BranchId = sourceId.BranchId;
		}
		else {
			query.OwnedBySubjectId = sourceId.OnlyOwn ? _currentSubjectId : null;
		}

		var result = await _qryEngine.QueryEx(query);

		if (result == null) {
			return;
		}

		_allEngagements.Clear();
		foreach (var item in result) {
			_allEngagements.Add(item);
		}

		// Engagements are mapped onto day items only when there are entries to hold them.
		if (Entries?.Length !=
			0) {
			await _subjectInitialProvider.Catch(
				_allEngagements.Select(x => x.SubjectId)
					.Union(_allEngagements.Select(x => x.EntryById))
					.Distinct()
			);

			foreach (var engagements in _allEngagements.GroupBy(x => x.EngagedAtSubjectId)) {
				var entry = Entries.Where(x => x.SubjectId == engagements.Key)
					.FirstOrDefault();

				if (entry != null) {
					SetEngagement(entry, engagements);
				}
			}
		}
	}

	/// <summary>
	/// Clears Entries and stops when the period starts more than 14 days before today or no source
	/// is selected. For example, with today the 20th and a start on the 5th, the list is empty.
	/// Otherwise it loads subject ids, names and optional badges, then the day items.
	/// </summary>
	private async Task FillEntries((Uid? GroupId, Uid? BranchId, bool OnlyOwn) sourceId, bool prefetchAllSigningSubjects = true) {
		var p = GetPeriod();
		var from = p.From;
		var to = p.To;

		if (from < DateTime.Today.AddDays(-14) || (sourceId.GroupId == null && sourceId.BranchId == null && !sourceId.OnlyOwn)) {
			Entries = [];
			RaisePropertyChanged(nameof(Entries));
			return;
		}

		var q0 = new GetEngagementsSubjectIdsQuery {
			From = from.ToLocalDateEx(),
			To = to.ToLocalDateEx()
		};

		if (sourceId.GroupId !=
			null) {
			q0.GroupId = sourceId.GroupId;
		}
		else if (sourceId.BranchId !=
			null) {
			q0.BranchId = sourceId.BranchId;
		}
		else {
			q0.OwnedBySubjectId = sourceId.OnlyOwn ? _currentSubjectId : null;
		}

		var r0 = await _qryEngine.QueryEx(q0);

		if (r0 == null) {
			return;
		}

		await _subjectNameProvider.Catch(r0);

		if (Settings.ShowBadges) {
			await _subjectBadgeProvider.Catch(r0);
		}

		// Builds one entry per returned subject id, sorted by name. The badge is empty unless
		// ShowBadges is on.
		Entries = r0.Select(x => new EngagementEntry(
				x,
				_subjectNameProvider.GetSync(x)
			) { Badge = Settings.ShowBadges ? _subjectBadgeProvider.GetSync(x) : string.Empty })
			.OrderBy(x => x.Name)
			.ToArray();

		// Signing subjects are queried 20 ids at a time, so 45 entries take three queries of 20,
		// 20 and 5. Each entry's items come only from tasks whose standard task id belongs to
		// EngagementContexts.Hausbesuch, plus that subject's absences.
		if (prefetchAllSigningSubjects) {
			var ssQuery = new GetSigningSubjectQuery {
				Options = new() { From = q0.From, To = q0.To, RNotes = false, PTasks = true, Tokens = true, Absences = true }
			};

			var stdIds = EngagementContexts.All[EngagementContexts.Hausbesuch].StandardTaskIds.Select(x => x.ToUidEx()).ToArray();

			for (var i = 0; i < Entries.Length; i += 20) {
				ssQuery.SubjectIds.Clear();
				ssQuery.SubjectIds.AddRange(Entries.Skip(i)
					.Take(20)
					.Select(x => x.SubjectId));

				var r = await _qryEngine.QueryOneEx(ssQuery);

				foreach (var ss in r.SigningSubjects) {
					Entries.Where(x => x.SubjectId == ss.Options.SubjectId)
						.FirstOrDefault()
						?.SetItems(
							ss.PTasks.Where(x => stdIds.Contains(x.Definition.StandardTaskId)),
							q0.From,
							q0.To, Settings.ShowSpans, ss.Absences, _timingContext);
				}
			}
		}
		else {
			// Without the prefetch, absences are still loaded separately.
			await SetAbsences();
		}

		RaisePropertyChanged(nameof(Entries));
	}

	/// <summary>
	/// The flag is checked again because this method runs after a delay. Each returned note id is
	/// attached to the day item with the same subject and date, and notes without a matching item
	/// are skipped.
	/// </summary>
	private async Task FillNotes() {
		if (!AreNotesEnabled) {
			return;
		}

		var p = GetPeriod();
		var from = p.From;
		var to = p.To;
		var q = new GetTagedNotesQuery {
			From = from.ToLocalDateEx(),
			To = to.ToLocalDateEx()
		};
		q.SubjectIds.AddRange(Entries.Select(x => x.SubjectId)
			.Distinct());
		var notes = await _qryEngine.QueryEx(q);
		HasNotes = notes.Length != 0;
		foreach (var note in notes) {
			var date = note.Date.ToDateTime();
			var item = Entries.Where(x => x.SubjectId == note.SubjectId)
				.FirstOrDefault()
				?.Items.Where(x => x.Date == date)
				.FirstOrDefault();
			item?.AddNote(note.Id);
		}
	}

	public void SetCurrentDate(SelectableEntity<DateTime>? entity) {
		if (entity != null) {
			Settings.SelectedDate = entity.Entity;
		}
	}

	#endregion

	#region Private member

	/// <summary>
	/// Keeps absence entries that overlap the period, with a null From or To treated as open-ended.
	/// For example, a period of the 1st to 7th keeps an absence from the 5th to the 10th. Each day
	/// inside any kept absence is marked absent, and the entry lists their keywords.
	/// </summary>
	private async Task SetAbsences() {
		var p = GetPeriod();
		var from = p.From;
		var to = p.To;

		if (Entries.Length == 0) {
			return;
		}

		var qdo = new DataObjectQuery(
			new DataObjectQueryPredicateParameterBuilder()
				.SetDataObjectInfo<Absences>()
				.SetSubjectIds(Entries.Select(x => x.SubjectId)
					.Distinct())
				.Build());

		var absences = await _qryEngine.QueryEx<Absences>(qdo);

		var dFrom = from.ToLocalDateEx();
		var dTo = to.ToLocalDateEx();

		foreach (var ab in absences) {
			var absens = ab.Entries.Where(x => (x.From == null || !(x.From > dTo)) && (x.To == null || !(x.To < dFrom)))
				.ToArray();
			if (absens.Length !=
				0) {
				// The absences query was filtered by these entries' subject ids, so First() is
				// expected to find one.
				var entry = Entries.Where(x => x.SubjectId == ab.SubjectId)
					.First();
				entry.Absences = string.Join(", ", absens.Select(x => x.Keyword));

				foreach (var item in entry.Items)
					item.IsAbsent = absens.Any(x => (x.From == null || item.Date >= x.From.ToDateTime()) && (x.To == null || item.Date <= x.To.ToDateTime()));
			}
		}
	}

	/// <summary>
	/// IsOthers is set only for slots that have a subject other than the current one, so empty
	/// slots are neither mine nor others.
	/// </summary>
	private void SetIsMine() {
		foreach (var entry in Entries) {
			foreach (var eng in entry.Items.SelectMany(x => x.Engaged)) {
				eng.IsMine = eng.SubjectId ==
					CurrentSubjectId;
				eng.IsOthers = !eng.IsMine &&
					eng.SubjectId != null;
			}
		}
	}

	/// <summary>
	/// Each engagement is placed on the item with the same date, and dates outside the entry's
	/// items are skipped. The author's initial is passed only when the author differs from the
	/// subject.
	/// </summary>
	private void SetEngagement(EngagementEntry e, IEnumerable<SubjectEngagement> engagements) {
		foreach (var entry in engagements) {
			var item = // ReSharper disable once PossibleMultipleEnumeration
				e.Items.Where(x => x.Date == entry.Date.ToDateTime())
					.FirstOrDefault();
			if (item != null) {
				var subjectInitial = _subjectInitialProvider.GetSync(entry.SubjectId);

				var engagedItem = item.SetEngaged(
					entry.Timing,
					entry.Span,
					entry.SubjectId,
					subjectInitial,
					entry.EntryById,
					 entry.SubjectId == entry.EntryById ? null : _subjectInitialProvider.GetSync(entry.EntryById), _timingContext
				);
				engagedItem.IsMine = entry.SubjectId ==
					_currentSubjectId;
				engagedItem.IsOthers = entry.SubjectId !=
					_currentSubjectId;
			}
		}
	}

	#endregion

	#endregion
	#region Data members

	/// <summary>
	/// Settings from the last Fill, used to decide whether the next one has to reload. From starts
	/// at DateTime's default value, so the first Fill normally reloads.
	/// </summary>
	private (
		(Uid? GroupId, Uid? BranchId, bool OnlyOwn) SourceId, Uid? SubjectId, DateTime From, DateTime To
		) _lastFillEntriesSettings;

	#endregion

	#region Wireup

	/// <summary>
	/// _principal is set only by Init, so before Init runs this passes null. Null equals the
	/// initial CurrentSubjectId, which leaves nothing loaded.
	/// </summary>
	public virtual async Task Wireup() {
		if (_wasWireUpCalled) {
			return;
		}

		_wasWireUpCalled = true;
		await SetCurrentSubjectId(_principal?.GetSubjectId());
	}

	#endregion

	#region Overrides

	/// <summary>
	/// Null here; a using block over null does nothing. Derived classes can return a token that
	/// marks the view as busy until it is disposed.
	/// </summary>
	protected virtual IDisposable? GetBusyToken() {
		return null;
	}

	#endregion

	#region INotifyPropertyChanged

	public event PropertyChangedEventHandler? PropertyChanged;

	public void RaisePropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new(propertyName));

	#endregion
}
