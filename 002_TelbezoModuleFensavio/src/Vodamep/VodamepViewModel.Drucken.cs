/*
 * Prints the current Message text as a plain monospaced document through a print dialog, and
 * CanPrint allows this only when Message is not empty. Each line of Message becomes its own
 * paragraph. Heading lines and error or warning lines are set bold, so the printout keeps the
 * structure of the on-screen text.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telbezo.Module.Fensavio.Vodamep;

public partial class VodamepViewModel
{
    /// <summary>
    /// Upper bound used by the Year setter's clamp, so the selectable year moves forward with the
    /// system clock.
    /// </summary>
    public static int YearMax => DateTime.Today.Year;

    public bool CanPrint => string.IsNullOrEmpty(Message) == false;
    public void Print()
    {
        var pd = new PrintDialog();
        pd.PageRangeSelection = PageRangeSelection.AllPages;
        pd.UserPageRangeEnabled = true;

        var printConfirmed = pd.ShowDialog();

        if (printConfirmed == true)
        {
            // The margin is taken off both sides of the printable area; with a 50 margin, a 700
            // wide area leaves a 600 wide page and column.
            var margin = 50.0;

            var doc = new FlowDocument
            {
                PageWidth = pd.PrintableAreaWidth - (2 * margin),
                PageHeight = pd.PrintableAreaHeight - (2 * margin),
                FontFamily = new FontFamily("Courier New"),
                FontSize = 12,
                ColumnWidth = pd.PrintableAreaWidth - (2 * margin),
                PagePadding = new Thickness(margin)
            };

            // Trim also drops the trailing carriage return of CRLF text, so StartsWith below sees
            // the first visible character.
            var preLines = Message.Split('\n').Select(x => x.Trim());

            foreach (var preLine in preLines)
            {
                var p = new Paragraph
                {
                    Margin = new Thickness(0)
                };

                // Lines starting with '#' are the markdown headings used in Message (for example
                // "### Hinweis") and are printed larger.
                if (preLine.StartsWith("#"))
                {
                    p.FontSize = 14;
                    p.FontWeight = FontWeights.DemiBold;
                }
                else if (preLine.StartsWith("Fehler"))
                    p.FontWeight = FontWeights.DemiBold;
                else if (preLine.StartsWith("Warnung"))
                    p.FontWeight = FontWeights.DemiBold;

                p.Inlines.Add(new Run(preLine));
                
                doc.Blocks.Add(p);
            }

            IDocumentPaginatorSource idpSource = doc;
            pd.PrintDocument(idpSource.DocumentPaginator, "");
        }
    }
}
