using Telbezo.Common.Interval;
using Telbezo.Data;

namespace Telbezo.Tests;

public class IntervalAndLocalDateTests
{
    [Fact]
    public void Interval_texts_yield_their_dates_within_from_and_to()
    {
        var from = new LocalDate(2024, 1, 1); // a Monday
        var every3 = IntervalIncrementorHelper.Create("alle 3 Tage", from, new LocalDate(2024, 1, 10))!;
        Assert.Equal(IntervalType.DayBased, every3.IntervalType);
        Assert.True(every3.IsStartDateSpecific);
        Assert.Equal([1, 4, 7, 10], every3.GetDates().Select(x => x.Day));
        Assert.Equal(new LocalDate(2024, 1, 7), every3.Next(new LocalDate(2024, 1, 4), from, null));

        var weekly = IntervalIncrementorHelper.Create("wöchentlich Mi, Mo", from, null)!;
        Assert.Equal("wöchentlich Mo,Mi", weekly.ToString());
        Assert.Equal([1, 3, 8, 10], weekly.GetDates(from, new LocalDate(2024, 1, 12)).Select(x => x.Day));

        Assert.Empty(IntervalIncrementorHelper.Create("bei Bedarf", from, null)!.GetDates());
        var group = IntervalIncrementorHelper.Create("wie Gruppe Morgen")!;
        Assert.Equal(IntervalType.Group, group.IntervalType);
        Assert.True(IntervalIncrementorHelper.IsLikeGroupInterval(group.ToString()));
        Assert.Null(IntervalIncrementorHelper.Create("irgendwann"));
    }
}
