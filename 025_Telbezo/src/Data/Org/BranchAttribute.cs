using Telbezo.Data.DataObject;

namespace Telbezo.Data.Org;

/// <summary>
/// The branches a subject belongs to, with its attribute (client, employee) in each: a data object
/// of the subject (protos/org/org.proto).
/// </summary>
public sealed partial class BranchAttribute : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Branch, nameof(BranchAttribute));
}
