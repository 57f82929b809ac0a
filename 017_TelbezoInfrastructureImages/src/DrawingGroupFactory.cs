/*
 * Renders a document's image description as a WPF DrawingGroup: the description and href are
 * turned into an SVG XDocument, which a SharpVectors FileSvgReader built from the shared drawing
 * settings then reads through an XmlReader.
 */
using System.Windows.Media;
using System.Xml.Linq;

using SharpVectors.Converters;
using SharpVectors.Renderers.Wpf;

using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Images;

public class DrawingGroupFactory
{
	private readonly WpfDrawingSettings _settings;

	public DrawingGroupFactory(WpfDrawingSettings settings)
	{
		_settings = settings;
	}

	public DrawingGroupFactory() : this(new WpfDrawingSettings()) { }

	public DrawingGroup Create(DocumentRef document, string href)
	{
		DrawingGroup result = null;

		XDocument svg = new ImageDescriptionXmlConverter().AsSvg(document.ImageDescription, href);

		using (var converter = new FileSvgReader(_settings, false))
		using (var reader = svg.CreateReader())
			result = converter.Read(reader);

		return result;
	}
}
