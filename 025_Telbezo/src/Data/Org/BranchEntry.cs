using System.Globalization;

namespace Telbezo.Data.Org;

/// <summary>
/// A sub-branch; its Code reads as "sub1.sub2" (3 → 3/0, 2.1 → 2/1), the two numbers that
/// BranchHelper.GetBranchId writes into the branch id.
/// </summary>
public sealed partial class BranchEntry
{
    public int GetID1() => int.Parse(CodeParts()[0], CultureInfo.InvariantCulture);

    public int GetID2() => CodeParts() is { Length: > 1 } p ? int.Parse(p[1], CultureInfo.InvariantCulture) : 0;

    private string[] CodeParts() => Code.ToString("0.##", CultureInfo.InvariantCulture).Split('.');
}
