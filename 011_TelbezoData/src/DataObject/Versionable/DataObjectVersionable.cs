using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.DataObject.Versionable
{
    /// <summary>
    /// The versions of a stored subject text, read as data objects of type T.
    /// </summary>
    public class DataObjectVersionable<T>(ISubjectText subjectText) : IVersionable<T>, ISubjectText where T : IDataObject
    {
        public Uid Id => subjectText.Id;
        public T Latest => DataObjectFactory<T>.Instance.Create(subjectText);
        public LocalDate LatestDate => subjectText.LastChanged;
        public int Count => subjectText.GetAvailableDates(LocalDate.MinDate).Count();

        public IEnumerable<(DateRange Date, T Value)> GetValues() =>
            subjectText.GetAvailableDates(LocalDate.MinDate).Select(x => (x, DataObjectFactory<T>.Instance.Create(subjectText, x.From)));

        public Uid SubjectId => subjectText.SubjectId;
        public Uid OwnerId => subjectText.OwnerId;
        public DataObjectType DataObjectType => subjectText.DataObjectType;
        public string TypeId => subjectText.TypeId;
        public int CurrentNr => subjectText.CurrentNr;
        public LocalDate Created => subjectText.Created;
        public LocalDate LastChanged => subjectText.LastChanged;
        public LocalDate DateFrom => subjectText.DateFrom;
        public LocalDate DateTo => subjectText.DateTo;
        public IEnumerable<DateRange> GetAvailableDates(LocalDate from) => subjectText.GetAvailableDates(from);
        public Google.Protobuf.ByteString GetValue(LocalDate date = null) => subjectText.GetValue(date);
    }
}
