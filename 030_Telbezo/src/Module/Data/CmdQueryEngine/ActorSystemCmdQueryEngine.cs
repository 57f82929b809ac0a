/*
 * Forwards each command and query to the actor system together with the authentication context
 * given at construction, returning the actor system's task as is.
 */
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;

namespace Telbezo.Module.Data.CmdQueryEngine;

public class ActorSystemCmdQueryEngine(CmdQueryActorSystem actorSystem, IAuthenticationContext authCtx) : ICmdQryEngine
{
    private CmdQueryActorSystem _actorSystem = actorSystem;
    private IAuthenticationContext _authCtx = authCtx;

    public Task<ICmdResult> ExecuteAsync(ICmd cmd)
    {
        return _actorSystem.ExecuteAsync(_authCtx, cmd);
    }

    public Task<IQueryResult> QueryAsync(IQuery query)
    {
        return _actorSystem.QueryAsync(_authCtx, query);
    }
}
