/*
 * Fetches Adm.Address data objects for subject ids through the generic data-object query, and keys
 * each address by its own SubjectId.
 */
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;

namespace Telbezo.Data.InformationProvider
{
    public class SubjectAddressProvider : InformationProviderAsyncBase<Address>
    {
        public SubjectAddressProvider(ICmdQryEngine qryengine) : base(qryengine, QueryAddresses, UnpackAddresses)
        {
        }

        private static IQuery QueryAddresses(IEnumerable<Uid> ids)
        {
            return new DataObjectQuery(new DataObjectQueryPredicateParameterBuilder()
                .SetDataObjectInfo<Address>()
                .SetSubjectIds(ids)
                .Build());
        }
        
        private static IEnumerable<KeyValuePair<Uid, Address>> UnpackAddresses(MessageContainer c)
        {
            // Keys come from the address's SubjectId rather than an id/value wrapper, so a subject
            // with several addresses produces several pairs with the same key.
            return c.UnpackMany<Address>().Select(x => new KeyValuePair<Uid, Address>(x.SubjectId, x)).ToArray();
        }
    }
}
