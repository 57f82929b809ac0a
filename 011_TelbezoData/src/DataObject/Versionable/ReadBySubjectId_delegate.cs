/*
 * Delegate type that reads a subject's versionables within a from/to date range.
 */
namespace Telbezo.Data.DataObject.Versionable
{
    public delegate Task<IVersionable<T>[]> ReadBySubjectId<T>(Uid subjectId, LocalDate from, LocalDate to);
}
