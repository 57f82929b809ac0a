/*
 * Provides text initials per subject and falls back to a name-based placeholder when a subject has
 * none. Fetch first takes SubjectTextInitialsQuery results from the base and drops empty values.
 * If the factory supplied a name provider, it then derives a substitute for each remaining id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Utils;

namespace Telbezo.Data.InformationProvider
{
    public class SubjectTextInitialProvider : InformationProviderAsyncBase<string>
    {
        private readonly IInformationProvider<string, Uid> _subjectNameProvider;

        public SubjectTextInitialProvider(ICmdQryEngine qryEngine, IInformationProviderFactory informationProviderFactory = null)
            : base(qryEngine, ids => new SubjectTextInitialsQuery(ids))
        {
            // With no factory there is no name provider, and subjects without initials are simply
            // missing from the result.
            _subjectNameProvider = informationProviderFactory?.OfName();
        }

        protected override async Task<IEnumerable<KeyValuePair<Uid, string>>> Fetch(IEnumerable<Uid> ids)
        {
            if (ids?.Any() != true) return Array.Empty<KeyValuePair<Uid, string>>();
            // The ids are materialised once, so the base query and the later Except work on the
            // same ids.
            var findIds = ids.ToArray();
            var found = await base.Fetch(findIds);
            var result = found.Where(x => !string.IsNullOrEmpty(x.Value)).ToList();
            // Some subjects may not have initials - take it from their name instead
            if (_subjectNameProvider is not null)
            {
                // Except yields distinct ids, so a duplicate id in the batch gets a single
                // fallback entry.
                var noValueIds = findIds.Except(result.Select(x => x.Key)).ToArray();
                if (noValueIds.Length != 0)
                {
                    await _subjectNameProvider.Catch(noValueIds);
                    foreach (var id in noValueIds)
                    {
                        var nameValue = _subjectNameProvider.GetSync(id);
                        // A name of two or more characters gives its first two characters plus
                        // "?", so "Anna" becomes "An?"; a null or one-character name gives "_??".
                        result.Add(new KeyValuePair<Uid, string>(id,
                            nameValue?.Length >= 2 ? nameValue.Substring(0, 2) + "?" : "_??"));
                    }
                }
            }

            return result;
        }
    }
}
