/*
 * Supplies string badge values per subject id by running SubjectBadgeQuery through the async
 * provider base.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider
{
    public class SubjectBadgeProvider : InformationProviderAsyncBase<string>
    {
        public SubjectBadgeProvider(ICmdQryEngine qryEngine)
            : base(qryEngine, ids => new SubjectBadgeQuery(ids))
        {
        }
    }
}
