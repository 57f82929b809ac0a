using Telbezo.Data.Medi.Cqrs;

namespace Telbezo.Medi;

public static class MediOrdersQueryResultExtensions
{
    /// <summary>The summaries as one MediOrdersQueryResult, in the order given.</summary>
    public static MediOrdersQueryResult ToMediOrdersQueryResult(this IEnumerable<MediOrderSummary> summaries)
    {
        var result = new MediOrdersQueryResult();
        result.Infos.AddRange(summaries);
        return result;
    }
}
