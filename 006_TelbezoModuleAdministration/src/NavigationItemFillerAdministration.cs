/*
 * Supplies the administration module's navigation entries for a session level, filtered by the
 * user's permissions. `GetItems` awaits three permission checks first. A lazy iterator then yields
 * entries only for levels from `Client` up to, but not including, `Administration`. View models
 * and create strategies are kept as factories and handed to the items or called inside action
 * lambdas. The notes observer factory is different: it is called while the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Common.Session;
using Telbezo.Data.Services;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Notes;
using Telbezo.Infrastructure.Session;
using Telbezo.Module.Administration.Kpv;
using Telbezo.Module.Administration.Stammdaten;

namespace Telbezo.Module.Administration
{
    public class NavigationItemFillerAdministration : INavItemProvider
    {
        private readonly IContextPolicyClient _policyClient;
        /// <summary>
        /// None of the factory fields is called in the constructor.
        /// </summary>
        private readonly Func<MasterdataClientViewModel> _masterdataClientViewModel;
        private readonly Func<MasterdataEmployeeViewModel> _masterdataEmployeeViewModel;
        private readonly Func<GroupsGridViewModel> _groupsGridViewModel;

        private readonly Func<ContributionsViewModel> _contributionsViewModel;
        /// <summary>
        /// Both strategy fields have the same type, so only the constructor parameter order decides
        /// which one creates clients and which creates employees.
        /// </summary>
        private readonly Func<ICreateSubjectStrategy> _createClientStrategy;
        private readonly Func<ICreateSubjectStrategy> _createEmployeeStratgegy;
        private readonly Func<INavigationFacade> _navigationFacade;
        private readonly Func<Labels.LabelsViewModel> _labelsViewModel;
        private readonly Func<MyNotesViewModel> _notesViewModel;
        private readonly Func<NewNotesObserver> _newNotesObserverFactory;

        public NavigationItemFillerAdministration(IContextPolicyClient policyClient,
            Func<MasterdataClientViewModel> masterdataClientViewModel,
            Func<MasterdataEmployeeViewModel> masterdataEmployeeViewModel,
            Func<GroupsGridViewModel> groupsGridViewModel,
            Func<ContributionsViewModel> contributionsViewModel,
            Func<ICreateSubjectStrategy> createClientStrategy,
            Func<ICreateSubjectStrategy> createEmployeeStratgegy,
            Func<INavigationFacade> navigationFacade,
            Func<Labels.LabelsViewModel> labelsViewModel,
            Func<MyNotesViewModel> notesViewModel,
            Func<NewNotesObserver> newNotesObserverFactory)
        {
            _policyClient = policyClient;
            _masterdataClientViewModel = masterdataClientViewModel;
            _masterdataEmployeeViewModel = masterdataEmployeeViewModel;
            _groupsGridViewModel = groupsGridViewModel;

            _contributionsViewModel = contributionsViewModel;
            _createClientStrategy = createClientStrategy;
            _createEmployeeStratgegy = createEmployeeStratgegy;
            _navigationFacade = navigationFacade;
            _labelsViewModel = labelsViewModel;
            _notesViewModel = notesViewModel;
            _newNotesObserverFactory = newNotesObserverFactory;
        }

        public async Task<IEnumerable<INavItem>> GetItems(SessionLevel level)
        {
            // All three checks are awaited before iterating because the iterator itself cannot
            // await. They run even for levels that yield nothing.
            bool seeVmgr = await _policyClient.HasPermission(Permissions.SeeVmgr);
            bool seeCare = await _policyClient.HasPermission(Permissions.SeeCare);
            bool modifySubject = await _policyClient.HasPermission(Permissions.ModifySubject);
            // The sequence is lazy. Nothing is built until it is enumerated, and each enumeration
            // creates new items and calls the notes observer factory again.
            return GetItems_internal(level, modifySubject, seeVmgr, seeCare);
        }

        private IEnumerable<INavItem> GetItems_internal(SessionLevel level, bool editSubject, bool seeVmgr, bool seeCare)
        {
            // The range test relies on the order of the `SessionLevel` values. A level outside it
            // yields an empty sequence.
            if(level >= SessionLevel.Client && level < SessionLevel.Administration)
            {
                if (editSubject)
                {
                    // `ModifySubject` gates the client and employee screens, both create actions
                    // and the group screens.
                    yield return new NavItemForDisplays(new NavUri(NavType.Main, NavScope.Clients, "Klienten", "Klienten"), _masterdataClientViewModel, -99);

                    if (seeCare)
                    {
                        // `SeeCare` adds a second entry for the same client view model factory
                        // under the `Masterdata` scope.
                        yield return new NavItemForDisplays(new NavUri(NavType.Main, NavScope.Masterdata, "Sonstiges", "Stammdaten"), _masterdataClientViewModel, 10);
                    }

                    yield return new NavItemForAction(new NavUri(NavType.Main, NavScope.Clients, "Klienten", "anlegen"), async () => 
                    {
                        // The client screen is made current before `Create` runs.
                        _navigationFacade().CurrentUri = new NavUri(NavType.Main, NavScope.Clients, "Klienten", "Klienten");
                        await _createClientStrategy().Create(true, true);
                    }, null, -98);

                    yield return new NavItemForDisplays(new NavUri(NavType.Main, NavScope.Clients, "Mitarbeiter", "Mitarbeiter"), _masterdataEmployeeViewModel, -99);

                    yield return new NavItemForAction(new NavUri(NavType.Main, NavScope.Clients, "Mitarbeiter", "anlegen"), async () =>
                    {
                        // Likewise, the employee screen is made current before its `Create` runs.
                        _navigationFacade().CurrentUri = new NavUri(NavType.Main, NavScope.Clients, "Mitarbeiter", "Mitarbeiter");
                        await _createEmployeeStratgegy().Create(true, true);
                    }, null, -98);

                    // The same groups factory is offered under two scopes.
                    yield return new NavItemForDisplays(new NavUri(NavType.Main, NavScope.Clients, "Klienten", "Gruppen"), _groupsGridViewModel, 1);
                    yield return new NavItemForDisplays(new NavUri(NavType.Main, NavScope.Work, "Arbeit", "Gruppen"), _groupsGridViewModel, 2);
                }

                if (seeVmgr)
                {
                    // `SeeVmgr` is checked independently of `ModifySubject`.
                    yield return new NavItemForDisplays(new NavUri(NavType.Main, NavScope.Clients, "Klienten", "Pflegebeitrag"), _contributionsViewModel, -99);
                }

                // Both label entries share one factory. Each one sets `SelectedLabelType` on the
                // instance it receives, to "Klienten" here and "Berichte" below.
                yield return new NavItemForDisplays(new NavUri(NavType.Main, NavScope.General, "Allgemein", "Klienten-Labels"), () =>
                {
                    var labelsViewModel = _labelsViewModel();
                    labelsViewModel.SelectedLabelType = "Klienten";
                    return labelsViewModel;
                }, -99);

                yield return new NavItemForDisplays(new NavUri(NavType.Main, NavScope.General, "Allgemein", "Berichts-Labels"), () =>
                {
                    var labelsViewModel = _labelsViewModel();
                    labelsViewModel.SelectedLabelType = "Berichte";
                    return labelsViewModel;
                }, -99);

                // The observer is created during enumeration and its result is discarded. The
                // null-conditional call skips a missing factory.
                _newNotesObserverFactory?.Invoke();

                // The notes entry is yielded for every permission combination within the level
                // range.
                yield return new NavItemForDisplays(NewNotesObserver.NotesNavUri, _notesViewModel, 999);
            }
        }
    }
}
