using Telbezo.Data.DataObject;

namespace Telbezo.Data.Org;

/// <summary>
/// The groups a client or employee belongs to, each for a period: a data object of the subject.
/// </summary>
public sealed partial class Groups : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Group, nameof(Groups));
}
