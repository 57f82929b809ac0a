/*
 * Computes folds for the editor: each level-two header starts a fold covering the section
 * MarkdownScanner.GetSection extracts from the text beginning at that header, labelled with the
 * header title. The first error offset is always -1.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using System.Text.RegularExpressions;
using Telbezo.Common;

namespace Telbezo.Infrastructure.MDEditor
{
    public class MarkdownFoldingStrategy
    {
        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            int firstErrorOffset;
            IEnumerable<NewFolding> newFoldings = CreateNewFoldings(document, out firstErrorOffset);
            manager.UpdateFoldings(newFoldings, firstErrorOffset);
        }

        public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            firstErrorOffset = -1;
            return CreateNewFoldings((ITextSource)document);
        }

        public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
        {
            List<NewFolding> newFoldings = new List<NewFolding>();

            string text = document.Text;

            // Multiline anchors match lines starting with "##" followed by spaces, so "### Sub"
            // does not start a fold.
            MatchCollection matches = Regex.Matches(text, @"^## +.+?\s*$", RegexOptions.Multiline);
            for (int i = 0; i < matches.Count; ++i)
            {
                string title = matches[i].Value.TrimEnd();
                int startOffset = matches[i].Index;
                string block = MarkdownScanner.GetSection(text.Substring(startOffset), title, true) ?? String.Empty;
                int endOffset = startOffset + block.Length;
                // A null or empty section adds no fold.
                if (endOffset > startOffset)
                {
                    // Substring(3) drops "## ", so the header "## Costs" shows collapsed as " -
                    // Costs - ".
                    NewFolding newFolding = new NewFolding(startOffset, endOffset) { DefaultClosed = false, Name = $" - {title.Substring(3).TrimEnd()} - " };
                    newFoldings.Add(newFolding);
                }
            }
            return newFoldings;
        }
    }
}
