using System.Text.RegularExpressions;

namespace Telbezo.Data.LVCode.MKKP;

/// <summary>
/// Reads and writes MKKP codes: the service codes 1 to 9 separated by commas, then the place of
/// action as one digit in parentheses, e.g. "1,3,9 (6)".
/// </summary>
public class LVCodeAnalyser
{
    public static readonly Regex LVRegex = new(@"^((?<lp>\d)(,|$| ))*(\((?<pa>\d)\))?");

    /// <summary>
    /// Keeps only the known codes, once each, in code order; an undefined place adds no suffix.
    /// </summary>
    public string ToCode2(IEnumerable<string> lvs, PlaceOfAction placeOfAction)
    {
        var r = string.Join(",", MKKPLogic.Codes.Where(lvs.Contains));
        return placeOfAction == PlaceOfAction.UndefinedPlace ? r : $"{r} ({(int)placeOfAction})";
    }

    /// <summary>
    /// The distinct codes in first-seen order and the place; empty and UndefinedPlace for input the
    /// pattern does not match.
    /// </summary>
    public (string[], PlaceOfAction) Parse(string code)
    {
        var match = string.IsNullOrEmpty(code) ? Match.Empty : LVRegex.Match(code);
        if (!match.Success)
            return ([], PlaceOfAction.UndefinedPlace);

        var lvs = match.Groups["lp"].Captures.Select(x => x.Value).Distinct().ToArray();
        var pa = match.Groups["pa"].Value;
        var place = int.TryParse(pa, out int n) && Enum.IsDefined((PlaceOfAction)n) ? (PlaceOfAction)n : PlaceOfAction.UndefinedPlace;
        return (lvs, place);
    }
}
