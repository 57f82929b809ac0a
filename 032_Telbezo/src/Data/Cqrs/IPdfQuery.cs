namespace Telbezo.Data.Cqrs
{
    /// <summary>
    /// A request for a PDF report; ReportPrepareQuery carries it to the server.
    /// </summary>
    public interface IPdfQuery
    {
    }
}
