using Telbezo.Data.DataObject;

namespace Telbezo.Data.Fensavio;

/// <summary>
/// The log book (times, distances, comments per day) of one client for one month, stored as a data
/// object of the client (002 EditLogBookViewModel).
/// </summary>
public sealed partial class LogBook : IDataObject
{
    public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Class, "F=LogBook");

    /// <summary>
    /// True when no day holds a time, a distance or a comment.
    /// </summary>
    public bool IsEmpty() => Entries.All(x => x.Time1 == 0 && x.Time2 == 0 && x.Time3 == 0 && x.Time4 == 0
                                              && x.Distance == 0 && x.Distance2 == 0 && string.IsNullOrEmpty(x.Comment));
}
