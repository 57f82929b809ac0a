// Stand-in for api2: POST /api2/cmdqry/query and /api2/cmdqry/execute as 030 CmdQryHttpClient speaks them.
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Microsoft.AspNetCore.Http;
using Telbezo.Data.Cqrs;
using Api2.Engines;
using Api2.Store;

namespace Api2;

/// <summary>
/// The body is the bytes of a protobuf Any holding the command or query. A query is answered by
/// a MessageContainer, a command by a CommandResult, both with status 200 also for errors; the
/// message is handed to 011 CQEngineFactoryEngine, which opens the store of the user's tenant and
/// asks the factory for the engine of the message.
/// </summary>
public static class CmdQryEndpoints
{
    public static async Task<IResult> Query(HttpContext context, TenantDbContextProvider provider, EngineFactory factory)
    {
        var message = await Read(context);
        var result = message is IQuery query
            ? await Engine(context, provider, factory).QueryAsync(query)
            : MessageContainer.CreateError("No engine");
        var container = result as MessageContainer ?? MessageContainer.CreateError(result.ErrorMessage);
        return Results.Bytes(container.ToByteArray(), "application/octet-stream");
    }

    public static async Task<IResult> Execute(HttpContext context, TenantDbContextProvider provider, EngineFactory factory)
    {
        var message = await Read(context);
        var result = message is ICmd cmd
            ? await Engine(context, provider, factory).ExecuteAsync(cmd)
            : CommandResult.CreateError("No Engine");
        var commandResult = result as CommandResult ?? (result.IsSuccess ? CommandResult.CreateSuccess() : CommandResult.CreateError(result.ErrorMessage));
        return Results.Bytes(commandResult.ToByteArray(), "application/octet-stream");
    }

    private static CQEngineFactoryEngine Engine(HttpContext context, TenantDbContextProvider provider, EngineFactory factory) =>
        new(provider, new RequestAuthenticationContext(context), factory);

    private static async Task<IMessage?> Read(HttpContext context)
    {
        using var body = new MemoryStream();
        await context.Request.Body.CopyToAsync(body);
        return MessageTypes.Unpack(Any.Parser.ParseFrom(body.ToArray()));
    }
}
