using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Cqrs.Subjects;

public sealed partial class SubjectNameQuery : IInfoQuery<string>
{
    string IInfoQuery.Name => "name";

    IEnumerable<Uid> IInfoQuery.Ids => Ids;

    public SubjectNameQuery(IEnumerable<Uid>? ids) : this() { if (ids is not null) Ids.AddRange(ids); }
}

/// <summary>
/// All groups of the given subject attribute, as id and group pairs.
/// </summary>
public sealed partial class GroupsQuery : IQueryMany<IIdWithValue<GroupInfo>>;

/// <summary>
/// The names of all branches, as id and name pairs.
/// </summary>
public sealed partial class BranchNameQuery : IQueryMany<IIdWithValue<string>>;

/// <summary>
/// The subjects whose name matches, as id and text pairs; SearchAll beyond one's own branches.
/// </summary>
public sealed partial class MySubjectSearchQuery : IQueryMany<IdWithText>;

/// <summary>
/// The subjects of a provider that match the name and address parts.
/// </summary>
public sealed partial class SubjectSearchQuery : IQueryMany<SubjectSearchResult>;
