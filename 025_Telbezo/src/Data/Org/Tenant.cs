using Telbezo.Data.DataObject;

namespace Telbezo.Data.Org;

/// <summary>
/// The tenant (name and type), a data object of the tenant's subject (protos/org/org.proto).
/// </summary>
public sealed partial class Tenant : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Subject, nameof(Tenant));
}
