/*
 * Converts between comma-separated HKP code strings and an IHKPLeistungsvereinbarungen object
 * whose H properties hold a count per code, or a flag for 02 and 03. ApplyCode parses the string
 * with LVCodeAnalyser.LVRegex, overwrites every property and then runs ApplyRules. GetCode runs
 * ApplyRules again, reads the properties back by reflection and joins the repeated codes in sorted
 * order. CleanCode chains the two on a fresh Instance, so a string is normalised by a
 * parse-and-write round trip whose result depends on the flag passed to the constructor.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Telbezo.Data.LVCode.HKP
{
    public class HKPLogic
    {
        /// <summary>
        /// This list sets which properties GetCode reads, and in what order. Each entry must match
        /// a property named "H" plus the entry, and a parsed code that is not listed here is never
        /// written back.
        /// </summary>
        public static readonly string[] Codes = new[] { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14", "15", "16", "17", "15k" };
        /// <summary>
        /// When false, ApplyRules clears H06 to H10, the same codes as LVCodeSets.MedLvs, so those
        /// codes disappear from any parsed or written code.
        /// </summary>
        private readonly bool _medLpEnabled;

        public HKPLogic(bool medLpEnabled)
        {
            _medLpEnabled = medLpEnabled;
        }

        /// <summary>
        /// Changes the given instance in place. H03 takes precedence over H02, so at most one of
        /// them is kept. Without med codes enabled, each of H06 to H10 becomes null.
        /// </summary>
        public void ApplyRules(IHKPLeistungsvereinbarungen instance)
        {
            if (instance.H02 && instance.H03)
            {
                instance.H02 = false;
            }

            if (!_medLpEnabled)
            {
                if (instance.H06.HasValue)
                {
                    instance.H06 = null;
                }

                if (instance.H07.HasValue)
                {
                    instance.H07 = null;
                }

                if (instance.H08.HasValue)
                {
                    instance.H08 = null;
                }

                if (instance.H09.HasValue)
                {
                    instance.H09 = null;
                }

                if (instance.H10.HasValue)
                {
                    instance.H10 = null;
                }
            }
        }

        public void ApplyCode(IHKPLeistungsvereinbarungen instance, string code)
        {
            // Counts how often each captured token occurs: "01,01,02,15" gives {01:2, 02:1, 15:1}.
            // LVRegex is anchored only at the start, so "01,02,xx" still captures 01 and 02 and
            // ignores the rest.
            Dictionary<string, int> parsedCode = new Dictionary<string, int>();
            if (!string.IsNullOrEmpty(code))
            {
                var regMatch = LVCodeAnalyser.LVRegex.Match(code);
                if (regMatch.Success)
                {
                    var captures = regMatch.Groups["lp"].Captures;
                    for (int i = 0; i < captures.Count; i++)
                    {
                        var cap = captures[i];
                        var capValue = cap.Value;
                        if (!parsedCode.ContainsKey(capValue))
                        {
                            parsedCode.Add(capValue, 1);
                        }
                        else
                        {
                            parsedCode[capValue]++;
                        }
                    }
                }
            }

            // Every property is overwritten. Codes missing from the string reset counts to null
            // and 02/03 to false. Tokens outside Codes, such as "31", are counted but never
            // stored.
            instance.H01 = parsedCode != null && parsedCode.ContainsKey("01") ? parsedCode["01"] : null;
            instance.H02 = parsedCode != null && parsedCode.ContainsKey("02")
                ? parsedCode["02"] > 0
                : false;
            instance.H03 = parsedCode != null && parsedCode.ContainsKey("03")
                ? parsedCode["03"] > 0
                : false;
            instance.H04 = parsedCode != null && parsedCode.ContainsKey("04") ? parsedCode["04"] : null;
            instance.H05 = parsedCode != null && parsedCode.ContainsKey("05") ? parsedCode["05"] : null;
            instance.H06 = parsedCode != null && parsedCode.ContainsKey("06") ? parsedCode["06"] : null;
            instance.H07 = parsedCode != null && parsedCode.ContainsKey("07") ? parsedCode["07"] : null;
            instance.H08 = parsedCode != null && parsedCode.ContainsKey("08") ? parsedCode["08"] : null;
            instance.H09 = parsedCode != null && parsedCode.ContainsKey("09") ? parsedCode["09"] : null;
            instance.H10 = parsedCode != null && parsedCode.ContainsKey("10") ? parsedCode["10"] : null;
            instance.H11 = parsedCode != null && parsedCode.ContainsKey("11") ? parsedCode["11"] : null;
            instance.H12 = parsedCode != null && parsedCode.ContainsKey("12") ? parsedCode["12"] : null;
            instance.H13 = parsedCode != null && parsedCode.ContainsKey("13") ? parsedCode["13"] : null;
            instance.H14 = parsedCode != null && parsedCode.ContainsKey("14") ? parsedCode["14"] : null;
            instance.H15 = parsedCode != null && parsedCode.ContainsKey("15") ? parsedCode["15"] : null;
            instance.H15k = parsedCode != null && parsedCode.ContainsKey("15k") ? parsedCode["15k"] : null;
            instance.H16 = parsedCode != null && parsedCode.ContainsKey("16") ? parsedCode["16"] : null;
            instance.H17 = parsedCode != null && parsedCode.ContainsKey("17") ? parsedCode["17"] : null;

            ApplyRules(instance);
        }

        /// <summary>
        /// Round trip on a throwaway Instance: with med codes enabled, "03,02,01,31" comes back as
        /// "01,03", because 31 has no property and 02 yields to 03.
        /// </summary>
        public string CleanCode(string code)
        {
            var instance = new Instance();
            ApplyCode(instance, code);

            return GetCode(instance);
        }

        /// <summary>
        /// Also applies the rules to the caller's instance, so calling this changes it. Properties
        /// are looked up on the runtime type, which must expose public instance properties H01 to
        /// H17 and H15k, bool for 02 and 03 and int? for the rest. A count of zero or less adds
        /// nothing. Example: H01=2 and H03=true give "01,01,03".
        /// </summary>
        public string GetCode(IHKPLeistungsvereinbarungen instance)
        {
            ApplyRules(instance);

            var codes = new System.Collections.Generic.List<string>();

            foreach (var code in Codes)
            {
                var property = instance.GetType()
                    .GetProperty("H" + code, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                if (code == "02" || code == "03")
                {
                    if ((bool)property.GetValue(instance))
                    {
                        codes.Add(code);
                    }
                }
                else
                {
                    var value = (int?)property.GetValue(instance);

                    if (value.HasValue)
                    {
                        for (int i = 0; i < value.Value; i++)
                        {
                            codes.Add(code);
                        }
                    }
                }
            }

            var writer = new LVCodeAnalyser();
            return writer.ToCode2(codes);
        }

        /// <summary>
        /// Plain settable implementation used by CleanCode and HausbesuchRatingService; its
        /// property types are the ones GetCode casts to.
        /// </summary>
        public class Instance : IHKPLeistungsvereinbarungen
        {
            public int? H01 { get; set; }
            public bool H02 { get; set; }
            public bool H03 { get; set; }
            public int? H04 { get; set; }
            public int? H05 { get; set; }
            public int? H06 { get; set; }
            public int? H07 { get; set; }
            public int? H08 { get; set; }
            public int? H09 { get; set; }
            public int? H10 { get; set; }
            public int? H11 { get; set; }
            public int? H12 { get; set; }
            public int? H13 { get; set; }
            public int? H14 { get; set; }
            public int? H15 { get; set; }
            public int? H15k { get; set; }
            public int? H16 { get; set; }
            public int? H17 { get; set; }
        }
    }
}
