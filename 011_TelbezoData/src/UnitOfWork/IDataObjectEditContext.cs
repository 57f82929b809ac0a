/*
 * Edit context for data objects. It adds and removes entities, reports whether anything changed
 * and the state of one entity, and commits everything or selected ids, rolls back or clears.
 */
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.Read;

namespace Telbezo.Data.UnitOfWork
{
    public interface IDataObjectEditContext
    {
        Task<CommandResult> CommitAsync();
        Task<CommandResult> CommitAsync(Uid[] id);
        void Clear();
        bool HasChanges();
        void Rollback();
        void RemoveEntity(IDataObject root);
        void AddEntity(IDataObject entity);
        IDataObjectRepository<T> GetDataObjectRepository<T>() where T : IDataObject;
        EntityState GetEntityState(Uid id);
    }
}
