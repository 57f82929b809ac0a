/*
 * Gives the partial report query a constructor setting its date range and owner.
 */
using Telbezo.Data;

namespace Telbezo.Data.Cqrs.LvReports;

public sealed partial class MkReportQuery
{
    public MkReportQuery(LocalDate from, LocalDate to, Uid ownerId) : this()
    {
        From = new LocalDate(from);
        To = new LocalDate(to);
        OwnerId = ownerId;
    }
}
