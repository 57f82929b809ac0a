namespace Telbezo.Data.Cqrs.SubjectGroups;

// The Cqrs roles of protos/cqrs/subjectgroups/subjectgroups.proto and the constructor 001
// BranchGroupDOEditViewModelBase uses (attribute, from and to may be left open).

public sealed partial class FindSubjectGroupsOfSubjectsQuery : IQueryMany<SubjectGroupResult> { }

public sealed partial class FindSubjectGroupsOfBranchQuery : IQueryMany<SubjectGroupResult> { }

public sealed partial class FindSubjectsOfGroupQuery : IQueryMany<SubjectOfGroupResult>
{
    public FindSubjectsOfGroupQuery(Uid groupId, SubjectAttribute? attribute, LocalDate? from, LocalDate? to) : this()
    {
        GroupId = groupId;
        Attribute = (int)(attribute ?? 0);
        From = from;
        To = to;
    }
}
