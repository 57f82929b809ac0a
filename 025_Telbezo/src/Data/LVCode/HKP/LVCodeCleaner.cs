/*
 * Normalises loosely typed code strings. Spaces are removed and one-digit tokens are zero-padded.
 * Only tokens found in the LV_LPList entries survive, and they are returned sorted and
 * comma-joined.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Telbezo.Data.LVCode.HKP
{
    public class LVCodeCleaner
    {
        private readonly LV_LPList _lvLpList;
        /// <summary>
        /// Matches one digit with an optional "k", which then gets a leading zero; LpPattern2
        /// accepts two digits as they are.
        /// </summary>
        private static readonly Regex LpPattern1 = new Regex(@"^\dk?$");
        private static readonly Regex LpPattern2 = new Regex(@"^\d{2}k?$");

        public LVCodeCleaner(LV_LPList lvLpList)
        {
            _lvLpList = lvLpList;
        }

        /// <summary>
        /// Null or empty input returns null, not an empty string, and if no token survives the
        /// result is empty. Duplicates are kept: " 5, 12 ,5k, abc" gives "05,05k,12" when those
        /// keys exist.
        /// </summary>
        public string Clean(string code)
        {
            string result = null;
            if (!string.IsNullOrEmpty(code))
            {
                var codeList = new System.Collections.Generic.List<string>();
                foreach (var codePart in code.Replace(" ", "").Split(','))
                {
                    string newCode = null;
                    if (LpPattern1.Match(codePart).Success)
                    {
                        newCode = "0" + codePart;
                    }
                    else if (LpPattern2.Match(codePart).Success)
                    {
                        newCode = codePart;
                    }

                    if (newCode != null && _lvLpList.Entries.ContainsKey(newCode))
                    {
                        codeList.Add(newCode);
                    }
                }

                result = codeList.Count > 0
                    ? string.Join(",", codeList.OrderBy(x => x))
                    : string.Empty;
            }

            return result;
        }
    }
}
