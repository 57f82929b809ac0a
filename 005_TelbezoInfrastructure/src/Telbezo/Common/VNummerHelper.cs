using System.Text.RegularExpressions;
using Telbezo.Data;

namespace Telbezo.Common;

/// <summary>
/// Austrian social insurance numbers (Versicherungsnummer): three digits, a check digit and the
/// birth date as DDMMYY, written e.g. "1237 010180" or "1237-01.01.80". A month above 12 stands
/// for an unknown birth date.
/// </summary>
public static partial class VNummerHelper
{
    [GeneratedRegex(@"^\s*(?<nr>\d{3})(?<pz>\d)[\s\-]*(?<tt>\d{2})\.?(?<mm>\d{2})\.?(?<jj>\d{2})\s*$")]
    public static partial Regex VNummerPattern();

    static readonly int[] Weights = [3, 7, 9, 0, 5, 8, 4, 2, 1, 6];

    /// <summary>
    /// True when the number has the form above and its check digit fits.
    /// </summary>
    public static bool IsValid(string? vnummer)
    {
        var m = VNummerPattern().Match(vnummer ?? string.Empty);
        if (!m.Success)
        {
            return false;
        }

        var digits = Digits(m);
        var sum = digits.Select((d, i) => d * Weights[i]).Sum() % 11;
        return sum != 10 && sum == digits[3];
    }

    /// <summary>
    /// The ten digits without separators; text that is no insurance number is returned trimmed.
    /// </summary>
    public static string Format(string? vnummer)
    {
        var m = VNummerPattern().Match(vnummer ?? string.Empty);
        return m.Success ? string.Concat(Digits(m)) : (vnummer ?? string.Empty).Trim();
    }

    /// <summary>
    /// True when the number carries a known birth date that differs from the given one; false
    /// when either is missing.
    /// </summary>
    public static bool HasDifferentBirthdate(string? vnummer, LocalDate? birthdate)
    {
        var m = VNummerPattern().Match(vnummer ?? string.Empty);
        if (!m.Success || birthdate == null || birthdate.DateValue == 0)
        {
            return false;
        }

        var month = int.Parse(m.Groups["mm"].Value);
        if (month is < 1 or > 12)
        {
            return false;
        }

        return int.Parse(m.Groups["tt"].Value) != birthdate.Day
               || month != birthdate.Month
               || int.Parse(m.Groups["jj"].Value) != birthdate.Year % 100;
    }

    static int[] Digits(Match m) =>
        (m.Groups["nr"].Value + m.Groups["pz"].Value + m.Groups["tt"].Value + m.Groups["mm"].Value + m.Groups["jj"].Value)
        .Select(c => c - '0').ToArray();
}
