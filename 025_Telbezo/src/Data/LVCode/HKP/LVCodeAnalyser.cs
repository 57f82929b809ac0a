/*
 * Parses and builds comma-separated HKP code strings. Two regexes split a string into tokens, and
 * the Get methods group equal tokens into (code, count) pairs, optionally multiplying each count
 * by the per-code value GetLP takes from LV_LPList. The ToCode methods turn numbers or strings
 * back into a sorted, comma-joined string. The static members work without an instance; the
 * constructor only fetches the table GetLP reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Telbezo.Data.LVCode.HKP
{
    public class LVCodeAnalyser
    {
        /// <summary>
        /// Each capture is two digits plus an optional word character, so "15k" stays whole, while
        /// LVRegexForInt captures only the digits and counts "15k" as "15". Both regexes stop at
        /// the first malformed token.
        /// </summary>
        public static readonly Regex LVRegex = new Regex(@"^((?<lp>\d\d\w?)(,|$))+");
        public static readonly Regex LVRegexForInt = new Regex(@"^((?<lp>\d\d)\w?(,|$))+");
        public static readonly string[] LP1Keys = new[] { "01", "02", "03", "15", "17" };
        public static readonly string[] ActionKeys = new[] { "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14", "15k", "16" };
        private readonly IReadOnlyDictionary<string, short> _lvLpList;

        public LVCodeAnalyser()
        {
            _lvLpList = LV_LPList.Instance.Entries;
        }

        /// <summary>
        /// Returns the sign of (sum of action-key counts × 5 − span). Example: {04:2, 16:1} against
        /// span 20 gives 15 − 20, so -1. With no action keys the sum is 0.
        /// </summary>
        public static int CompareActionSpan(IEnumerable<KeyValuePair<string, int>> lps, int span)
        {
            int result = lps.Where(x => ActionKeys.Contains(x.Key)).Select(x => x.Value).DefaultIfEmpty(0).Sum() * 5 - span;
            if (result > 0)
                return 1;
            if (result < 0)
                return -1;
            return 0;
        }

        public static int CompareActionSpan(IEnumerable<Tuple<string, int>> lps, int span)
        {
            int result = lps.Where(x => ActionKeys.Contains(x.Item1)).Select(x => x.Item2).DefaultIfEmpty(0).Sum() * 5 - span;
            if (result > 0)
                return 1;
            if (result < 0)
                return -1;
            return 0;
        }

        /// <summary>
        /// Lazily yields one (code, occurrences × GetLP) pair per distinct token, in first-seen
        /// order. Null, empty or non-matching input yields nothing. A token missing from the table
        /// throws only when enumeration reaches it.
        /// </summary>
        public IEnumerable<Tuple<string, int>> GetLvAndLp(string codes, DateTime date)
        {
            if (!string.IsNullOrEmpty(codes))
            {
                var regMatch = LVRegex.Match(codes);
                if (regMatch.Success)
                {
                    var captures = regMatch.Groups["lp"].Captures;
                 
                    foreach (var lv in captures.Cast<Capture>().Select(x => x.Value).GroupBy(x => x))
                    {
                        string lvKey = lv.Key;
                        int count = lv.Count() * GetLP(lvKey, date);

                        yield return new Tuple<string, int>(lvKey, count);
                    }
                }
            }
        }

        public IEnumerable<Tuple<int, int>> GetLvForIntAndAndLp(string codes, DateTime date)
        {
            if (!string.IsNullOrEmpty(codes))
            {
                var regMatch = LVRegexForInt.Match(codes);
                if (regMatch.Success)
                {
                    var captures = regMatch.Groups["lp"].Captures;

                    foreach (var lv in captures.Cast<Capture>().Select(x => x.Value).GroupBy(x => x))
                    {
                        // The two-digit key is passed to GetLP, so a suffixed token is valued as
                        // its plain code.
                        yield return new Tuple<int, int>(int.Parse(lv.Key), lv.Count() * GetLP(lv.Key, date));
                    }
                }
            }
        }

        /// <summary>
        /// Only the year of date is checked. All other codes read the table in every year, and its
        /// indexer throws for an unknown key.
        /// </summary>
        private int GetLP(string key, DateTime date)
        {
            if (date.Year < 2024)
            {
                return key switch
                {
                    "14" => 3,//new code, before it was LP11 which is 3LP, too
                    "17" => 3,//new code, same case as 14
                    _ => _lvLpList[key],
                };
            }
            else
            {
                return _lvLpList[key];
            }
        }

        /// <summary>
        /// Same parsing as GetLvAndLp, but yields raw occurrence counts: "01,15,15" gives (01,1)
        /// and (15,2).
        /// </summary>
        public IEnumerable<Tuple<string, int>> GetLvAndQuantity(string codes)
        {
            if (!string.IsNullOrEmpty(codes))
            {
                var regMatch = LVRegex.Match(codes);
                if (regMatch.Success)
                {
                    var captures = regMatch.Groups["lp"].Captures;

                    foreach (var lv in captures.Cast<Capture>().Select(x => x.Value).GroupBy(x => x))
                    {
                        yield return new Tuple<string, int>(lv.Key, lv.Count());
                    }
                }
            }
        }

        public IEnumerable<Tuple<int, int>> GetLvForIntAndQuantity(string codes)
        {
            if (!string.IsNullOrEmpty(codes))
            {
                var regMatch = LVRegexForInt.Match(codes);
                if (regMatch.Success)
                {
                    var captures = regMatch.Groups["lp"].Captures;

                    foreach (var lv in captures.Cast<Capture>().Select(x => x.Value).GroupBy(x => x))
                    {
                        yield return new Tuple<int, int>(int.Parse(lv.Key), lv.Count());
                    }
                }
            }
        }

        /// <summary>
        /// Sorts numerically, then pads to two digits: 5, 12, 1 gives "01,05,12".
        /// </summary>
        public string ToCode(params int[] lvs)
        {
            return string.Join(",", lvs.OrderBy(x => x).Select(x => x.ToString("D2")));
        }

        public string ToCode(IEnumerable<int> lvs)
        {
            return string.Join(",", lvs.OrderBy(x => x).Select(x => x.ToString("D2")));
        }

        /// <summary>
        /// Strings are sorted with the default string comparer and joined unchanged, so "15k" lands
        /// after "15" and before "16".
        /// </summary>
        public string ToCode2(IEnumerable<string> lvs)
        {
            return string.Join(",", lvs.OrderBy(x => x));
        }

        /// <summary>
        /// Plain split with no trimming or validation; null or empty input gives an empty array.
        /// </summary>
        public string[] Split(string codes)
        {
            if (!string.IsNullOrEmpty(codes))
            {
                return codes.Split(',');
            }
            return Array.Empty<string>();
        }

        /// <summary>
        /// Matches code as a whole comma-delimited token, so "15" is not found in "01,15k". The
        /// code is inserted into the pattern unescaped.
        /// </summary>
        public bool Contains(string codes, string code)
        {
            if (string.IsNullOrEmpty(codes))
            {
                return false;
            }
            return new Regex("(^|,)" + code + "(,|$)").IsMatch(codes);
        }

        public bool Contains(string codes, string[] code)
        {
            if (string.IsNullOrEmpty(codes))
            {
                return false;
            }
            return new Regex($@"(^|,)({string.Join("|", code)})(,|$)").IsMatch(codes);
        }

        /// <summary>
        /// Expands each (code, quantity) pair into repeated entries first: (15,2),(1,1) gives
        /// "01,15,15". A quantity of 0 adds nothing.
        /// </summary>
        public string ToCode(IEnumerable<Tuple<int, int>> lvWithQuantity)
        {
            int[] values = lvWithQuantity.SelectMany(x => Enumerable.Repeat(x.Item1, x.Item2)).ToArray();
            return ToCode(values);
        }
    }
}
