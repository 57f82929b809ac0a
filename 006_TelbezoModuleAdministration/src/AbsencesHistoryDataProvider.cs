/*
 * Gives the history view the points of a client's absences: it is enabled only for clients, names
 * the absences scope kind, and reads the points through a DataObjectAccess built on the injected
 * query engine.
 */
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;
using Telbezo.Data.Scopes;
using Telbezo.Infrastructure.History;

namespace Telbezo.Module.Administration
{
    /// <summary>
    /// Supplies the history of a client's absences ("Abwesenheit", scope kind "a").
    /// </summary>
    public class AbsencesHistoryDataProvider : HistoryDataProviderBase
    {
        private readonly ICmdQryEngine _cmdQryEngine;

        public AbsencesHistoryDataProvider(ICmdQryEngine cmdQryEngine,
            IInformationProviderFactory informationProviderFactory)
            : base(informationProviderFactory)
        {
            _cmdQryEngine = cmdQryEngine;
        }

        public override string Name => "Abwesenheit";

        public override bool IsEnabled(SubjectAttribute sa) => sa == SubjectAttribute.Client;

        public override string[] GetScopeKinds() => new[] { ScopeKinds.Absences };

        /// <summary>
        /// Each call builds a new DataObjectAccess and returns the points of the subject's Absences
        /// history as the repository delivers them, without sorting.
        /// </summary>
        protected override Task<HistoryPoint[]> GetHistoryPoints(Uid subjectId) =>
            new DataObjectAccess(_cmdQryEngine)
                .GetDataObjectHistoryRepository<Absences>(null).GetHistoryPointsForSubjectId(subjectId);
    }
}
