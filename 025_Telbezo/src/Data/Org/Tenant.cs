using Telbezo.Data.DataObject;

namespace Telbezo.Data.Org;

/// <summary>
/// The tenant (care provider) a base branch stands for, with its type: a data object of the
/// branch subject (protos/org/org.proto).
/// </summary>
public sealed partial class Tenant : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Branch, nameof(Tenant));
}
