/*
 * Asks for a string value for each Uid it holds, under the query name "badge".
 */
using System.Diagnostics;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Cqrs.Subjects;

public sealed partial class SubjectBadgeQuery : IInfoQuery<string>
{
    string IInfoQuery.Name => "badge";

    IEnumerable<Uid> IInfoQuery.Ids => Ids;

    /// <summary>
    /// Passing null adds nothing instead of failing.
    /// </summary>
    public SubjectBadgeQuery(IEnumerable<Uid>? ids) { if (ids is not null) Ids.AddRange(ids); }
}
