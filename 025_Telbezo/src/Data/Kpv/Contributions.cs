/*
 * Contributions is a data object whose generic subject id reads and writes its tenant id, and
 * which judges whether its entries are usable.
 */
using System.Linq;

namespace Telbezo.Data.Kpv;

public sealed partial class Contributions : Telbezo.Data.DataObject.IDataObject, Telbezo.Data.DataObject.Withs.IWithPeriod
{
    public static class Constants
    {
        public static string IgnoreDebitorId2 = "9999";
        public static int IgnoreDebitorId = 9999;
    }

    public static DataObjectInfo DoInfo =
        DataObjectInfo.Create(DataObjectType.Contributions, nameof(Contributions));

    Uid DataObject.IDataObject.SubjectId { get => TenantId; set => TenantId = value; }

    public bool IsValid
    {
        get
        {
            if (Entries.Any())
            {
                // Valid needs at least one entry; any entry with an empty debitor id fails it; an
                // entry without a tenant is allowed only when its debitor id is the string "9999";
                // an empty list is invalid.
                return
                    Entries.Where(x => string.IsNullOrEmpty(x.DebitorId)).Any()
                    ? false
                    : !Entries.Where(x => string.IsNullOrEmpty(x.Tenant) && x.DebitorId != Constants.IgnoreDebitorId2).Any();
            }

            return false;
        }
    }
}
