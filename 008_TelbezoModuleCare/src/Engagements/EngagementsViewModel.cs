/*
 * View model for the engagements grid. Init checks the plan and dossier permissions and subscribes
 * once to settings changes. Changes to group, context, start date or day count restart a 250 ms
 * timer, and its tick reruns Init and then Fill, so a burst of changes causes one reload. The
 * class also supplies the Caliburn view and deactivation hooks: on deactivation it refreshes the
 * current client if data changed. Plan, dossier and note actions are delegated to injected
 * strategies.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.Tasks;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Notes;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Infrastructure.Current;
using Telbezo.Infrastructure.Notes;
using Telbezo.Common.Session;

namespace Telbezo.Module.Care.Engagements;

public class EngagementsViewModel : EngagementsViewModelBase, IViewAware, IHasStatusWatch, IDeactivate
{
    private readonly DispatcherTimer _timer;
    private readonly ICurrentEntityMediator _currentEntityMediator;
    private readonly EngagementsViewInfoStrategy _engagementsViewInfoStrategy;
    private readonly SubjectEngagementsViewDossierStrategy _engagementsViewDossierStrategy;
    private readonly IContextPolicyClient? _policyClient;
    private readonly INoteEditStrategy _noteEditStrategy;
	private bool _canViewPlan;
    private bool _canViewDossier;

    public EngagementsViewModel(IInformationProviderFactory informationProviderFactory, IAuthenticationContext authenticationContext, ICmdQryEngine cmdQryEngine, ICurrentEntityMediator currentEntityMediator,
        EngagementsViewInfoStrategy engagementsViewInfoStrategy, SubjectEngagementsViewDossierStrategy engagementsViewDossierStrategy, IContextPolicyClient policyClient, EngagementsSettingsViewModel engagementsSettingsViewModel, INoteEditStrategy noteEditStrategy, INoteViewModelFactory noteViewModelFactory,
        Telbezo.Common.Interval.ITimingContextProvider timingContextProvider)
        : base(informationProviderFactory, authenticationContext, cmdQryEngine, engagementsSettingsViewModel, timingContextProvider)
    {
        _currentEntityMediator = currentEntityMediator;
        _engagementsViewInfoStrategy = engagementsViewInfoStrategy;
        _engagementsViewDossierStrategy = engagementsViewDossierStrategy;
        _policyClient = policyClient;
        _noteEditStrategy = noteEditStrategy;
        // Debounce: each TriggerFill restarts the countdown. If Days and DateFrom change 100 ms
        // apart, one tick fires 250 ms after the second change.
        _timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(250)};
        _timer.Tick += async (_, _) =>
        {
            // The timer is stopped so that each trigger produces a single tick.
            _timer.Stop();

            // Init finishes before Fill is queued. Fill's task is handed to AddTaskToList without
            // being awaited.
            await AddTaskToList(Init());

            AddTaskToList(Fill());
        };

        NoteViewModelFactory = noteViewModelFactory;
        AreNotesEnabled = true;
    }

    public Func<Task>? ShowNotesFunc { get; internal set; }
    /// <summary>
    /// Runs whatever function the owner supplied (OrderedEngagementsViewModel sets one only when
    /// notes are enabled).
    /// </summary>
    public Task ShowNotes() => ShowNotesFunc?.Invoke();
    
    public INoteViewModelFactory NoteViewModelFactory { get; }

    /// <summary>
    /// The status watch is created on first access and kept in `_statusInstance`.
    /// </summary>
    public IStatusWatch StatusWatch => Telbezo.Infrastructure.StatusWatch.CreateIfFieldIsNotSet(ref _statusInstance);

    public bool CanViewPlan
    {
	    get => _canViewPlan;
        private set
        {
	        // Notification is raised only when the value actually changes.
	        if (_canViewPlan != value)
	        {
		        _canViewPlan = value;
		        RaisePropertyChanged(nameof(CanViewPlan));
	        }
        }
    }

    public bool CanViewDossier
    {
	    get => _canViewDossier;
	    private set {
		    if (_canViewDossier != value) {
			    _canViewDossier = value;
                RaisePropertyChanged(nameof(CanViewDossier));
		    }
	    }
    }

	public Task ViewPlan(EngagementEntry entry) => _engagementsViewInfoStrategy?.ViewPlan(entry?.SubjectId);

	public async Task ViewDossier(EngagementEntry entry) {
		// The dossier covers the last two weeks: on the 20th, the range is from the 6th to the
		// 20th.
		var from = LocalDate.Today.AddDays(-14);
		var till = LocalDate.Today;
		await _engagementsViewDossierStrategy?.ViewDossier(from, till, new[] { entry?.SubjectId });
	}


	public override async Task Init()
    {
        await base.Init();
		// False when no policy client is injected. This runs on every Init, including each
		// timer-driven reload, so the permission is rechecked each time.
		CanViewPlan = _policyClient != null && await _policyClient.HasPermission(Permissions.Intervention);
        // The dossier uses the same permission as the plan.
        CanViewDossier = CanViewPlan;

		// Init runs again on every timer tick, so this flag stops the handler from being
		// subscribed more than once.
		if (!_isInitializedSettingsPropertyChanged)
        {
	        _isInitializedSettingsPropertyChanged = true;
	        Settings.PropertyChanged += (s, e) =>
	        {
		        switch (e.PropertyName)
		        {
			        case nameof(EngagementsSettingsViewModelBase.SelectedGroupId):
			        case nameof(EngagementsSettingsViewModelBase.SelectedEngagementContext):
			        case nameof(EngagementsSettingsViewModelBase.DateFrom):
			        case nameof(EngagementsSettingsViewModelBase.Days):
				        TriggerFill();
				        break;
			        // A date change only moves the selection marker among the existing Dates and
			        // does not reload.
			        case nameof(EngagementsSettingsViewModelBase.SelectedDate):
				        if (Dates != null)
				        {
					        foreach (var date in Dates)
					        {
						        date.IsSelected = date.Entity == Settings.SelectedDate;
					        }
				        }
				        break;
			        case nameof(EngagementsSettingsViewModelBase.IsAddNotesVisible):
				        // CanAddNote is derived from IsAddNotesVisible, so its binding has to be
				        // refreshed.
				        RaisePropertyChanged(nameof(CanAddNote));
				        break;
		        }
	        };
        }
    }

    private bool _isInitializedSettingsPropertyChanged = false;
	private IStatusWatch? _statusInstance;

	private void TriggerFill()
    {
        // Stopping before starting resets a countdown that is already running.
        _timer?.Stop();

        _timer?.Start();
    }

    #region IViewAware

    private object _view;
    
    public event EventHandler<ViewAttachedEventArgs> ViewAttached;

    public void AttachView(object view, object context = null)
    {
        _view = view;

        // Wireup runs before ViewAttached is raised, so subscribers see a wired view.
        Wireup();

        ViewAttached?.Invoke(this, new ViewAttachedEventArgs());
    }

    public object GetView(object context = null) => _view;
    #endregion

    #region IDeactivate
    public event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
    public event AsyncEventHandler<DeactivationEventArgs> Deactivated;
    public async Task DeactivateAsync(bool close, CancellationToken cancellationToken = default)
    {
        AttemptingDeactivation?.Invoke(this, new DeactivationEventArgs());

        // The current client is refreshed only if something changed and the resolved value
        // implements IRefreshAsync.
        if (_wasChanged && _currentEntityMediator != null)
        {
            if (_currentEntityMediator.ResolveCurrent<Uid>("current_client") is IRefreshAsync o)
            {
                await o.RefreshAsync();
            }
        }

        if (Deactivated != null)
        {
            await Deactivated?.Invoke(this, new DeactivationEventArgs());
        }
    }
    #endregion

    protected override IDisposable GetBusyToken() => StatusWatch.SetBusy();

    public async Task ShowNote(EngagementItem item)
    {
	    // Only the item's first note is opened, so the item must have at least one note.
	    var noteId = item.Notes[0];
		
	    // When the edit returns a note, the id is kept on the item. When it returns null, the id
	    // is removed from the item.
	    if (await _noteEditStrategy.Edit(noteId) != null)
	    {
		    item.AddNote(noteId);
	    }
	    else 
	    {
		    item.RemoveNote(noteId);
	    }
    }

    public bool CanAddNote => AreNotesEnabled && Settings.IsAddNotesVisible;

    public async Task AddNote(EngagementItem item)
    {
		var subjectId = item.Entry.SubjectId;
		// The new note is dated on the item's day and linked only to the entry's subject.
		var note = await _noteEditStrategy.Create(item.Date.ToLocalDateEx(), null, new[] { subjectId });
		
	    if (note != null)
	    {
		    item.AddNote(note.Id);
		    // HasNotes is set only when a note was actually created.
		    HasNotes = true;
	    }
    } 
}
