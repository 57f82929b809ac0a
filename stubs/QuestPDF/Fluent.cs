// Stand-in for QuestPDF's fluent API (QuestPDF is not served): page, column, text and padding,
// laid out top to bottom and drawn with PDFsharp.
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace QuestPDF.Fluent;

public class PageDescriptor
{
    internal PageSize PageSize { get; private set; } = PageSizes.A4;
    internal float MarginPoints { get; private set; }
    internal Container Body { get; } = new();

    public void Size(PageSize size) => PageSize = size;

    public void Margin(float value, Unit unit = Unit.Point) =>
        MarginPoints = unit switch { Unit.Centimetre => value * 72 / 2.54f, _ => value };

    public IContainer Content() => Body;
}

public class ColumnDescriptor
{
    internal List<Container> Items { get; } = [];

    public IContainer Item()
    {
        var item = new Container();
        Items.Add(item);
        return item;
    }
}

public class TextDescriptor
{
    internal string Text { get; init; } = string.Empty;
    internal float Size { get; private set; } = 10;
    internal bool IsBold { get; private set; }

    public TextDescriptor FontSize(float size) { Size = size; return this; }

    public TextDescriptor Bold() { IsBold = true; return this; }
}

internal class Container : IContainer
{
    internal float Top;
    internal object? Child;
}

public static class ContainerExtensions
{
    public static void Column(this IContainer container, Action<ColumnDescriptor> handler)
    {
        var column = new ColumnDescriptor();
        handler(column);
        ((Container)container).Child = column;
    }

    public static TextDescriptor Text(this IContainer container, string? text)
    {
        var t = new TextDescriptor { Text = text ?? string.Empty };
        ((Container)container).Child = t;
        return t;
    }

    public static IContainer PaddingTop(this IContainer container, float value)
    {
        var inner = new Container { Top = value };
        ((Container)container).Child = inner;
        return inner;
    }
}

public class MergedDocument(IDocument[] documents) : IDocument
{
    /// <summary>Page numbers are not drawn by this stand-in, so there is nothing to switch.</summary>
    public MergedDocument UseOriginalPageNumbers() => this;

    public void Compose(IDocumentContainer container)
    {
        foreach (var document in documents) document.Compose(container);
    }
}

public static class Document
{
    public static MergedDocument Merge(IEnumerable<IDocument> documents) => new([.. documents]);
}

public static class GenerateExtensions
{
    static GenerateExtensions()
    {
        // No system fonts are needed: PDFsharp's bundled Segoe WP fonts stand in for every face.
        GlobalFontSettings.FallbackFontResolver ??= new FailsafeFontResolver();
    }

    public static void GeneratePdf(this IDocument document, string filePath)
    {
        var pages = new PageCollector();
        document.Compose(pages);
        using var pdf = new PdfDocument();
        foreach (var page in pages.Pages) new PageWriter(pdf, page).Write(page.Body);
        if (pdf.PageCount == 0) pdf.AddPage();
        pdf.Save(filePath);
    }

    private class PageCollector : IDocumentContainer
    {
        internal List<PageDescriptor> Pages { get; } = [];

        public IDocumentContainer Page(Action<PageDescriptor> handler)
        {
            var page = new PageDescriptor();
            handler(page);
            Pages.Add(page);
            return this;
        }
    }

    /// <summary>Draws the texts one below the other, wrapping lines and starting a new page when full.</summary>
    private class PageWriter(PdfDocument pdf, PageDescriptor descriptor)
    {
        private XGraphics? gfx;
        private double y;

        private double Width => descriptor.PageSize.Width - 2 * descriptor.MarginPoints;

        public void Write(Container container)
        {
            y += container.Top;
            switch (container.Child)
            {
                case Container inner: Write(inner); break;
                case ColumnDescriptor column: column.Items.ForEach(Write); break;
                case TextDescriptor text: Draw(text); break;
            }
        }

        private void Draw(TextDescriptor text)
        {
            var font = new XFont("Arial", text.Size, text.IsBold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            var lineHeight = text.Size * 1.3;
            var lines = Math.Max(1, Math.Ceiling(Measure(text.Text, font) / Width) + text.Text.Count(c => c == '\n'));
            var height = lines * lineHeight;
            // A text is never split across pages in this stub. One that does not fit the rest of
            // the page moves whole to a new page, and one taller than a page runs past the bottom
            // margin. QuestPDF breaks such text between pages.
            if (gfx is null || y + height > descriptor.PageSize.Height - 2 * descriptor.MarginPoints) NewPage();
            new XTextFormatter(gfx!).DrawString(text.Text, font, XBrushes.Black,
                new XRect(descriptor.MarginPoints, descriptor.MarginPoints + y, Width, height));
            y += height;
        }

        private double Measure(string s, XFont font) => (gfx ?? NewPage()).MeasureString(s.Length == 0 ? " " : s, font).Width;

        private XGraphics NewPage()
        {
            gfx?.Dispose();
            var page = pdf.AddPage();
            page.Width = XUnit.FromPoint(descriptor.PageSize.Width);
            page.Height = XUnit.FromPoint(descriptor.PageSize.Height);
            y = 0;
            return gfx = XGraphics.FromPdfPage(page);
        }
    }
}
