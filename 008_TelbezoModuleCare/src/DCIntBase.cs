/*
 * Coerces Value to integer text: whole-number text is re-emitted, otherwise the first digit run is
 * kept ("72 bpm" gives "72", "3.7" gives "3"), and digit-free text becomes null.
 */
using System.Text.RegularExpressions;

namespace Telbezo.Module.Care;

public abstract class DCIntBase : DCBase
{
    private Regex _findDigitsPattern = new("\\d+");

    protected override string? CoerceValue(string? baseValue)
    {
        if (string.IsNullOrEmpty(baseValue))
        {
            return baseValue;
        }

        if (int.TryParse(baseValue, out int intValue))
        {
            return intValue.ToString();
        }

        Match match = _findDigitsPattern.Match(baseValue);

        if (match.Success)
        {
            return match.Value;
        }

        return null;
    }
}
