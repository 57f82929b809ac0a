/*
 * Builds one documentation-list scope per subject in a client dossier query, and the query case
 * that is set decides how each scope's packages are gathered. For each subject it makes fresh
 * package and name providers from the injected factories. It then fills a scope with the subject's
 * name and its pinned, labeled or date-range packages. When asked, it loads the scope's images
 * through the shared command/query engine before keeping it.
 */
using Google.Protobuf.Collections;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Scopes.Care;

public class DocumentationListScopesProvider
{
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly Func<DocumentationListPackageProvider> _docPkgProviderFactory;
    private readonly Func<DocumentationListNameProvider> _docNameProviderFactory;

    public DocumentationListScopesProvider(
        ICmdQryEngine cmdQryEngine,
        Func<DocumentationListPackageProvider> DocumentationListPackageProviderFactory,
        Func<DocumentationListNameProvider> docNameProviderFactory)
    {
        _cmdQryEngine = cmdQryEngine;
        _docPkgProviderFactory = DocumentationListPackageProviderFactory;
        _docNameProviderFactory = docNameProviderFactory;
    }

    /// <summary>
    /// Scopes come back in the order of q.SubjectIds. An empty id list gives an empty result, and a
    /// repeated id gives a repeated scope.
    /// </summary>
    public async Task<List<DocumentationListScope>> GetScopes(ClientDossierQuery q, bool loadImages)
    {
        var result = new List<DocumentationListScope>();
        foreach (var subjectId in q.SubjectIds)
        {
            // The factories are called once per subject, so no provider instance is reused across
            // subjects.
            var docPkgProvider = _docPkgProviderFactory();
            var docNameProvider = _docNameProviderFactory();
            DocumentationListScope? scope = null!;
            switch (q.QueryCase)
            {
                case ClientDossierQuery.QueryOneofCase.PinnedReportsQuery:
                    scope = new DocumentationListScope
                        {
                            SubjectId = subjectId,
                            Name      = await docNameProvider.GetName(subjectId)
                        };
                    scope.ClusteredPackages.AddRange(
                        await docPkgProvider.GetPackagesPinned(
                            subjectId));
                    break;
                case ClientDossierQuery.QueryOneofCase.LabeledReportsQuery:
                    scope = new DocumentationListScope
                        {
                            SubjectId = subjectId,
                            Name      = await docNameProvider.GetName(subjectId)
                        };
                    scope.ClusteredPackages.AddRange(
                        await docPkgProvider.GetPackagesLabeled(
                            subjectId,
                            q.LabeledReportsQuery.Labels));
                    break;
                case ClientDossierQuery.QueryOneofCase.DateRangeReportsQuery:
                    var range = new DateRange(q.DateRangeReportsQuery.From,
                                              q.DateRangeReportsQuery.To);
                    // The scope's From and To are read back from the DateRange object, not copied
                    // straight from the query fields.
                    scope = new DocumentationListScope
                        {
                            SubjectId = subjectId,
                            Name      = await docNameProvider.GetName(subjectId),
                            From      = range.From,
                            To        = range.To
                        };

                    // Only the date-range case looks up pinned R-notes, by querying this subject's
                    // texts that carry the PinnedRNote flag. Their ids are stored on the scope
                    // before GetPackages runs, because that call receives scope.PinnedRNotes.
                    var qGetRNoteIds = Cqrs.Flags
                                      .FindSubjectTextsWithFlag2
                                      .Create(
                                           SubjectTextFlagNames.PinnedRNote,
                                           subjectId);
                    var rNoteIds = (await _cmdQryEngine
                                          .QueryEx(qGetRNoteIds))
                       .Select(x => x.Id)
                       .ToArray();

                    scope.PinnedRNotes.AddRange(rNoteIds);

                    scope.ClusteredPackages.AddRange(
                        await docPkgProvider.GetPackages(
                            subjectId,
                            range,
                            q.DateRangeReportsQuery.CareJournalEntries,
                            q.DateRangeReportsQuery.CareReports,
                            scope.PinnedRNotes,
                            null));
                    break;
            }

            // The scope stays null when QueryCase matches none of the three handled cases, so that
            // subject adds nothing to the result.
            if (scope != null)
            {
                // Images are loaded only after the packages have been added, and one scope at a
                // time.
                if (loadImages)
                {
                    await scope.LoadImages(_cmdQryEngine);
                }
                result.Add(scope);
                scope = null!;
            }
        }

        return result;
    }
}
