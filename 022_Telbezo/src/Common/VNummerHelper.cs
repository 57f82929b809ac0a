using System.Text.RegularExpressions;
using Telbezo.Data;

namespace Telbezo.Common;

/// <summary>
/// Austrian social insurance numbers: a three-digit serial and a check digit ("nr"), then the
/// birth date as day, month, two-digit year ("dd", "mm", "jj"); month 13 and above marks an
/// unknown or replacement date. Written as "1234 010180"; "1234-01.01.80" is read as well.
/// </summary>
public static partial class VNummerHelper
{
    private static readonly int[] Weights = [3, 7, 9, 0, 5, 8, 4, 2, 1, 6];

    [GeneratedRegex(@"^\s*(?<nr>\d{4})\s*-?\s*(?<dd>\d{2})\s*\.?\s*(?<mm>\d{2})\s*\.?\s*(?<jj>\d{2})\s*$")]
    public static partial Regex VNummerPattern();

    /// <summary>
    /// True when the text reads as a number whose check digit (the fourth) is the weighted digit
    /// sum modulo 11 of the other nine.
    /// </summary>
    public static bool IsValid(string? vnr)
    {
        var digits = GetDigits(vnr);
        if (digits == null)
            return false;
        var sum = digits.Select((d, i) => d * Weights[i]).Sum() % 11;
        return sum != 10 && sum == digits[3];
    }

    /// <summary>
    /// The number written as "1234 010180"; a text that does not read as a number stays as it is.
    /// </summary>
    public static string Format(string? vnr)
    {
        var m = VNummerPattern().Match(vnr ?? string.Empty);
        return m.Success ? $"{m.Groups["nr"].Value} {m.Groups["dd"].Value}{m.Groups["mm"].Value}{m.Groups["jj"].Value}" : vnr ?? string.Empty;
    }

    /// <summary>
    /// True when the number carries a real birth date (month 1 to 12) that differs from
    /// <paramref name="birthdate"/> in day, month or two-digit year; false when either is missing.
    /// </summary>
    public static bool HasDifferentBirthdate(string? vnr, LocalDate? birthdate)
    {
        var m = VNummerPattern().Match(vnr ?? string.Empty);
        if (!m.Success || birthdate == null)
            return false;
        var month = int.Parse(m.Groups["mm"].Value);
        if (month is < 1 or > 12)
            return false;
        return int.Parse(m.Groups["dd"].Value) != birthdate.Day
            || month != birthdate.Month
            || int.Parse(m.Groups["jj"].Value) != birthdate.Year % 100;
    }

    private static int[]? GetDigits(string? vnr)
    {
        var m = VNummerPattern().Match(vnr ?? string.Empty);
        if (!m.Success)
            return null;
        return (m.Groups["nr"].Value + m.Groups["dd"].Value + m.Groups["mm"].Value + m.Groups["jj"].Value).Select(c => c - '0').ToArray();
    }
}
