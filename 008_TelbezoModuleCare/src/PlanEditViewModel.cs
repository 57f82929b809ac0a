/*
 * Hosts a plan-editing dialog that shows one child page at a time: standards, reason, forms or
 * tasks. SetPlanDOs must run first. It stores the reason, tasks and groups objects, resolves the
 * form container for the reason's Id, and opens the reason page. Every Show method dereferences
 * those fields. Each page switch deactivates the current child, builds a fresh one from its
 * factory and records its index. Standard form names flow from the reason page into StdForms, and
 * picking one through SelectedStdForm opens the forms page and creates that form.
 */
using Caliburn.Micro;
using System;
using System.Threading;
using System.Threading.Tasks;
using Telbezo.Common.Services;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.DM;
using Telbezo.Data.Scopes;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Care
{
   public class PlanEditViewModel : Conductor<object>, IHideDialogTitle, Telbezo.Common.Services.IHandle<PlanEditStandardAddedMessage>
   {
      private PlanReason? _reasonDo;
      private PlanTasksEditWrapper? _tasksDo;
      private PlanTasksGroupsEditWrapper? _groupsDo;
      private int _activeItemIndex;
      private string[] _stdForms = [];
      private PlanReasonFormContainer? _prfContainer;
      private readonly Func<PlanEditStandardsViewModel> _planEditStandardsViewModelFactory;
      private readonly Func<PlanEditReasonViewModel> _planEditReasonViewModelFactory;
      private readonly Func<PlanEditPlanTasksViewModel> _planEditPlanTasksViewModelFactory;
      private readonly Func<PlanFormViewModel> _planFormViewModelFactory;
      private readonly Telbezo.Common.Services.IEventAggregator _eventAggregator;
      private readonly PlanReasonsFormStrategy _planReasonsFormStrategy;

      /// <summary>
      /// Values written to ActiveItemIndex so the view can tell which page is shown; ShowNothing
      /// uses -1 for no page.
      /// </summary>
      private enum Indizes : int
      {
         Standard = 0,
         Reason = 1,
         Form = 2,
         Tasks = 3,
      }

      public PlanEditViewModel(Func<PlanEditStandardsViewModel> planEditStandardsViewModel,
                              Func<PlanEditReasonViewModel> planEditReasonViewModel,
                               Func<PlanEditPlanTasksViewModel> planEditPlanTasksViewModel,
                               Func<PlanFormViewModel> planFormViewModel,
                               Telbezo.Common.Services.IEventAggregator eventAggregator,
                               PlanReasonsFormStrategy planReasonsFormStrategy)
      {
         _planEditStandardsViewModelFactory = planEditStandardsViewModel;
         _planEditReasonViewModelFactory = planEditReasonViewModel;
         _planEditPlanTasksViewModelFactory = planEditPlanTasksViewModel;
         _planFormViewModelFactory = planFormViewModel;
         _eventAggregator = eventAggregator;
         _planReasonsFormStrategy = planReasonsFormStrategy;
      }

      public int ActiveItemIndex
      {
         get => _activeItemIndex;
         set => this.SetProperty(ref _activeItemIndex, value);
      }

      public string[] StdForms
      {
         // Offers standard forms only while the container has no form references. With one
         // reference this returns an empty array even if _stdForms holds names; with no container
         // it returns _stdForms.
         get => _prfContainer?.FormReferences.Count > 0 ? [] : _stdForms;
         private set
         {
            _stdForms = value;
            NotifyOfPropertyChange(() => StdForms);
         }
      }

      public string SelectedStdForm
      {
         // The getter always yields an empty string, so the selector resets after every pick. The
         // setter ignores null or empty values.
         get => string.Empty;
         set
         {
            if (string.IsNullOrEmpty(value))
            {
               return;
            }

            // AddStdForm clears the list, switches to the forms page and creates the chosen form
            // there.
            AddStdForm(value);

            NotifyOfPropertyChange(() => SelectedStdForm);
         }
      }

      public PlanReasonFormContainer? PrfContainer
      {
         get => _prfContainer;
         private set
         {
            _prfContainer = value;
            NotifyOfPropertyChange(() => PrfContainer);
            // HasFormVMs and StdForms are both computed from the container, so they must be
            // re-announced whenever it changes.
            NotifyOfPropertyChange(() => HasFormVMs);
            NotifyOfPropertyChange(() => StdForms);

         }
      }

      public bool HasFormVMs => (_prfContainer?.FormReferences.Count ?? 0) > 0;

      public async Task ShowStandardsView()
      {
         await DeactivateItem();
         PlanEditStandardsViewModel viewModel = _planEditStandardsViewModelFactory.Invoke();
         // The null-forgiving operator relies on SetPlanDOs having stored the reason first.
         viewModel.SetContext(_reasonDo!);

         ActiveItem = viewModel;
         ActiveItemIndex = (int)Indizes.Standard;
      }

      public async Task ShowPlanReasonView()
      {
         await DeactivateItem();
         var vm = _planEditReasonViewModelFactory.Invoke();
         await vm.SetContext(_reasonDo!);
         // Copies the reason page's list now; the handler below keeps it in step with later
         // changes, and DeactivateItem removes that handler again.
         StdForms = vm.StdForms ?? [];
         vm.PropertyChanged += _planEditReasonViewModel_PropertyChanged;

         ActiveItem = vm;
         ActiveItemIndex = (int)Indizes.Reason;
      }

      public async Task ShowPlanInterventionsView()
      {
         await DeactivateItem();
         var ci = _planEditPlanTasksViewModelFactory.Invoke();
         ci.SetContext(_reasonDo!, _tasksDo!, _groupsDo!);

         ActiveItem = ci;
         ActiveItemIndex = (int)Indizes.Tasks;
      }

      public async Task ShowPlanFormsView()
      {
         await DeactivateItem();
         var vm = _planFormViewModelFactory.Invoke();
         // ReloadFormContainer is passed as a callback so the forms page can ask for the container
         // to be resolved again and the page rebuilt.
         await vm.Init(_reasonDo!, _prfContainer!, ReloadFormContainer);

         ActiveItem = vm;
         ActiveItemIndex = (int)Indizes.Form;
      }

      public async Task ShowNothing()
      {
         await DeactivateItem();
         ActiveItemIndex = -1;
      }

      public void Commit()
      {
         // Clears the active page before the dialog closes with OK.
         ShowNothing();
         Close(DialogResult.OK);
      }

      public void Cancel()
      {
         Close(DialogResult.Cancel);
      }

      public void Close(object dialogResult)
      {
         // The dialog closes through the host found for this view model; without a host nothing
         // happens.
         var host = DialogHostViewModel.GetCurrent(this);
         host?.TryClose(dialogResult);
      }

      #region overrides

      protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
      {
         // The subscription lasts only while this dialog is active, so HandleAsync runs only
         // during that time.
         _eventAggregator?.Unsubscribe(this);
         return base.OnDeactivateAsync(close, cancellationToken);
      }

      protected override async Task OnActivateAsync(CancellationToken cancellationToken)
      {
         await base.OnActivateAsync(cancellationToken);
         _eventAggregator?.Subscribe(this);
      }

      #endregion

      public async Task SetPlanDOs(PlanReason reasonDo, PlanTasksEditWrapper planTaskDo, PlanTasksGroupsEditWrapper groupsDo)
      {
         _reasonDo = reasonDo;
         _tasksDo = planTaskDo;
         _groupsDo = groupsDo;
         // The container is resolved before the reason page opens, so StdForms and HasFormVMs
         // already reflect it when the page binds.
         PrfContainer = await _planReasonsFormStrategy.Resolve(_reasonDo.Id);

         await ShowPlanReasonView();
      }

      public async Task HandleAsync(PlanEditStandardAddedMessage a)
      {
         await ShowPlanReasonView();
      }

      private async Task DeactivateItem()
      {
         var activeItem = ActiveItem;
         // Detaches the handler first so a reason page that is being closed can no longer
         // overwrite StdForms.
         if (activeItem is PlanEditReasonViewModel vm)
         {
            vm.PropertyChanged -= _planEditReasonViewModel_PropertyChanged;
         }

         DeactivationHelper.Instance.Deactivate(activeItem);
         // Activating null leaves no child active until the caller assigns the next page.
         await ActivateItemAsync(null);
      }

      private void _planEditReasonViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
         if (e.PropertyName == nameof(PlanEditReasonViewModel.StdForms))
         {
            if (sender is PlanEditReasonViewModel vm)
            {
               StdForms = vm.StdForms ?? [];
            }
         }
      }

      private async Task AddStdForm(string stdForm)
      {
         // The list is emptied first, then the old page is closed and a new forms page is built.
         // The form is created only if that page really became active.
         StdForms = [];
         await ShowNothing();
         await ShowPlanFormsView();

         if (ActiveItem is PlanFormViewModel vm)
         {
            await vm.Create(stdForm);
         }
      }

      private async Task ReloadFormContainer()
      {
         // The container is re-resolved before the forms page is rebuilt, so the new page receives
         // the fresh container.
         PrfContainer = await _planReasonsFormStrategy.Resolve(_reasonDo!.Id);
         await ShowPlanFormsView();
      }
   }
}
