using System.Xml.Linq;
using Telbezo.Data.Documents;

namespace Telbezo.Common.Data.Documents.LocalizationTemplates;

/// <summary>
/// The SVG the localization picker (017 LocalizationControl) shows for a template: the diagram,
/// whose clickable parts are elements with an id "region_…" named by a &lt;title&gt;, and on request
/// the group "marker_group" that marks the chosen point. No region diagrams are in the tree, so
/// every template (only None is known) is a blank frame: the point is picked on it and the name
/// is typed as free text.
/// </summary>
public class LocalizationSvgProvider
{
    private static readonly XNamespace Svg = "http://www.w3.org/2000/svg";
    private const int Width = 400;
    private const int Height = 600;

    public string Get(Localization localization, bool withMarker)
    {
        var svg = new XElement(Svg + "svg",
            new XAttribute("width", Width),
            new XAttribute("height", Height),
            new XAttribute("viewBox", $"0 0 {Width} {Height}"),
            new XElement(Svg + "rect",
                new XAttribute("width", Width), new XAttribute("height", Height),
                new XAttribute("fill", "white"), new XAttribute("stroke", "gray")),
            withMarker
                ? new XElement(Svg + "g", new XAttribute("id", "marker_group"),
                    new XElement(Svg + "circle", new XAttribute("r", 6), new XAttribute("fill", "red")))
                : null);
        return svg.ToString(SaveOptions.DisableFormatting);
    }
}
