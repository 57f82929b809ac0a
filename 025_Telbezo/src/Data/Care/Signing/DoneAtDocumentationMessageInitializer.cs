/*
 * Prepares a data collection for editing by replacing T, whatever its value, with _T. _T holds the
 * scheduled task token's time as HH:mm, or an empty string when there is no token date or that
 * date is exactly midnight.
 */
using Telbezo.Common.Session;

namespace Telbezo.Data.Care.Signing;

public class DoneAtDocumentationMessageInitializer : IDocumentationMessageInitializer
{
    public Task Initialize(ITelbezoPrincipal principal, IDocumentationMessage m, IEnumerable<IDocumentationMessageProvider> c)
    {
        if (m is IDocumentationMessageWithDataCollection txm
            && (txm.DataCollection?.ContainsKey(DataCollectionKey.T) ?? false))
        {
            var date = m.Schedule?.TaskToken?.Date;
            var value = date is not null && date.Date != date ? date.ToString("HH:mm") : string.Empty;

            txm.DataCollection.Add(DataCollectionKey._T, value);
            txm.DataCollection.Remove(DataCollectionKey.T);
        }
        return Task.CompletedTask;
    }
}
