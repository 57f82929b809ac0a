namespace Telbezo.Data.DataObject.Withs
{
    /// <summary>
    /// A data object whose period the editor sets.
    /// </summary>
    public interface IWithPeriod_Write
    {
        LocalDate From { get; set; }
        LocalDate To { get; set; }
    }

    /// <summary>
    /// A data object whose date the editor sets.
    /// </summary>
    public interface IWithDate_Write : IWithDate
    {
    }
}
