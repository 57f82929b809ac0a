/*
 * Tests CQEngineFactoryEngine with stubs: Provider hands out an empty Db context for any
 * principal, Factory gives back the stub Engine for every command but for queries only for
 * CheckIsConnectedQuery, and Engine answers through the two delegates it is built with. The single
 * test checks three paths: a success passes through, a missing engine yields an error result, and
 * an exception thrown inside the engine comes back as a failed result carrying its message.
 */
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Session;

namespace Telbezo.Tests;

public class CqrsEngineTests
{
    private sealed class Db : IDbContext
    {
        public void Dispose()
        {
        }
    }

    private sealed class Provider : IDbContextProvider
    {
        public Task<IDbContext> Resolve(ITelbezoPrincipal? principal) => Task.FromResult<IDbContext>(new Db());
    }

    /// <summary>
    /// Each call runs its delegate at once, so a throwing delegate throws from inside ExecuteAsync
    /// or QueryAsync rather than returning a faulted task.
    /// </summary>
    private sealed class Engine(Func<ICmdResult> onCmd, Func<IQueryResult> onQuery) : IServerEngine
    {
        public Task<ICmdResult> ExecuteAsync(ICmd cmd) => Task.FromResult(onCmd());
        public Task<IQueryResult> QueryAsync(IQuery query) => Task.FromResult(onQuery());
    }

    /// <summary>Has the engine for every command but only for CheckIsConnectedQuery among queries.</summary>
    private sealed class Factory(IServerEngine? engine) : IServerEngineFactory
    {
        public IServerEngine? CreateForCommand<T>(IDbContext context, T cmd) where T : ICmd => engine;
        public IServerEngine? CreateForQuery<T>(IDbContext context, T query) where T : IQuery =>
            query is CheckIsConnectedQuery ? engine : null;
    }

    private sealed class Cmd : ICmd;

    [Fact]
    public async Task FactoryEngine_dispatches_to_the_engine_and_turns_faults_into_error_results()
    {
        // The query delegate packs [true], so UnpackOne of CheckIsConnectedQuery reads that same
        // true back from the answer.
        var ok = new CQEngineFactoryEngine(new Provider(), new Factory(new Engine(
            CommandResult.CreateSuccess,
            () => MessageContainer.Pack([true]))));
        Assert.True((await ok.ExecuteAsync(new Cmd())).IsSuccess);
        var answer = await ok.QueryAsync(new CheckIsConnectedQuery());
        Assert.True(new CheckIsConnectedQuery().UnpackOne(answer));

        // No engine for the query type.
        var none = await ok.QueryAsync(new SetDisconnectedQuery());
        Assert.False(none.IsSuccess);
        Assert.Equal("No engine", none.ErrorMessage);
        // With no engine the command path also fails; its message is "No Engine" with a capital E,
        // unlike the query path's "No engine".
        Assert.Equal("No Engine", (await new CQEngineFactoryEngine(new Provider(), new Factory(null)).ExecuteAsync(new Cmd())).ErrorMessage);

        // Exceptions inside the engine come back as error results.
        var failing = new CQEngineFactoryEngine(new Provider(), new Factory(new Engine(
            () => throw new InvalidOperationException("boom"),
            () => throw new InvalidOperationException("bang"))));
        var cmdResult = await failing.ExecuteAsync(new Cmd());
        var qryResult = await failing.QueryAsync(new CheckIsConnectedQuery());
        Assert.False(cmdResult.IsSuccess);
        // Contains rather than Equal: the error message may carry more than the exception text.
        Assert.Contains("boom", cmdResult.ErrorMessage);
        Assert.False(qryResult.IsSuccess);
        Assert.Contains("bang", qryResult.ErrorMessage);
    }
}
