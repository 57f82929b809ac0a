// Stand-in for AvalonEdit: the text view's line transformers. Redraw runs every transformer over
// every line and keeps the resulting elements in VisualLines; the TextBox underneath shows plain
// text, so these colours and decorations are computed but not painted.
using System.Collections.ObjectModel;
using System.Windows;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Utils;

namespace ICSharpCode.AvalonEdit
{
    public readonly struct TextViewPosition(int line, int column)
    {
        public int Line { get; } = line;
        public int Column { get; } = column;
    }
}

namespace ICSharpCode.AvalonEdit.Utils
{
    public readonly struct StringSegment(string text, int offset, int count)
    {
        public string Text { get; } = text;
        public int Offset { get; } = offset;
        public int Count { get; } = count;
    }
}

namespace ICSharpCode.AvalonEdit.Rendering
{
    public sealed class TextView
    {
        readonly TextArea _textArea;

        internal TextView(TextArea textArea) => _textArea = textArea;

        public IList<IVisualLineTransformer> LineTransformers { get; } = new ObservableCollection<IVisualLineTransformer>();

        public IReadOnlyList<VisualLine> VisualLines { get; private set; } = [];

        public void Redraw()
        {
            var document = _textArea.Document;
            var lines = new List<VisualLine>();
            foreach (var line in document.Lines)
            {
                var visualLine = new VisualLine(line);
                var context = new TextRunConstructionContext(document, this, visualLine);
                foreach (var transformer in LineTransformers)
                    transformer.Transform(context, visualLine.Elements);
                lines.Add(visualLine);
            }
            VisualLines = lines;
            _textArea.InvalidateVisual();
        }

        /// <summary>Line and column at a point of the text area, or null off the text.</summary>
        public TextViewPosition? GetPosition(Point visualPosition)
        {
            var index = _textArea.GetCharacterIndexFromPoint(visualPosition, true);
            if (index < 0) return null;
            var line = _textArea.Document.GetLineByOffset(index);
            return new TextViewPosition(line.LineNumber, index - line.Offset + 1);
        }
    }

    public sealed class VisualLine(DocumentLine firstDocumentLine)
    {
        public DocumentLine FirstDocumentLine { get; } = firstDocumentLine;
        public List<VisualLineElement> Elements { get; } = [];
    }

    public interface ITextRunConstructionContext
    {
        TextDocument Document { get; }
        TextView TextView { get; }
        VisualLine VisualLine { get; }
        StringSegment GetText(int offset, int length);
    }

    sealed class TextRunConstructionContext(TextDocument document, TextView textView, VisualLine visualLine) : ITextRunConstructionContext
    {
        public TextDocument Document { get; } = document;
        public TextView TextView { get; } = textView;
        public VisualLine VisualLine { get; } = visualLine;
        public StringSegment GetText(int offset, int length) => new(Document.GetText(offset, length), 0, length);
    }

    public interface IVisualLineTransformer
    {
        void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements);
    }

    /// <summary>A run of a line (document offsets) with its text properties.</summary>
    public class VisualLineElement(int offset, int documentLength)
    {
        public int Offset { get; } = offset;
        public int DocumentLength { get; } = documentLength;
        public VisualLineElementTextRunProperties TextRunProperties { get; } = new();
    }

    public class VisualLineElementTextRunProperties
    {
        public TextDecorationCollection? TextDecorations { get; private set; }
        public void SetTextDecorations(TextDecorationCollection value) => TextDecorations = value;
    }

    public abstract class ColorizingTransformer : IVisualLineTransformer
    {
        protected IList<VisualLineElement>? CurrentElements { get; private set; }

        public void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements)
        {
            // AvalonEdit throws on a nested Transform call while CurrentElements is set; this stub
            // just overwrites it.
            CurrentElements = elements;
            try { Colorize(context); }
            finally { CurrentElements = null; }
        }

        protected abstract void Colorize(ITextRunConstructionContext context);
    }

    /// <summary>Colorizes line by line; ChangeLinePart applies an action to a part of the line.</summary>
    public abstract class DocumentColorizingTransformer : ColorizingTransformer
    {
        protected ITextRunConstructionContext CurrentContext { get; private set; } = null!;

        protected override void Colorize(ITextRunConstructionContext context)
        {
            CurrentContext = context;
            ColorizeLine(context.VisualLine.FirstDocumentLine);
        }

        protected abstract void ColorizeLine(DocumentLine line);

        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            // A new element is made for the range and added, with no check that the offsets lie on
            // the current line; AvalonEdit instead splits the line's existing elements at both
            // offsets, runs the action on each element in between, and throws for offsets outside
            // the line.
            var element = new VisualLineElement(startOffset, endOffset - startOffset);
            action(element);
            CurrentElements?.Add(element);
        }
    }
}
