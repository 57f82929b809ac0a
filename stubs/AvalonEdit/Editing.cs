// Stand-in for AvalonEdit: the text area, a WPF TextBox kept in step with its TextDocument, with
// the caret and the TextEntering/TextEntered events of the real one.
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing;

public class TextArea : TextBox
{
    TextDocument _document = null!;
    bool _syncing;
    int _lastCaret;

    public TextArea()
    {
        AcceptsReturn = true;
        AcceptsTab = true;
        // Lines always wrap here, while AvalonEdit's editor wraps only when word wrap is turned
        // on.
        TextWrapping = System.Windows.TextWrapping.Wrap;
        VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        Caret = new Caret(this);
        TextView = new TextView(this);
        Document = new TextDocument();
        PreviewTextInput += (_, e) => TextEntering?.Invoke(this, e);
        AddHandler(TextInputEvent, new TextCompositionEventHandler((_, e) => TextEntered?.Invoke(this, e)), true);
        SelectionChanged += (_, _) =>
        {
            if (CaretIndex == _lastCaret) return;
            _lastCaret = CaretIndex;
            Caret.RaisePositionChanged();
        };
    }

    public event TextCompositionEventHandler? TextEntering;
    public event TextCompositionEventHandler? TextEntered;

    public Caret Caret { get; }

    public TextView TextView { get; }

    public TextDocument Document
    {
        get => _document;
        set
        {
            if (_document != null) _document.Changed -= Document_Changed;
            // A null document becomes an empty one here, whereas AvalonEdit's text area may hold
            // no document at all.
            _document = value ?? new TextDocument();
            _document.Changed += Document_Changed;
            Sync(() => Text = _document.Text);
        }
    }

    /// <summary>Typing changes the document by the part of the text that changed.</summary>
    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        if (_syncing) return;
        var oldText = _document.Text;
        var newText = Text;
        var prefix = 0;
        while (prefix < oldText.Length && prefix < newText.Length && oldText[prefix] == newText[prefix]) prefix++;
        var suffix = 0;
        while (suffix < oldText.Length - prefix && suffix < newText.Length - prefix
               && oldText[oldText.Length - 1 - suffix] == newText[newText.Length - 1 - suffix]) suffix++;
        Sync(() => _document.Replace(prefix, oldText.Length - prefix - suffix, newText.Substring(prefix, newText.Length - prefix - suffix)));
    }

    /// <summary>Changes made through the document show in the box; the caret moves with the text.</summary>
    void Document_Changed(object? sender, DocumentChangeEventArgs e)
    {
        if (_syncing) return;
        var caret = CaretIndex;
        if (caret >= e.Offset + e.RemovalLength) caret += e.InsertionLength - e.RemovalLength;
        else if (caret >= e.Offset) caret = e.Offset + e.InsertionLength;
        Sync(() =>
        {
            Text = _document.Text;
            CaretIndex = Math.Clamp(caret, 0, Text.Length);
        });
    }

    void Sync(Action action)
    {
        _syncing = true;
        try { action(); }
        finally { _syncing = false; }
    }
}

public sealed class Caret
{
    readonly TextArea _textArea;

    internal Caret(TextArea textArea) => _textArea = textArea;

    public event EventHandler? PositionChanged;

    public int Offset
    {
        get => _textArea.CaretIndex;
        set => _textArea.CaretIndex = Math.Clamp(value, 0, _textArea.Document.TextLength);
    }

    /// <summary>1-based line of the caret.</summary>
    public int Line => _textArea.Document.GetLineByOffset(Offset).LineNumber;

    /// <summary>1-based column of the caret.</summary>
    public int Column => Offset - _textArea.Document.GetLineByOffset(Offset).Offset + 1;

    internal void RaisePositionChanged() => PositionChanged?.Invoke(this, EventArgs.Empty);
}
