using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.EntityFrameworkCore;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Medi;
using Telbezo.Medi.Persistence;

namespace Telbezo.Medi;

/// <summary>
/// Creates command/query engines for the current HTTP context from the factory's fields.
/// </summary>
public class HttpContextCmdQryEngineFactory
{
    /// <summary>
    /// Fields are captured once per factory instance; a factory is bound to one HTTP context.
    /// </summary>
    private TdSettings _tdSettings;
    private HttpContext _c;
    private IMemoryCache _memoryCache;
    private IDbContextFactory<AppDbContext> _dbContextFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="HttpContextCmdQryEngineFactory"/> class.
    /// </summary>
    /// <param name="tdSettings">Application settings.</param>
    /// <param name="context">Current HTTP context.</param>
    /// <param name="memoryCache">Memory cache used by the engine.</param>
    /// <param name="dbContextFactory">Factory for application DB contexts.</param>
    public HttpContextCmdQryEngineFactory(TdSettings tdSettings, HttpContext context, IMemoryCache memoryCache, IDbContextFactory<AppDbContext> dbContextFactory)
    {
        _tdSettings = tdSettings;
        _c = context;
        _memoryCache = memoryCache;
        _dbContextFactory = dbContextFactory;

    }

    /// <summary>
    /// Creates a command/query engine instance.
    /// </summary>
    /// <returns>Newly created command/query engine.</returns>
    public Task<ICmdQryEngine> Create()
    {
        // The engine reads the user from the context at call time, so it sees whatever principal
        // the cookie middleware set for this request; AspListe is resolved from request services
        // and so follows that scope's lifetime.
        return Task.FromResult<ICmdQryEngine>(
             new CmdQueryEngine(_tdSettings, _c.User, _memoryCache, _dbContextFactory, _c.RequestServices.GetRequiredService<AspListe>())
         );
    }
}
