/*
 * Asks for a string value for each Uid given to the constructor, under the query name "initial".
 */
using System.Diagnostics;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Cqrs.Subjects;

public sealed partial class SubjectInitialQuery : IInfoQuery<string>
{
    string IInfoQuery.Name => "initial";

    IEnumerable<Uid> IInfoQuery.Ids => Ids;

    /// <summary>
    /// Null input is allowed and adds nothing.
    /// </summary>
    public SubjectInitialQuery(IEnumerable<Uid>? ids) { if (ids is not null) Ids.AddRange(ids); }

}
