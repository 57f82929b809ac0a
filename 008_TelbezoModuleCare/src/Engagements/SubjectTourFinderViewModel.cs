/*
 * Drives a dialog for adding engagements to one subject's day. Fill must run first: it stores the
 * date, subject and shared SubjectsOfEngagementsViewModel, builds a filtered view of that
 * subject's engagements, loads the tour history once, and then runs SetNext. SetNext works out the
 * numbered candidates, the whole candidate tours and the subjects still left open. SetEngangement,
 * SetTour and RemoveItem change engagements through SoEngagements, patch the cached tours to
 * match, and then call Fill again so every list is rebuilt. A name search lets the user add
 * subjects that are not among the candidates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Connect;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Poco.CQRS.Connect;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Infrastructure.Dialog;
using SubjectSearchResult = Telbezo.Data.Cqrs.Subjects.SubjectSearchResult;

namespace Telbezo.Module.Care.Engagements;

public class SubjectTourFinderViewModel : ScreenTD, IHideDialogTitle {
	private readonly ICmdQryEngine _cmdQryEngine;
	private readonly ISystemClock _systemClock;
	/// <summary>
	/// Queried once by LoadAllTours. After that it is only patched in memory, so the strategies see
	/// new assignments without a second query.
	/// </summary>
	private GetSubjectToursResult[]? _allTours;
	private DateTime _date;
	private Uid _subjectId;
	private SubjectsOfEngagementsViewModel? _soEngagements;
	private string? _title;
	private EngagementEntry[]? _entries;
	private IEnumerable<Entry>? _candidates;
	private IEnumerable<Entry> _remaining = null!;
	private IDropTarget? _engagementMoveDropHandler;
	private ICollectionView _subjectEngagements = null!;
	private IEnumerable<Entry[]>? _candidateTours;
	private string? _searchText;
	private bool _isSearching;
	private SubjectSearchResult[]? _searchResults;
	private bool _isBusy;
	private static readonly bool indexUpdateKicked;

	public SubjectTourFinderViewModel(
			ICmdQryEngine cmdQryEngine,
			IInformationProviderFactory informationProviderFactory,
			ISystemClock systemClock) {
		_cmdQryEngine = cmdQryEngine;
		_systemClock = systemClock;

		SubjectNameProvider = informationProviderFactory.OfName();

		// Starts KickIndexUpdate without awaiting the returned task.
		if (!indexUpdateKicked) {
			_cmdQryEngine.ExecuteAsync(new KickIndexUpdate());
		}
	}

	public IInformationProvider<string, Uid> SubjectNameProvider { get; }

	protected internal SubjectsOfEngagementsViewModel? SoEngagements {
		get => _soEngagements;
		protected set => this.SetProperty(ref _soEngagements, value);
	}

	public ICollectionView SubjectEngagements {
		get => _subjectEngagements;
		private set => this.SetProperty(ref _subjectEngagements, value);
	}

	public EngagementEntry[]? Entries {
		get => _entries;
		private set => this.SetProperty(ref _entries, value);
	}

	public IEnumerable<Entry>? Candidates {
		get => _candidates;
		private set => this.SetProperty(ref _candidates, value);
	}

	public IEnumerable<Entry[]>? CandidateTours {
		get => _candidateTours;
		private set => this.SetProperty(ref _candidateTours, value);
	}

	public IEnumerable<Entry> Remaining {
		get => _remaining;
		private set => this.SetProperty(ref _remaining, value);
	}

	public IDropTarget? DropHandler {
		get => _engagementMoveDropHandler;
		private set => this.SetProperty(ref _engagementMoveDropHandler, value);
	}

	public string? Title {
		get => _title;
		private set => this.SetProperty(ref _title, value);
	}

	public bool IsBusy {
		get => _isBusy;
		set => this.SetProperty(ref _isBusy, value);
	}

	public async Task Fill(SubjectsOfEngagementsViewModel vm, DateTime date, Uid subjectId) {
		IsBusy = true;

		var subjectName = await SubjectNameProvider.GetAsync(subjectId);
		Title = $"{subjectName} - {date:ddd dd.MM.yyyy}";
		NotifyOfPropertyChange(nameof(Title));

		_date = date;
		_subjectId = subjectId;

		SoEngagements = vm;
		// Waits for any load still running on the engagements before the drop handler and the view
		// are built on them.
		await SoEngagements.Engagements.IsBusyTask;
		DropHandler = new EngagementMoveDropHandler(SoEngagements.Engagements, AfterDropRefreshList);
		NotifyOfPropertyChange(() => DropHandler);

		// GetDefaultView returns the shared default view of AllEngagements, so the filter and sort
		// set here reach every binding that uses that view.
		var lsEngagements = CollectionViewSource.GetDefaultView(SoEngagements.Engagements.AllEngagements);
		var ld = date.ToLocalDateEx();
		lsEngagements.Filter = o =>
			o is SubjectEngagement e &&
			e.SubjectId == subjectId &&
			e.Date == ld;
		lsEngagements.SortDescriptions.Add(new SortDescription(nameof(SubjectEngagement.Sort), ListSortDirection.Ascending));
		SubjectEngagements = lsEngagements;
		NotifyOfPropertyChange(nameof(SubjectEngagements));

		// All is true on an empty sequence, so entries with no items are dropped along with those
		// whose items are all absent.
		var d = date;
		Entries = SoEngagements.Engagements.Entries?
			.Select(x => new EngagementEntry(x, d))
			.Where(x => !x.Items.All(xx => xx.IsAbsent))
			.ToArray();
		NotifyOfPropertyChange(nameof(Entries));

		await LoadAllTours();
		await SetNext();

		IsBusy = false;
	}

	/// <summary>
	/// Saves the engagement, then records it in the cached tour for this subject and date, creating
	/// that tour if none exists. SingleOrDefault throws if two cached tours match. Fill then
	/// rebuilds all lists.
	/// </summary>
	public async Task SetEngangement(Entry entry) {
		await SoEngagements!.Engagements.SetAdditionalSubjectEngagement(entry.SubjectId, _date, _subjectId);

		var t = _allTours!
			.Where(x => x.SubjectId == _subjectId && x.Date == _date.ToLocalDateEx())
			.SingleOrDefault();
		if (t == null) {
			t = new GetSubjectToursResult {
				SubjectId = _subjectId,
				Date = _date.ToLocalDateEx(),
			};
			// Appends the new tour so later lookups for this subject and date find it.
			_allTours = _allTours!.Union(t.Yield()).ToArray();
		}
		t.EngagedAtSubjectIds.Add(entry.SubjectId);

		await Fill(SoEngagements, _date, _subjectId);

		// Closes with OK only when no candidate and no remaining subject is left. Otherwise
		// keyboard focus moves on.
		if (!Remaining.Any() && !Candidates!.Any()) {
			Close();
		} else {
			CheckFocus();
		}
	}

	/// <summary>
	/// Saves each entry with its own awaited call, in array order. Unlike SetEngangement, only
	/// Candidates decides whether the dialog closes.
	/// </summary>
	public async Task SetTour(Entry[] entries) {
		foreach (var e in entries) {
			await SoEngagements!.Engagements.SetAdditionalSubjectEngagement(e.SubjectId, _date, _subjectId);
		}

		var t = _allTours!
			.Where(x => x.SubjectId == _subjectId && x.Date == _date.ToLocalDateEx())
			.SingleOrDefault();
		if (t == null) {
			t = new GetSubjectToursResult {
				SubjectId = _subjectId,
				Date = _date.ToLocalDateEx(),
			};
			_allTours = _allTours!.Union(t.Yield()).ToArray();
		}
		t.EngagedAtSubjectIds.AddRange(entries.Select(x => x.SubjectId));

		await Fill(SoEngagements!, _date, _subjectId);

		if (!Candidates!.Any()) {
			Close();
		} else {
			CheckFocus();
		}
	}

	/// <summary>
	/// Returns early on a null engagement. A null note counts as empty, so going from "" to null
	/// sends no command. The local note is set before the command, and then the matching subject's
	/// item for that date raises its change notification.
	/// </summary>
	public async Task SetNote(SubjectEngagement subjectEngagement, string? note) {
		if (subjectEngagement == null) {
			return;
		}

		if (subjectEngagement.Note != (note ?? string.Empty)) {
			subjectEngagement.Note = note ?? string.Empty;
			await _cmdQryEngine.ExecuteAsync(new SetSubjectEngagementNoteCommand {
				Id = subjectEngagement.Id,
				Note = note ?? string.Empty,
			});

			var date = subjectEngagement.Date.ToDateTime();
			SoEngagements!
				.Subjects
				.Where(x => x.Entity.SubjectId == subjectEngagement.SubjectId)
				.Select(x => x.Entity)
				.SelectMany(x => x.Items)
				.Where(x => x.Date == date)
				.FirstOrDefault()?.RaisePropertyChangedEngagements();
		}
	}

	/// <summary>
	/// Moves keyboard focus to the next element after the view root, if the view is a
	/// FrameworkElement.
	/// </summary>
	private void CheckFocus() {
		var focusMe = GetView() as FrameworkElement;
		focusMe?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
	}

	/// <summary>
	/// Requires a cached tour for this subject and date, because the null-forgiving lookup below
	/// dereferences it directly.
	/// </summary>
	public async Task RemoveItem(SubjectEngagement entry) {
		await SoEngagements!.Engagements.UnSetSubjectEngagement(entry.EngagedAtSubjectId, _date, _subjectId, entry.EntryById, entry.Span, entry.Timing);

		_allTours!
			.Where(x => x.SubjectId == _subjectId && x.Date == _date.ToLocalDateEx())
			.SingleOrDefault()!.EngagedAtSubjectIds.Remove(entry.SubjectId);
		await Fill(SoEngagements!, _date, _subjectId);
		CheckFocus();
	}

	/// <summary>
	/// Keys typed into a TextBox are ignored, so typing a search does not pick candidates. Pressing
	/// "3" engages the candidate with Key "3".
	/// </summary>
	public async Task OnKeyDown(string key, object originalSource) {
		if (originalSource is TextBox) {
			return;
		}

		var candidate = Candidates!.Where(x => x.Key == key).FirstOrDefault();
		if (candidate != null) {
			await SetEngangement(candidate);
		}
	}

	/// <summary>
	/// The window is 30 days before to 7 days after today by the system clock, not by the dialog's
	/// date.
	/// </summary>
	private async Task LoadAllTours() {
		if (_allTours == null) {
			_allTours = await _cmdQryEngine.QueryEx(
				new GetSubjectToursQuery {
					SubjectIds = { _subjectId },
					From = _systemClock.LdToday().AddDays(-30),
					To = _systemClock.LdToday().AddDays(7),
					Type = SubjectTourType.PlanedActual,
				});
		}
	}

	private async Task SetNext() {
		// Subjects with a task on this date, not absent, and with at least one engaged slot whose
		// SubjectId is null, meaning a slot still open.
		var ids = SoEngagements!.Engagements.Entries!
			.Where(x => x.Items.Any(xx => xx.Date == _date && xx.HasTask && !xx.IsAbsent && xx.Engaged.Any(xxx => xxx.SubjectId == null)))
			.Select(x => x.SubjectId)
			.Distinct()
			.ToArray();
		var strategy = new SubjectTourFinderStrategy(this._allTours!, ids, _date, _subjectId);

		// The current tour is read from the filtered view, so it is in Sort order.
		var currentTour = SubjectEngagements.Cast<SubjectEngagement>().Select(x => x.EngagedAtSubjectId).ToArray();

		// Asks the strategy for 9 candidates, which fits the single-digit keys.
		var candidates = strategy.GetNext(9, currentTour);
		await SubjectNameProvider.Catch(candidates);

		// Keys count from 1 in candidate order: three candidates get "1", "2" and "3".
		var key = 1;
		Candidates = candidates.Select(x => new Entry { SubjectId = x, Name = SubjectNameProvider.GetSync(x), Key = $"{key++}" }).ToArray();

		// Remaining is every subject in Entries with an open slot, minus the candidates and the
		// current tour. For example, open {A,B,C}, candidates {A} and tour {B} leave {C}.
		var engagedSubjectIds = Candidates.Select(x => x.SubjectId).Union(currentTour).ToArray();
		var remaningSubjects = Entries!
			.Where(x => x.Items.SelectMany(xx => xx.Engaged).Any(xx => xx.SubjectId == null))
			.Select(x => x.SubjectId)
			.Distinct()
			.ToArray();

		Remaining = remaningSubjects.Except(engagedSubjectIds).Select(x => new Entry { SubjectId = x, Name = SubjectNameProvider.GetSync(x) }).ToArray();

		// The second strategy returns whole groups of subjects, each shown as one possible tour.
		var candidatesStrategy2 = new SubjectTourFinderStrategy2(this._allTours!, ids, _date, _subjectId);
		CandidateTours = candidatesStrategy2.GetNext(currentTour)
			.Select(x => x.Select(xx => new Entry { SubjectId = xx, Name = SubjectNameProvider.GetSync(xx) }).ToArray())
			.ToArray();

		// Notifications are raised only after all three lists are set.
		NotifyOfPropertyChange(nameof(Candidates));
		NotifyOfPropertyChange(nameof(Remaining));
		NotifyOfPropertyChange(nameof(CandidateTours));
	}

	public string? SearchText {
		get => _searchText;
		set {
			// Any non-empty change starts Search without awaiting it. Search then clears
			// SearchText, and that empty value does not search again.
			if (SetProperty(ref _searchText, value, () => SearchText) && !string.IsNullOrEmpty(_searchText)) {
				Search();
			}
		}
	}

	public bool IsSearching {
		get => _isSearching;
		set => SetProperty(ref _isSearching, value, () => IsSearching);
	}

	public SubjectSearchResult[]? SearchResults {
		get => _searchResults;
		private set => SetProperty(ref _searchResults, value, () => SearchResults);
	}

	public async Task Search() {
		if (string.IsNullOrEmpty(SearchText)) {
			return;
		}

		IsSearching = true;

		// The text goes into the query before the box is cleared below.
		var q = new SubjectSearchQuery { Provider = Providers.Telbezo, Name1 = SearchText ?? string.Empty };
		SearchText = string.Empty;

		SearchResults = await _cmdQryEngine.QueryEx(q);
		IsSearching = false;
	}

	/// <summary>
	/// Saves the engagement and clears the results. It does not update _allTours or call Fill.
	/// </summary>
	public async Task SetSearchResult(SubjectSearchResult r) {
		var subjectId = Uid.Parse(r.Id);
		await SoEngagements!.Engagements.SetAdditionalSubjectEngagement(subjectId, _date, _subjectId);

		SearchResults = Array.Empty<SubjectSearchResult>();
	}

	/// <summary>
	/// Callback passed to EngagementMoveDropHandler in Fill. Refresh makes the shared view apply
	/// its filter and sort again after a drop.
	/// </summary>
	internal void AfterDropRefreshList((Uid SubjectId, LocalDate Date) arg) {
		SoEngagements!.AfterDropRefreshList(arg);
		SubjectEngagements.Refresh();
		CheckFocus();
	}

	public void Close() {
		Close(DialogResult.OK);
	}

	/// <summary>
	/// Does nothing if no current DialogHostViewModel is found for this view model.
	/// </summary>
	public void Close(object dialogResult) {
		DialogHostViewModel.GetCurrent(this)?.TryClose(dialogResult);
	}

	/// <summary>
	/// One row in the candidate, remaining or tour lists. Key is set only for candidates.
	/// </summary>
	public class Entry {
		public Uid SubjectId { get; set; }
		public string? Name { get; set; }
		public string? Key { get; set; }
	}
}
