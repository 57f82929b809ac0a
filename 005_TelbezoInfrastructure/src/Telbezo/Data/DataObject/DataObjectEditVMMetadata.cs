namespace Telbezo.Data.DataObject;

/// <summary>
/// Metadata of a registered data object editor: which data object it edits, for which kind of
/// subject, its tab title and group, the permission it needs (null: none) and its sort order.
/// </summary>
public class DataObjectEditVMMetadata
{
    public DataObjectEditVMMetadata(IDictionary<string, object> metadata)
    {
        DataObjectInfo = metadata.TryGetValue(nameof(DataObjectInfo), out var info) ? (DataObjectInfo)info : null;
        SubjectAttribute = metadata.TryGetValue(nameof(SubjectAttribute), out var attribute) ? (SubjectAttribute)attribute : SubjectAttribute.Undefined;
        Title = metadata.TryGetValue(nameof(Title), out var title) ? (string)title : string.Empty;
        Group = metadata.TryGetValue(nameof(Group), out var group) ? (string)group : string.Empty;
        Permission = metadata.TryGetValue(nameof(Permission), out var permission) ? (Enum)permission : null;
        Sort = metadata.TryGetValue(nameof(Sort), out var sort) ? (int)sort : 0;
    }

    public DataObjectInfo DataObjectInfo { get; set; }
    public SubjectAttribute SubjectAttribute { get; set; }
    public string Title { get; set; }
    public string Group { get; set; }
    public Enum Permission { get; set; }
    public int Sort { get; set; }
}
