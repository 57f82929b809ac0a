/*
 * Supplies typed repositories for data objects, and a history repository whose reads return
 * subject texts and whose history queries return HistoryPoint arrays. GetHistoryPointsForSubjectId
 * builds a predicate for type T and one subject, then passes it to GetHistoryPoints, so
 * implementers write only the general method.
 */
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.Read
{
    public interface IDataObjectAccess
    {
        IDataObjectHistoryRepository<T> GetDataObjectHistoryRepository<T>(LocalDate lowerLimit = null) where T : IDataObject;
        IDataObjectRepository<T> GetDataObjectRepository<T>() where T : IDataObject;
    }
    public interface IDataObjectHistoryRepository<T> : IDataObjectRepository<ISubjectText> where T : IDataObject
    {
        Task<HistoryPoint[]> GetHistoryPoints(DataObjectQueryPredicateParameter where, DateRange changedWithin = null);

        /// <summary>
        /// The changes of the subject's data objects of type T.
        /// </summary>
        Task<HistoryPoint[]> GetHistoryPointsForSubjectId(Uid subjectId, DateRange changedWithin = null) =>
            GetHistoryPoints(new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<T>().SetSubjectId(subjectId).Build(), changedWithin);
    }
}
