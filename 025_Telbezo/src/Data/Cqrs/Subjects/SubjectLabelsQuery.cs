/*
 * Asks for string values under the name "labels" for the Uids given to the constructor.
 */
using System.Diagnostics;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Cqrs.Subjects;

public sealed partial class SubjectLabelsQuery : IInfoQuery<string>
{
    string IInfoQuery.Name => "labels";

    /// <summary>
    /// Callers using the interface see Ids only as a sequence to enumerate.
    /// </summary>
    IEnumerable<Uid> IInfoQuery.Ids => Ids;

    public SubjectLabelsQuery(IEnumerable<Uid>? ids) { if (ids is not null) Ids.AddRange(ids); }

}
