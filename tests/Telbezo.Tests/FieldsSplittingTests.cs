/*
 * Checks that FieldsSplittingStrategy deals fields into columns in their given order, with the
 * first column taking the extra field when the count is odd, and that no fields give no parts.
 */
using Telbezo.Data.Forms;
using Telbezo.Data.Poco.RazorComponents;

namespace Telbezo.Tests;

public class FieldsSplittingTests
{
    [Fact]
    public void MasterDataFieldsFillTheTwoColumnsInOrderTheFirstTakingTheOddOne()
    {
        Field[] fields = new[] { "Vorname", "Nachname", "Geburtsdatum", "SVNR", "Telefon" }.Select(n => new Field(n, "x", "")).ToArray();

        var parts = new FieldsSplittingStrategy().Split(fields, 2).ToArray();

        Assert.Equal(["Vorname", "Nachname", "Geburtsdatum"], parts[0].Select(f => f.Name));
        Assert.Equal(["SVNR", "Telefon"], parts[1].Select(f => f.Name));
        Assert.Empty(new FieldsSplittingStrategy().Split([], 2));
    }
}
