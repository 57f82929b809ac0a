/*
 * Shows a PDF of the notes linked to one or more objects. The ids come from "objectids" or, if
 * that is absent, "objectid". The comma-separated ids are mapped to subject text ids, and those
 * ids are loaded into the PDF viewer as a notes-by-id report.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Cqrs.References;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care.Wunde
{
    public class PrintWoundCommand : IXReportCommand
    {
        private readonly IXReportPdfViewer _pdfViewer;
        private readonly ICmdQryEngine _cqe;

        public PrintWoundCommand(IXReportPdfViewer pdfViewer, ICmdQryEngine cmdQryEngine)
        {
            _pdfViewer = pdfViewer;
            _cqe = cmdQryEngine;
        }

        public async Task ExecuteAsync(Dictionary<string, string> args)
        {
            var objectIds = args.TryGetValue("objectids", out var oid) ? oid
                : args.TryGetValue("objectid", out var objectid) ? objectid : string.Empty;
            // If neither argument is present, nothing is queried or shown.
            if (string.IsNullOrEmpty(objectIds))
                return;

            var subjectIdQuery = new GetSubjectTextIdsOfObjectIdQuery();
            subjectIdQuery.ObjectIds.AddRange(objectIds.Split(','));
            var ids = await _cqe.QueryEx(subjectIdQuery);

            var query = new RNotesPdfQuery { QueryById = new RNotesByIdQuery() };
            query.QueryById.Ids.AddRange(ids);
            await _pdfViewer.Load(query);
        }
    }
}
