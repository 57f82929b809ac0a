using Google.Protobuf.WellKnownTypes;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Settings;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Care.Settings;

namespace Telbezo.Module.Care.Engagements;

/// <summary>
/// Shows the tour (engagements) PDF of subjects; the query starts from the stored print options
/// of the engagements screens.
/// </summary>
public class SubjectEngagementsViewTourStrategy(ICmdQryEngine cmdQryEngine, IAuthenticationContext authenticationContext,
    IXReportPdfViewer pdfViewer, DbSettingsProvider settingsProvider)
{
    public async Task<GetSubjectEngagementPdfQuery> CreateQueryWithDbSettings()
    {
        var s = await settingsProvider.GetSettings<EngagementsSettingsViewModelSettings>(EngagementsSettingsViewModelSettings.Key);
        return new GetSubjectEngagementPdfQuery
        {
            Query = new GetSubjectEngagementScopeQuery
            {
                WithNotes = !s.PrintWithoutNotes, WithAddress = s.ShowAddress, WithCity = s.ShowCity,
                WithPhone = s.ShowPhone, WithSpans = s.ShowSpans, WithBirthdayInfo = true
            },
            Settings = new GetSubjectEngagementPdfQuerySettings
            {
                PageFormat = s.PageFormat, AsList = s.AsList, SpaceBetweenSubjects = s.SpaceBetweenSubjects,
                NewPagePerSubject = s.PagePerSubject
            }
        };
    }

    /// <summary>
    /// The report is prepared by api2 (the query packed as Any) and shown from /api2/pdfreports.
    /// </summary>
    public async Task View(GetSubjectEngagementPdfQuery query)
    {
        var result = await cmdQryEngine.QueryOneEx(new ReportPrepareQuery { Any = Any.Pack(query) });
        var principal = await authenticationContext.GetPrincipal();
        await pdfViewer.View($"{principal.Endpoint}/api2/pdfreports/{result.PdfId}");
    }
}

/// <summary>
/// Shows the dossier (journal entries and reports of a period) of subjects.
/// </summary>
public class SubjectEngagementsViewDossierStrategy(IXReportPdfViewer pdfViewer)
{
    public Task ViewDossier(LocalDate from, LocalDate to, Uid[] subjectIds)
    {
        var query = new ClientDossierQuery
        {
            DateRangeReportsQuery = new ClientDossierDateRangeQuery { CareJournalEntries = true, CareReports = true, From = from, To = to }
        };
        query.SubjectIds.AddRange(subjectIds.Where(x => x != null).Distinct());
        return pdfViewer.Load(query);
    }

    /// <summary>
    /// The dossier of the subjects engaged with, over the whole period (not only the dates given).
    /// </summary>
    public Task ViewDossier(LocalDate from, LocalDate to, (LocalDate Date, Uid SubjectId)[] consider) =>
        ViewDossier(from, to, consider.Select(x => x.SubjectId).ToArray());
}
