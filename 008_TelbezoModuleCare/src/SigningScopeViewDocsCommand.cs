/*
 * Opens the document viewer for a subject text. The id is read from the web report's command
 * arguments, first under subjecttextid and then under id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Infrastructure.Documents;
using Telbezo.Infrastructure.XReport;
namespace Telbezo.Module.Care;

public class SigningScopeViewDocsCommand
    : IXReportCommand
{
    private readonly IDocumentsViewer _documentsViewerManagerFactory;

    public SigningScopeViewDocsCommand(
        IDocumentsViewer documentsViewerManagerFactory
    )
    {
        _documentsViewerManagerFactory = documentsViewerManagerFactory;
    }

    public async Task ExecuteAsync(Dictionary<string, string> args)
    {
        // A missing or unparseable value yields Guid.Empty, which triggers the fallback to the id
        // key.
        Guid subjectTextId = GetGuidFromArgs("subjecttextid");

        if (subjectTextId == Guid.Empty)
        {
            subjectTextId = GetGuidFromArgs("id");
        }

        // If neither key holds a Guid, the command does nothing.
        if (subjectTextId != Guid.Empty)
        {
            await _documentsViewerManagerFactory
                .ViewFromSubjectTextId(subjectTextId.ToUidEx());
        }

        Guid GetGuidFromArgs(string name)
        {
            string argument = GetArgument(name);

            return Guid.TryParse(argument, out Guid g) ? g : Guid.Empty;
        }

        // Scans the entries instead of indexing the dictionary, so key case never matters. When
        // keys differ only in case, the first one enumerated wins, and a missing key gives an
        // empty string.
        string GetArgument(string name)
        {
            return args
                .Where(x => string.Equals(name, x.Key, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.Value)
                .FirstOrDefault() ?? string.Empty;
        }
    }
}
