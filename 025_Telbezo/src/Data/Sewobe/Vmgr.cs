using Telbezo.Data.DataObject;

namespace Telbezo.Data.Sewobe;

/// <summary>
/// The hand-written half of Vmgr: a client's link to the association manager (address id, member
/// number, tenant) as one data object.
/// </summary>
public sealed partial class Vmgr : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Class, DoUniqueTypeIds.Vmgr);
}
