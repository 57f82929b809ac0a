/*
 * Builds one SVG document from an image description and an image reference. The image, at its
 * stored size, and its shapes sit in one group that RotationHelper's transform turns as a whole.
 * Up to two text lines are then placed in the turned coordinates. RotationHelper.GetShownViewBox
 * sets the root's size and viewBox, so the turned picture is cropped to the view box. The view
 * box's size also scales the stroke width and font size used by the shapes and texts.
 */
using System.Globalization;
using System.Xml.Linq;
using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Images;

/// <summary>
/// Writes an image with its description as SVG: the image turned by the orientation, the shapes
/// (polygons, lines, the reference length) drawn on it, cropped to the view box, with the note and
/// the date written at the bottom. SvgControl shows it in SVG user units that are image pixels.
/// </summary>
public class ImageDescriptionXmlConverter
{
    private static readonly XNamespace Svg = "http://www.w3.org/2000/svg";
    private static readonly XNamespace XLink = "http://www.w3.org/1999/xlink";

    /// <summary>
    /// A description without size (RefWidth/RefHeight 0) gives an empty picture.
    /// </summary>
    public XDocument AsSvg(ImageDescription description, string href)
    {
        description ??= new ImageDescription();
        var (x, y, width, height) = RotationHelper.GetShownViewBox(description);
        // Line width grows with the larger side of the view box and is at least 1, e.g. 3000 x
        // 4000 gives 4000 / 300 = 13.33.
        var stroke = Math.Max(1, Math.Max(width, height) / 300);
        // Text height follows the smaller side and is at least 10, e.g. 3000 x 4000 gives 3000 /
        // 25 = 120.
        var fontSize = Math.Max(10, Math.Min(width, height) / 25);

        // Shapes go in the same group as the image, so the one transform turns both and shape
        // points stay in stored-image coordinates.
        var picture = new XElement(Svg + "g",
            new XAttribute("id", "image"),
            new XAttribute("transform", RotationHelper.GetSvgTransform(description)),
            new XElement(Svg + "image",
                new XAttribute("x", 0),
                new XAttribute("y", 0),
                new XAttribute("width", description.RefWidth),
                new XAttribute("height", description.RefHeight),
                new XAttribute(XLink + "href", href ?? string.Empty)),
            description.SvgShapes.Select((shape, i) => AsSvg(shape, i, stroke)));

        // Blank entries are dropped and the rest reversed, so the note, when present, gets index 0
        // on the bottom line and the date sits above it; with view box y 0, height 4000 and font
        // 120, the note's baseline is at 3940 and the date's at 3940 - 144 = 3796.
        var texts = new[]
            {
                description.Date?.ToDateTime().ToLocalTime().ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
                description.Note
            }
            .Where(t => !string.IsNullOrWhiteSpace(t))
            .Reverse()
            .Select((t, i) => new XElement(Svg + "text",
                new XAttribute("id", i == 0 && !string.IsNullOrWhiteSpace(description.Note) ? "note" : "date"),
                new XAttribute("x", N(x + fontSize / 2)),
                new XAttribute("y", N(y + height - fontSize / 2 - i * fontSize * 1.2)),
                new XAttribute("font-size", N(fontSize)),
                new XAttribute("fill", "yellow"),
                new XAttribute("stroke", "black"),
                new XAttribute("stroke-width", N(fontSize / 30)),
                t));

        // The texts lie outside the turned group, so they stay upright at the bottom of the view
        // box whatever the orientation.
        return new XDocument(new XElement(Svg + "svg",
            new XAttribute(XNamespace.Xmlns + "xlink", XLink),
            new XAttribute("width", N(width)),
            new XAttribute("height", N(height)),
            new XAttribute("viewBox", $"{N(x)} {N(y)} {N(width)} {N(height)}"),
            picture,
            texts));
    }

    /// <summary>
    /// Each shape's id is "shape" plus its index in SvgShapes; a type other than the three handled
    /// yields an empty group, so the later ids still match the indexes.
    /// </summary>
    private static XElement AsSvg(SvgShape shape, int index, double stroke)
    {
        var points = string.Join(" ", shape.Points.Select(p => $"{N(p.X)},{N(p.Y)}"));
        var id = new XAttribute("id", $"shape{index}");
        var element = shape.Type switch
        {
            SvgShapeType.Polygon => new XElement(Svg + "polygon", id,
                new XAttribute("points", points),
                new XAttribute("fill", "red"), new XAttribute("fill-opacity", "0.2"),
                new XAttribute("stroke", "red"), new XAttribute("stroke-width", N(stroke))),
            SvgShapeType.Line => new XElement(Svg + "polygon", id,
                new XAttribute("points", points),
                new XAttribute("fill", "none"),
                new XAttribute("stroke", "red"), new XAttribute("stroke-width", N(stroke))),
            SvgShapeType.Cotation => new XElement(Svg + "polyline", id,
                new XAttribute("points", points),
                new XAttribute("fill", "none"),
                new XAttribute("stroke", "yellow"), new XAttribute("stroke-width", N(stroke)),
                new XAttribute("stroke-dasharray", $"{N(stroke * 4)} {N(stroke * 2)}")),
            _ => new XElement(Svg + "g", id)
        };
        // A shape's text (the reference length's "5 cm") stands at its first point.
        if (string.IsNullOrEmpty(shape.Text) || shape.Points.Count == 0)
        {
            return element;
        }

        // With stroke 13.33 the text is 160 high and sits 26.67 above the first point.
        return new XElement(Svg + "g", element,
            new XElement(Svg + "text",
                new XAttribute("x", N(shape.Points[0].X)),
                new XAttribute("y", N(shape.Points[0].Y - stroke * 2)),
                new XAttribute("font-size", N(stroke * 12)),
                new XAttribute("fill", "yellow"),
                shape.Text));
    }

    /// <summary>
    /// At most two decimals with a dot as separator whatever the current culture, e.g. 13.333
    /// becomes 13.33 and 120.0 becomes 120.
    /// </summary>
    private static string N(double value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
