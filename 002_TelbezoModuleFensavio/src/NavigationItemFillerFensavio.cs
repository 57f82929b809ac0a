/*
 * Builds the Fensavio navigation entries for a session level, adding each group only when the
 * policy client grants its permission. Each entry pairs a NavUri (navigation type, scope, group
 * title, item title) with a view-model factory and a number. The view models are passed as Func
 * factories, not as instances. The three permission checks are awaited one after another and are
 * independent of each other.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Common.Session;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;
using Telbezo.Module.Care.Code;
using Telbezo.Module.Fensavio.DataEntryReports;
using Telbezo.Module.Fensavio.Vodamep;
using Telbezo.Module.Fensavio.Vodamep.MKKP;

namespace Telbezo.Module.Fensavio;

/// <summary>
/// The Fensavio pages for the logged-in levels (as the care module): the own service points with
/// care permission, the service, keyword and data-entry reports, the client's service report and the
/// standard tasks with their codes with coordination permission, Vodamep and the log book with admin
/// permission.
/// </summary>
public class NavigationItemFillerFensavio(
    IContextPolicyClient policyClient,
    Func<LVCodeMySummaryViewModel> lvCodeMySummaryViewModel,
    Func<LVReportForPeriodViewModel> lvReportForPeriodViewModel,
    Func<KeywordForPeriodViewModel> keywordForPeriodViewModel,
    Func<LVReportViewModel> lvReportViewModel,
    Func<DataEntryReportForPeriodViewModel> dataEntryReportForPeriodViewModel,
    Func<StandardTaskAndLVViewModel> standardTaskAndLVViewModel,
    Func<VodamepViewModel> vodamepViewModel,
    Func<EditLogBookViewModel> editLogBookViewModel) : INavItemProvider
{
    public async Task<IEnumerable<INavItem>> GetItems(SessionLevel level)
    {
        var items = new List<INavItem>();
        // The lower bound is inclusive and the upper bound exclusive: LoggedInAsUser1 gets
        // entries, but LoggedInAsUser6 and anything below LoggedInAsUser1 get an empty list
        // without any permission check.
        if (level < SessionLevel.LoggedInAsUser1 || level >= SessionLevel.LoggedInAsUser6)
            return items;

        // ViewCare alone adds only the personal service-points page.
        if (await policyClient.HasPermission(Permissions.ViewCare))
            items.Add(new NavItemForDisplays(new NavUri(NavType.Navigation, NavScope.Personal, "Leistungen", "Meine Leistungspunkte"), lvCodeMySummaryViewModel, 20));

        // SeeVmgr adds five pages across four scopes. The three Auswertungen reports carry 20, 21
        // and 22, and the client page and the planning page both carry 20.
        if (await policyClient.HasPermission(Permissions.SeeVmgr))
        {
            items.Add(new NavItemForDisplays(new NavUri(NavType.Navigation, NavScope.GroupCareAdmin, "Auswertungen", "Leistungspunkte"), lvReportForPeriodViewModel, 20));
            items.Add(new NavItemForDisplays(new NavUri(NavType.Navigation, NavScope.GroupCareAdmin, "Auswertungen", "Stichworte"), keywordForPeriodViewModel, 21));
            items.Add(new NavItemForDisplays(new NavUri(NavType.Navigation, NavScope.GroupCareAdmin, "Auswertungen", "Datenerfassung"), dataEntryReportForPeriodViewModel, 22));
            // This entry is in the client scope, matching LVReportViewModel, which narrows the
            // period report to the current client.
            items.Add(new NavItemForDisplays(new NavUri(NavType.Navigation, NavScope.GroupClient, "Dokumentation", "Leistungspunkte"), lvReportViewModel, 20));
            items.Add(new NavItemForDisplays(new NavUri(NavType.Navigation, NavScope.GroupPlanning, "Standards", "Leistungen"), standardTaskAndLVViewModel, 20));
        }

        // Admin pages use NavType.Page rather than Navigation, sit under the "Fensavio" group of
        // the Admin scope and carry 0.
        if (await policyClient.HasPermission(Permissions.Admin))
        {
            items.Add(new NavItemForDisplays(new NavUri(NavType.Page, NavScope.Admin, "Fensavio", "Vodamep"), vodamepViewModel, 0));
            items.Add(new NavItemForDisplays(new NavUri(NavType.Page, NavScope.Admin, "Fensavio", "Fahrtenbuch"), editLogBookViewModel, 0));
        }

        // Since the checks do not exclude each other, a user with all three permissions gets 1 + 5
        // + 2 = 8 entries, and a user with none gets an empty list.
        return items;
    }
}
