// Stand-in for api2: the document messages (cqrs/documents): uploads in parts, images of documents.
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Telbezo.Common.ImageProcessing;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.DataObject;
using Telbezo.Data.Documents;
using Telbezo.Data.Forms;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// UploadDocumentPartCommand: the parts of a document are kept until the metadata part (nr 0)
/// and every chunk it counts have come (in any order), then joined and checked as
/// UploadDocumentChunkingStrategy.Merge does and stored as one document of the subject.
/// GetImageQuery: the stored image scaled to the asked size (Telbezo.Common's ImageScaler, JPEG),
/// turned and cut to the view box of the description. GetSubjectTextImageQuery: the same for the
/// document a stored subject text refers to (a report note's document or one in its forms), found
/// by the hash2 the pages link with (DocumentRef.GetUniqueHashCode).
/// </summary>
public sealed class DocumentsEngine(TenantDbContext context) : Engine(context)
{
    private DocumentStore Documents => new(Context.Connection);

    public override Task<ICmdResult> ExecuteAsync(ICmd cmd) => cmd switch
    {
        UploadDocumentPartCommand part => Task.FromResult<ICmdResult>(Upload(part)),
        _ => base.ExecuteAsync(cmd),
    };

    public override Task<IQueryResult> QueryAsync(IQuery query) => query switch
    {
        GetImageQuery q => Task.FromResult<IQueryResult>(q.PackOne(Image(q))),
        GetSubjectTextImageQuery q => Task.FromResult<IQueryResult>(q.PackOne(Image(q))),
        _ => base.QueryAsync(query),
    };

    private CommandResult Upload(UploadDocumentPartCommand part)
    {
        if (part.Id.IsNullOrEmpty()) throw new InvalidOperationException("document part without id");
        if (Documents.Find(part.Id!) != null) throw new InvalidOperationException($"document {part.Id.ToGuidString()} is stored already");

        var parts = Documents.AddPart(part);
        var meta = parts.FirstOrDefault(x => x.Nr == 0)?.Meta;
        if (meta == null || parts.Count(x => x.Nr > 0) < meta.Chunks) return CommandResult.CreateSuccess();

        var (metadata, data) = new UploadDocumentChunkingStrategy().Merge(parts);
        Documents.Save(part.Id!, metadata, data, Context.FindUser(), new LocalDate(DateTime.Now));
        return CommandResult.CreateSuccess();
    }

    private GetImageResult Image(GetImageQuery q)
    {
        var document = Documents.Find(q.Id ?? Uid.Empty) ?? throw new InvalidOperationException($"no document {q.Id.ToGuidString()}");
        var meta = document.Meta;
        if (!q.SubjectId.IsNullOrEmpty() && !Equals(q.SubjectId, meta.SubjectId))
            throw new InvalidOperationException($"document {q.Id.ToGuidString()} is not one of subject {q.SubjectId.ToGuidString()}");
        if (meta.Type is not (DocumentType.Jpeg or DocumentType.Png or DocumentType.Webp))
            throw new NotSupportedException($"api2 stand-in: no image of a {meta.Type} document");

        var description = q.ImageDescription ?? meta.ImageDescription;
        var settings = new ImageScalerSettings
        {
            ScaleValue = q.Size == DocumentSize.DsUndefined ? ImageScaleValue.Full : (ImageScaleValue)q.Size,
            Orientation = description?.Orientation ?? SvgOrientation.Unspecified,
            ViewBox = q.IgnoreViewBox || description?.ViewBoxSize == null ? null
                : $"{description.ViewBoxOrigin?.X ?? 0} {description.ViewBoxOrigin?.Y ?? 0} {description.ViewBoxSize.X} {description.ViewBoxSize.Y}",
        };
        using var image = new MemoryStream();
        new ImageScaler().Scale(document.Content, image, settings);

        var date = description?.Date ?? meta.Date ?? meta.Timestamp;
        return new GetImageResult
        {
            Id = document.Id,
            SubjectId = meta.SubjectId,
            EntryById = document.EntryById,
            Type = DocumentType.Jpeg,
            Name = meta.Name,
            Size = q.Size,
            Date = date == null ? document.EntryAt : new LocalDate(date.ToDateTime().ToLocalTime()),
            Description = description?.Note ?? meta.PdfDescription?.Note ?? string.Empty,
            Image = ByteString.CopyFrom(image.ToArray()),
        };
    }

    private GetImageResult Image(GetSubjectTextImageQuery q)
    {
        if (q.IdentifierCase != GetSubjectTextImageQuery.IdentifierOneofCase.Hash2)
            throw new NotSupportedException($"api2 stand-in: documents of a subject text are found by hash2 only ({q.IdentifierCase})");
        var subjectText = Context.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder().SetId(q.SubjectTextId ?? Uid.Empty).Build())
                              .FirstOrDefault() ?? throw new InvalidOperationException($"no subject text {q.SubjectTextId.ToGuidString()}");
        var dataObject = UnspecificDataObjectTypeRegistry.Instance.Create(subjectText)
                         ?? throw new InvalidOperationException($"no data object type of subject text {q.SubjectTextId.ToGuidString()}");
        var docRef = DocumentRefs(dataObject).FirstOrDefault(x => x.GetUniqueHashCode() == q.Hash2)
                     ?? throw new InvalidOperationException($"subject text {q.SubjectTextId.ToGuidString()} refers to no document {q.Hash2}");
        var query = GetImageQuery.Create(docRef, dataObject.SubjectId);
        if (q.Size != DocumentSize.DsUndefined) query.Size = q.Size;
        query.Page = q.Page;
        return Image(query);
    }

    /// <summary>
    /// The document references anywhere in the message, also in the forms it holds.
    /// </summary>
    private static IEnumerable<DocumentRef> DocumentRefs(IMessage message)
    {
        if (message is DocumentRef docRef)
        {
            yield return docRef;
            yield break;
        }

        if (message is FormContainer container)
        {
            if (FormLocatorsContainer.Instance.CreateData(container) is { } form)
                foreach (var inForm in DocumentRefs(form)) yield return inForm;
            yield break;
        }

        foreach (var field in message.Descriptor.Fields.InFieldNumberOrder())
        {
            var value = field.Accessor.GetValue(message);
            var values = field.IsMap
                ? ((System.Collections.IDictionary)value).Values.Cast<object>()
                : field.IsRepeated ? ((System.Collections.IEnumerable)value).Cast<object>() : [value];
            foreach (var inner in values.OfType<IMessage>())
            foreach (var found in DocumentRefs(inner))
                yield return found;
        }
    }
}
