/*
 * Supplies the navigation entries for the server area: a Server entry and, only when the
 * permission check succeeds, a Mandant entry. The permission is resolved asynchronously first,
 * then the entries come from a lazy iterator. The items receive the view-model factories rather
 * than view-model instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Autofac;
using Telbezo.Common.Session;
using Telbezo.Infrastructure.Navigation;
using Telbezo.Infrastructure.Session;

namespace Telbezo.Module.Security;

[ExcludeFromCodeCoverage]
public class NavigationItemFillerLogin : INavItemProvider
{
    private readonly IContextPolicyClient _policyClient;

    private readonly Func<ServerInfoViewModel> _serverInfoViewModel;

    private readonly Func<BranchViewModel> _branchViewModel;

    public NavigationItemFillerLogin(IContextPolicyClient policyClient, Func<ServerInfoViewModel> serverInfoViewModel, Func<BranchViewModel> branchViewModel)
    {
        _policyClient = policyClient;
        _serverInfoViewModel = serverInfoViewModel;
        _branchViewModel = branchViewModel;
    }

    public async Task<IEnumerable<INavItem>> GetItems(SessionLevel level)
    {
        // (1L << 36) - 1 sets the lowest 36 bits, giving 2^36 - 1 = 68719476735, which is cast to
        // Permissions and passed as one value.
        bool hasAllMandantBasedPermissions = await _policyClient.HasPermission((Enum)(object)(Permissions)((1L << 36) - 1));
        return GetItems_internal(level, hasAllMandantBasedPermissions);
    }

    private IEnumerable<INavItem> GetItems_internal(SessionLevel level, bool showMandant)
    {
        // Entries appear only from the Server level up to, but not including, Inactivity; any
        // other level yields nothing.
        if (level >= SessionLevel.Server && level < SessionLevel.Inactivity)
        {
            yield return new NavItemForDisplays(new NavUri(NavType.Root, NavScope.Item, "Server", "Server"), _serverInfoViewModel, 0);
            if (showMandant)
            {
                yield return new NavItemForDisplays(new NavUri(NavType.Root, NavScope.Item, "Server", "Mandant"), _branchViewModel, 0);
            }
        }
    }
}
