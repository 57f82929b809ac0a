/*
 * Estimates how many printed lines a group of token entries will take, so the base splitting
 * strategy can split content by that estimate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Common.Splitting;
using Telbezo.Data.Care;
using Telbezo.Data.Scopes.Care;

namespace Telbezo.Data.Scopes;

public class
    TokenEntrySplittingStrategy : SplittingStrategy<KeyValuePair<TokenPackageKey, TokenEntry[]>>
{
    /// <inheritdoc />
    public TokenEntrySplittingStrategy() : base(EstimatedLines)
    {
    }

    internal static double EstimatedLines(KeyValuePair<TokenPackageKey, TokenEntry[]> value, double width, int fontsize)
    {
        var lines = 0.0;
        // Each distinct sign code other than Done adds 0.8 lines, so codes X, X, Y give 2 × 0.8 =
        // 1.6.
        var numberOfSignCodes = value.Value.Select(x => x.SignCode).Where(x => x != SignCode.Done).Distinct().Count();
        lines += numberOfSignCodes * 0.8;

        foreach (var note in value.Value.Select(x => x.Note))
        {
            // Each note costs one line plus its wrapped text at 80% font size, floored, so size 12
            // gives 9.
            lines++;
            lines += SplittingStrategy<KeyValuePair<TokenPackageKey, TokenEntry[]>>.EstimatedLines(note, width, Convert.ToInt32(Math.Floor(fontsize * 0.8)));
        }

        return lines;
    }
}
