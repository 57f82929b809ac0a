/*
 * A completion entry that, when chosen, replaces the whole line holding the completion segment
 * with its Text plus a line break. It also carries the editor position and the input it was
 * offered for, so a completion handler can see both.
 */
using System.Windows.Media;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace Telbezo.Infrastructure.MDEditor
{
    public class CompletionOfLineData(MDPosition position, string input, string text) : ICompletionData, IMDCompletionInfo
    {
        public ImageSource? Image => null;

        public string Text { get; } = text;

        public object Content => Text;

        public object? Description => null;

        public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            DocumentLine line = textArea.Document.GetLineByOffset(completionSegment.Offset);
            textArea.Document.Replace(line, Text + Environment.NewLine);
        }

        public double Priority => 0;

        public MDPosition Position { get; } = position;
        public string Input { get; } = input;
    }
}
