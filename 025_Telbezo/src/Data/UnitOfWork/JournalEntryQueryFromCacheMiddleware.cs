using Autofac;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Cqrs.SubjectTexts;
using Telbezo.Data.Read.Cache;

namespace Telbezo.Data.UnitOfWork;

public class JournalEntryQueryFromCacheMiddleware : ICmdQryMiddleware
{
    private readonly ISubjectTextCache _cache;

    public JournalEntryQueryFromCacheMiddleware(ISubjectTextCache cache)
    {
        _cache = cache;
    }

    public async Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
    {
        Action<ICmdQryContext>? addResultFromCache = null;
        var interceptQuery = false;

        // Any other context or query type goes straight to the next handler with its response
        // untouched.
        if (context is QryContext qryCtx && qryCtx.Query is SubjectTextsQuery stq)
        {
            var parameter = stq.Where;

            // Only intercept simple subjectText queries, no queries with search criteria
            if (IsInterceptable(parameter) && parameter.GetSubjectIdUids().Count() == 1)
            {
                var stl = _cache.Get(parameter);

                // On a cache miss the Where is left as it was, so the query runs against the store
                // normally.
                if (stl.Any())
                {
                    // Query in cache

                    interceptQuery = true;

                    // Set where to nothing to skip query request
                    stq.Where = DataObjectQueryPredicateParameter.Empty;

                    // Cast throws if the cache holds anything other than a SubjectText.
                    var list = stl.Cast<SubjectText>().ToList();

                    if (list.Count > 0)
                    {
                        // The closure captures the cached list and the query, so the packed reply
                        // carries the cached items first and any response items after them.
                        addResultFromCache = (context) =>
                        {
                            var qryCtx = (QryContext)context;

                            // With no response, the reply holds only the cached items.
                            if (qryCtx.Response != null)
                            {
                                // After query, add result to list
                                list.AddRange(stq.UnpackMany(qryCtx.Response));
                            }

                            // Set response, to be sent back by QryResponse middleware
                            qryCtx.Response = stq.PackMany(list);
                        };
                    }
                }
            }
        }

        // When query can be intercepted, don't call next middleware handler
        if (!interceptQuery)
        {
            await next(context);
        }

        // Add result from cache, after the rest of the pipeline has completed.
        addResultFromCache?.Invoke(context);
    }

    /// <summary>
    /// All conditions must hold. From and To are compared by date only, so 08:00 to 17:30 on one
    /// day qualifies.
    /// </summary>
    private static bool IsInterceptable(DataObjectQueryPredicateParameter parameter)
    {
        return
            // No actual data object to be retrieved
            !parameter.GetIdUids().Any() &&

            // Has subjects from which data object will be retrieved
            parameter.GetSubjectIdUids().Any() &&

            // No "where" clause, CQL
            String.IsNullOrEmpty(parameter.Where) &&

            // Journals for a single day
            parameter.DoInfo != null && parameter.DoInfo == JournalEntry.DoInfo &&

            // for a sigle day, From and To must be equal
            parameter.From != null && parameter.To != null && parameter.From.Date == parameter.To.Date &&
            true;
    }
}
