using Telbezo.Data.DataObject;

namespace Telbezo.Data.Org;

/// <summary>
/// The groups a subject belongs to, each entry with its period: a data object of the subject
/// (protos/org/org.proto).
/// </summary>
public sealed partial class Groups : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Group, nameof(Groups));
}
