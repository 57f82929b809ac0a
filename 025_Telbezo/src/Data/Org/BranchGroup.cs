using Telbezo.Data.DataObject;

namespace Telbezo.Data.Org;

/// <summary>
/// The groups of a branch: a data object of the branch (protos/org/org.proto); the groups grid
/// edits it as DataObjectType.Group.
/// </summary>
public sealed partial class BranchGroup : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Group);
}
