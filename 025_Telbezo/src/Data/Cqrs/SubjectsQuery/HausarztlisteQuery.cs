namespace Telbezo.Data.Cqrs.SubjectsQuery;

// The Cqrs role of HausarztlisteQuery (protos/cqrs/subjectsquery/subjectsquery.proto) and the
// constructor of 006 HausarztlistePdfReportProvider (no pattern: every family doctor).

public sealed partial class HausarztlisteQuery : IQueryMany<GroupWithSubjects>
{
    public HausarztlisteQuery(Uid branchId, string? pattern) : this()
    {
        BranchId = branchId;
        Pattern = pattern ?? string.Empty;
    }
}
