namespace Telbezo.Data.DataObject.Versionable
{
    public interface IVersionable<T>
    {
        Uid Id { get; }
        T Latest { get; }
        LocalDate LatestDate { get; }
        int Count { get; }
        /// <summary>
        /// Gives every value with its date range, where Latest gives only one.
        /// </summary>
        IEnumerable<(DateRange Date, T Value)> GetValues();
    }
}
