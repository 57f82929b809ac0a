using System.Threading.Tasks;
using Telbezo.Common.Session;

namespace Telbezo.Data.Cqrs
{
    /// <summary>
    /// Executes one kind of command or query against a database context.
    /// </summary>
    public interface IServerEngine : ICmdQryEngine
    {
    }

    /// <summary>
    /// Picks the engine for a command or query type; null when no engine handles it.
    /// </summary>
    public interface IServerEngineFactory
    {
        IServerEngine? CreateForCommand<T>(IDbContext context, T cmd) where T : ICmd;

        IServerEngine? CreateForQuery<T>(IDbContext context, T query) where T : IQuery;
    }

    /// <summary>
    /// A connection to the data of one tenant; disposing it closes the connection.
    /// </summary>
    public interface IDbContext : System.IDisposable
    {
    }

    /// <summary>
    /// Opens the database context for a principal; a null principal asks for the default context.
    /// </summary>
    public interface IDbContextProvider
    {
        Task<IDbContext> Resolve(ITelbezoPrincipal? principal);
    }
}
