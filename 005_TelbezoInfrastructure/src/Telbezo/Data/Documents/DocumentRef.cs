namespace Telbezo.Data.Documents;

public sealed partial class DocumentRef
{
    /// <summary>
    /// The image or PDF description, whichever the oneof holds; null clears it.
    /// </summary>
    public IDocumentDescription? Description
    {
        get => (IDocumentDescription?)ImageDescription ?? PdfDescription;
        set
        {
            switch (value)
            {
                case ImageDescription image: ImageDescription = image; break;
                case PdfDescription pdf: PdfDescription = pdf; break;
                default: ClearDescription(); break;
            }
        }
    }

    /// <summary>
    /// The same number in every process (unlike GetHashCode over the bytes): the hash2 by which
    /// the image query finds this document of its subject text.
    /// </summary>
    public int GetUniqueHashCode() => DocumentId.ToGuidEx2().GetHashCode();
}
