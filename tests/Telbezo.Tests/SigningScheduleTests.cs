/*
 * Tests for the signing rules: how plan tasks and tokens become schedule rows, how token ids
 * relate to base ids, how a postponed day travels in a token note, and how documentation items are
 * ordered. The helpers Task, Token and Subject3Days build one subject, one owner with initials,
 * and a window starting Monday. Most tests add tasks and tokens to that subject, run
 * SigningScheduleBuilder with TimingContext.Default, and assert on the returned rows.
 */
using Telbezo.Common.Interval;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Care.SSR;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Tests;

/// <summary>
/// The signing rules: plan tasks become slots, tokens fill the slot they were planned for, and the
/// ids of tasks and tokens lead back to their plan and journal entry; the order of the documentation
/// items.
/// </summary>
public class SigningScheduleTests
{
    /// <summary>
    /// Shared by every test. Owner is the token owner and also the key that Subject3Days maps to
    /// the initials "AB".
    /// </summary>
    static readonly LocalDate Monday = new(2024, 3, 4);
    static readonly Uid Subject = Uid.NewGuid();
    static readonly Uid Owner = Uid.NewGuid();

    /// <summary>
    /// The task id comes from a fresh base id with task number 1, which matches the definition's Id
    /// of 1. The interval and timing strings are passed through unchanged.
    /// </summary>
    static PTask Task(string interval, string timing, LocalDate from, LocalDate to)
    {
        var plan = PlanTasks.ToBaseID(Uid.NewGuid());
        var def = new PlanTaskDefinition { Id = 1, Keyword = "Waschen", Interval = interval, Timing = timing };
        return new PTask(PlanTasks.GetTaskGUID(plan, 1), Subject, def, from, to, null, null);
    }

    /// <summary>
    /// The token id uses its own fresh base id. Only PTaskId, which is null when task is null, ties
    /// the token to a task. Its Date lies ten minutes after scheduledFor.
    /// </summary>
    static TToken Token(PTask task, LocalDate scheduledFor, SignCode signCode, string note = "") => new()
    {
        Id = TToken.GetTokenId(PlanTasks.ToBaseID(Uid.NewGuid()), 1),
        SubjectId = Subject,
        PTaskId = task?.Id,
        Keyword = "Waschen",
        ScheduledFor = scheduledFor,
        ScheduledSpan = ((TimeSpan?)null).ToPeriodEx(),
        Date = scheduledFor.AddMinutes(10),
        Cause = Cause.Planed,
        SignCode = signCode,
        OwnerId = Owner,
        Note = note,
    };

    /// <summary>
    /// The window runs from Monday to the end of Wednesday. The initials entry is how a filled
    /// slot's TaskToken.Owner comes to read "AB".
    /// </summary>
    static SigningSubject Subject3Days()
    {
        var ss = new SigningSubject
        {
            Options = new SigningSubjectFillOptions { SubjectId = Subject, From = Monday, To = Monday.AddDays(2).DayEndDate() },
        };
        ss.Initials.Add(new SigningSubjectInitialEntry { Id = Owner, Initial = "AB" });
        return ss;
    }

    [Fact]
    public void DailyTaskGetsItsSlotsEachDayAndTheTokenFillsItsSlot()
    {
        var ss = Subject3Days();
        // The task runs Monday and Tuesday only, so Wednesday gets no slots even though the window
        // covers it.
        var task = Task("mehrmals täglich", "08:00; abends", Monday, Monday.AddDays(1));
        ss.PTasks.Add(task);
        ss.Tokens.Add(Token(task, Monday.AddHours(8), SignCode.Done));

        var schedules = new SigningScheduleBuilder(TimingContext.Default).GetSchedules(ss);

        // 2 days times 2 timings gives 4 slots: "08:00" and "abends" at 8:00 and 18:00 on each
        // day.
        Assert.Equal([Monday.AddHours(8), Monday.AddHours(18), Monday.AddDays(1).AddHours(8), Monday.AddDays(1).AddHours(18)], schedules.Select(x => x.Date));
        Assert.Equal(SignCode.Done, schedules[0].SignCode);
        Assert.Equal("AB", schedules[0].TaskToken.Owner);
        Assert.Null(schedules[1].TaskToken);
        Assert.Equal(Cause.Planed, schedules[1].Cause);
        // The test expects an unfilled slot to be four hours long.
        Assert.Equal(TimeSpan.FromHours(4), schedules[1].Span);
    }

    [Fact]
    public void TokenInsideASlotWindowFillsThatSlot()
    {
        var ss = Subject3Days();
        var task = Task("mehrmals täglich", "08:00; abends", Monday, Monday.AddDays(1));
        ss.PTasks.Add(task);
        // The token is at 19:00 rather than 18:00, yet the count stays at four. The expected
        // result is that it fills the evening slot instead of adding a row.
        ss.Tokens.Add(Token(task, Monday.AddHours(19), SignCode.Done));

        var schedules = new SigningScheduleBuilder(TimingContext.Default).GetSchedules(ss);

        Assert.Equal(4, schedules.Count);
        Assert.Equal(SignCode.Done, schedules[1].SignCode);
        Assert.Equal("AB", schedules[1].TaskToken.Owner);
    }

    [Fact]
    public void TokenWithoutPlanTaskGetsARowOfItsOwn()
    {
        var ss = Subject3Days();
        // With no task, the token alone yields the single row, and the row takes its keyword from
        // the token.
        ss.Tokens.Add(Token(null, Monday.AddHours(9), SignCode.Done));

        var schedule = Assert.Single(new SigningScheduleBuilder(TimingContext.Default).GetSchedules(ss));

        Assert.Null(schedule.PlanedTask);
        Assert.Equal("Waschen", schedule.Keyword);
    }

    [Fact]
    public void TokenIdsLeadBackToTheirBaseId()
    {
        var baseId = PlanTasks.ToBaseID(Uid.NewGuid());
        var id = TToken.GetTokenId(baseId, 7);

        Assert.Equal(7, TToken.GetTokenId(id));
        Assert.Equal(baseId, TToken.ToBaseId(id));
        Assert.False(TToken.IsBaseId(id));
        // A token id is not a base id, so deriving from it again must throw.
        Assert.Throws<InvalidOperationException>(() => TToken.GetTokenId(id, 1));
        // The test expects task number 1000 to be rejected.
        Assert.Throws<InvalidOperationException>(() => TToken.GetTokenId(baseId, 1000));
    }

    [Fact]
    public void PostponedTokenNamesTheDayItWasMovedTo()
    {
        // The postponed day and the reason are packed into one note string.
        var note = PostponedToHelper.GetTaskTokensNoteForPostponedToDate(Monday.AddDays(2), "Klient schläft");
        var token = Token(null, Monday.AddHours(8), SignCode.Postpone, note);

        Assert.Equal(Monday.AddDays(2), PostponedToHelper.GetTaskTokensPostponedToDate(token));
        Assert.Equal(Monday.AddDays(2), SigningSchedule.Create(null, token).PostponedToDate);
        // The same note on a Done token yields LocalDate.MinValue, so the day is read back only
        // for postponed tokens.
        Assert.Equal(LocalDate.MinValue, PostponedToHelper.GetTaskTokensPostponedToDate(Token(null, Monday, SignCode.Done, note)));
    }

    [Fact]
    public async Task NoteInitializerLeavesMessagesWithoutDataCollectionAlone()
    {
        var initializer = new NoteDocumentationMessageInitializer();
        var done = new SigningMessageSetDone { Note = "ok", DataCollection = new Dictionary<string, string>() };

        // The postpone message has no DataCollection. This call must pass without error, and
        // neither call needs the first or last argument.
        await initializer.Initialize(null!, new SigningMessagePostpone { Note = "später" }, []);
        await initializer.Initialize(null!, done, []);

        // The note of the Done message is copied into its DataCollection under the _Note key.
        Assert.Equal("ok", done.DataCollection[DataCollectionKey._Note]);
    }

    /// <summary>
    /// A minimal IScheduleItem, so items that differ only in keyword can be compared.
    /// </summary>
    sealed record Item(string Keyword, LocalDate Date, TimeSpan Span, SignCode SignCode, Cause Cause) : IScheduleItem;

    [Fact]
    public void DocumentationItemsSortTheSameWhicheverIsComparedFirst()
    {
        var comparer = new ScheduleItemComparer();
        var standard = new FromStandardTasksMessageContainer(false, null!, null!);
        // A non-null item sorts after null from either side: 1 one way and -1 the other.
        Assert.Equal((1, -1), (comparer.Compare(standard, (IScheduleItem)null!), comparer.Compare(null!, standard)));
        var sideBar = new ToggleSideBarMessageContainer(null!, null!);
        // An item equals itself, and the constructor flag does not change the order of two
        // standard containers.
        Assert.Equal((0, 0), (comparer.Compare(sideBar, sideBar), comparer.Compare(standard, new FromStandardTasksMessageContainer(true, null!, null!))));

        var visit1 = new Item("Hausbesuch Arzt", Monday.AddHours(9), TimeSpan.FromHours(1), SignCode.None, Cause.Planed);
        var visit2 = visit1 with { Keyword = "Hausbesuch Pflege" };
        // Date, span, sign code and cause are the same, so only the keyword decides. Math.Sign
        // reduces each result to ±1 so the test can check that swapping the operands flips the
        // sign.
        Assert.Equal((-1, 1), (Math.Sign(comparer.Compare(visit1, visit2)), Math.Sign(comparer.Compare(visit2, visit1))));
    }
}
