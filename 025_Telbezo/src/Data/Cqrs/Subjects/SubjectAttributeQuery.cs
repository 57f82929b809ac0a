/*
 * Asks for a long value for each Uid it holds, under the query name "subjectAttribute".
 */
using System.Diagnostics;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Cqrs.Subjects;

public sealed partial class SubjectAttributeQuery : IInfoQuery<long>
{
    string IInfoQuery.Name => "subjectAttribute";

    IEnumerable<Uid> IInfoQuery.Ids => Ids;

    /// <summary>
    /// Null ids is accepted and leaves the query without ids.
    /// </summary>
    public SubjectAttributeQuery(IEnumerable<Uid>? ids) { if (ids is not null) Ids.AddRange(ids); }
}
