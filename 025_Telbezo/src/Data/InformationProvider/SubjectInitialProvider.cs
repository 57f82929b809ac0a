/*
 * Supplies a short initials string for each subject id. It queries SubjectInitialQuery through the
 * base provider and drops results with empty values. When a factory was given, it also builds a
 * fallback from the subject name for each id still left without a value.
 */
using System.Linq;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;

namespace Telbezo.Data.InformationProvider
{
    /// <inheritdoc />

    /// <summary>
    /// Информационный провайдер для инициалов
    /// </summary>
    public class SubjectInitialProvider : InformationProviderAsyncBase<string>
    {
        readonly IInformationProvider<string, Uid> _subjectNameProvider;

        public SubjectInitialProvider(ICmdQryEngine qryEngine, IInformationProviderFactory informationProviderFactory = null)
            : base(qryEngine, ids => new SubjectInitialQuery(ids))
        {
            // Without a factory this field stays null, so Fetch skips the fallback and ids with
            // empty values are simply absent from the result.
            _subjectNameProvider = informationProviderFactory?.OfName();
        }

        protected override async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<Uid, string>>> Fetch(
            System.Collections.Generic.IEnumerable<Uid> ids)
        {
            // Null or empty input returns an empty array without running any query.
            if (ids?.Any() != true)
                return System.Array.Empty<System.Collections.Generic.KeyValuePair<Uid, string>>();

            var findIds = ids.ToArray();
            var list = (await base.Fetch(findIds)).Where(x => !string.IsNullOrEmpty(x.Value)).ToList();
            if (_subjectNameProvider is not null)
            {
                var noValueIds = findIds.Except(list.Select(x => x.Key)).ToArray();
                if (noValueIds.Length != 0)
                {
                    // Catch is awaited once for all missing ids before the per-id GetSync reads
                    // below.
                    await _subjectNameProvider.Catch(noValueIds);
                    foreach (var noValueId in noValueIds)
                    {
                        var txt = _subjectNameProvider.GetSync(noValueId);
                        // A name such as "Ivanov" gives "Iv?", while a null or one-character name
                        // gives "_??".
                        list.Add(new(noValueId, txt?.Length >= 2 ? txt[..2] + "?" : "_??"));
                    }
                }
            }
            return list;
        }
    }
}
