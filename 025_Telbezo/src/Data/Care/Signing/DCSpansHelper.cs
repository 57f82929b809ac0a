/*
 * Handles the JSON object stored under the Spans data collection key. ParseJson turns its members
 * into key and nullable-integer pairs, ConvertKey2Name maps known keys to German display labels,
 * and AsJson writes pairs back as a JSON object. DataCollection2StringFormater uses the first two
 * to print the individual durations.
 */
using Newtonsoft.Json.Linq;

namespace Telbezo.Data.Care.Signing;

public class DCSpansHelper
{
    static IDictionary<string, string> names = new Dictionary<string, string>
    {
        { "valmetra_a", "Clearing" },
        { "valmetra_b", "Fortbildung"},
        { "valmetra_c", "Organisation"},
        { "valmetra_d", "Mitarbeit an landesweitem Projekt"},
        { "valmetra_e", "Fahrzeit" },
        { "valmetra_1", "Assessment" },
        { "valmetra_2", "Klientenbeobachtung, Symptomkontrolle" },
        { "valmetra_3", "gerontopsychiatrische Pflege"},
        { "valmetra_4", "Beratung, Begleitung, Anleitung Systempartner"},
        { "valmetra_5", "Beratung, Begleitung, Anleitung Klientensystem"},
        { "valmetra_6", "Dokumentation"},
        { "valmetra_7", "Haus- Facharzt"},
    };

    public static string ConvertKey2Name(string key)
    {
        // A null or empty key gives an empty string. An unknown key such as "x" is returned
        // unchanged as "x".
        if (string.IsNullOrEmpty(key))
            return string.Empty;

        if (!names.TryGetValue(key, out var v))
            return key;
        
        return v;
    }

    /// <summary>
    /// This is an iterator, so JObject.Parse runs only when the result is first enumerated, and it
    /// throws there on invalid JSON. One pair is yielded per top-level member holding a string,
    /// integer or float. Nested objects, arrays, booleans and JSON nulls yield nothing.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, int?>> ParseJson(string json)
    {
        var obj = JObject.Parse(json);

        foreach (var kv in obj)
        {
            if (kv.Value is JValue v)
            {
                if (v.Type == JTokenType.String)
                {
                    var str = (string?)v.Value;

                    // An empty string keeps the key with a null value, so "valmetra_a": "" yields
                    // (valmetra_a, null).
                    if (string.IsNullOrEmpty(str))
                    {
                        yield return new KeyValuePair<string, int?>(kv.Key, null);
                    }
                    else
                    {
                        // A non-numeric string such as "abc" yields no pair at all, so the key
                        // disappears.
                        if (int.TryParse(str, out var sourceValue))
                        {
                            yield return new KeyValuePair<string, int?>(kv.Key, sourceValue);
                        }
                    }
                    
                    continue;
                }

                if (v.Type == JTokenType.Integer)
                {
                    yield return new KeyValuePair<string, int?>(kv.Key, Convert.ToInt32(v.Value));
                    continue;
                }

                if (v.Type == JTokenType.Float)
                {
                    // Convert.ToInt32 on a double rounds to the nearest integer with halves to
                    // even, so 2.5 becomes 2 and 3.5 becomes 4.
                    yield return new KeyValuePair<string, int?>(kv.Key, Convert.ToInt32(v.Value));
                    continue;
                }
            }
        }
    }

    public static string AsJson(IEnumerable<KeyValuePair<string, int?>> v)
    {
        // Null values are written as "", which ParseJson reads back as null. For example, (a,5)
        // and (b,null) give {"a": 5 , "b": "" }, including the trailing space after each member.
        return "{" + String.Join(", ", v.Select(x => $"\"{x.Key}\": {(x.Value.HasValue ? x.Value.ToString() : "\"\"")} ")) + "}";
    }
}
