/*
 * Messages are handled one by one, in order, and every change is staged in the DoE of a single
 * unit of work. Revokes and note edits go to ChangeToken, which finds the existing journal entry
 * through its token id. Other signing messages that carry a sign code each add an entry to a
 * journal entry for their client and day, which the local dictionary shares within one call. A
 * postponement also creates the postponed plan through JournalEntryPostponationStrategy.
 */
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Common.Interval;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Data.Services;

/// <summary>
/// Turns signing messages into journal entries of the signed-in user: new sign-offs go into one new
/// journal entry per client and day, edits and revokes change the journal entry holding the token.
/// Nothing is stored until DoE is committed.
/// </summary>
public class DocumentationUoW : IDocumentationUoW
{
    private readonly IUnitOfWork _uow;
    private readonly ISystemClock _systemClock;
    private readonly ITimingContextProvider _timingContextProvider;
    private readonly ILogger<DocumentationUoW> _logger;

    public DocumentationUoW(IUnitOfWorkManager uowManager, ISystemClock systemClock,
        IInformationProviderFactory informationProviderFactory, ITimingContextProvider timingContextProvider,
        ILogger<DocumentationUoW> logger)
    {
        // The unit of work is taken once, here, so every call on this instance stages its changes
        // in the same DoE.
        _uow = uowManager.GetUoW();
        _systemClock = systemClock;
        _timingContextProvider = timingContextProvider;
        _logger = logger;
    }

    public IDataObjectEditContext DoE => _uow.DoE;

    public async Task ProcessMessages(IEnumerable<IDocumentationMessage> messages)
    {
        // Without an auth context or principal the owner becomes Uid.Empty; entries are still
        // created, with that owner.
        var principal = _uow.AuthContext != null ? await _uow.AuthContext.GetPrincipal() : null;
        var ownerId = principal?.GetSubjectId() ?? Uid.Empty;
        // Read once per call, so all entries and edits of one batch get the same entry date.
        var now = _systemClock.LdNow();
        // Lives only for one call, so a second ProcessMessages call creates fresh journal entries
        // even for a client and day already used.
        var journals = new Dictionary<(Uid, DateTime?), JournalEntry>();

        foreach (var msg in messages)
        {
            // Checked before the sign code, so these kinds never create new entries; they only
            // change existing tokens.
            if (msg is SigningMessageRevoke || msg is SigningMessageEditNote)
            {
                await ChangeToken((SigningMessage)msg, now);
                continue;
            }

            // A non-signing message, or one that gives no sign code, is logged and skipped while
            // the rest of the batch goes on.
            if (msg is not SigningMessage sm || sm.GetSignCode() is not SignCode signCode)
            {
                _logger.LogWarning("message {Type} not processed", msg.GetType().Name);
                continue;
            }

            // an additional entry carries its plan task, or (added to a planned slot) only the slot
            var planTask = (msg as SigningMessageAdditionalPlaned)?.PlanTask ?? msg.Schedule?.PlanedTask;
            // Precedence: the explicit subject of an additional task-token message, then the plan
            // task's subject, then the subject of the schedule's token.
            var subjectId = (msg as SigningMessageAdditionalTaskToken)?.SubjectId ?? planTask?.SubjectId ?? msg.Schedule?.TaskToken?.SubjectId;
            // Only the date part is kept, so messages at different times of one day share a key;
            // undated messages of one subject share the null-day entry.
            var day = msg.GetDate()?.Date;
            if (!journals.TryGetValue((subjectId, day.ToDateTimeEx()), out var jet))
            {
                // The id is built with TToken.ToBaseId, the same function ChangeToken applies to a
                // token id to load the entry back.
                jet = new JournalEntry { Id = TToken.ToBaseId(Uid.NewGuid()), SubjectId = subjectId, Date = day, OwnerId = ownerId };
                DoE.AddEntity(jet);
                journals.Add((subjectId, day.ToDateTimeEx()), jet);
            }

            // The standard task id and keyword come first from the message or plan definition, the
            // cause defaults to Cause.NoCause, and the optional fields come from the interfaces
            // the message implements, null otherwise.
            jet.CreateEntry(
                (msg as SigningMessageAdditionalTaskToken)?.StandardTaskId ?? planTask?.Definition?.StandardTaskId,
                planTask?.Definition?.Keyword ?? sm.GetKeyword(), signCode, sm.GetCause() ?? Cause.NoCause, now,
                scheduledStart: msg.Schedule?.Date, scheduledSpan: msg.Schedule?.Span,
                doneAt: (msg as IDocumentationMessageWithDoneAt)?.DoneAt, pTaskId: planTask?.Id,
                note: (msg as IDocumentationMessageWithNote)?.Note,
                dataCollection: (msg as IDocumentationMessageWithDataCollection)?.DataCollection);

            if (msg is SigningMessagePostpone postpone)
            {
                // Runs after CreateEntry, so the postponed plan is made for the journal entry just
                // filled, from the old schedule to NewDate.
                await new JournalEntryPostponationStrategy().CreatePostponed(_uow, _systemClock, jet, msg.Schedule, postpone.NewDate, _timingContextProvider);
            }
        }
    }

    /// <summary>
    /// A revoke marks the token deleted (and drops the plan a postponement made); an edit replaces
    /// it by a changed copy, so the old state stays in the journal.
    /// </summary>
    private async Task ChangeToken(SigningMessage msg, LocalDate now)
    {
        var token = msg.Schedule?.TaskToken;
        var jet = token == null ? null : await DoE.GetDataObjectRepository<JournalEntry>().GetDataObjectById(TToken.ToBaseId(token.Id));
        var nr = token == null ? 0 : TToken.GetTokenId(token.Id);
        // Only a live token with that number matches; an already revoked or replaced token is not
        // found, and the message is only logged.
        var entry = jet?.Tokens.FirstOrDefault(x => x.Id == nr && !x.Deleted);
        if (entry == null)
        {
            _logger.LogWarning("token {Id} not found", token?.Id);
            return;
        }

        if (msg is SigningMessageRevoke)
        {
            entry.Deleted = true;
            // Only a postpone token whose schedule points to a planned task has a plan to drop.
            var postponedPlanId = entry.SignCode == SignCode.Postpone && msg.Schedule.PostponedTo?.PlanedTask != null
                ? PlanTasks.ToBaseID(msg.Schedule.PostponedTo.PlanedTask.Id) : null;
            // The plan entity is removed only if the journal entry still listed it; when Remove
            // returns false the plan stays.
            if (postponedPlanId != null && jet.PostponedPlanTasks.Remove(postponedPlanId))
            {
                var plan = await DoE.GetDataObjectRepository<PlanTasks>().GetDataObjectById(postponedPlanId);
                if (plan != null)
                    DoE.RemoveEntity(plan);
            }
            return;
        }

        var edit = (SigningMessageEditNote)msg;
        var copy = jet.DeleteAndCreateNew(nr);
        // A null note becomes empty, the entry date becomes now, and the data collection is
        // replaced as a whole, not merged.
        copy.Note = edit.Note ?? string.Empty;
        copy.EntryAt = now;
        copy.DataCollection.Clear();
        if (edit.DataCollection != null)
            copy.DataCollection.Add(edit.DataCollection);
        // DoneAt changes only for a SigningMessageEdit that carries a value; other edits keep the
        // DoneAt of the copy.
        if (msg is SigningMessageEdit { DoneAt: not null } e)
            copy.DoneAt = e.DoneAt;
    }
}
