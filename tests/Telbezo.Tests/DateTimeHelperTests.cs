/*
 * Checks the DateTime extensions: Clip drops milliseconds and clamps to MinDate..MaxDate, Inc adds
 * one minute, and Inc and Dec stop at the ends of that range.
 */
using Telbezo.Common;

namespace Telbezo.Tests;

public class DateTimeHelperTests
{
    [Fact]
    public void Clip_Inc_and_Dec_keep_within_the_supported_range()
    {
        Assert.Equal(new DateTime(2024, 5, 5, 10, 20, 30), new DateTime(2024, 5, 5, 10, 20, 30, 999).Clip());
        Assert.Equal(DateTimeHelper.MinDate, new DateTime(1800, 1, 1).Clip());
        Assert.Equal(DateTimeHelper.MaxDate, new DateTime(2100, 1, 1).Clip());
        Assert.Equal(new DateTime(2024, 5, 5, 10, 21, 0), new DateTime(2024, 5, 5, 10, 20, 0).Inc());
        Assert.Equal(DateTimeHelper.MaxDate, DateTimeHelper.MaxDate.Inc());
        Assert.Equal(DateTimeHelper.MinDate, DateTimeHelper.MinDate.Dec());
    }
}
