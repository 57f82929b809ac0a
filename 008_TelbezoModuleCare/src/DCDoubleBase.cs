/*
 * Coerces Value to number text: empty passes through, text the helper can't parse becomes null,
 * otherwise the parsed number's ToString.
 */
using Telbezo.Common;

namespace Telbezo.Module.Care;

public abstract class DCDoubleBase : DCBase
{
    protected override string? CoerceValue(string? baseValue)
    {
        if (string.IsNullOrEmpty(baseValue))
        {
            return baseValue;
        }

        var result = DoubleToStringConverterHelper.String2Double(baseValue);

        return result == null ? (string?)null : result.ToString();
    }
}
