/*
 * Runs a query for groups of subjects, prefetches the names (and optionally the SSNs) of every
 * distinct subject id, then serves group names and per-group entries from those cached lookups.
 * SetQuery must finish before Groups or either Get method is used, because they read the fields it
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SubjectsQuery;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Scopes
{
    public class HausarztlisteScope
    {
        private readonly ICmdQryEngine _cmdQryEngine;
        private readonly IInformationProviderFactory _informationProviderFactory;
        private Telbezo.Data.Cqrs.SubjectsQuery.GroupWithSubjects[] _group;
        private Func<Uid, string> _resolveName;
        private Func<Uid, string> _resolveSsn;

        public HausarztlisteScope(ICmdQryEngine cmdQryEngine, Telbezo.Data.InformationProvider.IInformationProviderFactory informationProviderFactory)
        {
            _cmdQryEngine = cmdQryEngine;
            _informationProviderFactory = informationProviderFactory;
        }

        public async Task SetQuery(HausarztlisteQuery q, bool dense, bool withSsn)
        {
            this.Dense = dense;
            var r = await _cmdQryEngine.QueryEx(q);
            // Ids are deduplicated across groups so each provider fetches every subject once
            // before the synchronous GetSync lookups below.
            var subjectIds = r.SelectMany(x => x.SubjectIds).Distinct().ToArray();

            IInformationProvider<string, Uid> subjectNameProvider = _informationProviderFactory.OfName();
            await subjectNameProvider.Catch(subjectIds);

            // Groups are sorted by name, which is the order Groups yields.
            _group = r.OrderBy(x => x.Name).ToArray();
            _resolveName = id => subjectNameProvider.GetSync(id);

            if (withSsn)
            {
                IInformationProvider<string, Uid> ssnProvider = _informationProviderFactory.OfSsn();
                await ssnProvider.Catch(subjectIds);
                _resolveSsn = id => ssnProvider.GetSync(id);
            }
            else
            {
                // Without withSsn, every entry's Ssn is an empty string.
                _resolveSsn = _ => string.Empty;
            }
        }

        public bool Dense { get; private set; }

        public IEnumerable<string> Groups => _group.Select(x => x.Name);

        /// <summary>
        /// Groups sharing the requested name have their subjects merged, and an unknown name gives
        /// an empty list.
        /// </summary>
        public IEnumerable<KeyValuePair<Uid, string>> GetSubjectsOfGroup(string group) =>
            _group
                .Where(x => x.Name == group)
                .SelectMany(x => x.SubjectIds)
                .Select(x => new KeyValuePair<Uid, string>(x, _resolveName(x)))
                .ToList();

        /// <summary>
        /// Entries are sorted by resolved name, not by their order within the group.
        /// </summary>
        public IEnumerable<(string Name, string Ssn)> GetEntriesOfGroup(string group) =>
            GetSubjectsOfGroup(group)
                .Select(x => (x.Value, _resolveSsn(x.Key)))
                .Cast<(string Name, string Ssn)>()
                .OrderBy(x => x.Name)
                .ToList();
    }
}
