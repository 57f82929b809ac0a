/*
 * Formats a token's data collection for display. First it swaps an active T flag for a _T entry
 * holding the token's time as HH:mm, so the output reads, for example, "- 08:30 Uhr" instead of "-
 * Uhrzeit erfassen".
 */
namespace Telbezo.Data.Care.Signing;

public class DataCollectionOfToken2StringFormater
{
    public string Resolve(TToken? token)
    {
        if (token == null)
            return string.Empty;

        var dc = new Dictionary<string, string>(token.DataCollection);

        if (dc.ContainsKey(DataCollectionKey.T) && dc[DataCollectionKey.T] == DataCollectionKey.T_ValueTrue)
        {
            dc.Remove(DataCollectionKey.T);
            dc.Add(DataCollectionKey._T, token.Date.ToString("HH:mm"));
        }

        return new DataCollection2StringFormater().Resolve(dc);
    }
    
}
