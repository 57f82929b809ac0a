namespace Telbezo.Data.Cqrs.PdfReport;

// The report requests that ReportPrepareQuery carries in its own fields.
public sealed partial class ClientDataPdfQuery : IPdfQuery;
public sealed partial class ClientDossierQuery : IPdfQuery;
public sealed partial class ClientListPdfQuery : IPdfQuery;
public sealed partial class ContributionsPdfQuery : IPdfQuery;
public sealed partial class DataEntryPdfReportQuery : IPdfQuery;
public sealed partial class EngagementsPdfQuery : IPdfQuery;
public sealed partial class LvPdfReportQuery : IPdfQuery;
public sealed partial class RNotesPdfQuery : IPdfQuery;
public sealed partial class SubjectTokensPdfQuery : IPdfQuery;
