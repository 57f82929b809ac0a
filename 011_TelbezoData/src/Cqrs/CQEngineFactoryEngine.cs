namespace Telbezo.Data.Cqrs;

using Telbezo.Common;
using Telbezo.Common.Session;

/// <summary>
/// Engine provider based on EngineFactory
/// </summary>
public class CQEngineFactoryEngine : ICmdQryEngine
{
    private readonly IDbContextProvider? _dbContextProvider;
    private readonly IDbContext? _dbContext;
    private readonly IServerEngineFactory _factory;
    private readonly IAuthenticationContext? _authContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="CQEngineFactoryEngine"/> class.
    /// </summary>
    /// <param name="dbContextProvider">The database context provider.</param>
    /// <param name="factory">The engine factory.</param>
    public CQEngineFactoryEngine(IDbContextProvider? dbContextProvider, IServerEngineFactory factory)
    {
        this._dbContextProvider = dbContextProvider;
        this._factory = factory;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CQEngineFactoryEngine"/> class.
    /// </summary>
    /// <param name="dbContext">The database context.</param>
    /// <param name="factory">The engine factory.</param>
    public CQEngineFactoryEngine(IDbContext dbContext, IServerEngineFactory factory)
    {
        this._dbContext = dbContext;
        this._factory = factory;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CQEngineFactoryEngine"/> class.
    /// </summary>
    /// <param name="contextProvider">The database context provider.</param>
    /// <param name="authContext">The authentication context.</param>
    /// <param name="factory">The engine factory.</param>
    public CQEngineFactoryEngine(IDbContextProvider? contextProvider, IAuthenticationContext? authContext, IServerEngineFactory factory)
    {
        this._dbContextProvider = contextProvider;
        this._factory = factory;
        this._authContext = authContext;
    }

    /// <summary>
    /// Executes the command asynchronously.
    /// </summary>
    /// <param name="cmd">The command.</param>
    /// <returns>
    /// The command result.
    /// </returns>
    public async Task<ICmdResult> ExecuteAsync(ICmd cmd)
    {
        // A context given at construction always wins. The provider is consulted only when none
        // was given.
        var context = this._dbContext;
        IDbContext? resolved = null;
        if (context == null)
        {
            // Without an authentication context the provider is asked with a null principal.
            var principal = this._authContext == null ? null : await this._authContext.GetPrincipal();
            // Requires a provider whenever no fixed context was passed in.
            resolved = await this._dbContextProvider!.Resolve<IDbContext>(principal);
            context = resolved;
        }

        // A resolved context lives until the engine has answered.
        using var _ = resolved;

        var engine = this._factory.CreateForCommand<ICmd>(context, cmd);
        if (engine != null)
        {
            // Failures inside the engine are logged with the command type name and returned as an
            // error result, not rethrown.
            try
            {
                return await engine.ExecuteAsync(cmd);
            }
            catch (Exception e)
            {
                this.Log().Error(cmd.GetType().Name + " failed.", e);
                return CommandResult.CreateError(e);
            }
        }

        // The factory had no handler for this command type.
        return CommandResult.CreateError("No Engine");
    }

    /// <summary>
    /// Queries the database asynchronously.
    /// </summary>
    /// <param name="query">The query.</param>
    /// <returns>
    /// The query result.
    /// </returns>
    public async Task<IQueryResult> QueryAsync(IQuery query)
    {
        var context = this._dbContext;
        IDbContext? resolved = null;
        if (context == null)
        {
            var principal = this._authContext == null ? null : await this._authContext.GetPrincipal();
            resolved = await this._dbContextProvider!.Resolve<IDbContext>(principal);
            context = resolved;
            // A missing context is returned as an error result before any engine is created.
            if (context == null)
            {
                return MessageContainer.CreateError("No IDbContext");
            }
        }

        using var _ = resolved;

        var engine = this._factory.CreateForQuery<IQuery>(context, query);
        if (engine == null)
        {
            // The factory had no handler for this query type.
            return MessageContainer.CreateError("No engine");
        }

        try
        {
            return await engine.QueryAsync(query);
        }
        catch (Exception e)
        {
            this.Log().Error(query.GetType().Name + " failed.", e);
            return MessageContainer.CreateError(e);
        }
    }
}
