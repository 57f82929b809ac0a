/*
 * Tests date and period logic of the signing data. SigningSubject.Trim narrows a subject to a
 * sub-range, and TryMerge joins two overlapping periods without duplicating tokens. A PTask
 * constructed with crop bounds starts on its first due day inside them. TimingContext builds view
 * ranges by view name. The grid tests build schedules with SigningScheduleBuilder, place them in a
 * Scope stub and check the columns, rows and joined cells of SigningScheduleGrid. The last test
 * starts a host through Api2Host, saves a signed journal entry and reads it back into the grid.
 */
using Telbezo.Common.Interval;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Cqrs;

namespace Telbezo.Tests;

/// <summary>
/// The date and interval rules of the signing data: cutting and joining periods, cropping plan
/// tasks to a period, and the view ranges of the signing overview.
/// </summary>
public class SigningScopeDateTests
{
    /// <summary>
    /// 2024-03-04 fell on a Monday. Token keywords are the day of the month, so Monday is "4", +2
    /// is "6" and +3 is "7".
    /// </summary>
    static readonly LocalDate Monday = new(2024, 3, 4);

    /// <summary>
    /// To is moved to the end of its day. Each token date adds one token whose keyword is that
    /// date's day number.
    /// </summary>
    static SigningSubject Subject(Uid subjectId, LocalDate from, LocalDate to, params LocalDate[] tokenDates)
    {
        var ss = new SigningSubject { Options = new SigningSubjectFillOptions { SubjectId = subjectId, From = from, To = to.DayEndDate() } };
        foreach (var d in tokenDates)
            ss.Tokens.Add(new TToken { Id = Uid.NewGuid(), Date = d, Keyword = $"{d.Day}" });
        return ss;
    }

    [Fact]
    public void TrimKeepsTheDaysOfTheRangeAndTokensPostponedIntoIt()
    {
        // The range runs Monday to Wednesday, with tokens at 08:00 on Monday ("4") and on
        // Wednesday ("6").
        var ss = Subject(Uid.NewGuid(), Monday, Monday.AddDays(2), Monday.AddHours(8), Monday.AddDays(2).AddHours(8));
        // This postponed token is dated Monday 09:00, but its note points to Wednesday.
        ss.Tokens.Add(new TToken
        {
            Id = Uid.NewGuid(), Date = Monday.AddHours(9), SignCode = SignCode.Postpone, Keyword = "moved",
            Note = PostponedToHelper.GetTaskTokensNoteForPostponedToDate(Monday.AddDays(2), ""),
        });

        // The trim keeps Wednesday only.
        var trimmed = ss.Trim(Monday.AddDays(2), Monday.AddDays(2));

        Assert.Equal(Monday.AddDays(2), trimmed.Options.From);
        Assert.Equal(Monday.AddDays(2).DayEndDate(), trimmed.Options.To);
        // "4" falls outside and is dropped. "6" is kept by its date, and "moved" is kept because
        // its postponed-to date lies inside the range.
        Assert.Equal(["6", "moved"], trimmed.Tokens.Select(x => x.Keyword));
        // A range that starts on the Sunday before From is rejected with an exception.
        Assert.Throws<ArgumentOutOfRangeException>(() => ss.Trim(Monday.AddDays(-1), Monday));
    }

    [Fact]
    public void OverlappingPeriodsJoinWithoutDoubleTokens()
    {
        var subject = Uid.NewGuid();
        var first = Subject(subject, Monday, Monday.AddDays(1), Monday.AddHours(8));
        // The two periods overlap on Tuesday: Monday to Tuesday and Tuesday to Thursday.
        var second = Subject(subject, Monday.AddDays(1), Monday.AddDays(3), Monday.AddDays(3).AddHours(8));

        Assert.True(second.TryMerge(first, out var merged));

        Assert.Equal(Monday, merged.Options.From);
        Assert.Equal(Monday.AddDays(3).DayEndDate(), merged.Options.To);
        // Each subject contributes its single token, so the merged list holds "4" and "7" once
        // each.
        Assert.Equal(["4", "7"], merged.Tokens.Select(x => x.Keyword));
        // Saturday to Sunday leaves Wednesday to Friday uncovered after the first period, so no
        // merge is made.
        Assert.False(first.TryMerge(Subject(subject, Monday.AddDays(5), Monday.AddDays(6)), out _));
    }

    [Fact]
    public void DayBasedTaskStartsOnItsFirstDayInsideTheCrop()
    {
        var def = new PlanTaskDefinition { Id = 1, Keyword = "Verband", Interval = "alle 2 Tage" };

        // The task starts on Monday with no end and is cropped to Monday+3 through Monday+10. With
        // a two-day step from Monday, due days fall on +0, +2 and +4, so the first one at or after
        // +3 is +4.
        var task = new PTask(Uid.NewGuid(), Uid.NewGuid(), def, Monday, null, Monday.AddDays(3), Monday.AddDays(10));

        Assert.Equal(Monday.AddDays(4), task.From);
        Assert.Equal(Monday.AddDays(10).DayEndDate(), task.To);
        // A range starting on the task's last day still counts as within it.
        Assert.True(task.IsWithin(Monday.AddDays(10), Monday.AddDays(20)));
    }

    [Fact]
    public void WeekViewRunsFromMondayToSunday()
    {
        // Index 0 with the Week view name gives the current week.
        var ranges = TimingContext.Default.GetRanges(0, TimingContext.Week).ToArray();

        Assert.Equal(7, ranges.Length);
        Assert.Equal(DayOfWeek.Monday, ranges[0].Date.DayOfWeek);
        Assert.Equal(ranges[0].Date.AddDays(6).DayEndDate(), ranges[6].To);
        // An unknown view name yields no ranges rather than an exception.
        Assert.Empty(TimingContext.Default.GetRanges(0, "unknown"));
    }
}

/// <summary>
/// The signing overview table: columns by view range, rows by task, cells joined where a slot
/// reaches into the next column.
/// </summary>
public class SigningScheduleGridTests
{
    /// <summary>
    /// A minimal ISigningDataScope for the grid. It holds only the range and schedules, and both
    /// notes scopes are null.
    /// </summary>
    sealed class Scope : Telbezo.Data.Scopes.ISigningDataScope
    {
        public List<Tuple<DateRange, string>> Absences { get; } = [];
        public LocalDate From { get; set; }
        public string Labels { get; set; }
        public string Name { get; set; }
        public Telbezo.Data.Scopes.SigningSchedulesTokenNoteScope NotesScope => null;
        public Uid[] PinnedRNotes { get; set; }
        public Telbezo.Data.Scopes.SigningSubjectRNotesScope RNotesScope => null;
        public List<SigningSchedule> Schedules { get; } = [];
        public Uid SubjectId { get; set; }
        public LocalDate To { get; set; }
    }

    [Fact]
    public void DayViewHasAColumnPerPeriodAndJoinsASlotOverTwoPeriods()
    {
        var day = LocalDate.Today;
        var def = new PlanTaskDefinition { Id = 1, Keyword = "Mobilisation", Interval = "täglich", Timing = "07:00-12:00" }; // ends where mittags starts
        var ss = new SigningSubject { Options = new SigningSubjectFillOptions { From = day, To = day.DayEndDate() } };
        // The task is planned for this single day only.
        ss.PTasks.Add(new PTask(Uid.NewGuid(), Uid.NewGuid(), def, day, day));
        var scope = new Scope { From = day, To = day.DayEndDate() };
        // Schedules come from the builder, as the grid expects them in the scope.
        scope.Schedules.AddRange(new SigningScheduleBuilder(TimingContext.Default).GetSchedules(ss));

        var grid = new Telbezo.Data.Scopes.SigningScheduleGrid(TimingContext.Default);
        grid.Initialize(scope, TimingContext.Default.GetRanges(0, TimingContext.Day).ToArray());

        // The Day view gives six period columns in this order.
        Assert.Equal(["morgens", "vormittags", "mittags", "nachmittags", "abends", "nachts"], grid.Columns.Select(x => x.Keyword));
        Assert.Single(grid.Days);
        var row = Assert.Single(grid.Rows);
        var cells = row.Split(grid.Columns).ToArray();
        // ColEnd is inclusive: the first cell covers columns 0 and 1, and the remaining four
        // columns are single cells, which gives 5 cells.
        Assert.Equal((0, 1), (cells[0].ColStart, cells[0].ColEnd));
        Assert.Single(cells[0].Schedules);
        Assert.Equal(5, cells.Length);
        Assert.All(cells.Skip(1), x => Assert.Empty(x.Schedules));
    }

    /// <summary>
    /// The day view (tvr=tag) asks the api2 stand-in from its first period to its last, as 027 Doku
    /// does; the demo's "morgens" task, signed as DocumentationUoW stores it (the journal entry of
    /// the day), shows signed in the grid's "morgens" column.
    /// </summary>
    [Fact]
    public async Task DayViewShowsAMorgensTaskSignedInItsPeriodColumn()
    {
        // The returned app is disposed at the end of the test through await using.
        var (app, client, _, _) = await Api2Host.Start();
        await using var _ = app;
        var ranges = TimingContext.Default.GetRanges(0, TimingContext.Day).ToArray();
        var day = LocalDate.Today;
        var maria = Uid.Parse("7e1a0000-0000-4000-8000-0000000000c1");
        var repository = new Telbezo.Data.Care.SSR.SigningSubjectRepository(client);
        // Takes the first plan task with this keyword for the subject on the given day.
        var task = (await repository.GetAsync(maria, DateRange.WholeDay(day), o => o.PTasks = true))!.PTasks.First(x => x.Definition.Keyword == "Ganzkörperwäsche");
        // The journal entry id is derived with TToken.ToBaseId from a new Guid.
        var je = new JournalEntry { Id = TToken.ToBaseId(Uid.NewGuid()), SubjectId = maria, Date = day, OwnerId = Uid.Parse("7e1a0000-0000-4000-8000-0000000000e1") };
        // The entry is signed Done at 07:00 and placed in the first period of the Day view, using
        // that period's start and span.
        je.CreateEntry(task, SignCode.Done, Cause.Planed, day.AddHours(7), ranges[0].From, ranges[0].Span);
        // The entry is saved through the client, and the save must report success.
        Assert.True((await client.UpdateData(je)).IsSuccess);

        // Reloads the subject over the whole Day view, from the first period's date to the last
        // period's end, this time including tokens.
        var ss = await repository.GetAsync(maria, new DateRange(ranges[0].Date, ranges[^1].To), o => { o.PTasks = true; o.Tokens = true; });
        var scope = new Scope { From = ranges[0].Date, To = ranges[^1].To };
        scope.Schedules.AddRange(new SigningScheduleBuilder(TimingContext.Default).GetSchedules(ss!));
        var grid = new Telbezo.Data.Scopes.SigningScheduleGrid(TimingContext.Default);
        grid.Initialize(scope, ranges);

        // Exactly one row must contain a schedule for this task.
        var row = Assert.Single(grid.Rows, x => x.Split(grid.Columns).Any(c => c.Schedules.Any(s => s.PlanedTask?.Definition.Keyword == "Ganzkörperwäsche")));
        var cell = Assert.Single(row.Split(grid.Columns), x => x.Schedules.Length > 0);
        // The only filled cell of that row must start in the "morgens" column.
        Assert.Equal("morgens", grid.Columns[cell.ColStart].Keyword);
        // The schedule in that cell must carry the Done code that was just saved.
        Assert.Equal(SignCode.Done, Assert.Single(cell.Schedules).SignCode);
    }
}
