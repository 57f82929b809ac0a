/*
 * Routes commands raised from an XReport view to note actions. Each command arrives as an id
 * string plus a string dictionary of arguments. Four ids build a PDF query and load it into the
 * injected viewer: notes by id, versions by object id and subject, versions sharing an object id,
 * and pinned dossier reports of a subject. Two other ids open the history view or the note editor.
 * The strategies for those two are created through their factories only when that command runs.
 * The returned tuple tells the caller whether the id was handled and whether it should close.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Infrastructure.History;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Care.RNotes;

namespace Telbezo.Module.Care
{
    public class RNoteXReportCommandStrategy
    {
        private readonly Func<RNoteEditStrategy> _rNoteEditStrategy;
        private readonly Func<ShowHistoryOfSubjectTextStrategy<RNote>> _showHistoryStrategy;
        private readonly IXReportPdfViewer _pdfViewer;

        public RNoteXReportCommandStrategy(Func<RNoteEditStrategy> rNoteEditStrategy, Func<ShowHistoryOfSubjectTextStrategy<RNote>> showHistoryStrategy, IXReportPdfViewer pdfViewer)
        {
            _rNoteEditStrategy = rNoteEditStrategy;
            _showHistoryStrategy = showHistoryStrategy;
            _pdfViewer = pdfViewer;
        }

        /// <summary>
        /// Returns (Success, Close). An unknown id gives (false, false). The four PDF ids always
        /// give (true, false), even when their argument is missing.
        /// </summary>
        public async Task<(bool Success, bool Close)> InvokeXReportSentCommand(string commandId, Dictionary<string, string> data)
        {
            switch (commandId)
            {
                case "PrintRNote":
                case "ViewVersionsOfObjectId":
                case "ViewVersions":
                case "ViewPinned":
                    // Every outer case that reaches here is matched by the inner switch, so the
                    // query is set before the null check below.
                    IPdfQuery pdfPreviewCommand = null;
                    switch (commandId)
                    {
                        case "PrintRNote":
                        {
                            // A missing or non-GUID "id" becomes Guid.Empty and is still sent. For
                            // example, {"id":"abc"} produces a query whose Ids holds the empty id
                            // converted by ToUidEx.
                            var id = data.TryGetValue("id", out var x) && Guid.TryParse(x, out var y) ? y : Guid.Empty;
                            pdfPreviewCommand = new RNotesPdfQuery
                            {
                                QueryById = new RNotesByIdQuery
                                {
                                    Ids = { id.ToUidEx() }
                                }
                            };
                            break;
                        }
                        case "ViewVersionsOfObjectId":
                        {
                            var subjectId = data.TryGetValue("subjectId", out var x) && Guid.TryParse(x, out var y) ? y : Guid.Empty;
                            // The object id is passed on as a raw string without parsing. The ??
                            // below also covers a key that is present with a null value.
                            var objectId = data.TryGetValue("objectId", out var objectIdx) ? objectIdx : string.Empty;
                            pdfPreviewCommand = new RNotesPdfQuery
                            {
                                ObjectId = new RNotesByObjectIdQuery
                                {
                                    ObjectId = objectId ?? string.Empty,
                                    SubjectId = subjectId.ToUidEx()
                                }
                            };
                            break;
                        }
                        case "ViewVersions":
                        {
                            var id = data.TryGetValue("id", out var idx) && Guid.TryParse(idx, out var idy) ? idy : Guid.Empty;
                            pdfPreviewCommand = new RNotesPdfQuery
                            {
                                SameObjectIdAs = new RNotesBySameObjectIdQuery()
                                {
                                    SubjectTextId = id.ToUidEx()
                                }
                            };
                            break;
                        }
                        case "ViewPinned":
                        {
                            // The key here is lowercase "subjectid", while ViewVersionsOfObjectId
                            // reads "subjectId". With a default-comparer dictionary these are
                            // different keys.
                            var subjectId = data.TryGetValue("subjectid", out var idx) && Guid.TryParse(idx, out var idy) ? idy : Guid.Empty;
                            pdfPreviewCommand = new ClientDossierQuery()
                            {
                                PinnedReportsQuery = new ClientDossierPinnedQuery
                                {
                                },
                                SubjectIds = { subjectId.ToUidEx() }
                            };
                            break;
                        }
                    }

                    if (pdfPreviewCommand != null)
                    {
                        await _pdfViewer.Load(pdfPreviewCommand);
                    }

                    // PDF commands leave the calling view open.
                    return (true, false);
                case "ViewVersions2":
                {
                    var id = data.TryGetValue("id", out var idx) && Guid.TryParse(idx, out var idy) ? idy : Guid.Empty;
                    // Unlike the PDF cases, an empty or unparsable id is rejected here and nothing
                    // is opened.
                    if (id == Guid.Empty)
                    {
                        return (false, false);
                    }

                    await _showHistoryStrategy().Show(id.ToUidEx());
                    // Close is requested only after Show has completed.
                    return (true, true);
                }
                case "EditRNote":
                    var meid = data.TryGetValue("id", out var m) && Guid.TryParse(m, out var mm) ? mm : Guid.Empty;
                    if (meid == Guid.Empty)
                    {
                        return (false, false);
                    }

                    // Editing mirrors ViewVersions2: an empty id fails, and success asks the
                    // caller to close.
                    await _rNoteEditStrategy().Edit(meid.ToUidEx());
                    return (true, true);
                default:
                    return (false, false);
            }
        }
    }
}
