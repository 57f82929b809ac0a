// Stand-in for api2: the connection messages (cqrs/session).
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// CheckIsConnectedQuery: whoever reaches the engine is connected.
/// </summary>
public sealed class SessionEngine(TenantDbContext context) : Engine(context)
{
    public override Task<IQueryResult> QueryAsync(IQuery query) => query switch
    {
        CheckIsConnectedQuery q => Task.FromResult<IQueryResult>(q.PackOne(true)),
        _ => base.QueryAsync(query),
    };
}
