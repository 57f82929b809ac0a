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
    /// A hash of the whole reference (document, size, description) that is the same in every
    /// process, unlike GetHashCode (strings hash per process): FNV-1a over the serialized message.
    /// Image addresses name a document of a note with it (hash2).
    /// </summary>
    public int GetUniqueHashCode()
    {
        var hash = 2166136261;
        foreach (var b in Google.Protobuf.MessageExtensions.ToByteArray(this))
        {
            hash = (hash ^ b) * 16777619u;
        }
        return unchecked((int)hash);
    }
}
