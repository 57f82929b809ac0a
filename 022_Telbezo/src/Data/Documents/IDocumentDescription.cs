namespace Telbezo.Data.Documents;

/// <summary>
/// What a reader found out about a document's content: an image or a PDF description.
/// </summary>
public interface IDocumentDescription
{
    /// <summary>
    /// When the content was made; null when unknown.
    /// </summary>
    Google.Protobuf.WellKnownTypes.Timestamp Date { get; }
}

public sealed partial class ImageDescription : IDocumentDescription
{
}

public sealed partial class PdfDescription : IDocumentDescription
{
}
