/*
 * Builds one entry per found group record for the given ids. Each entry holds the subject's name
 * and the names of the groups whose entries are valid today, and the entries are sorted by name.
 * For each id the code loads the record for the given date and filters its entries by today's
 * date. It passes the distinct group ids to the group provider's Catch before reading the names
 * with GetSync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Cqrs;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes
{
    public class GroupsScope {
        readonly ICmdQryEngine _cmdQryEngine;
        readonly IInformationProvider<string, Uid> _subjectNameProvider;
        readonly IInformationProvider<GroupInfo, Uid> _subjectGroupProvider;

        public Entry[] Entries { get; private set; } = [];

        public GroupsScope(ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory)
        {
            _cmdQryEngine = cmdQryEngine;
            _subjectNameProvider = informationProviderFactory?.OfName();
            _subjectGroupProvider = informationProviderFactory?.OfGroups();
        }

        public async Task<object> SetIds(IEnumerable<Uid> ids, LocalDate date)
        {
            var entries = new List<Entry>();

            foreach (Uid id in ids) {
                var dao = new DataObjectAccess(_cmdQryEngine);
                var groups = await dao.GetReadOnlyDataObjectById<Groups>(id, date);

                // Ids with no record, or with a record whose Id is null, produce no entry.
                if (groups?.Id == null) {
                    continue;
                }

                // Validity is checked against today, not against the date passed in. A null From
                // or To counts as open-ended.
                var groupsEntries = groups.Entries.Where(x => (x.From == null || x.From <= LocalDate.Today) && (x.To == null || x.To >= LocalDate.Today)).ToArray();
                var groupIds = groupsEntries.Select(x => x.GroupId).Distinct().ToArray();

                await _subjectGroupProvider.Catch(groupIds);

                // Groups has one name per valid entry, so a repeated group id shows up twice. A
                // group the provider does not know is shown as "???".
                entries.Add(new Entry {
                    SubjectId = groups.SubjectId,
                    Name = await _subjectNameProvider.GetAsync(groups.SubjectId),
                    Groups = groupsEntries.Select(x => _subjectGroupProvider.GetSync(x.GroupId)?.Name ?? "???").ToArray(),
                });
            }

            // Sorting happens once, after all ids are processed.
            Entries = entries.OrderBy(x => x.Name).ToArray();

            return this;
        }

        public class Entry
        {
            public Uid SubjectId { get; set; }
            public string Name { get; set; } = string.Empty;
            public string[] Groups { get; set; } = [];
        }
    }
}
