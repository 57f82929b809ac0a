/*
 * Undoes DoneAtDocumentationMessageInitializer on a message that has both a done-at time and a
 * data collection. It removes _T, adds a parseable time to the date of DoneAt (or of GetDate())
 * and puts T back as "1" whenever the removed text was non-empty.
 */
using System;
using Telbezo.Common.Session;

namespace Telbezo.Data.Care.Signing;

public class DoneAtDocumentationMessageCleaner : IDocumentationMessageCleaner
{
    public Task Clean(ITelbezoPrincipal principal, IDocumentationMessage m, IEnumerable<IDocumentationMessageProvider> c)
    {
        if (m is IDocumentationMessageWithDoneAt mdoneAt)
        {
            if (m is IDocumentationMessageWithDataCollection txm 
                && txm.DataCollection.ContainsKey(DataCollectionKey._T))
            {
                var v = txm.DataCollection[DataCollectionKey._T];
                txm.DataCollection.Remove(DataCollectionKey._T);
                
                if (!string.IsNullOrEmpty(v))
                {
                    if (TimeSpan.TryParse(v, out var ts))
                    {
                        // "14:30" parses to 14 hours 30 minutes, added to midnight of that date.
                        // Unparseable text leaves DoneAt as it is, but T is still restored.
                        mdoneAt.DoneAt = (mdoneAt.DoneAt ?? mdoneAt.GetDate())?.Date?.Add(ts);
                    }

                    txm.DataCollection.Add(DataCollectionKey.T, $"{DataCollectionKey.T_ValueTrue}");
                }
            }
        }
        return Task.CompletedTask;
    }
}
