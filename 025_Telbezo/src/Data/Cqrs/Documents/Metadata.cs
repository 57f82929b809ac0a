using Telbezo.Data.Documents;

namespace Telbezo.Data.Cqrs.Documents;

public sealed partial class Metadata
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
}
