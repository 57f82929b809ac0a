/*
 * Edits one plan reason in a modal OK/Cancel dialog and saves or discards the result through the
 * caller's unit of work. Edit loads the reason, and InitInterventions makes sure the reason is
 * linked to a plan-tasks record. Edit then loads or creates the subject's task groups and binds
 * all three objects to a fresh view model. Every new or changed object is staged in uow.DoE. Only
 * an Ok result applies the edit strategies and commits; any other outcome rolls the staged changes
 * back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Edit;
using Telbezo.Data.DM;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Care
{
    public class PlanEditStrategy
    {
        private readonly ISystemClock _systemClock;
        private readonly IDialogManager _dialogManager;
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;
        /// <summary>
        /// Called once per Edit, so each dialog gets its own view model.
        /// </summary>
        private readonly Func<PlanEditViewModel> _planEditViewModelFactory;
        private readonly DataCollectorStandardsInitializer _dataCollectorStandardsInitializer;
        private readonly IUnitOfWorkManager _uoWManager;

        public PlanEditStrategy(
            IDialogManager dialogManager,
            IUnitOfWorkManager uoWManager,
            IInformationProviderFactory informationProviderFactory,
            Func<PlanEditViewModel> planEditViewModelFactory,
            DataCollectorStandardsInitializer dataCollectorStandardsInitializer,
            ISystemClock systemClock)
        {
            _systemClock = systemClock;
            _dialogManager = dialogManager;
            _subjectNameProvider = informationProviderFactory?.OfName();
            _planEditViewModelFactory = planEditViewModelFactory;
            _dataCollectorStandardsInitializer = dataCollectorStandardsInitializer;
            _uoWManager = uoWManager;
        }

        public async Task Edit(IUnitOfWork uow, Uid planReasonId)
        {
            var planReason = await uow.DoE.GetDataObjectRepository<PlanReason>().GetDataObjectById(planReasonId);
            // This call runs before the try block, so an exception here reaches the caller without
            // being logged and without a rollback.
            var planTasks = await InitInterventions(uow, planReason);

            var result = DialogResult.Unknown;

            try
            {
                var vm = _planEditViewModelFactory();

                // A null text becomes an empty string. The same tidy step runs again after Ok, so
                // the saved text is tidied as well.
                planReason.Text = MarkdownScanner.Tidy(planReason.Text) ?? string.Empty;

                var planTasksEditStrategy = new PlanTasksEditStrategy(planTasks, _systemClock, Common.Interval.TimingContext.Default);

                if (planTasksEditStrategy.DataObject.PlanReasonId != planReason.Id)
                {
                    planTasksEditStrategy.DataObject.PlanReasonId = planReason.Id;
                }

                // Passes one (StandardTaskId, DataCollection) pair per task, with setValue true,
                // before the tasks are shown in the dialog.
                await _dataCollectorStandardsInitializer.Initialize(
                        planTasksEditStrategy.DataObject.Tasks.Select(x => (x.Definition.StandardTaskId, x.DataCollection)),
                        setValue: true);

                // Task groups are keyed by subject, not by plan reason. If the subject has none
                // yet, a new record is staged, and it is saved only when the dialog ends with Ok.
                var planTasksGroups = await uow.DoE.GetDataObjectRepository<PlanTasksGroups>().GetDataObject(planReason.SubjectId);
                if (planTasksGroups == null)
                {
                    planTasksGroups = new PlanTasksGroups
                    {
                        Id = Uid.NewGuid(),
                        SubjectId = planReason.SubjectId
                    };
                    uow.DoE.AddEntity(planTasksGroups);
                }

                var groupsEditStrategy = new PlanTasksGroupEditStrategy(uow, _uoWManager.DoA, planTasksGroups, _systemClock.LdToday(), Common.Interval.TimingContext.Default);

                await vm.SetPlanDOs(planReason, planTasksEditStrategy.DataObject, groupsEditStrategy.DataObject);

                var subjectName = await _subjectNameProvider.GetAsync(planReason.SubjectId);
                var title = planReason.GetTitle();
                ( (Caliburn.Micro.Screen)vm ).DisplayName = string.IsNullOrEmpty(title) ? subjectName : subjectName + " - " + title;

                result = await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, ( (Caliburn.Micro.Screen)vm ).DisplayName, DialogResult.Ok, DialogResult.Cancel);

                // The edit strategies write their changes back only here, after Ok and before the
                // commit below.
                if (result == DialogResult.Ok)
                {
                    planTasksEditStrategy.ApplyChanges();
                    await groupsEditStrategy.CheckAndApplyChanges();
                    planReason.Text = MarkdownScanner.Tidy(planReason.Text) ?? string.Empty;
                }
            }
            catch (Exception e)
            {
                // Any failure while preparing or showing the dialog is logged and swallowed.
                // Setting the result to Unknown makes the code below roll back.
                this.Log().Error(e);
                result = DialogResult.Unknown;
            }

            if (result == DialogResult.Ok)
            {
                try
                {
                    await uow.DoE.CommitAsync();
                }
                catch (Exception e)
                {
                    // A failed commit is logged and rethrown, so the caller learns that nothing was
                    // saved.
                    this.Log().Error(e);
                    throw;
                }
            }
            else
            {
                // Cancel, Unknown and any other non-Ok result all discard everything staged in
                // this unit of work, including the records created above.
                uow.DoE.Rollback();
            }
        }

        /// <summary>
        /// Uses the first id in planReason.Tasks or, if the list is empty, an id derived from the
        /// reason id by ToBaseID. If no record has that id, a new one is staged with today as From.
        /// The id is added to planReason.Tasks once, and the record's PlanReasonId is set to the
        /// reason and applied when it differs.
        /// </summary>
        private async Task<PlanTasks> InitInterventions(IUnitOfWork uow, PlanReason planReason)
        {
            Uid planTasksId;

            if (planReason.Tasks.Any())
            {
                planTasksId = planReason.Tasks.First();
            }
            else
            {
                planTasksId = PlanTasks.ToBaseID(planReason.Id);
            }

            var planTasks = await uow.DoE.GetDataObjectRepository<PlanTasks>().GetDataObjectById(planTasksId);
            if (planTasks == null)
            {
                planTasks = new PlanTasks
                {
                    Id = planTasksId,
                    SubjectId = planReason.SubjectId,
                    From = _systemClock.LdToday()
                };
                uow.DoE.AddEntity(planTasks);
            }

            if (planTasks != null)
            {
                if (!planReason.Tasks.Contains(planTasks.Id))
                {
                    planReason.Tasks.Add(planTasks.Id);
                }

                var plansEditStrategy = new PlanTasksEditStrategy(planTasks, _systemClock, Common.Interval.TimingContext.Default);
                if (plansEditStrategy.DataObject.PlanReasonId != planReason.Id)
                {
                    plansEditStrategy.DataObject.PlanReasonId = planReason.Id;
                    plansEditStrategy.ApplyChanges();
                }
            }

            return planTasks;
        }
    }
}
