using System.Globalization;
using System.Net;
using System.Text;

namespace Telbezo.Data.Forms.Charts;

/// <summary>
/// Draws a spider (radar) chart as SVG: one axis per label, clockwise from the top, rings at equal
/// steps of 100 %, one closed polygon per series and a legend of the series below the chart.
/// </summary>
public static class SpiderChart
{
    /// <summary>
    /// Fewer than three axes make no area, so the result is then empty. Percentages beyond 0–100
    /// are clipped to the chart.
    /// </summary>
    public static string Render(IReadOnlyList<string> labels, IReadOnlyList<SpiderSeries> series, SpiderChartOptions options)
    {
        int n = labels.Count;
        if (n < 3) return string.Empty;

        double w = options.Width, c = w / 2, lineHeight = options.FontSize * 1.2;
        double radius = c - options.LabelGap - options.FontSize * options.LabelWrap * 0.5;
        double legendTop = w + lineHeight;
        var svg = new StringBuilder();
        svg.Append($"<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 {F(w)} {F(legendTop + lineHeight * series.Count)}\" font-family=\"{Enc(options.FontFamily)}\" font-size=\"{F(options.FontSize)}\">");

        (double X, double Y) Point(int axis, double share)
        {
            double angle = 2 * Math.PI * axis / n - Math.PI / 2;
            return (c + radius * share * Math.Cos(angle), c + radius * share * Math.Sin(angle));
        }
        string Polygon(Func<int, double> share) => string.Join(" ", Enumerable.Range(0, n).Select(i => Point(i, share(i))).Select(p => $"{F(p.X)},{F(p.Y)}"));

        for (int ring = 1; ring <= options.Rings; ring++)
            svg.Append($"<polygon points=\"{Polygon(_ => (double)ring / options.Rings)}\" fill=\"none\" stroke=\"{options.GridColor}\" stroke-width=\"{F(options.GridStrokeWidth)}\"/>");
        for (int i = 0; i < n; i++)
        {
            var (x, y) = Point(i, 1);
            svg.Append($"<line x1=\"{F(c)}\" y1=\"{F(c)}\" x2=\"{F(x)}\" y2=\"{F(y)}\" stroke=\"{options.AxisColor}\"/>");
        }
        foreach (var s in series)
            svg.Append($"<polygon points=\"{Polygon(i => i < s.Percent.Count ? Math.Clamp(s.Percent[i], 0, 100) / 100 : 0)}\" fill=\"{s.Color}\" fill-opacity=\"{F(options.SeriesFillOpacity)}\" stroke=\"{s.Color}\" stroke-width=\"{F(options.SeriesStrokeWidth)}\"/>");

        for (int i = 0; i < n; i++)
        {
            var (x, y) = Point(i, 1 + options.LabelGap / radius);
            var anchor = x > c + 1 ? TextAnchor.Start : x < c - 1 ? TextAnchor.End : TextAnchor.Middle;
            var lines = Wrap(labels[i], options.LabelWrap);
            // Labels above the centre grow upwards, so their last line stays next to the chart.
            double top = y < c - 1 ? y - lineHeight * (lines.Count - 1) : y + (Math.Abs(y - c) <= 1 ? 0 : lineHeight * 0.8);
            svg.Append($"<text x=\"{F(x)}\" y=\"{F(top)}\" text-anchor=\"{anchor.ToString().ToLowerInvariant()}\" fill=\"{options.LabelColor}\">");
            for (int l = 0; l < lines.Count; l++)
                svg.Append($"<tspan x=\"{F(x)}\" dy=\"{F(l == 0 ? 0 : lineHeight)}\">{Enc(lines[l])}</tspan>");
            svg.Append("</text>");
        }

        for (int i = 0; i < series.Count; i++)
        {
            double y = legendTop + lineHeight * i;
            svg.Append($"<rect x=\"0\" y=\"{F(y - options.FontSize * 0.8)}\" width=\"{F(options.FontSize)}\" height=\"{F(options.FontSize * 0.8)}\" fill=\"{series[i].Color}\"/>");
            svg.Append($"<text x=\"{F(options.FontSize * 1.5)}\" y=\"{F(y)}\" fill=\"{options.LabelColor}\">{Enc(series[i].Label)}</text>");
        }
        return svg.Append("</svg>").ToString();
    }

    /// <summary>
    /// Breaks a label into lines of at most width characters at spaces; a longer word keeps a line
    /// of its own.
    /// </summary>
    private static List<string> Wrap(string text, int width)
    {
        var lines = new List<string>();
        foreach (var word in (text ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (lines.Count > 0 && lines[^1].Length + 1 + word.Length <= width) lines[^1] += " " + word;
            else lines.Add(word);
        }
        return lines;
    }

    private static string F(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    private static string Enc(string text) => WebUtility.HtmlEncode(text);
}
