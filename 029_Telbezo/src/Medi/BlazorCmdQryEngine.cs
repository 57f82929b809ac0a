using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Medi.Persistence;

namespace Telbezo.Medi;

/// <summary>
/// The ICmdQryEngine of the Razor components: runs CmdQueryEngine as the user of the component's
/// authentication state (the cookie user of the request being rendered).
/// </summary>
public class BlazorCmdQryEngine(TdSettings tdSettings, AuthenticationStateProvider authenticationStateProvider,
    IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory, AspListe aspListe) : ICmdQryEngine
{
    private async Task<CmdQueryEngine> Engine()
    {
        var state = await authenticationStateProvider.GetAuthenticationStateAsync();
        return new CmdQueryEngine(tdSettings, state.User, memoryCache, dbContextFactory, aspListe);
    }

    public async Task<ICmdResult> ExecuteAsync(ICmd cmd) => await (await Engine()).ExecuteAsync(cmd);

    public async Task<IQueryResult> QueryAsync(IQuery query) => await (await Engine()).QueryAsync(query);
}
