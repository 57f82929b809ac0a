/*
 * Turns a PDF engagements request into an engagements query, runs it through the command/query
 * engine and keeps the result in Engagements. It then passes the ids it found to the name and
 * initial providers' Catch before returning. GetName and GetInitial read those providers
 * synchronously, so they come after SetQuery.
 */
namespace Telbezo.Data.Scopes.Care
{
    using System.Linq;
    using System.Threading.Tasks;

    using Telbezo.Data.Cqrs;
    using Telbezo.Data.Cqrs.Engagements;
    using Telbezo.Data.Cqrs.PdfReport;
    using Telbezo.Data.InformationProvider;

    public class EngagementsListScope
    {
        private readonly IInformationProvider<string, Uid> _subjectInitialProvider;
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;
        private ICmdQryEngine _cmdQryEngine;

        public EngagementsListScope(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
        {
            this._cmdQryEngine = cmdQryEngine;
            // If the factory is null, both providers stay null.
            _subjectNameProvider = informationProviderFactory?.OfName();
            _subjectInitialProvider = informationProviderFactory?.OfInitial();
        }

        public SubjectEngagement[]? Engagements { get; private set; }

        public string GetName(Uid id)
        {
            return _subjectNameProvider.GetSync(id);
        }

        public string GetInitial(Uid id)
        {
            return _subjectInitialProvider.GetSync(id);
        }

        public async Task<object> SetQuery(EngagementsPdfQuery query)
        {
            // Only the id matching IdCase is used. An employee id filters by SubjectId, and a
            // client id filters by EngagedAtSubjectId. Any other case leaves both filters null.
            var q = new GetSubjectEngagementsQuery
                    {
                        DateFrom = query.From,
                        DateTo = query.To,
                        SubjectId = query.IdCase == EngagementsPdfQuery.IdOneofCase.EmployeeId ? query.EmployeeId : null,
                        EngagedAtSubjectId = query.IdCase == EngagementsPdfQuery.IdOneofCase.ClientId ? query.ClientId : null,
                    };

            Engagements = await this._cmdQryEngine.QueryEx(q);

            // Names are gathered for the subjects engaged at, and initials for engaged subjects
            // plus entry authors.
            await _subjectNameProvider.Catch(Engagements.Select(x => x.EngagedAtSubjectId).Distinct());
            await _subjectInitialProvider.Catch(Engagements.Select(x => x.SubjectId).Union(Engagements.Select(x => x.EntryById)).Distinct());

            // Returns the scope itself, typed as object.
            return this;
        }
    }
}
