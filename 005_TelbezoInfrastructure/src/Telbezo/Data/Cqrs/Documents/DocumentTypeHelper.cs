using Telbezo.Data.Documents;

namespace Telbezo.Data.Cqrs.Documents;

/// <summary>
/// Media types and file extensions of the stored document types.
/// </summary>
public static class DocumentTypeHelper
{
    /// <summary>
    /// Every known type (PDFs and images), e.g. to list a subject's documents.
    /// </summary>
    public static IReadOnlyList<DocumentType> DocumentTypes { get; } =
    [
        DocumentType.Pdf, DocumentType.EdiPdf, DocumentType.Jpeg, DocumentType.Jpegxl,
        DocumentType.Png, DocumentType.Webp, DocumentType.Avif
    ];

    /// <summary>
    /// "application/octet-stream" for undefined and unknown types.
    /// </summary>
    public static string GetContentType(DocumentType type) => type switch
    {
        DocumentType.Pdf or DocumentType.EdiPdf => "application/pdf",
        DocumentType.Jpeg => "image/jpeg",
        DocumentType.Jpegxl => "image/jxl",
        DocumentType.Png => "image/png",
        DocumentType.Webp => "image/webp",
        DocumentType.Avif => "image/avif",
        _ => "application/octet-stream"
    };

    /// <summary>
    /// The extension without dot; "bin" for undefined and unknown types.
    /// </summary>
    public static string GetFileExtension(DocumentType type) => type switch
    {
        DocumentType.Pdf or DocumentType.EdiPdf => "pdf",
        DocumentType.Jpeg => "jpg",
        DocumentType.Jpegxl => "jxl",
        DocumentType.Png => "png",
        DocumentType.Webp => "webp",
        DocumentType.Avif => "avif",
        _ => "bin"
    };

    /// <summary>
    /// JPEG, JPEG XL, PNG, WebP and AVIF are images; PDFs are not.
    /// </summary>
    public static bool IsImage(this DocumentType type) => type is DocumentType.Jpeg or DocumentType.Jpegxl
        or DocumentType.Png or DocumentType.Webp or DocumentType.Avif;
}
