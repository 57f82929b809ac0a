/*
 * Query for string information about a set of ids, exposed through explicit IInfoQuery members
 * under the name "srs".
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using Autofac;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Cqrs.Standards
{
    public sealed partial class StdReasonLabelsQuery : IInfoQuery<string>
    {
        public StdReasonLabelsQuery(IEnumerable<Uid> ids)
        {
            // A null sequence adds no ids instead of throwing.
            if (ids != null)
                Ids.AddRange(ids);
        }

        string IInfoQuery.Name => "srs";

        IEnumerable<Uid> IInfoQuery.Ids => Ids;
    }
}
