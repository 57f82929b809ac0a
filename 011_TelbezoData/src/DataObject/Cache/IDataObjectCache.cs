using Telbezo.Data.Cqrs.DataObjects;

namespace Telbezo.Data.DataObject.Cache
{
    /// <summary>
    /// The data objects a unit of work edits, with the stored state each was read in.
    /// </summary>
    public interface IDataObjectCache
    {
        /// <summary>
        /// Tracks an object read from the store; when one with its id is tracked already, that one
        /// is returned instead.
        /// </summary>
        T Attach<T>(T dataObject) where T : IDataObject;

        /// <summary>
        /// Tracks a new object (an object without id gets a new one).
        /// </summary>
        void Add(IDataObject dataObject);

        /// <summary>
        /// Marks the object deleted; a new one is just forgotten.
        /// </summary>
        void Remove(IDataObject dataObject);

        EntityState GetEntityState(Uid id);

        bool HasChanges();

        /// <summary>
        /// The manipulations that store the changes of the given ids (of all when null).
        /// </summary>
        DataObjectManipulationCommand[] GetChanges(Uid[] ids = null);

        /// <summary>
        /// After a commit: the stored state is now the current one.
        /// </summary>
        void AcceptChanges(Uid[] ids = null);

        /// <summary>
        /// Puts every tracked object back into its stored state and forgets the new ones.
        /// </summary>
        void RejectChanges();

        void Clear();
    }
}
