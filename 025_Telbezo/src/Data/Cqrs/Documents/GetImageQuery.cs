using Telbezo.Data.Documents;

namespace Telbezo.Data.Cqrs.Documents;

/// <summary>
/// The hand-written half of GetImageQuery: the image of a referenced document.
/// </summary>
public sealed partial class GetImageQuery : IQuery<GetImageResult>
{
    /// <summary>
    /// The query for the document of <paramref name="docRef"/> in its size and with its
    /// description.
    /// </summary>
    public static GetImageQuery Create(DocumentRef docRef, Uid subjectId)
    {
        var query = new GetImageQuery { Id = docRef.DocumentId, SubjectId = subjectId, Size = docRef.Size };
        if (docRef.ImageDescription != null) query.ImageDescription = docRef.ImageDescription;
        if (docRef.PdfDescription != null) query.PdfDescription = docRef.PdfDescription;
        return query;
    }
}
