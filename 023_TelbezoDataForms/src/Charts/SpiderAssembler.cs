/*
 * Describes spider-chart input: each series pairs a label and color with one percent value per
 * axis, and a separate record supplies default sizing, ring count, colors and stroke settings.
 */
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Data.Forms.Charts
{
    public sealed record SpiderSeries(
            string Label,
            string Color,
            IReadOnlyList<double> Percent)
    {
        /// <summary>
        /// Copies each score's Percent in input order, so the nth value lines up with the nth
        /// region; an empty score list yields an empty series.
        /// </summary>
        public static SpiderSeries FromScores(
            string label,
            string color,
            IReadOnlyList<Questions.RegionScore> scores)
            => new SpiderSeries(
                label, color,
                [..scores.Select(x => x.Percent)]);
    }

    public sealed record SpiderChartOptions(
        double Width            = 520,
        double FontSize         = 11,
        int LabelWrap           = 18,
        int Rings               = 10,
        double LabelGap         = 12,
        string GridColor        = "#cbd5e1",
        string AxisColor        = "#94a3b8",
        string LabelColor       = "#334155",
        string FontFamily       = "sans-serif",
        double GridStrokeWidth  = 1,
        double SeriesFillOpacity= 0.15,
        double SeriesStrokeWidth= 2);
}
