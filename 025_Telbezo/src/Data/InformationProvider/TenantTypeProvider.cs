/*
 * Fetches a tenant type number for a single id. The query gets ids?.SingleOrDefault(), which
 * throws when more than one id is passed. GetDefault supplies 1.
 */
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider
{
    /// <inheritdoc />
    /// <summary>
    /// Провайдер, отвечающий за получение вида тенанта
    /// </summary>
    public class TenantTypeProvider(ICmdQryEngine qryengine)
        : InformationProviderAsyncBase<long>(qryengine
            , ids => new TenantTypeQuery(ids?.SingleOrDefault())
            , Unpack)
    {
        /// <summary>
        /// This yields nothing when the container has no IdWithNumber or its Id is empty, so the
        /// result holds at most one pair.
        /// </summary>
        private static IEnumerable<KeyValuePair<Uid, long>> Unpack(MessageContainer c)
        {
            var rt = c.UnpackOne<IdWithNumber>();
            if (rt?.Id is not null && !rt.Id.IsNullOrEmpty())
                yield return new(rt.Id, rt.Value);
        }

        /// <inheritdoc />
        protected override long GetDefault() => 1;
    }
}
