namespace Telbezo.Data.DataObject.Withs
{
    /// <summary>
    /// A coded value a data object reports (sex, birth date, vital signs ...).
    /// </summary>
    public class DataEntry(string code, string value) : IDataEntry
    {
        public string Code { get; } = code;

        public string Value { get; } = value;
    }

    /// <summary>
    /// A coded value that holds from From to To and was recorded by OwnerId; Key tells apart
    /// several values of one code (e.g. the kinds of a time span).
    /// </summary>
    public class DataInPeriodOfOwner(string code, string value, LocalDate from, LocalDate to, Uid ownerId, string key = null)
        : DataEntry(code, value)
    {
        public LocalDate From { get; } = from;

        public LocalDate To { get; } = to;

        public Uid OwnerId { get; } = ownerId;

        public string Key { get; } = key;
    }
}
