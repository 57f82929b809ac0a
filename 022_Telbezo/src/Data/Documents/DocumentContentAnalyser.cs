using System.Text;

namespace Telbezo.Data.Documents;

/// <summary>
/// Tells the kind of a document from its first bytes (magic numbers), not from a file name.
/// </summary>
public class DocumentContentAnalyser
{
    /// <summary>
    /// Null or empty content is DtUndefined; content of no kind listed in DocumentType is Unknown.
    /// </summary>
    public DocumentType GetDocumentTypeFromContent(byte[]? data)
    {
        if (data == null || data.Length == 0) return DocumentType.DtUndefined;
        if (StartsWith(data, 0, "%PDF"u8)) return DocumentType.Pdf;
        if (EdiHelper.IsEdiPdf(data)) return DocumentType.EdiPdf;
        if (StartsWith(data, 0, [0xFF, 0xD8, 0xFF])) return DocumentType.Jpeg;
        if (StartsWith(data, 0, [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A])) return DocumentType.Png;
        if (StartsWith(data, 0, "RIFF"u8) && StartsWith(data, 8, "WEBP"u8)) return DocumentType.Webp;
        if (StartsWith(data, 4, "ftypavif"u8) || StartsWith(data, 4, "ftypavis"u8)) return DocumentType.Avif;
        if (StartsWith(data, 0, [0xFF, 0x0A]) || StartsWith(data, 0, [0x00, 0x00, 0x00, 0x0C, 0x4A, 0x58, 0x4C, 0x20]))
            return DocumentType.Jpegxl;
        return DocumentType.Unknown;
    }

    /// <summary>
    /// A short name of the content's kind, also for kinds DocumentType does not list (gif, tiff,
    /// bmp, zip); empty when the kind is not recognized.
    /// </summary>
    public string GetDocumentTypeNameFromContent(byte[]? data)
    {
        var type = GetDocumentTypeFromContent(data);
        if (type is not (DocumentType.Unknown or DocumentType.DtUndefined)) return type.ToString().ToLowerInvariant();
        if (data == null) return string.Empty;
        if (StartsWith(data, 0, "GIF8"u8)) return "gif";
        if (StartsWith(data, 0, "II*\0"u8) || StartsWith(data, 0, "MM\0*"u8)) return "tiff";
        if (StartsWith(data, 0, "BM"u8)) return "bmp";
        if (StartsWith(data, 0, "PK\x03\x04"u8)) return "zip";
        return string.Empty;
    }

    internal static bool StartsWith(byte[] data, int offset, ReadOnlySpan<byte> magic) =>
        data.Length >= offset + magic.Length && data.AsSpan(offset, magic.Length).SequenceEqual(magic);
}

/// <summary>
/// An EDI message that carries a PDF: text in front of the PDF, the PDF itself from "%PDF-" to its
/// last "%%EOF".
/// </summary>
public static class EdiHelper
{
    private static readonly byte[] PdfStart = "%PDF-"u8.ToArray();
    private static readonly byte[] PdfEnd = "%%EOF"u8.ToArray();

    public static bool IsEdiPdf(byte[] data) =>
        data.AsSpan().IndexOf(PdfStart) > 0 && data.AsSpan().LastIndexOf(PdfEnd) > 0;

    /// <summary>
    /// The embedded PDF; the data unchanged when it holds no embedded PDF.
    /// </summary>
    public static byte[] GetPdf(byte[] data)
    {
        var start = data.AsSpan().IndexOf(PdfStart);
        var end = data.AsSpan().LastIndexOf(PdfEnd);
        if (start < 0 || end < start) return data;
        return data.AsSpan(start, end + PdfEnd.Length - start).ToArray();
    }
}
