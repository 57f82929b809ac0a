/*
 * Builds one TToken for each token of a single journal entry, taking scheduling, date and owner
 * from the entry wherever the token leaves them unset.
 */
using Telbezo.Common;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Care;

public class TTokenBuilder
{
    private JournalEntry _journalEntry;

    public TTokenBuilder(JournalEntry journalEntry)
    {
        _journalEntry = journalEntry;
    }

    public IEnumerable<TToken> GetTaskToken()
    {
        // Select is lazy, so each enumeration calls CreateToken again and yields new TToken
        // objects.
        return _journalEntry.Tokens.Select(x => CreateToken(x));
    }

    private TToken CreateToken(JournalEntryEntry token)
    {
        // ScheduledFor falls back to the entry's date cut to midnight (an entry at 14:30 gives
        // 00:00 that day), while Date keeps the entry's full time.
        var t = new TToken()
        {
            Id = TToken.GetTokenId(_journalEntry.Id, token.Id),
            SubjectId = _journalEntry.SubjectId,
            PTaskId = token.PTaskId,
            ScheduledFor = token.ScheduledStart ?? _journalEntry.Date?.Date,
            ScheduledSpan = token.ScheduledSpan,
            Keyword = token.Keyword,
            Date = token.DoneAt ?? _journalEntry.Date,
            Cause = token.Cause,
            SignCode = token.SignCode,
            Note = token.Note,
            Deleted = token.Deleted
        };

        if (token.DataCollection != null)
        {
            t.DataCollection.Add(token.DataCollection);
        }

        // A null entry owner becomes Uid.Empty; the token is still returned after the warning.
        t.OwnerId = _journalEntry.OwnerId ?? Uid.Empty;
        if (t.OwnerId == Uid.Empty)
        {
            this.Log()
                .Warn($"t.OwnerId == Uid.Empty! {t.SignCode}");
        }
        t.StandardTaskId = token.StandardTaskId;

        return t;
    }
}
