using Telbezo.Data.LVCode.HKP;

namespace Telbezo.Tests;

/// <summary>
/// The HKP tables embedded in Telbezo.Common: keyword mapping, code cleaning, points and descriptions.
/// </summary>
public class LVCodeTablesTests
{
    [Fact]
    public void Hkp_keywords_and_codes_are_read_from_the_embedded_tables()
    {
        var mapper = new Keyword2LVMapper();
        Assert.Equal("03,15", mapper.Map("Hausbesuch mit bes. Wegzeit"));
        Assert.Null(mapper.Map("Körperpflege")); // no line for it: no code

        Assert.Equal("01,04,11", new LVCodeCleaner(LV_LPList.Instance).Clean("11, 4, 1, 99")); // 99 is not in the table
        Assert.Equal([Tuple.Create("11", 6), Tuple.Create("14", 3)], new LVCodeAnalyser().GetLvAndLp("11,11,14", new DateTime(2024, 1, 1)));
        Assert.Equal("Hausbesuch", LVDescriptionList.Instance.Convert("02"));
    }
}
