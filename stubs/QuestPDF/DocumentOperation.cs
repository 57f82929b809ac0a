// Stand-in for QuestPDF.Fluent.DocumentOperation (QuestPDF is not served): attaches files to an
// existing PDF through PDFsharp's embedded files (PDFsharp keeps name and content; mime type,
// description, relationship and dates are not written).
using PdfSharp.Pdf.IO;

namespace QuestPDF.Fluent;

public class DocumentOperation
{
    public enum DocumentAttachmentRelationship { Data, Source, Alternative, Supplement, Unspecified }

    public class DocumentAttachment
    {
        public string Key { get; set; } = string.Empty;
        public string FilePath { get; set; } = string.Empty;
        public string? AttachmentName { get; set; }
        public string? MimeType { get; set; }
        public string? Description { get; set; }
        public DocumentAttachmentRelationship Relationship { get; set; } = DocumentAttachmentRelationship.Data;
        public DateTime? CreationDate { get; set; }
        public DateTime? ModificationDate { get; set; }
    }

    private readonly string filePath;
    private readonly List<DocumentAttachment> attachments = [];

    private DocumentOperation(string filePath) => this.filePath = filePath;

    public static DocumentOperation LoadFile(string filePath) => new(filePath);

    public DocumentOperation AddAttachment(DocumentAttachment attachment)
    {
        attachments.Add(attachment);
        return this;
    }

    public void Save(string destinationFilePath)
    {
        using var pdf = PdfReader.Open(filePath, PdfDocumentOpenMode.Modify);
        foreach (var a in attachments)
        {
            // Key is never read in this stub, unlike QuestPDF, which uses it to identify the
            // attachment.
            pdf.AddEmbeddedFile(a.AttachmentName ?? Path.GetFileName(a.FilePath), new MemoryStream(File.ReadAllBytes(a.FilePath)));
        }
        pdf.Save(destinationFilePath);
    }
}
