using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Read.Cache;

namespace Telbezo.Data.Read.Query
{
    /// <summary>
    /// Answers a SubjectTextsQuery that names its data objects by id (and nothing else but their
    /// kind) from the cache when every one of them is cached.
    /// </summary>
    public class SubjectTextsOfUniqueDataObjectQueryFromCacheMiddleware(ISubjectTextCache cache) : ICmdQryMiddleware
    {
        public Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
        {
            if (context is QryContext { Query: SubjectTextsQuery stq } q && stq.Where.IsByIdsOnly())
            {
                var ids = stq.Where.GetIdUids().Distinct().ToArray();
                var cached = cache.Get(stq.Where).OfType<SubjectText>().ToList();
                if (cached.Count == ids.Length)
                {
                    q.Response = stq.PackMany(cached);
                    return Task.CompletedTask;
                }
            }

            return next(context);
        }
    }
}
