/*
 * Converts between lists of VALMETRA LV codes and a text code such as "10,2 (3)", where the number
 * in parentheses is the place of action. ToCode2 keeps only codes known to this namespace's
 * LVDescriptionList, and Parse reads them back without checking them against that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Telbezo.Data.LVCode.VALMETRA;

/// <summary>
/// Der LVCode-Analyser.
/// </summary>
public class LVCodeAnalyser
{
    public LVCodeAnalyser()
    {
        // Known codes are copied once here, so later lookups use this snapshot.
        _codes = LVDescriptionList.Instance.Entries.Select(x => x.Key).ToArray();
    }

    public string ToCode2(IEnumerable<string> lvs, PlaceOfAction placeOfAction)
    {
        // Sorting is by string, so "10" comes before "2", and duplicates are kept. Example:
        // ["2","10","x"] with place 3 gives "10,2 (3)".
        var lps = lvs.Where(x => _codes.Contains(x)).OrderBy(x => x);

        var r = string.Join(",", lps);
        return (placeOfAction == PlaceOfAction.UndefinedPlace) ? r : $"{r} ({(int)placeOfAction})";
    }

    public (string[], PlaceOfAction) Parse(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return ([], PlaceOfAction.UndefinedPlace);
        }

        var match = LVRegex.Match(code);
        if (!match.Success)
        {
            return ([], PlaceOfAction.UndefinedPlace);
        }

        List<string> lvs = [];

        // Repeated codes are kept once, in their first-seen order.
        var lpCaptures = match.Groups["lp"].Captures;
        for (int i = 0; i < lpCaptures.Count; i++)
        {
            var lv = lpCaptures[i].Value;
            if (!lvs.Contains(lv))
            {
                lvs.Add(lv);
            }
        }

        var pa = match.Groups["pa"].Value;
        var place =
            string.IsNullOrEmpty(pa)
            ? PlaceOfAction.UndefinedPlace
            : (int.TryParse(pa, out int n) ? (PlaceOfAction)n : PlaceOfAction.UndefinedPlace);

        return (lvs.ToArray(), place);
    }

    /// <summary>
    /// The match is anchored only at the start. Reading stops at the first token that is not one or
    /// two digits followed by a comma, space or end, so "5,123" gives just "5".
    /// </summary>
    public static readonly Regex LVRegex = new(@"^((?<lp>\d{1,2})(,|$| ))*(\((?<pa>\d)\))?");

    private readonly string[] _codes ;

}
