/*
 * Supplies history points for branch attributes, for client and employee subjects only. The base
 * class is handed the information provider factory, and the command/query engine is kept for the
 * history query.
 */
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.Read;
using Telbezo.Infrastructure.History;

namespace Telbezo.Module.Administration
{
    public class BranchesHistoryDataProvider : HistoryDataProviderBase
    {
        private ICmdQryEngine _cmdQryEngine;

        public BranchesHistoryDataProvider(ICmdQryEngine cmdQryEngine,
            IInformationProviderFactory informationProviderFactory)
            : base(informationProviderFactory)
        {
            _cmdQryEngine = cmdQryEngine;
        }

        public override string Name => "Bereiche";
        
        public override bool IsEnabled(SubjectAttribute sa)
        {
            return sa == SubjectAttribute.Client || sa == SubjectAttribute.Employee;
        }

        public override string[] GetScopeKinds()
        {
            // Only one scope kind is reported, so this provider stays within that single scope.
            return new[] { "b" };
        }

        protected override Task<HistoryPoint[]> GetHistoryPoints(Uid subjectId)
        {
            // A new DataObjectAccess is built on each call. The history points for the subject are
            // read from the BranchAttribute history repository.
            return new DataObjectAccess(_cmdQryEngine)
                .GetDataObjectHistoryRepository<BranchAttribute>(null).GetHistoryPointsForSubjectId(subjectId);
        }
    }
}
