namespace Telbezo.Data.DataObject.Store
{
    /// <summary>
    /// A data object as stored for a subject, with the dates of its versions.
    /// </summary>
    public interface ISubjectText
    {
        Uid Id { get; }
        Uid SubjectId { get; }
        Uid OwnerId { get; }
        DataObjectType DataObjectType { get; }
        string TypeId { get; }
        int CurrentNr { get; }
        LocalDate Created { get; }
        LocalDate LastChanged { get; }
        LocalDate DateFrom { get; }
        LocalDate DateTo { get; }

        /// <summary>
        /// The periods of the versions still valid on or after <paramref name="from"/>, latest
        /// first.
        /// </summary>
        IEnumerable<DateRange> GetAvailableDates(LocalDate from);
    }
}
