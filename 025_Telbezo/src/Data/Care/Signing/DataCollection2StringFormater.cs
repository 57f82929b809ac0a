/*
 * Renders a data collection dictionary as German bullet lines, one for each recognised key with a
 * non-empty value, in the dictionary's own enumeration order. Keys that match no branch write
 * nothing, and that includes _Note and a T whose value is not "1". Duration keys, the Spans JSON
 * (through DCSpansHelper), the LP, MKKP, VALMETRA and PDS values, and vital signs with their units
 * each get their own line format.
 */
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using Telbezo.Common;

namespace Telbezo.Data.Care.Signing;

public class DataCollection2StringFormater
{
    /// <summary>
    /// Matches an optional minus, one digit, then at least one more digit, comma or dot. "72,5" and
    /// "80" match, but "7" and "ca. 70" do not, so those are printed without "kg".
    /// </summary>
    private static Regex IsNumber = new Regex(@"^-?[0-9][0-9,\.]+$");

    public string Resolve(IDictionary<string, string> dc)
    {
        var sb = new StringBuilder();

        // Output order follows the enumeration order of the dictionary passed in, not
        // DataCollectionKey.SortOrder.
        foreach(var kv in dc)
        {
            if (!string.IsNullOrEmpty(kv.Value))
            {
                if (kv.Key == DataCollectionKey.Span)
                {
                    sb.AppendLine($"- Dauer: {kv.Value}");
                }
                else if (kv.Key == DataCollectionKey.Spans)
                {
                    // Durations that are missing or zero are dropped, and no line is written if
                    // none remain. For example, {"valmetra_a": 15, "valmetra_1": 0} prints "-
                    // Dauer: Clearing: 15".
                    var spans = DCSpansHelper.ParseJson(kv.Value).Where(x => x.Value is not null and not 0).ToArray();
                    if (spans.Any())
                        sb.AppendLine($"- Dauer: {String.Join(", ", spans.Select(x => $"{DCSpansHelper.ConvertKey2Name(x.Key)}: {x.Value}"))}");
                }
                else if (kv.Key == DataCollectionKey.LP)
                {
                    sb.AppendLine($"- LP: {kv.Value}");
                }
                else if (kv.Key == DataCollectionKey.MKKP)
                {
                    sb.AppendLine($"- MKKP: {kv.Value}");
                }
                else if (kv.Key == DataCollectionKey.VALMETRA)
                {
                    sb.AppendLine($"- VALMETRA {kv.Value}");
                }
                else if (kv.Key == DataCollectionKey.PDS)
                {
                    sb.AppendLine($"- PDS {kv.Value}");
                }
                else if (kv.Key == DataCollectionKey.BP || kv.Key == DataCollectionKey.BT)
                {
                    // The value is split on ';' into a duration and a person count. "30;2" gives
                    // "- Dauer:30, Pers.:2", while "30" or "30;" gives "- Dauer:30".
                    var tokens = kv.Value.Split(';');
                    if (tokens.Length > 1 && !String.IsNullOrEmpty(tokens[1]))
                        sb.AppendLine($"- Dauer:{tokens[0]}, Pers.:{tokens[1]}");
                    else
                        sb.AppendLine($"- Dauer:{tokens[0]}");
                }
                else if (kv.Key == DataCollectionKey.T && kv.Value == DataCollectionKey.T_ValueTrue)
                {
                    // T only flags that a time should be captured. The captured time itself is
                    // printed from _T further down.
                    sb.AppendLine($"- Uhrzeit erfassen");
                }
                else if (kv.Key == DataCollectionKey.VBloodPressure)
                {
                    sb.AppendLine($"- {kv.Value} mmHg");
                }
                else if (kv.Key == DataCollectionKey.VBloodGlucose)
                {
                    sb.AppendLine($"- {kv.Value} mg/dl");
                }
                else if (kv.Key == DataCollectionKey.VHeartRate)
                {
                    sb.AppendLine($"- {kv.Value} Schläge/min");
                }
                else if (kv.Key == DataCollectionKey.VRespiratoryRate)
                {
                    sb.AppendLine($"- {kv.Value} Atemzüge/min");
                }
                else if (kv.Key == DataCollectionKey.VOxygenSaturation)
                {
                    sb.AppendLine($"- {kv.Value} % Sauerstoffsättigung");
                }
                else if (kv.Key == DataCollectionKey.VBodyTemperature)
                {
                    sb.AppendLine($"- {kv.Value} °C");
                }
                else if (kv.Key == DataCollectionKey.VWeight)
                {
                    // Non-numeric weight text is printed as it stands, without a unit.
                    if (IsNumber.IsMatch(kv.Value))
                    {
                        sb.AppendLine($"- {kv.Value} kg");
                    }
                    else
                    {
                        sb.AppendLine($"- {kv.Value}");
                    }
                }
                else if (kv.Key == DataCollectionKey._T)
                {
                    // _T holds the time text, so "08:30" prints "- 08:30 Uhr".
                    sb.AppendLine($"- {kv.Value} Uhr");
                }
            }
        }

        // TrimEnd removes the last newline. An empty collection, or one where nothing matched,
        // gives an empty string.
        return sb.ToString().TrimEnd();
    }
}
