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

        /// <summary>
        /// The stored bytes of the version valid on <paramref name="date"/>, of the latest one when
        /// it is null; null when there is none.
        /// </summary>
        Google.Protobuf.ByteString GetValue(LocalDate date = null);
    }
}
