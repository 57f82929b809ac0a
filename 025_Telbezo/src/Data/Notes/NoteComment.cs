namespace Telbezo.Data.Notes;

/// <summary>
/// A comment on a note is stored as a data object of its own (DataObjectTypeRegistry lists it).
/// </summary>
public sealed partial class NoteComment : DataObject.IDataObject;
