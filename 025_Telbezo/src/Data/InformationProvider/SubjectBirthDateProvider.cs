/*
 * Reads birth dates stored as unique text data entries under DataEntryCodes.BirthDate and turns
 * each text into a LocalDate. CreateQuery builds the request and Unpack parses the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SubjectDatas;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.InformationProvider
{
    public class SubjectBirthDateProvider : InformationProviderAsyncBase<LocalDate>
    {
        public SubjectBirthDateProvider(ICmdQryEngine qryEngine)
            : base(qryEngine, CreateQuery, Unpack)
        {
        }

        private static IQuery CreateQuery(IEnumerable<Uid> ids)
        {
            return new SubjectDataUniquesQuery { Code = DataEntryCodes.BirthDate }
                .With(o => o.SubjectIds.AddRange(ids));
        }

        private static IEnumerable<KeyValuePair<Uid, LocalDate>> Unpack(MessageContainer messageContainer)
        {
            // A null container returns null. Only text in the exact invariant-culture form
            // yyyy-MM-dd parses, so "1985-03-07" becomes a date, while "07.03.1985" gives a null
            // value that is still keyed by the subject id.
            return messageContainer?.UnpackMany<IdWithText>().Select(x =>
            {
                LocalDate value = DateTime.TryParseExact(x.Value, "yyyy-MM-dd",
                    System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.None, out DateTime commonDateTime)
                    ? commonDateTime.ToLocalDateEx() : null;
                return new KeyValuePair<Uid, LocalDate>(x.Id, value);
            }).ToArray();
        }
    }
}
