namespace Telbezo.Data.Cqrs;

/// <summary>
/// One command or query on its way through a middleware pipeline; Response is set by the
/// engine at the end of the pipeline or by a middleware that answers it itself.
/// </summary>
public interface ICmdQryContext
{
    bool IsSuccess { get; }
}

public class QryContext(IQuery query) : ICmdQryContext
{
    public IQuery Query { get; } = query;
    public IQueryResult? Response { get; set; }
    public bool IsSuccess => Response?.IsSuccess ?? false;
}

public class CmdContext(ICmd cmd) : ICmdQryContext
{
    public ICmd Cmd { get; } = cmd;
    public ICmdResult? Response { get; set; }
    public bool IsSuccess => Response?.IsSuccess ?? false;
}

public delegate Task CmdQryRequestDelegate(ICmdQryContext context);

public interface ICmdQryMiddleware
{
    /// <summary>
    /// Handles the context, calling next to pass it on; a middleware that does not call next
    /// answers the context itself.
    /// </summary>
    Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next);
}

/// <summary>
/// The end of a pipeline: hands the context to an engine and stores its answer.
/// </summary>
public class CmdQryEngineMiddleware(ICmdQryEngine engine) : ICmdQryMiddleware
{
    public async Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
    {
        switch (context)
        {
            case QryContext q:
                q.Response = await engine.QueryAsync(q.Query);
                break;
            case CmdContext c:
                c.Response = await engine.ExecuteAsync(c.Cmd);
                break;
        }

        await next(context);
    }
}

/// <summary>
/// Runs every command and query through the middlewares in the order given.
/// </summary>
public class MiddlewareCmdQryEngine(IEnumerable<ICmdQryMiddleware> middlewares) : ICmdQryEngine
{
    private readonly ICmdQryMiddleware[] _middlewares = middlewares.ToArray();

    public async Task<ICmdResult> ExecuteAsync(ICmd cmd)
    {
        var context = new CmdContext(cmd);
        await Run(context, 0);
        return context.Response ?? CommandResult.CreateError("No Response");
    }

    public async Task<IQueryResult> QueryAsync(IQuery query)
    {
        var context = new QryContext(query);
        await Run(context, 0);
        return context.Response ?? MessageContainer.CreateError("No Response");
    }

    private Task Run(ICmdQryContext context, int index) =>
        index < _middlewares.Length
            ? _middlewares[index].Invoke(context, c => Run(c, index + 1))
            : Task.CompletedTask;
}
