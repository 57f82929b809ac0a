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
}
