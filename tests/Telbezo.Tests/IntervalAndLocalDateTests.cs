/*
 * Checks that interval texts parse into incrementors that list their dates between from and to. It
 * also checks that a plan task entry moves its start onto the next interval date and pulls its end
 * along.
 */
using Telbezo.Common.Interval;
using Telbezo.Data;

namespace Telbezo.Tests;

public class IntervalAndLocalDateTests
{
    [Fact]
    public void Interval_texts_yield_their_dates_within_from_and_to()
    {
        var from = new LocalDate(2024, 1, 1); // a Monday
        // This interval is day-based and tied to the start date: from 1 January, every third day
        // up to the 10th gives the 1st, 4th, 7th and 10th.
        var every3 = IntervalIncrementorHelper.Create("alle 3 Tage", from, new LocalDate(2024, 1, 10))!;
        Assert.Equal(IntervalType.DayBased, every3.IntervalType);
        Assert.True(every3.IsStartDateSpecific);
        Assert.Equal([1, 4, 7, 10], every3.GetDates().Select(x => x.Day));
        Assert.Equal(new LocalDate(2024, 1, 7), every3.Next(new LocalDate(2024, 1, 4), from, null));

        var weekly = IntervalIncrementorHelper.Create("wöchentlich Mi, Mo", from, null)!;
        // Weekdays are put into week order, so "Mi, Mo" is written back as "Mo,Mi".
        Assert.Equal("wöchentlich Mo,Mi", weekly.ToString());
        // The Mondays and Wednesdays from 1 to 12 January 2024 are the 1st, 3rd, 8th and 10th.
        Assert.Equal([1, 3, 8, 10], weekly.GetDates(from, new LocalDate(2024, 1, 12)).Select(x => x.Day));

        Assert.Empty(IntervalIncrementorHelper.Create("bei Bedarf", from, null)!.GetDates());
        var group = IntervalIncrementorHelper.Create("wie Gruppe Morgen")!;
        Assert.Equal(IntervalType.Group, group.IntervalType);
        Assert.True(IntervalIncrementorHelper.IsLikeGroupInterval(group.ToString()));
        Assert.Null(IntervalIncrementorHelper.Create("irgendwann"));
    }

    [Fact]
    public void Plan_task_start_snaps_to_the_interval_and_keeps_the_end_after_it()
    {
        var monday = new LocalDate(2024, 3, 4);
        var weekly = new Telbezo.Data.DM.PlanTaskDefinitionEditEntry1<Telbezo.Data.Care.PlanTaskDefinition>(
            new Telbezo.Data.Care.PlanTaskDefinition { Id = 1, Keyword = "Waschen", Interval = "wöchentlich Mo", To = new LocalDate(2024, 3, 6) }, monday);
        weekly.From = new LocalDate(2024, 3, 5);
        // Tuesday 5 March is not a Monday, so From moves to Monday 11 March; To (6 March) would
        // then lie before it, so it moves to the same day.
        Assert.Equal(new LocalDate(2024, 3, 11), weekly.From);
        Assert.Equal(new LocalDate(2024, 3, 11), weekly.To);

        // no interval ("kein Intervall" is stored as "")
        var none = new Telbezo.Data.DM.PlanTaskDefinitionEditEntry1<Telbezo.Data.Care.PlanTaskDefinition>(
            new Telbezo.Data.Care.PlanTaskDefinition { Id = 2, Keyword = "Waschen", Interval = "" }, monday);
        none.From = new LocalDate(2024, 3, 5);
        Assert.Equal(new LocalDate(2024, 3, 5), none.From);
    }
}
