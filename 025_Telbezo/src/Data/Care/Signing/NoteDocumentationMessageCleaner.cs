/*
 * Moves an edited note back out of the data collection, undoing
 * NoteDocumentationMessageInitializer. This applies only to a message with both a note and a data
 * collection: the _Note entry is removed, and its value becomes Note, with an empty string used
 * for null.
 */
using Telbezo.Common.Session;

namespace Telbezo.Data.Care.Signing;

public class NoteDocumentationMessageCleaner : IDocumentationMessageCleaner
{
    public Task Clean(ITelbezoPrincipal principal, IDocumentationMessage m, IEnumerable<IDocumentationMessageProvider> c)
    {
        IDictionary<string, string>? d = default;
        Action<string> u = null!;

        if (m is IDocumentationMessageWithNote n)
        {
            if (m is IDocumentationMessageWithDataCollection dcm)
            {
                d = dcm.DataCollection;
                u = value => n.Note = value ?? string.Empty;
            }
        }

        if (d != null && d.ContainsKey(DataCollectionKey._Note))
        {
            var v = d[DataCollectionKey._Note];
            d.Remove(DataCollectionKey._Note);
            u(v);
        }

        return Task.CompletedTask;
    }
}
