/*
 * Reads data objects by their own ids, by one subject, or by several subjects, with optional from
 * and to dates that default to null.
 */
namespace Telbezo.Data.Read
{
    public interface IDataObjectRepository<T>
    {
        Task<T> GetDataObjectById(Uid id);
        Task<T[]> GetDataObjectsById(IEnumerable<Uid> ids);
        Task<T> GetDataObject(Uid subjectId);
        Task<T[]> GetDataObjects(Uid[] subjectIds, LocalDate from = null, LocalDate to = null);
        Task<T[]> GetDataObjects(Uid subjectId = null, LocalDate from = null, LocalDate to = null);
    }
}
