/*
 * Reads SSN text stored as unique data entries under DataEntryCodes.Ssn and returns it unchanged,
 * keyed by subject id.
 */
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SubjectDatas;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.InformationProvider
{
    public class SubjectSsnProvider : InformationProviderAsyncBase<string>
    {
        public SubjectSsnProvider(ICmdQryEngine qryEngine)
            : base(qryEngine, CreateQuery, Unpack)
        {
        }

        private static IQuery CreateQuery(IEnumerable<Uid> ids)
        {
            return new SubjectDataUniquesQuery { Code = DataEntryCodes.Ssn }
                .With(o => o.SubjectIds.AddRange(ids));
        }

        private static IEnumerable<KeyValuePair<Uid, string>> Unpack(MessageContainer messageContainer)
        {
            // A null container yields null rather than an empty sequence, and the text is passed
            // through without parsing.
            return messageContainer?.UnpackMany<IdWithText>().Select(x =>
                new KeyValuePair<Uid, string>(x.Id, x.Value)).ToArray();
        }
    }
}
