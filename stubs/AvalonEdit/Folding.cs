// Stand-in for AvalonEdit: folding. The manager takes the sections it is given; the TextBox
// underneath cannot collapse them, so all text stays shown and nothing is kept.
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding;

public class NewFolding
{
    public NewFolding() { }

    public NewFolding(int start, int end)
    {
        if (end < start) throw new ArgumentException("end must be after start");
        StartOffset = start;
        EndOffset = end;
    }

    public int StartOffset { get; set; }
    public int EndOffset { get; set; }
    public string? Name { get; set; }
    public bool DefaultClosed { get; set; }
}

public class FoldingManager
{
    public static FoldingManager Install(TextArea textArea) => new();

    /// <summary>A firstErrorOffset of -1 means the list is valid throughout.</summary>
    public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
    {
    }
}
