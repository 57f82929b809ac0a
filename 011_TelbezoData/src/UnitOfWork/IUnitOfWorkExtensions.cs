using Telbezo.Data.DataObject;

namespace Telbezo.Data.UnitOfWork
{
    public static class IUnitOfWorkExtensions
    {
        /// <summary>
        /// The subject's data object of type T, tracked for editing; when it has none, a new one
        /// (with a new id) added to the unit of work.
        /// </summary>
        public static async Task<T> GetDataObjectOrNew<T>(this IUnitOfWork uow, Uid subjectId) where T : IDataObject, new()
        {
            var dataObject = await uow.DoE.GetDataObjectRepository<T>().GetDataObject(subjectId);
            if (dataObject != null) return dataObject;
            dataObject = new T { SubjectId = subjectId };
            uow.DoE.AddEntity(dataObject);
            return dataObject;
        }
    }
}
