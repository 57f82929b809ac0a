using Telbezo.Data.DataObject;
using Telbezo.Data.Documents;

namespace Telbezo.Data.Care;

/// <summary>
/// The hand-written half of RNote, the report note of a subject: a kind of note, told apart by
/// its name.
/// </summary>
public sealed partial class RNote : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Note, nameof(RNote));

    /// <summary>
    /// The referenced documents in their sort order.
    /// </summary>
    public IEnumerable<DocumentRef> DocumentRefsSorted => DocumentReferences.Values.OrderBy(x => x.Sort);

    public bool HasDocumentRefs() => DocumentReferences.Count > 0;

    /// <summary>
    /// The note's forms are what keeps versions (the "Verlauf").
    /// </summary>
    public bool HasVersions() => Forms.Count > 0;

    /// <summary>
    /// Nothing written: no keyword, no text, no forms and no documents.
    /// </summary>
    public bool IsEmpty() => string.IsNullOrWhiteSpace(Keyword) && string.IsNullOrWhiteSpace(Text) && Forms.Count == 0 && DocumentReferences.Count == 0;

    /// <summary>
    /// The keyword, or the text where the note has none.
    /// </summary>
    public string GetKeyword() => string.IsNullOrEmpty(Keyword) ? Text : Keyword;

    /// <summary>
    /// The object ids of the versioned forms the note holds (their history is the note's "Verlauf").
    /// </summary>
    public IEnumerable<string> GetObjectIds() => Forms.Values
        .Select(x => Telbezo.Data.Forms.FormLocatorsContainer.Instance.CreateData(x))
        .OfType<Telbezo.Data.Forms.IFormAsReference2>()
        .Select(x => x.ObjectId)
        .Where(x => !string.IsNullOrEmpty(x))
        .Distinct();

    /// <summary>
    /// Adds the form under the next form number (FormsCount counts up, numbers are not reused).
    /// </summary>
    public void AddForm(Telbezo.Data.Forms.IForm form) => Forms.Add(++FormsCount, Telbezo.Data.Forms.FormContainer.Create(form));

    /// <summary>
    /// The text as markdown: its line breaks kept as hard breaks.
    /// </summary>
    public string GetMD() => (Text ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "  \n");
}
