namespace Telbezo.Data.Cqrs
{
    /// <summary>
    /// A query: a message that reads data; ICmdQryEngine.QueryAsync answers it with a result
    /// holding packed messages.
    /// </summary>
    public interface IQuery
    {
    }

    /// <summary>
    /// A query answered by one T.
    /// </summary>
    public interface IQuery<T> : IQuery
    {
    }

    /// <summary>
    /// A query answered by any number of T.
    /// </summary>
    public interface IQueryMany<T> : IQuery
    {
    }

    /// <summary>
    /// A query whose answer may be cached under the key it gives.
    /// </summary>
    public interface IQueryWithCacheKey : IQuery
    {
        string GetCacheKey();
    }
}
