using Telbezo.Data.DataObject;

namespace Telbezo.Data.Org;

/// <summary>
/// The groups defined in a branch: the data object of kind Group of the branch subject, edited on
/// the base branch (006 GroupsGridViewModel.EditGroups, 001 BranchGroupDOEditViewModel).
/// </summary>
public sealed partial class BranchGroup : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Group, null);
}
