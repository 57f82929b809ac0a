/*
 * Runs the query first, then stores in the cache each subject text unpacked from the response of a
 * successful SubjectTextsQuery. Failed queries and other queries pass through untouched. Nothing
 * is cached when there is no authentication context or its principal is not authenticated.
 */
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SubjectTexts;

namespace Telbezo.Data.Read.Cache
{
    /// <summary>
    /// Keeps the subject texts that SubjectTextsQuery answers in the cache, while a principal is
    /// signed in.
    /// </summary>
    public class CmdQrySubjectTextCacheMiddleware(ISubjectTextCache cache, IAuthenticationContext authenticationContext, ISystemClock systemClock)
        : ICmdQryMiddleware
    {
        public async Task Invoke(ICmdQryContext context, CmdQryRequestDelegate next)
        {
            await next(context);
            if (context is not QryContext { Query: SubjectTextsQuery stq, IsSuccess: true } q) return;
            var principal = authenticationContext == null ? null : await authenticationContext.GetPrincipal();
            if (principal?.Identity?.IsAuthenticated != true) return;
            foreach (var subjectText in stq.UnpackMany(q.Response))
                cache.Set(subjectText);
        }
    }
}
