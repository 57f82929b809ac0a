/*
 * Supplies long attribute values per subject id from SubjectAttributeQuery, and also declares
 * IInformationProviderSet<long, Uid> on top of the async provider base.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider
{
    public class SubjectAttributeProvider : InformationProviderAsyncBase<long>, IInformationProvider<long, Uid>, IInformationProviderSet<long, Uid>
    {
        public SubjectAttributeProvider(ICmdQryEngine qryEngine)
            : base(qryEngine, ids => new SubjectAttributeQuery(ids))
        {
        }
    }
}
