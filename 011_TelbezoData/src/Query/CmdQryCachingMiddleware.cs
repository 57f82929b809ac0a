using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure.Cache;

namespace Telbezo.Data.Query
{
    /// <summary>
    /// Keeps the successful answers of queries that name a cache key (IQueryWithCacheKey) for
    /// <paramref name="expiration"/> milliseconds and answers repeats from there.
    /// </summary>
    public class CmdQryCachingMiddleware(ICachingProvider cachingProvider, int expiration) : ICmdQryMiddleware
    {
        public async Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
        {
            if (context is not QryContext { Query: IQueryWithCacheKey keyed } q)
            {
                await next(context);
                return;
            }

            var key = keyed.GetCacheKey();
            var (found, cached) = cachingProvider.GetItem<IQueryResult>(key);
            if (found)
            {
                q.Response = cached;
                return;
            }

            await next(context);
            if (q.IsSuccess) cachingProvider.AddItem(key, q.Response, expiration);
        }
    }
}
