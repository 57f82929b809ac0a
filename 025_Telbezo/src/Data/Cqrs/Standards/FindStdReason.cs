/*
 * Queries many StdReason records by id; a null id list adds nothing, and the cache key is the type
 * name followed by the hash code.
 */
namespace Telbezo.Data.Cqrs.Standards;

public sealed partial class FindStdReason : IQueryMany<Telbezo.Data.Standards.StdReason>, IQueryWithCacheKey
{
    public FindStdReason(IEnumerable<Uid> ids) : this()
    {
        if (ids is not null)
            this.Ids.AddRange(ids);
    }

    string IQueryWithCacheKey.GetCacheKey() => $"{this.GetType().Name}{this.GetHashCode()}";
}
