// Stand-in for AvalonEdit: the TextEditor control, which hosts its TextArea and passes on text,
// caret, selection and the document's TextChanged.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

[assembly: System.Windows.Markup.XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit;

public class TextEditorOptions
{
    public bool EnableHyperlinks { get; set; } = true;
    public bool EnableEmailHyperlinks { get; set; } = true;
    public bool EnableTextDragDrop { get; set; } = true;
}

public class TextEditor : Control
{
    /// <summary>
    /// Registered with no change callback, so setting a definition paints nothing; in AvalonEdit,
    /// setting this property installs a colorizer for the definition on the text area.
    /// </summary>
    public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register(
        nameof(SyntaxHighlighting), typeof(IHighlightingDefinition), typeof(TextEditor));

    TextDocument _document = null!;

    public TextEditor() : this(new TextArea()) { }

    protected TextEditor(TextArea textArea)
    {
        TextArea = textArea;
        Focusable = true;
        AddVisualChild(textArea);
        AddLogicalChild(textArea);
        Document = textArea.Document;
    }

    public TextArea TextArea { get; }

    public TextEditorOptions Options { get; set; } = new();

    public event EventHandler? TextChanged;

    public TextDocument Document
    {
        get => _document;
        set
        {
            if (_document != null) _document.TextChanged -= Document_TextChanged;
            // A null document is replaced by a new empty one, whereas AvalonEdit accepts null and
            // leaves the editor without a document.
            _document = value ?? new TextDocument();
            _document.TextChanged += Document_TextChanged;
            TextArea.Document = _document;
        }
    }

    /// <summary>Setting the text puts the caret at the start.</summary>
    public string Text
    {
        get => Document.Text;
        set
        {
            Document.Text = value ?? string.Empty;
            CaretOffset = 0;
        }
    }

    public int CaretOffset
    {
        get => TextArea.Caret.Offset;
        set => TextArea.Caret.Offset = value;
    }

    public IHighlightingDefinition? SyntaxHighlighting
    {
        get => (IHighlightingDefinition?)GetValue(SyntaxHighlightingProperty);
        set => SetValue(SyntaxHighlightingProperty, value);
    }

    public void Select(int start, int length) => TextArea.Select(start, length);

    /// <summary>Line and column at a point of the editor, or null off the text.</summary>
    public TextViewPosition? GetPositionFromPoint(Point point) => TextArea.TextView.GetPosition(TranslatePoint(point, TextArea));

    void Document_TextChanged(object? sender, EventArgs e) => TextChanged?.Invoke(this, e);

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnGotKeyboardFocus(e);
        if (ReferenceEquals(e.NewFocus, this))
        {
            Keyboard.Focus(TextArea);
            e.Handled = true;
        }
    }

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index) => TextArea;

    protected override System.Collections.IEnumerator LogicalChildren => new[] { TextArea }.GetEnumerator();

    protected override Size MeasureOverride(Size constraint)
    {
        TextArea.Measure(constraint);
        return TextArea.DesiredSize;
    }

    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        TextArea.Arrange(new Rect(arrangeBounds));
        return arrangeBounds;
    }
}
