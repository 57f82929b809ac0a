/*
 * Exposes data object read access and the command/query engine, and hands out units of work.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Read;

namespace Telbezo.Data.UnitOfWork
{
    public interface IUnitOfWorkManager
    {
        IDataObjectAccess DoA { get; }
        ICmdQryEngine CmdQryEngine { get; }

        IUnitOfWork GetUoW();
    }
}
