// Stand-in for AvalonEdit: code completion. The window lists the completion data under the caret;
// Up/Down choose, Enter/Tab or a double click insert (ICompletionData.Complete over the text typed
// since the window opened), Escape or moving the caret before the start closes it. With
// IsFiltering the list keeps only the entries containing the typed text.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion;

public interface ICompletionData
{
    ImageSource? Image { get; }
    string Text { get; }
    object Content { get; }
    object? Description { get; }
    double Priority { get; }
    void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
}

public class CompletionList : ContentControl
{
    readonly ListBox _listBox = new() { DisplayMemberPath = nameof(ICompletionData.Content) };
    readonly ICollectionView _view;
    string _filter = string.Empty;

    public CompletionList()
    {
        _view = CollectionViewSource.GetDefaultView(CompletionData);
        // An entry stays when its Text contains the typed text, ignoring case; AvalonEdit's own
        // list also accepts camel-case abbreviations and ranks the matches.
        _view.Filter = item => !IsFiltering || _filter.Length == 0
                               || ((ICompletionData)item).Text.Contains(_filter, StringComparison.CurrentCultureIgnoreCase);
        _listBox.ItemsSource = _view;
        _listBox.MouseDoubleClick += (_, e) => RequestInsertion(e);
        CompletionData.CollectionChanged += (_, _) => SelectFirstIfNone();
        Content = _listBox;
    }

    public event EventHandler? InsertionRequested;

    public bool IsFiltering { get; set; } = true;

    public ObservableCollection<ICompletionData> CompletionData { get; } = [];

    public ICompletionData? SelectedItem
    {
        get => _listBox.SelectedItem as ICompletionData;
        set => _listBox.SelectedItem = value;
    }

    public void RequestInsertion(EventArgs e) => InsertionRequested?.Invoke(this, e);

    /// <summary>Filters (or, without filtering, selects) by the text typed so far.</summary>
    public void SelectItem(string text)
    {
        _filter = text;
        if (IsFiltering) _view.Refresh();
        SelectedItem = _view.Cast<ICompletionData>().FirstOrDefault(d => d.Text.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                       ?? _view.Cast<ICompletionData>().FirstOrDefault();
        if (SelectedItem != null) _listBox.ScrollIntoView(SelectedItem);
    }

    internal void Move(int delta)
    {
        var count = _listBox.Items.Count;
        if (count == 0) return;
        _listBox.SelectedIndex = Math.Clamp(_listBox.SelectedIndex + delta, 0, count - 1);
        _listBox.ScrollIntoView(_listBox.SelectedItem);
    }

    void SelectFirstIfNone()
    {
        if (SelectedItem == null || !CompletionData.Contains(SelectedItem))
            SelectedItem = _view.Cast<ICompletionData>().FirstOrDefault();
    }
}

public class CompletionWindow : Window
{
    readonly TextArea _textArea;

    public CompletionWindow(TextArea textArea)
    {
        _textArea = textArea;
        StartOffset = EndOffset = textArea.Caret.Offset;
        WindowStyle = WindowStyle.None;
        ResizeMode = ResizeMode.NoResize;
        ShowActivated = false;
        ShowInTaskbar = false;
        SizeToContent = SizeToContent.Height;
        MaxHeight = 300;
        Owner = GetWindow(textArea);
        Content = CompletionList;
        CompletionList.InsertionRequested += CompletionList_InsertionRequested;
        textArea.PreviewKeyDown += TextArea_PreviewKeyDown;
        textArea.Caret.PositionChanged += Caret_PositionChanged;
        PlaceAtCaret();
    }

    public CompletionList CompletionList { get; } = new();

    public int StartOffset { get; set; }

    public int EndOffset { get; set; }

    void PlaceAtCaret()
    {
        var rect = _textArea.GetRectFromCharacterIndex(StartOffset);
        if (rect.IsEmpty || PresentationSource.FromVisual(_textArea) is not { CompositionTarget: { } target }) return;
        var point = target.TransformFromDevice.Transform(_textArea.PointToScreen(rect.BottomLeft));
        Left = point.X;
        Top = point.Y;
    }

    void CompletionList_InsertionRequested(object? sender, EventArgs e)
    {
        Close();
        CompletionList.SelectedItem?.Complete(_textArea, new TextSegment { StartOffset = StartOffset, Length = EndOffset - StartOffset }, e);
    }

    void TextArea_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Home and End, which AvalonEdit's list also handles, go on to the text area here.
        switch (e.Key)
        {
            case Key.Escape: Close(); break;
            case Key.Up: CompletionList.Move(-1); break;
            case Key.Down: CompletionList.Move(1); break;
            case Key.PageUp: CompletionList.Move(-10); break;
            case Key.PageDown: CompletionList.Move(10); break;
            case Key.Enter:
            case Key.Tab: CompletionList.RequestInsertion(e); break;
            default: return;
        }
        e.Handled = true;
    }

    void Caret_PositionChanged(object? sender, EventArgs e)
    {
        var offset = _textArea.Caret.Offset;
        // Only a caret before StartOffset closes the window here, and a move to the right widens
        // the range up to the caret. AvalonEdit instead closes the window once the caret leaves
        // StartOffset..EndOffset, and it moves EndOffset with document changes.
        if (offset < StartOffset) { Close(); return; }
        EndOffset = offset;
        CompletionList.SelectItem(_textArea.Document.GetText(StartOffset, EndOffset - StartOffset));
    }

    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        _textArea.PreviewKeyDown -= TextArea_PreviewKeyDown;
        _textArea.Caret.PositionChanged -= Caret_PositionChanged;
    }
}
