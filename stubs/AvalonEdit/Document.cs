// Stand-in for AvalonEdit: the text document (text, lines, offsets, replace) the editor edits.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ICSharpCode.AvalonEdit.Document;

public interface ISegment
{
    int Offset { get; }
    int Length { get; }
    int EndOffset { get; }
}

public interface ITextSource
{
    string Text { get; }
    int TextLength { get; }
    string GetText(int offset, int length);
    string GetText(ISegment segment);
}

public class TextSegment : ISegment
{
    public int StartOffset { get; set; }
    public int Length { get; set; }
    public int EndOffset => StartOffset + Length;
    int ISegment.Offset => StartOffset;
}

/// <summary>One line: Offset and Length exclude the line break.</summary>
public sealed class DocumentLine : ISegment
{
    internal DocumentLine(int lineNumber, int offset, int length)
    {
        LineNumber = lineNumber;
        Offset = offset;
        Length = length;
    }

    public int LineNumber { get; }
    public int Offset { get; }
    public int Length { get; }
    public int EndOffset => Offset + Length;
}

public class DocumentChangeEventArgs(int offset, string removedText, string insertedText) : EventArgs
{
    public int Offset { get; } = offset;
    public string RemovedText { get; } = removedText;
    public string InsertedText { get; } = insertedText;
    public int RemovalLength => RemovedText.Length;
    public int InsertionLength => InsertedText.Length;
}

public sealed class TextDocument : ITextSource, INotifyPropertyChanged
{
    string _text = string.Empty;
    ReadOnlyCollection<DocumentLine> _lines;

    public TextDocument() : this(string.Empty) { }

    public TextDocument(string text)
    {
        _text = text ?? string.Empty;
        _lines = SplitLines(_text);
    }

    public event EventHandler<DocumentChangeEventArgs>? Changed;
    public event EventHandler? TextChanged;
    public event PropertyChangedEventHandler? PropertyChanged;

    public string Text
    {
        get => _text;
        set => Replace(0, _text.Length, value ?? string.Empty);
    }

    public int TextLength => _text.Length;

    /// <summary>Lines in order; Lines[0] is line 1.</summary>
    public IList<DocumentLine> Lines => _lines;

    public int LineCount => _lines.Count;

    public string GetText(int offset, int length) => _text.Substring(offset, length);

    public string GetText(ISegment segment) => GetText(segment.Offset, segment.Length);

    public DocumentLine GetLineByNumber(int number) => _lines[number - 1];

    public DocumentLine GetLineByOffset(int offset)
    {
        if (offset < 0 || offset > _text.Length) throw new ArgumentOutOfRangeException(nameof(offset));
        var lo = 0;
        var hi = _lines.Count - 1;
        while (lo < hi)
        {
            var mid = (lo + hi + 1) / 2;
            if (_lines[mid].Offset <= offset) lo = mid; else hi = mid - 1;
        }
        return _lines[lo];
    }

    /// <summary>Offset of a 1-based line and column; the column is kept within the line.</summary>
    public int GetOffset(int line, int column)
    {
        var documentLine = GetLineByNumber(line);
        return documentLine.Offset + Math.Clamp(column - 1, 0, documentLine.Length);
    }

    public void Insert(int offset, string text) => Replace(offset, 0, text);

    public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

    public void Replace(ISegment segment, string text) => Replace(segment.Offset, segment.Length, text);

    /// <summary>
    /// Any thread may call this here, while AvalonEdit's TextDocument throws when it is used from a
    /// thread other than its owner.
    /// </summary>
    public void Replace(int offset, int length, string text)
    {
        text ??= string.Empty;
        if (offset < 0 || length < 0 || offset + length > _text.Length) throw new ArgumentOutOfRangeException(nameof(offset));
        var removed = _text.Substring(offset, length);
        if (removed == text) return;
        var lineCount = _lines.Count;
        _text = _text.Remove(offset, length).Insert(offset, text);
        // Each change builds new DocumentLine objects, so a line held from before keeps its old
        // Offset and Length. AvalonEdit keeps its line objects and shifts them with the text.
        _lines = SplitLines(_text);
        Changed?.Invoke(this, new DocumentChangeEventArgs(offset, removed, text));
        TextChanged?.Invoke(this, EventArgs.Empty);
        OnPropertyChanged(nameof(Text));
        OnPropertyChanged(nameof(TextLength));
        if (lineCount != _lines.Count) OnPropertyChanged(nameof(LineCount));
    }

    void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    static ReadOnlyCollection<DocumentLine> SplitLines(string text)
    {
        var lines = new List<DocumentLine>();
        var start = 0;
        for (var i = 0; i < text.Length; i++)
        {
            if (text[i] != '\r' && text[i] != '\n') continue;
            var delimiter = text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1;
            lines.Add(new DocumentLine(lines.Count + 1, start, i - start));
            i += delimiter - 1;
            start = i + 1;
        }
        lines.Add(new DocumentLine(lines.Count + 1, start, text.Length - start));
        return lines.AsReadOnly();
    }
}
