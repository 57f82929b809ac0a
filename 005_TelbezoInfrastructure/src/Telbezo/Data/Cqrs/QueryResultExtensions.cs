namespace Telbezo.Data.Cqrs;

public static class QueryResultExtensions
{
    /// <summary>
    /// The one T a query result holds; default when the result holds none (or failed).
    /// </summary>
    public static T? UnpackOne<T>(this IQueryResult result) =>
        result is MessageContainer container ? container.UnpackOne<T>() : default;
}
