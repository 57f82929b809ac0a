/*
 * Supplies the care module's navigation entries for a session level. GetItems first awaits three
 * permission checks and, for restricted sessions, a label-name query, then passes the results to a
 * lazy iterator that yields NavItemForDisplays entries grouped by permission. Entries hold
 * factories rather than view models, so a view is created only when its entry is opened. A few
 * entries go through helper methods that create a view model and preset it before returning it.
 */
using System.Runtime.CompilerServices;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Infrastructure.History;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Care.Engagements;
using Telbezo.Module.Care.RNoteForms;
using Telbezo.Module.Care.Wunde;

namespace Telbezo.Module.Care;

public class NavigationItemFillerCare : INavItemProvider
{
    /// <summary>
    /// Answers the permission checks that decide which entry groups GetItems yields.
    /// </summary>
    private readonly IContextPolicyClient _policyClient;
    private readonly ICmdQryEngine _cmdQryEngine;

    /// <summary>
    /// Each Func field is a view model factory; entries invoke it when opened instead of holding
    /// one shared instance.
    /// </summary>
    private readonly Func<IXReportingViewModel> _xReportingViewModel;

    private readonly Func<SigningViewModel> _signingViewModel;
    private readonly Func<TaskTableViewModel> _taskTableViewModel;

    private readonly Func<PlanViewModel> _planViewModel;

    private readonly Func<DocumentationDossierViewModel> _documentationDossierViewModel;

    private readonly Func<SubjectTextHistoryViewModel> _subjectTextHistoryViewModel;

    private readonly Func<StandardForCurrentViewModel> _standardForCurrentViewModel;
    private readonly Func<StandardTasksViewModel> _standardTasksViewModel;
    private readonly Func<LoadStandardsViewModel> _loadStandardsViewModel;

    private readonly Func<MyEngagementsViewModel> _myEngagementsViewModel;

    private readonly Func<SubjectWundenViewModel> _wundenViewModel;
    private readonly Func<OrderedEngagementsViewModel> _orderedEngagementsViewModel;
    private readonly Func<EngagementsQueryViewModel> _engagementsQueryViewModel;
    private readonly Func<RNoteFormsViewModel> _rNoteFormsViewModel;

    public NavigationItemFillerCare(IContextPolicyClient policyClient,
        ICmdQryEngine cmdQryEngine,
        Func<IXReportingViewModel> xReportingViewModel,
        Func<SigningViewModel> signingViewModel,
        Func<TaskTableViewModel> taskTableViewModel,
        Func<PlanViewModel> planViewModel,
        Func<DocumentationDossierViewModel> documentationDossierViewModel,
        Func<SubjectTextHistoryViewModel> subjectTextHistoryViewModel,
        Func<StandardForCurrentViewModel> standardForCurrentViewModel,
        Func<StandardTasksViewModel> standardTasksViewModel,
        Func<LoadStandardsViewModel> loadStandardsViewModel,
        Func<MyEngagementsViewModel> myEngagementsViewModel,
        Func<SubjectWundenViewModel> wundenViewModel,
        Func<OrderedEngagementsViewModel> orderedEngagementsViewModel,
        Func<EngagementsQueryViewModel> engagementsQueryViewModel,
        Func<RNoteFormsViewModel> rNoteFormsViewModel
    )
    {
        _policyClient = policyClient;
        _cmdQryEngine = cmdQryEngine;
        _xReportingViewModel = xReportingViewModel;
        _signingViewModel = signingViewModel;
        _taskTableViewModel = taskTableViewModel;
        _planViewModel = planViewModel;
        _documentationDossierViewModel = documentationDossierViewModel;
        _subjectTextHistoryViewModel = subjectTextHistoryViewModel;

        _standardForCurrentViewModel = standardForCurrentViewModel;
        _standardTasksViewModel = standardTasksViewModel;
        _loadStandardsViewModel = loadStandardsViewModel;
        _myEngagementsViewModel = myEngagementsViewModel;
        _wundenViewModel = wundenViewModel;
        _orderedEngagementsViewModel = orderedEngagementsViewModel;
        _engagementsQueryViewModel = engagementsQueryViewModel;
        _rNoteFormsViewModel = rNoteFormsViewModel;
    }

    /// <summary>
    /// Permissions and labels are awaited here because the iterator below cannot await; the
    /// returned sequence is not built until the caller enumerates it.
    /// </summary>
    public async Task<IEnumerable<INavItem>> GetItems(SessionLevel level)
    {
        var seeHidden = await _policyClient.HasPermission(Permissions.LoadStammdata);
        var signCare = await _policyClient.HasPermission(Permissions.SignCare);
        var planCare = await _policyClient.HasPermission(Permissions.PlanCare);

        // Label names are queried only when the level is exactly LoggedInRestricted; any other
        // level gets an empty array, so no per-label dossier entries appear.
        var labels = level != SessionLevel.LoggedInRestricted
            ? []
            : await _cmdQryEngine.QueryEx(new GetLabelNames
            {
                LabelType = 3,
                Category = "Label"
            });

        return GetItems_internal(level, signCare, planCare, seeHidden, labels);
    }

    private IEnumerable<INavItem> GetItems_internal(
        SessionLevel level,
        bool signCare,
        bool planCare,
        bool seeHidden,
        string[] labels
    )
    {
        // Levels below LoggedInAsUser1, or at LoggedInAsUser6 and above, get no entries at all,
        // not even the admin entries at the end.
        if (level < SessionLevel.LoggedInAsUser1 || level >= SessionLevel.LoggedInAsUser6)
        {
            yield break;
        }

        // Care execution entries, the dossier with its label sub-entries, printing and the client
        // and employee history views all require the SignCare permission.
        if (signCare)
        {
            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupCare, "Durchführung", "Aufträge"),
                () => _signingViewModel()
                , -999
            );

            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupCare, "Planung", "Planung"),
                _planViewModel,
                1
            );

            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupCare, "Durchführung", "Übersicht"),
                _taskTableViewModel,
                3
            );

            (NavUri, Func<object>)[] wundenItems =
            [
                (new(NavType.Navigation, NavScope.GroupCare, "Durchführung", "Wunden"), _wundenViewModel)
            ];
            // The wound view uses the overload that takes an array of (NavUri, factory) pairs,
            // here holding a single pair.
            yield return new NavItemForDisplays(wundenItems, 4);


            (NavUri, Func<object>)[] dossierItems =
            [
                (new(NavType.Navigation, NavScope.GroupCare, "Durchführung", "Dossier"),
                    _documentationDossierViewModel)
            ];
            // Labels containing '#' are dropped and duplicates removed; for example ["A", "A",
            // "x#1", "B"] leaves A and B, giving sub-entries Dossier/A and Dossier/B after the
            // plain Dossier entry.
            labels = labels.Where(x => !x.Contains('#')).Distinct().ToArray();
            if (labels.Any())
            {
                // Each lambda captures its own label, so opening Dossier/A calls
                // OpenLabelTab("A").
                var tail = labels.Select(x =>
                    (new NavUri(NavType.Navigation, NavScope.GroupCare, "Durchführung", $"Dossier/{x}")
                        , (Func<object>)(() => OpenLabelTab(x))));
                dossierItems = dossierItems.Union(tail).ToArray();
            }

            yield return new NavItemForDisplays(dossierItems, 5);

            // Printing opens the reporting view set to the care print domain and carries IconValue
            // "d".
            var print
                = new NavItemForDisplays(
                    new NavUri(NavType.Navigation, NavScope.GroupCare, "Sonstiges", "Drucken"),
                    () => OpenXReportingTab("xReportdomain_PrintCare"),
                    10
                )
                {
                    IconValue = "d"
                };
            yield return print;


            // One history view serves both clients and employees; the key passed to Initialize
            // selects which, and these entries sit in the client and employee groups rather than
            // the care group.
            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupClient, "Dokumentation", "Verlauf"),
                () => OpenSubjectTextHistoryTab("current_client"),
                4
            );
            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupEmployee, "Mitarbeiter", "Verlauf"),
                () => OpenSubjectTextHistoryTab("current_employee"),
                4
            );
        }

        // Standard reasons and tasks under Planning require PlanCare.
        if (planCare)
        {
            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupPlanning, "Standards", "Begründungen"),
                _standardForCurrentViewModel,
                20
            );

            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupPlanning, "Standards", "Maßnahmen"),
                _standardTasksViewModel,
                20
            );
        }

        // The Load entry for standards appears only with the LoadStammdata permission.
        if (seeHidden)
        {
            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupPlanning, "Standards", "Load"),
                _loadStandardsViewModel,
                0
            );
        }

        // A second SignCare check adds the "Meine KlientInnen" entry after the planning entries in
        // the yielded order.
        if (signCare)
        {
            yield return new NavItemForDisplays(
                new NavUri(NavType.Navigation, NavScope.GroupCare, "Durchführung", "Meine KlientInnen"),
                _myEngagementsViewModel,
                9
            );
        }

        // The two care-admin entries are yielded for every level in range, independent of any
        // permission checked here.
        yield return new NavItemForDisplays(
            new NavUri(NavType.Navigation, NavScope.GroupCareAdmin, "Arbeit", "Zuordnung"),
            _orderedEngagementsViewModel,
            1
        );

        yield return new NavItemForDisplays(
            new NavUri(NavType.Navigation, NavScope.GroupCareAdmin, "Arbeit", "Auswerten"),
            _engagementsQueryViewModel,
            10
        );
    }

    /// <summary>
    /// Creates a dossier view model preset to the "gekennzeichnete Berichte" mode for the given
    /// label over the "Alles" interval; each Dossier/label entry calls it.
    /// </summary>
    private object OpenLabelTab(string label)
    {
        var x = _documentationDossierViewModel();
        x.SelectedLabel = label;
        x.SelectedMode = "gekennzeichnete Berichte";
        x.SelectedInterval = "Alles";
        return x;
    }

    /// <summary>
    /// Returns null when the factory is null; otherwise sets the reporting domain before the view
    /// is returned.
    /// </summary>
    private IXReportingViewModel OpenXReportingTab(string domain)
    {
        var x = _xReportingViewModel?.Invoke();
        x?.SetDomain(domain);
        return x;
    }

    /// <summary>
    /// Same null handling as OpenXReportingTab; the key is passed to Initialize to pick whose
    /// history is shown.
    /// </summary>
    private SubjectTextHistoryViewModel OpenSubjectTextHistoryTab(string key)
    {
        var x = _subjectTextHistoryViewModel?.Invoke();
        x?.Initialize(key);
        return x;
    }
}
