/*
 * Queries StdTask records either by keyword or by ids, and each query's cache key is its type name
 * followed by its hash code.
 */
namespace Telbezo.Data.Cqrs.Standards;

public sealed partial class FindStdTaskByKeyword : IQueryMany<Telbezo.Data.Standards.StdTask>, IQueryWithCacheKey
{
    public FindStdTaskByKeyword(string keyword) : this()
    {
        // A null keyword is stored as empty, so Keyword is not null once this constructor returns.
        this.Keyword = keyword ?? String.Empty;
    }

    string IQueryWithCacheKey.GetCacheKey() => $"{this.GetType().Name}{this.GetHashCode()}";
}

public sealed partial class FindStdTasks : IQueryMany<Telbezo.Data.Standards.StdTask>, IQueryWithCacheKey
{
    public FindStdTasks(IEnumerable<Uid> ids) : this()
    {
        if (ids is not null)
            this.Ids.AddRange(ids);
    }

    string IQueryWithCacheKey.GetCacheKey() => $"{this.GetType().Name}{this.GetHashCode()}";
}
