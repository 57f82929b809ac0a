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

        /// <summary>
        /// The start of the latest version.
        /// </summary>
        LocalDate GetValidUntil() => GetValues().Select(x => x.Date.From).DefaultIfEmpty(LocalDate.MinDate).Max();

        /// <summary>
        /// The periods of the versions still valid on or after <paramref name="from"/>, latest
        /// first.
        /// </summary>
        IEnumerable<DateRange> GetAvailableDates(LocalDate from) =>
            GetValues().Select(x => x.Date).Where(x => x.To == null || x.To >= from).OrderByDescending(x => x.From);

        /// <summary>
        /// The version valid on <paramref name="date"/>; default when there is none.
        /// </summary>
        T GetReadOnlyDataObject(LocalDate date) => GetValues().Where(x => x.Date.IsWithin(date)).Select(x => x.Value).FirstOrDefault();
    }
}
