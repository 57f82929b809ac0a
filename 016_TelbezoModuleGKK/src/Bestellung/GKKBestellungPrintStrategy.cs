/*
 * Turns an order into a print model by querying the contract partner number and resolving the
 * issuer's and transferer's names. It then produces a fixed sequence of text lines from that
 * model. The lines become HTML paragraphs for the viewer or a paginated PDF file, so a line added
 * in GetLines appears in both outputs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Data.Gkk;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.GKK.Bestellung;

/// <summary>
/// Prints an ÖGK order from its GKKBestellungPrintModel: the preview as HTML in the report viewer,
/// the saved file as a PDF of the same lines.
/// </summary>
public class GKKBestellungPrintStrategy(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory, IXReportPdfViewer pdfViewer)
{
    public async Task PrintPreview(GKKBestellung bestellung)
    {
        var html = new StringBuilder("<html><body style='font-family:sans-serif'>");
        // Each line is HTML-encoded, so characters like < or & in order data show as text.
        foreach (var line in GetLines(await GetModel(bestellung)))
            html.Append("<p>").Append(WebUtility.HtmlEncode(line)).Append("</p>");
        await pdfViewer.LoadHtml(Encoding.UTF8.GetBytes(html.Append("</body></html>").ToString()));
    }

    public async Task SaveAsync(GKKBestellung bestellung, string fileName)
    {
        var lines = GetLines(await GetModel(bestellung));
        // Lets PDFsharp resolve the Arial font below from the installed Windows fonts; the setting
        // is process-wide.
        GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        using var document = new PdfDocument();
        var font = new XFont("Arial", 10);
        XGraphics gfx = null;
        var y = 0d;
        foreach (var line in lines)
        {
            // Opens a page before the first line and once y passes 800. Lines start at 50 and are
            // 16 apart, so the last one drawn sits at 786, giving 47 lines a page.
            if (gfx is null || y > 800)
            {
                gfx?.Dispose();
                gfx = XGraphics.FromPdfPage(document.AddPage());
                y = 50;
            }

            gfx.DrawString(line, font, XBrushes.Black, 50, y);
            y += 16;
        }

        gfx?.Dispose();
        // Saving follows disposal of the last graphics; File.Create overwrites an existing file.
        await using var stream = File.Create(fileName);
        await document.SaveAsync(stream);
    }

    /// <summary>
    /// Names are looked up only for ids that are set: no owner gives an empty string, no transferer
    /// gives null.
    /// </summary>
    private async Task<GKKBestellungPrintModel> GetModel(GKKBestellung b)
    {
        var names = informationProviderFactory.OfName();
        return new GKKBestellungPrintModel
        {
            Bestellung = b,
            BestelltFür = b.Name,
            VPNummer = await cmdQryEngine.QueryOneEx(new GetGkkVpNummerQuery()),
            AusgestelltVon = b.OwnerId != null ? await names.GetAsync(b.OwnerId) : string.Empty,
            OegkNumber = b.Bestellnummer,
            AusgestelltAm = b.Date,
            ÜbertragenVon = b.UebertragenVon != null ? await names.GetAsync(b.UebertragenVon) : null,
        };
    }

    private static IEnumerable<string> GetLines(GKKBestellungPrintModel m)
    {
        var b = m.Bestellung;
        yield return $"ÖGK-Bestellung {m.OegkNumber}";
        yield return $"Vertragspartner: {m.VPNummer}";
        yield return $"Ausgestellt am {m.AusgestelltAm} von {m.AusgestelltVon}";
        // The transfer line appears only when UebertragenAm is set, and the accident line only
        // when Unfall is true.
        if (b.UebertragenAm != null)
            yield return $"Übertragen am {b.UebertragenAm} von {m.ÜbertragenVon}";
        yield return $"Bestellt für: {m.BestelltFür}, VNr. {b.VNummer}, Tel. {b.Telefon}";
        yield return $"Adresse: {b.Adresse}";
        yield return $"Lieferadresse: {b.Lieferadresse}";
        yield return $"Diagnose: {b.DiagnoseText}";
        yield return $"Begründung: {b.BegruendungText}";
        if (b.Unfall)
            yield return $"Unfall vom {b.UnfallVom}";
        // One line per article, in list order.
        foreach (var a in b.Artikel)
            yield return $"{a.Menge} x {a.Nr} {a.Bezeichnung} ({a.Einheit})";
    }
}
