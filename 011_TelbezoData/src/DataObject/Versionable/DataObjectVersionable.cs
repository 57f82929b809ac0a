/*
 * Wraps a stored subject text and passes each ISubjectText member straight through to it, while
 * the IVersionable<T> members turn its versions into T objects through DataObjectFactory<T>. The
 * second constructor wraps a single in-memory object in CurrentState instead. CurrentState acts as
 * a subject text with one unbounded period whose bytes are that object serialized. Callers can
 * therefore handle stored and unsaved data objects the same way.
 */
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.DataObject.Versionable
{
    /// <summary>
    /// The versions of a stored subject text, read as data objects of type T.
    /// </summary>
    public class DataObjectVersionable<T>(ISubjectText subjectText) : IVersionable<T>, ISubjectText where T : IDataObject
    {
        /// <summary>
        /// A data object as read (its current state, e.g. from the unit of work): one version
        /// without bounds of its own (008 PlanTasksViewModel builds the plan tasks of it).
        /// </summary>
        public DataObjectVersionable(T dataObject) : this(new CurrentState(dataObject))
        {
        }

        /// <summary>
        /// Never stored, so Id, Created and LastChanged are null. GetAvailableDates ignores its
        /// argument, so Count is 1 and GetValues yields one pair. GetValue ignores the date and
        /// serializes the object again on each call.
        /// </summary>
        private sealed class CurrentState(T dataObject) : ISubjectText
        {
            public Uid Id => null;
            public Uid SubjectId => dataObject.SubjectId;
            public Uid OwnerId => (dataObject as Withs.IWithOwnerId)?.OwnerId;
            /// <summary>
            /// Falls back to the enum's default when T declares no DoInfo.
            /// </summary>
            public DataObjectType DataObjectType => DataObjectInfo.FromType(typeof(T))?.Type ?? default;
            public string TypeId => DataObjectInfo.FromType(typeof(T))?.Name;
            public int CurrentNr => 0;
            public LocalDate Created => null;
            public LocalDate LastChanged => null;
            public LocalDate DateFrom => LocalDate.MinDate;
            public LocalDate DateTo => LocalDate.MaxDate;
            public IEnumerable<DateRange> GetAvailableDates(LocalDate from) => [new DateRange(DateFrom, DateTo)];
            public Google.Protobuf.ByteString GetValue(LocalDate date = null) => Google.Protobuf.MessageExtensions.ToByteString(dataObject);
        }

        public Uid Id => subjectText.Id;
        /// <summary>
        /// Built anew by the factory on every read, so callers that need one instance should keep
        /// the result.
        /// </summary>
        public T Latest => DataObjectFactory<T>.Instance.Create(subjectText);
        public LocalDate LatestDate => subjectText.LastChanged;
        /// <summary>
        /// Asking from MinDate counts every version the subject text reports as available, not only
        /// the current one.
        /// </summary>
        public int Count => subjectText.GetAvailableDates(LocalDate.MinDate).Count();

        /// <summary>
        /// Pairs each period with the object built as of that period's From; for a stored
        /// SubjectText the latest DateFrom comes first.
        /// </summary>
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
