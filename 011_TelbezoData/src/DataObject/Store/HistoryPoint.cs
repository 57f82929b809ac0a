namespace Telbezo.Data.DataObject.Store
{
    /// <summary>
    /// One change in the history of a data object: when, by whom, of which subject text.
    /// </summary>
    public class HistoryPoint
    {
        public LocalDate Date { get; set; }
        public Uid EntryById { get; set; }
        public Uid SubjectId { get; set; }
        public Uid SubjectTextId { get; set; }
    }
}
