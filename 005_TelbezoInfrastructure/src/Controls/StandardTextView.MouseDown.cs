/*
 * Handles a click in the standard-text document. It climbs from the clicked element to its
 * paragraph, ignores headings, and collects the headings that are in force above the paragraph. It
 * then raises the selection event with those headings and the paragraph's trimmed text.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace Telbezo.Infrastructure.Controls
{
    public partial class StandardTextView
    {
        /// <summary>
        /// A click on a text paragraph (not a heading) selects it as standard text: the event
        /// carries its text and the headings above it by level (e.g. "Heading2" -> "## Ziele").
        /// </summary>
        private void Document_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // FindParagraph walks up through FrameworkContentElement parents, for example from a
            // Run to its Paragraph. It returns null once the chain leaves content elements without
            // reaching a paragraph.
            var paragraph = FindParagraph(e.OriginalSource as DependencyObject);
            // A paragraph whose style resolves to a non-empty resource name counts as a heading,
            // so clicking a heading does nothing.
            if (paragraph == null || FindNameFromResource(paragraph.Style) is { Length: > 0 })
            {
                return;
            }

            var headings = new Dictionary<string, string>();
            foreach (var block in Document.Blocks)
            {
                // Blocks are walked in document order, and the walk stops at the first block
                // starting after the clicked paragraph, so only headings above it are collected.
                if (block.ContentStart.CompareTo(paragraph.ContentStart) > 0)
                {
                    break;
                }

                if (block is Paragraph p && FindNameFromResource(p.Style) is { Length: > 0 } level)
                {
                    // A new heading drops every kept heading of the same or a deeper level. For
                    // example, Heading1 "A", Heading2 "B", Heading2 "C", then the click yields
                    // {Heading1: A, Heading2: C}.
                    foreach (var deeper in headings.Keys.Where(x => string.CompareOrdinal(x, level) >= 0).ToList())
                    {
                        headings.Remove(deeper);
                    }

                    headings[level] = TextOf(p);
                }
            }

            RaiseStandardTextSelectedEvent(headings, TextOf(paragraph));
        }

        private static Paragraph FindParagraph(DependencyObject element)
        {
            while (element is FrameworkContentElement content and not Paragraph)
            {
                element = content.Parent;
            }

            return element as Paragraph;
        }

        private static string TextOf(TextElement element) =>
            new TextRange(element.ContentStart, element.ContentEnd).Text.Trim();
    }
}
