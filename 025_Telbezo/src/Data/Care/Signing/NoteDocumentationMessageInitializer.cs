using Telbezo.Common.Session;

namespace Telbezo.Data.Care.Signing;

public class NoteDocumentationMessageInitializer : IDocumentationMessageInitializer
{
    /// <summary>
    /// Puts the note into the data collection under _Note so it can be edited there.
    /// </summary>
    public Task Initialize(ITelbezoPrincipal principal, IDocumentationMessage m, IEnumerable<IDocumentationMessageProvider> c)
    {
        IDictionary<string, string> d = null!;
        string? note = null;

        if (m is IDocumentationMessageWithNote n)
        {
            if (m is IDocumentationMessageWithDataCollection dcm)
            {
                d = dcm.DataCollection;
                note = n.Note;
            }
        }

        // A message without a note or a data collection is left as it is. Add throws if _Note
        // already exists.
        d?.Add(DataCollectionKey._Note, note ?? string.Empty);

        return Task.CompletedTask;
    }
}
