/*
 * Manages the list of standards attached to a PlanReason and shows each one as an id with its
 * title. On activation it hooks into the shared current-standard selector: a gesture and an action
 * command labelled "hinzufügen" both add the selected entity through AddStandard, and changes of
 * the selector's current value are mirrored into SelectedStandard, which also drives
 * StandardViewModel. SetContext fills the list from the reason's ids; AddStandard and
 * DeleteStandard change both the reason's Standards and the displayed list, and every add
 * publishes PlanEditStandardAddedMessage. Closing removes the gesture handler and the command
 * registration.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Telbezo.Utils;
using Telbezo.Common;
using Telbezo.Common.Services;
using Telbezo.Common.UI;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Care;

/// <summary>
/// Carries no data; it only announces that a standard was added.
/// </summary>
public class PlanEditStandardAddedMessage
{
}

public class PlanEditStandardsViewModel : ScreenTD
{
	private readonly      IInformationProvider<string,Uid>    _standardKeywordProvider;
	private readonly      IEventAggregator                  _eventAggregator;
	private               Uid                             _selectedStandard;
	private               PlanReason                      _current;
	/// <summary>
	/// Mirrors Current.Standards with titles, kept in step by FillPlanStandards, AddStandard and
	/// DeleteStandard.
	/// </summary>
	private readonly      ObservableCollection<PlanStandardWithTitle> _planStandards = [];
	/// <summary>
	/// Identifies this instance when it registers and removes its command on the selector.
	/// </summary>
	private readonly      Guid                            _me = GuidHelper.New();

	public PlanEditStandardsViewModel(ICurrent<Uid> currentStandard, IStandardViewModel standardViewModel, IInformationProviderFactory informationProviderFactory, IEventAggregator eventAggregator)
	{
		CurrentStandard = currentStandard;
		StandardViewModel = standardViewModel;
		_standardKeywordProvider = informationProviderFactory?.OfStandard();
		_eventAggregator = eventAggregator;
	}

	public PlanReason Current
	{
		get => _current;
		set => SetProperty(ref _current, value, () => Current);
	}


	public ICurrent<Uid> CurrentStandard { get; }
	public IStandardViewModel StandardViewModel { get; }

	public Uid SelectedStandard
	{
		get => _selectedStandard;
		set
		{
			// On a real change the selection is shown in StandardViewModel and CanAddStandard is
			// re-evaluated.
			if (SetProperty(ref _selectedStandard, value, () => SelectedStandard))
			{
				StandardViewModel.SetCurrent(_selectedStandard);
				NotifyOfPropertyChange(() => CanAddStandard);
			}
		}
	}

	public IEnumerable PlanStandards => _planStandards;

	protected override Task OnActivateAsync(CancellationToken cancellationToken)
	{
		if (CurrentStandard != null)
		{
			if (CurrentStandard is IHaveInputGestures<Uid>)
			{
				WeakEventManager<IHaveInputGestures<Uid>, GestureInfo<Uid>>.AddHandler((IHaveInputGestures<Uid>)CurrentStandard, "OnGesture", PlanEditStandardsViewModel_OnGesture);
			}

			if (CurrentStandard is IAcceptActionCommand<Uid>)
			{
				var action = ActionCommand.CreateAsync<Uid>("hinzufügen", AddStandard);
				((IAcceptActionCommand<Uid>)CurrentStandard).SetCommand(_me, action);
			}

			// Keeps SelectedStandard following the selector; the next line copies its current
			// value once at activation.
			AddDependent(new CurrentChanged2Observer(CurrentStandard, () =>
			{
				SelectedStandard = CurrentStandard.Current;
			}));

			SelectedStandard = CurrentStandard.Current;
		}

		return base.OnActivateAsync(cancellationToken);
	}

	public async Task SetContext(PlanReason planReason)
	{
		Current = planReason;
		if (Current != null)
		{
			// Standardtexte
			await FillPlanStandards();
		}
	}

	public bool CanAddStandard => !SelectedStandard.IsNullOrEmpty();


	public async Task AddStandard(Uid standardId)
	{
		// An id that is already attached is ignored, and no message is published for it; Current
		// must have been set through SetContext.
		if (!Current.Standards.Contains(standardId))
		{
			Current.Standards.Add(standardId);
			var item = new PlanStandardWithTitle {StandardID = standardId};
			// The title is fetched after the id is already in Current.Standards, so the row
			// appears only once the lookup completes.
			item.Title = await _standardKeywordProvider.GetAsync(standardId);
			_planStandards.Add(item);
			// The message is only published when an event aggregator was supplied.
			if (_eventAggregator != null)
				await _eventAggregator.PublishAsync(new PlanEditStandardAddedMessage());
		}
	}

	public void DeleteStandard(PlanStandardWithTitle item)
	{
		if (item != null)
		{
			var standardId = item.StandardID;
			Current.Standards.Remove(standardId);
			// Every row with that id is removed, so the list and Current.Standards stay in step.
			_planStandards.RemoveAll(x => x.StandardID == standardId);
		}
	}

	private async Task FillPlanStandards()
	{
		// Clearing first means a null context leaves an empty list.
		_planStandards.Clear();

		if (Current == null)
		{
			return;
		}

		//Standards
		await _standardKeywordProvider.Catch(Current.Standards);
		// Catch loads all titles first, so each GetSync here can answer from what was loaded.
		foreach (var k in Current.Standards)
		{
			var p = new PlanStandardWithTitle{StandardID = k, Title =  _standardKeywordProvider.GetSync(k)};
			_planStandards.Add(p);
		}
	}

	private void PlanEditStandardsViewModel_OnGesture(object sender, GestureInfo<Uid> e)
	{
		// AddStandard is started without awaiting it.
		AddStandard(e.Entity);
	}

	protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
	{
		// Registrations are only removed when the screen is closed, not on a plain deactivation.
		if (close)
		{
			if (CurrentStandard is IHaveInputGestures<Uid>)
			{
				WeakEventManager<IHaveInputGestures<Uid>, GestureInfo<Uid>>.RemoveHandler((IHaveInputGestures<Uid>)CurrentStandard, "OnGesture", PlanEditStandardsViewModel_OnGesture);
			}

			if (CurrentStandard is IAcceptActionCommand<Uid>)
			{
				((IAcceptActionCommand<Uid>)CurrentStandard).UnSetCommand(_me);
			}
		}

		return base.OnDeactivateAsync(close, cancellationToken);
	}
}
