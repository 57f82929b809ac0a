/*
 * Supplies string values per subject id from StdReasonLabelsQuery through the shared async
 * provider base.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;

namespace Telbezo.Data.InformationProvider
{
    public class StandardReasonSystemProvider : InformationProviderAsyncBase<string>
    {
        public StandardReasonSystemProvider(ICmdQryEngine qryEngine)
            : base(qryEngine, ids => new StdReasonLabelsQuery(ids))
        {
        }
    }
}
