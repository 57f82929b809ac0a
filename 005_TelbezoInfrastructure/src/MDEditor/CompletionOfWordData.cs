/*
 * A completion entry that swaps only the typed fragment on the current line for its Text and keeps
 * the rest of the line. It exposes the position and fragment so a completion handler can read
 * them.
 */
using System.Windows.Media;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace Telbezo.Infrastructure.MDEditor
{
    public class CompletionOfWordData(MDPosition position, string input, string text) : ICompletionData, IMDCompletionInfo
    {
        public ImageSource? Image => null;

        public string Text { get; } = text;

        public object Content => Text;

        public object? Description => null;

        public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            DocumentLine line = textArea.Document.GetLineByOffset(completionSegment.Offset);
            string lineText = textArea.Document.GetText(line);
            string? replace = null;
            // Only the last occurrence is replaced: on the line "# Ab?" with Input "Ab?" and Text
            // "Abfall" the line becomes "# Abfall"; if Input is absent the document is left
            // unchanged.
            int lastIndex = lineText.LastIndexOf(Input);
            if (lastIndex >= 0)
                replace = lineText.Remove(lastIndex, Input.Length).Insert(lastIndex, Text);

            if (replace != null)
                textArea.Document.Replace(line, replace);
        }

        public double Priority => 0;

        public MDPosition Position { get; } = position;
        public string Input { get; } = input;
    }
}
