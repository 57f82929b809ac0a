namespace Telbezo.Data.Cqrs.DataObjects;

public static class DataObjectQueryPredicateParameterExtensions
{
    public static Uid[] GetIdUids(this DataObjectQueryPredicateParameter p) => Split(p?.Ids);

    public static Uid[] GetSubjectIdUids(this DataObjectQueryPredicateParameter p) => Split(p?.SubjectIds);

    public static Uid[] GetOwnerIdUids(this DataObjectQueryPredicateParameter p) => Split(p?.OwnerIds);

    /// <summary>
    /// Ids and nothing else (a kind may be given): such a query names the data objects it wants.
    /// </summary>
    public static bool IsByIdsOnly(this DataObjectQueryPredicateParameter p) =>
        p != null && !string.IsNullOrEmpty(p.Ids) && string.IsNullOrEmpty(p.SubjectIds) && string.IsNullOrEmpty(p.OwnerIds) &&
        string.IsNullOrEmpty(p.Where) && p.Labels.Count == 0 && p.From == null && p.To == null;

    private static Uid[] Split(string ids) =>
        string.IsNullOrEmpty(ids) ? [] : ids.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(Uid.Parse).ToArray();
}

public sealed partial class DataObjectQueryPredicateParameter
{
    /// <summary>
    /// A predicate that selects nothing in particular (a fresh instance each time).
    /// </summary>
    public static DataObjectQueryPredicateParameter Empty => new();
}
