// Stand-in for api2: what the stored data objects say about subjects (names, branches, groups),
// as the subject, engagement and note engines read it.
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Org;

namespace Api2.Store;

public static class SubjectData
{
    /// <summary>
    /// The current data objects of kind T of the subjects (of all subjects when null; none for no
    /// ids), with the subject texts they are read from.
    /// </summary>
    public static (SubjectText Text, T Value)[] Current<T>(this TenantDbContext context, IEnumerable<Uid>? subjectIds) where T : IDataObject
    {
        var ids = subjectIds?.Where(x => !x.IsNullOrEmpty()).Distinct().ToArray();
        if (ids is { Length: 0 }) return [];
        var where = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<T>();
        if (ids != null) where.SetSubjectIds(ids);
        return context.SubjectTexts.Find(where.Build())
            .Select(x => (x, x.GetReadOnlyDataObject<T>()))
            .Where(x => x.Item2 != null)
            .ToArray();
    }

    /// <summary>
    /// The subjects with a branch entry (BranchAttribute) whose attribute holds all bits of
    /// <paramref name="attribute"/>, in the branch or one of its sub-branches when a branch is
    /// given.
    /// </summary>
    public static Uid[] InBranch(this TenantDbContext context, Guid? branchId, long attribute)
    {
        return context.Current<BranchAttribute>(null)
            .Where(x => x.Value.Entries.Any(e => (e.Attribute & attribute) == attribute
                                                 && (branchId == null || branchId.Value.IsEqualOrSubBranch(e.BranchId.ToGuidEx2()))))
            .Select(x => x.Value.SubjectId)
            .Distinct()
            .ToArray();
    }

    /// <summary>
    /// The members of the group whose membership (Groups entry) touches the period from..to.
    /// </summary>
    public static Uid[] InGroup(this TenantDbContext context, Uid groupId, LocalDate? from, LocalDate? to)
    {
        return context.Current<Groups>(null)
            .Where(x => x.Value.Entries.Any(e => e.GroupId == groupId
                                                 && (e.From == null || to == null || e.From.Date <= to.Date)
                                                 && (e.To == null || from == null || e.To.Date >= from.Date)))
            .Select(x => x.Value.SubjectId)
            .Distinct()
            .ToArray();
    }
}
