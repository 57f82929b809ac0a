/*
 * Delegate type that reads versionables for a subject, some ids and a date.
 */
namespace Telbezo.Data.DataObject.Versionable
{
    public delegate Task<IVersionable<T>[]> ReadById<T>(Uid subjectId, Uid[] ids, LocalDate date);
}
