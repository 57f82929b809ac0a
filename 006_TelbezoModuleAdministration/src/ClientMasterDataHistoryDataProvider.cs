/*
 * Merges the histories of a client's Name and Address into one list for the history view; it is
 * enabled only for clients and reads both through one DataObjectAccess on the injected query
 * engine.
 */
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;
using Telbezo.Data.Scopes;
using Telbezo.Infrastructure.History;
using Name = Telbezo.Data.Adm.Name;

namespace Telbezo.Module.Administration
{
    /// <summary>
    /// Supplies the history of a client's master data (name and address, scope kind "cmd").
    /// </summary>
    public class ClientMasterDataHistoryDataProvider : HistoryDataProviderBase
    {
        private readonly ICmdQryEngine _cmdQryEngine;

        public ClientMasterDataHistoryDataProvider(ICmdQryEngine cmdQryEngine,
            IInformationProviderFactory informationProviderFactory)
            : base(informationProviderFactory)
        {
            _cmdQryEngine = cmdQryEngine;
        }

        public override string Name => "Stammdaten";

        public override bool IsEnabled(SubjectAttribute sa) => sa == SubjectAttribute.Client;

        public override string[] GetScopeKinds() => new[] { ScopeKinds.ClientMasterData };

        protected override async Task<HistoryPoint[]> GetHistoryPoints(Uid subjectId)
        {
            var access = new DataObjectAccess(_cmdQryEngine);
            // The two reads run one after the other: the address read starts only after the names
            // have come back.
            var names = await access.GetDataObjectHistoryRepository<Name>(null).GetHistoryPointsForSubjectId(subjectId);
            var addresses = await access.GetDataObjectHistoryRepository<Address>(null).GetHistoryPointsForSubjectId(subjectId);
            // OrderBy is stable, so points of the same date keep names before addresses; e.g. a
            // name point on day 3 and an address point on day 1 give the address first, then the
            // name.
            return names.Concat(addresses).OrderBy(x => x.Date).ToArray();
        }
    }
}
