/*
 * Tracks the data objects of a unit of work in a data object cache and stores them on commit.
 * Repositories from GetDataObjectRepository attach every loaded object to the cache, and AddEntity
 * and RemoveEntity record edits there. Commit sends the pending changes as one transaction command
 * and accepts them in the cache only after success.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Cache;
using Telbezo.Data.Read;

namespace Telbezo.Data.UnitOfWork
{
    /// <summary>
    /// The edit side of a unit of work: objects read through it are tracked in the data object
    /// cache (one instance per id), and a commit stores every change in one transaction command.
    /// </summary>
    public class DataObjectEditContext(IDataObjectCache dataObjectCache, ICmdQryEngine cmdQryEngine, IDataObjectAccess dataObjectAccess)
        : IDataObjectEditContext
    {
        public virtual Task<CommandResult> CommitAsync() => Commit(null);

        /// <summary>
        /// The ids go to both GetChanges and AcceptChanges, so only those objects are stored; the
        /// parameterless overload passes null.
        /// </summary>
        public virtual Task<CommandResult> CommitAsync(Uid[] id) => Commit(id);

        public void Clear() => dataObjectCache.Clear();

        public bool HasChanges() => dataObjectCache.HasChanges();

        public void Rollback() => dataObjectCache.RejectChanges();

        public void RemoveEntity(IDataObject root) => dataObjectCache.Remove(root);

        public void AddEntity(IDataObject entity) => dataObjectCache.Add(entity);

        /// <summary>
        /// Wraps the access layer's repository so each returned object goes through the cache
        /// before reaching the caller.
        /// </summary>
        public IDataObjectRepository<T> GetDataObjectRepository<T>() where T : IDataObject =>
            new TrackingRepository<T>(dataObjectAccess.GetDataObjectRepository<T>(), dataObjectCache);

        public EntityState GetEntityState(Uid id) => dataObjectCache.GetEntityState(id);

        private async Task<CommandResult> Commit(Uid[] ids)
        {
            var changes = dataObjectCache.GetChanges(ids);
            // With nothing pending, success comes back without any command being sent.
            if (changes.Length == 0) return CommandResult.CreateSuccess();
            var result = await cmdQryEngine.ExecuteAsync(new DataObjectManipulationsTransactionCommand(changes));
            // On failure the changes stay pending, so Rollback or a later commit still sees them.
            if (result.IsSuccess) dataObjectCache.AcceptChanges(ids);
            // Reuses the engine's result when it already is a CommandResult; otherwise rebuilds
            // success or error from IsSuccess and ErrorMessage.
            return result as CommandResult ?? (result.IsSuccess ? CommandResult.CreateSuccess() : CommandResult.CreateError(result.ErrorMessage));
        }

        private sealed class TrackingRepository<T>(IDataObjectRepository<T> repository, IDataObjectCache cache) : IDataObjectRepository<T>
            where T : IDataObject
        {
            public async Task<T> GetDataObjectById(Uid id) => Track(await repository.GetDataObjectById(id));

            public async Task<T[]> GetDataObjectsById(IEnumerable<Uid> ids) => TrackAll(await repository.GetDataObjectsById(ids));

            public async Task<T> GetDataObject(Uid subjectId) => Track(await repository.GetDataObject(subjectId));

            public async Task<T[]> GetDataObjects(Uid[] subjectIds, LocalDate from = null, LocalDate to = null) =>
                TrackAll(await repository.GetDataObjects(subjectIds, from, to));

            public async Task<T[]> GetDataObjects(Uid subjectId = null, LocalDate from = null, LocalDate to = null) =>
                TrackAll(await repository.GetDataObjects(subjectId, from, to));

            /// <summary>
            /// Returns what Attach gives back, not the loaded instance, so callers get the cache's
            /// object; null passes through.
            /// </summary>
            private T Track(T dataObject) => dataObject == null ? dataObject : cache.Attach(dataObject);

            /// <summary>
            /// A null array stays null.
            /// </summary>
            private T[] TrackAll(T[] dataObjects) => dataObjects?.Select(Track).ToArray();
        }
    }
}
