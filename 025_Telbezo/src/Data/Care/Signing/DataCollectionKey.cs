/*
 * Defines the short keys used in signing data collections. It also maps the vital-sign keys to
 * DataEntryCodes values and fixes a display order that the nested Comparer applies. _T and _Note
 * are added by the documentation message initializers and removed again by the matching cleaners.
 */
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Care.Signing;

public static class DataCollectionKey
{
    public const string LP = "LP";
    public const string MKKP = "MK";
    public const string VALMETRA = "AG";
    public const string PDS = "PD";
    public const string Span = "Span";
    public const string Spans = "Spans";
    public const string BP = "BP";
    public const string BT = "BT";
    public const string T = "T";
    /// <summary>
    /// T counts as set only when its value is exactly this string; DataCollection2StringFormater
    /// ignores any other value.
    /// </summary>
    public const string T_ValueTrue = "1";
    public const string _T = "_T";
    public const string _Note = "_Note";
    // v(ital) sign keys
    public const string VBloodPressure = "VBP";
    public const string VBloodGlucose = "VBG";
    public const string VHeartRate = "VHR";
    public const string VBodyTemperature = "VT";
    public const string VRespiratoryRate = "VR";
    public const string VOxygenSaturation = "VO";
    public const string VWeight = "VW";

    /// <summary>
    /// Keyed by the V-prefixed vital-sign constants above, each mapped to its DataEntryCodes
    /// counterpart.
    /// </summary>
    public static Dictionary<String,String> DataEntryCodeMappingVxxx = new Dictionary<string, string> {
        { VBloodPressure, DataEntryCodes.BloodPressure },
        { VBloodGlucose, DataEntryCodes.BloodGlucose },
        { VHeartRate, DataEntryCodes.HeartRate },
        { VBodyTemperature, DataEntryCodes.BodyTemperature },
        { VRespiratoryRate, DataEntryCodes.RespiratoryRate },
        { VOxygenSaturation, DataEntryCodes.OxygenSaturation },
        { VWeight, DataEntryCodes.VWeight },
    };

    /// <summary>
    /// A key's position in this array is its sort rank in Comparer.
    /// </summary>
    public static readonly string[] SortOrder = new[]
    {
        Span,
        Spans,
        LP,
        MKKP,
        VALMETRA,
        BP,
        BT,
        VBloodPressure,
        VBloodGlucose,
        VHeartRate,
        VBodyTemperature,
        VRespiratoryRate,
        VOxygenSaturation,
        VWeight,
        T,
        _T,
        _Note
    };

    public class Comparer : IComparer<String>
    {
        /// <summary>
        /// Subtracts SortOrder indexes. Compare("LP", "Span") is 2 - 0 = 2, so LP sorts after Span.
        /// A key not in the array gets index -1 and sorts before every listed key.
        /// </summary>
        public int Compare(string? x, string? y)
            => Array.IndexOf(SortOrder, x)
                    -
               Array.IndexOf(SortOrder, y);
    }
}
