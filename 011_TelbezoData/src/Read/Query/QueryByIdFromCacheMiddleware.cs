/*
 * Answers by-id data object queries straight from the subject text cache when every distinct
 * requested id is cached. Otherwise, including for any other query or context, the query goes on
 * to next unchanged.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Read.Cache;

namespace Telbezo.Data.Read.Query
{
    /// <summary>
    /// Answers DataObjectByIdQuery (current version) and DataObjectByIdsQuery with the cached
    /// subject texts when all of them are cached; otherwise the query goes on.
    /// </summary>
    public class QueryByIdFromCacheMiddleware(ISubjectTextCache cache) : ICmdQryMiddleware
    {
        public Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
        {
            // Only a current-version query (VersionsBack 0) with a non-null Id, or a
            // DataObjectByIdsQuery, yields ids, so older versions never come from the cache.
            var ids = context is QryContext q
                ? q.Query switch
                {
                    DataObjectByIdQuery byId when byId.VersionsBack == 0 && byId.Id != null => [byId.Id],
                    DataObjectByIdsQuery byIds => byIds.Ids.ToArray(),
                    _ => null,
                }
                : null;
            if (ids is { Length: > 0 })
            {
                var cached = cache.Get(ids).OfType<SubjectText>().ToList();
                // Compares with distinct ids: [a, a, b] with a and b cached gives 2 texts against
                // 2 ids and is answered here.
                if (cached.Count == ids.Distinct().Count())
                {
                    ((QryContext)context).Response = MessageContainer.Pack(cached);
                    return Task.CompletedTask;
                }
            }

            return next(context);
        }
    }
}
