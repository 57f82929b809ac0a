using Telbezo.Data.DataObject;

namespace Telbezo.Data.Adm;

/// <summary>
/// The hand-written half of Absences: the absences of a subject as one data object.
/// </summary>
public sealed partial class Absences : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Class, DoUniqueTypeIds.Absences);
}
