using Telbezo.Data.Forms;
using Telbezo.Data.Forms.Biographies;

namespace Telbezo.Tests;

public class CareModuleTests
{
    // 008 RNoteEditStrategy stores a versioned form with its diff against the previous report's:
    // from the new text and the operations the previous text comes back.
    [Fact]
    public void ApplyDiff_gives_back_the_previous_text()
    {
        var previous = new Biography { Entries = { [1] = "Geboren in Graz, zwei Brüder.", [2] = "Schule in Linz" } };
        var form = new Biography { Entries = { [1] = "Geboren in Wien, zwei Brüder und eine Schwester.", [2] = "Schule in Linz" } };

        form.ApplyDiff(previous);

        var ops = form.DiffOperations.Where(x => x.Field == 1).ToArray();
        Assert.Equal("Geboren in Graz, zwei Brüder.", TextUnDiffStrategy.GetOldText(form.Entries[1], ops));
        Assert.DoesNotContain(form.DiffOperations, x => x.Field == 2);
    }
}
