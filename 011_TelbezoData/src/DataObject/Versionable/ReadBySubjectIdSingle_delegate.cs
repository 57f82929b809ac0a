/*
 * Delegate type that reads one subject's versionable data object from a lower date limit.
 */
namespace Telbezo.Data.DataObject.Versionable
{
    public delegate Task<IVersionable<T>> ReadBySubjectIdSingle<T>(Uid subjectId, LocalDate lowerLimit) 
        where T : IDataObject;
}
