// Stand-in for api2: the server messages (cqrs/server).
using System.Reflection;
using System.Text;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Server;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// ServerInfoQuery: a markdown text naming this stand-in, its version and the tenant asked for.
/// RaiseExceptionCommand fails on purpose, so that its error is answered as any failing
/// engine's (011 CQEngineFactoryEngine).
/// </summary>
public sealed class ServerEngine(TenantDbContext context) : Engine(context)
{
    public override Task<ICmdResult> ExecuteAsync(ICmd cmd) => cmd switch
    {
        RaiseExceptionCommand => throw new InvalidOperationException("RaiseExceptionCommand: raised on purpose"),
        _ => base.ExecuteAsync(cmd),
    };

    public override Task<IQueryResult> QueryAsync(IQuery query) => query switch
    {
        ServerInfoQuery q => Task.FromResult<IQueryResult>(q.PackOne(Info())),
        _ => base.QueryAsync(query),
    };

    private string Info()
    {
        var assembly = typeof(ServerEngine).Assembly;
        var version = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                      ?? assembly.GetName().Version?.ToString();
        return new StringBuilder()
            .AppendLine("# Server")
            .AppendLine($"- {assembly.GetName().Name} {version} (stand-in for api2)")
            .AppendLine($"- Tenant {Context.Tenant}")
            .ToString();
    }
}
