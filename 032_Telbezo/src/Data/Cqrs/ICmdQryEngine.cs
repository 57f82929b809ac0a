/*
 * Contract for running commands and queries asynchronously, each yielding its own result type.
 */
using System.Threading.Tasks;

namespace Telbezo.Data.Cqrs
{
    public interface ICmdQryEngine
    {
        Task<ICmdResult> ExecuteAsync(ICmd cmd);
        Task<IQueryResult> QueryAsync(IQuery query);
    }
}
