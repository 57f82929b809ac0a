namespace Telbezo.Data.Cqrs.LvReports;

/// <summary>
/// The hand-written half of DataEntryReportEntry.
/// </summary>
public sealed partial class DataEntryReportEntry
{
    /// <summary>
    /// An entry an employee recorded about themselves (client and employee are the same subject).
    /// </summary>
    public bool IsSelfReferenced => ClientId != null && ClientId == EmployeeId;
}
