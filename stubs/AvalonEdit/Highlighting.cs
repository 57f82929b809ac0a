// Stand-in for AvalonEdit: highlighting definitions. The loader reads an .xshd file's name; the
// manager registers definitions by name. The TextBox underneath shows plain text.
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    public interface IHighlightingDefinitionReferenceResolver;

    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        readonly List<IHighlightingDefinition> _definitions = [];

        public static HighlightingManager Instance { get; } = new();

        public ReadOnlyCollection<IHighlightingDefinition> HighlightingDefinitions
        {
            get { lock (_definitions) return _definitions.ToList().AsReadOnly(); }
        }

        public void RegisterHighlighting(string name, string[]? extensions, IHighlightingDefinition highlighting)
        {
            // The name and extensions are ignored, so only the list grows; AvalonEdit also indexes
            // the definition by its name and by each extension so it can be looked up.
            lock (_definitions) _definitions.Add(highlighting);
        }
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public sealed class XshdHighlightingDefinition : IHighlightingDefinition
    {
        internal XshdHighlightingDefinition(string name) => Name = name;

        public string Name { get; }
    }

    public static class HighlightingLoader
    {
        const string Namespace = "http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008";

        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver? resolver)
        {
            var root = XDocument.Load(reader).Root;
            if (root?.Name != XName.Get("SyntaxDefinition", Namespace))
                throw new XmlException("Not an .xshd syntax definition.");
            return new XshdHighlightingDefinition((string?)root.Attribute("name") ?? string.Empty);
        }
    }
}
