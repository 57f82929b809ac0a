namespace Telbezo.Data.Documents;

/// <summary>
/// What a reader found out about a document's content: an image or a PDF description.
/// </summary>
public interface IDocumentDescription
{
    /// <summary>
    /// When the content was made; null when unknown.
    /// </summary>
    Google.Protobuf.WellKnownTypes.Timestamp Date { get; }
}

public sealed partial class ImageDescription : IDocumentDescription
{
    /// <summary>
    /// Width, height (bounding box) and area of the first polygon in cm, measured against the
    /// reference length (the Cotation shape, text e.g. "12.5 cm"), rounded to one decimal; all zero
    /// without a reference length or a polygon.
    /// </summary>
    public (double Width, double Height, double Area) GetDimensions()
    {
        var reference = SvgShapes.FirstOrDefault(x => x.Type == SvgShapeType.Cotation && x.Points.Count == 2);
        var polygon = SvgShapes.FirstOrDefault(x => x.Type == SvgShapeType.Polygon && x.Points.Count > 2);
        if (reference == null || polygon == null
            || !double.TryParse(reference.Text.Replace("cm", "").Replace(',', '.').Trim(), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var cm))
            return (0, 0, 0);

        var (a, b) = (reference.Points[0], reference.Points[1]);
        var pixels = Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        if (pixels == 0)
            return (0, 0, 0);

        var scale = cm / pixels;
        var p = polygon.Points;
        var twiceArea = p.Select((x, i) => x.X * p[(i + 1) % p.Count].Y - p[(i + 1) % p.Count].X * x.Y).Sum();
        return (Math.Round((p.Max(x => x.X) - p.Min(x => x.X)) * scale, 1),
            Math.Round((p.Max(x => x.Y) - p.Min(x => x.Y)) * scale, 1),
            Math.Round(Math.Abs(twiceArea) / 2 * scale * scale, 1));
    }
}

public sealed partial class PdfDescription : IDocumentDescription
{
}
