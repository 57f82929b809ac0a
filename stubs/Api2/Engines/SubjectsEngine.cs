// Stand-in for api2: the subject and name messages (cqrs/subjects, cqrs/subjectdatas,
// cqrs/subjectgroups, cqrs/vmgr).
using System.Globalization;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.SubjectDatas;
using Telbezo.Data.Cqrs.SubjectGroups;
using Telbezo.Data.Cqrs.Subjects;
using Telbezo.Data.Cqrs.Vmgr;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Org;
using Telbezo.Data.Sewobe;
using Api2.Store;
using Name = Telbezo.Data.Adm.Name;

namespace Api2.Engines;

/// <summary>
/// Answers what the stored data objects say about subjects: names, initials and labels from the
/// subject's Name (a branch or tenant without one by its Branch or Tenant), attributes from its
/// branch entries (BranchAttribute), data entries (birth date, ssn) from the data objects that
/// yield them, branches, groups (BranchGroup) and memberships (Groups), the member accounts
/// (Vmgr) and a name search over the clients.
/// </summary>
public sealed class SubjectsEngine(TenantDbContext context) : Engine(context)
{
    public override Task<IQueryResult> QueryAsync(IQuery query) => Task.FromResult<IQueryResult>(query switch
    {
        SubjectNameQuery q => Texts(Names(q.Ids, x => x.GetName(), x => x.Name)),
        SubjectInitialQuery q => Texts(Names(q.Ids, x => x.Initial, x => x.Initial)),
        SubjectLabelsQuery q => Texts(Names(q.Ids, x => x.Labels, _ => string.Empty)),
        // A badge belongs to a label (SetLabelBadge of the desktop client); the stand-in keeps no
        // label badges, so every named subject has an empty one.
        SubjectBadgeQuery q => Texts(Names(q.Ids, _ => string.Empty, _ => string.Empty)),
        SubjectTextInitialsQuery q => Texts(EnteredBy(q.Ids)),
        SubjectAttributeQuery q => Answer(Attributes(q.Ids), IdWithNumber.Descriptor),
        SubjectDataUniquesQuery q => Texts(DataEntries(q.Code, q.SubjectIds)),
        TenantTypeQuery q => Answer(Context.Current<Tenant>(q.Id.IsNullOrEmpty() ? null : [q.Id])
            .Select(x => new IdWithNumber(x.Value.SubjectId, (long)x.Value.Type)), IdWithNumber.Descriptor),
        BranchNameQuery => Texts(Context.Current<Branch>(null).SelectMany(x => x.Value.Children
            .Select(c => new IdWithText(c.Id, c.Name)).Prepend(new IdWithText(x.Value.SubjectId, x.Value.Name)))),
        GroupsQuery q => Answer(Groups(q), IdWithGroupInfo.Descriptor),
        MySubjectSearchQuery q => Texts(Search(q)),
        AccountQuery q => Answer(Accounts(q), Account.Descriptor),
        FindSubjectGroupsOfSubjectsQuery q => Answer(Context.Current<Groups>(q.SubjectIds)
            .Select(x => new SubjectGroupResult
            {
                SubjectId = x.Value.SubjectId,
                Groups = { x.Value.Entries.Where(e => IsValidToday(e.From, e.To)).Select(e => e.GroupId).Distinct() },
            }), SubjectGroupResult.Descriptor),
        _ => MessageContainer.CreateError("No engine"),
    });

    private static MessageContainer Texts(IEnumerable<IdWithText> values) => Answer(values, IdWithText.Descriptor);

    /// <summary>
    /// A text of each subject's Name; of its Branch or Tenant when it has no Name.
    /// </summary>
    private IEnumerable<IdWithText> Names(IEnumerable<Uid> ids, Func<Name, string> ofName, Func<Branch, string> ofBranch)
    {
        var wanted = ids.ToArray();
        var names = Context.Current<Name>(wanted).ToDictionary(x => x.Value.SubjectId, x => ofName(x.Value));
        foreach (var branch in Context.Current<Branch>(wanted.Where(x => !names.ContainsKey(x))))
            names.TryAdd(branch.Value.SubjectId, ofBranch(branch.Value));
        foreach (var tenant in Context.Current<Tenant>(wanted.Where(x => !names.ContainsKey(x))))
            names.TryAdd(tenant.Value.SubjectId, ofBranch(new Branch { Name = tenant.Value.Name }));
        return names.Select(x => new IdWithText(x.Key, x.Value ?? string.Empty));
    }

    /// <summary>
    /// The initials of those who entered the versions of each subject text, in the order of the
    /// versions.
    /// </summary>
    private IEnumerable<IdWithText> EnteredBy(IEnumerable<Uid> subjectTextIds)
    {
        var ids = subjectTextIds.Where(x => !x.IsNullOrEmpty()).ToArray();
        if (ids.Length == 0) return [];
        var texts = Context.SubjectTexts.Find(new Telbezo.Data.Cqrs.DataObjects.DataObjectQueryPredicateParameterBuilder().SetIds(ids).Build());
        var initials = Names(texts.SelectMany(x => x.SubjectTextValues).Select(x => x.EntryById).Where(x => !x.IsNullOrEmpty()).Distinct(),
            x => x.Initial, x => x.Initial).ToDictionary(x => x.Id, x => x.Value);
        return texts.Select(x => new IdWithText(x.Id, string.Join(", ", x.SubjectTextValues.OrderBy(v => v.Nr)
            .Select(v => v.EntryById).Where(v => v != null && initials.ContainsKey(v)).Select(v => initials[v!]).Distinct())));
    }

    /// <summary>
    /// The attribute bits of each subject: those of its branch entries, Branch for a branch,
    /// Tenant for the tenant.
    /// </summary>
    private IEnumerable<IdWithNumber> Attributes(IEnumerable<Uid> ids)
    {
        var wanted = ids.ToArray();
        var attributes = new Dictionary<Uid, long>();
        void Add(Uid subjectId, long bits) => attributes[subjectId] = attributes.GetValueOrDefault(subjectId) | bits;
        foreach (var x in Context.Current<BranchAttribute>(wanted))
            Add(x.Value.SubjectId, x.Value.Entries.Aggregate(0L, (a, e) => a | (uint)e.Attribute));
        foreach (var x in Context.Current<Branch>(wanted)) Add(x.Value.SubjectId, (long)SubjectAttribute.Branch);
        foreach (var x in Context.Current<Tenant>(wanted)) Add(x.Value.SubjectId, (long)SubjectAttribute.Tenant);
        return attributes.Select(x => new IdWithNumber(x.Key, x.Value));
    }

    /// <summary>
    /// The first value of the data entry code that a stored data object of the subject yields.
    /// </summary>
    private IEnumerable<IdWithText> DataEntries(string code, IEnumerable<Uid> subjectIds)
    {
        var ids = subjectIds.Where(x => !x.IsNullOrEmpty()).Distinct().ToArray();
        if (ids.Length == 0) return [];
        return Context.SubjectTexts.Find(new Telbezo.Data.Cqrs.DataObjects.DataObjectQueryPredicateParameterBuilder().SetSubjectIds(ids).Build())
            .Select(x => (x.SubjectId, Value: (x.GetReadOnlyDataObject() as IWithDataEntries)?.GetData()
                .Where(e => e.Code == code && !string.IsNullOrEmpty(e.Value)).Select(e => e.Value).FirstOrDefault()))
            .Where(x => x.Value != null)
            .GroupBy(x => x.SubjectId)
            .Select(x => new IdWithText(x.Key, x.First().Value!));
    }

    /// <summary>
    /// The groups of the branches (BranchGroup entries) whose attribute holds all bits asked for,
    /// only the ones named when ids are given.
    /// </summary>
    private IEnumerable<IdWithGroupInfo> Groups(GroupsQuery q)
    {
        var attribute = (int)q.SubjectAttribute;
        return Context.Current<BranchGroup>(null).SelectMany(x => x.Value.Groups)
            .Where(x => (x.Attribute & attribute) == attribute && (q.Ids.Count == 0 || q.Ids.Contains(x.Id)))
            .Select(x => new IdWithGroupInfo
            {
                Id = x.Id,
                Value = new GroupInfo
                {
                    Id = x.Id, Name = x.Name, SubjectAttribute = (SubjectAttribute)x.Attribute, IsSystem = x.IsSystem, HasDate = x.HasDate,
                },
            });
    }

    /// <summary>
    /// The clients whose name holds every word of the search (any case); without SearchAll only
    /// those the user entered data of, or was engaged at, in the last year. An empty search finds
    /// nobody.
    /// </summary>
    private IEnumerable<IdWithText> Search(MySubjectSearchQuery q)
    {
        var words = (q.Name ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0) return [];
        var clients = Context.InBranch(null, (long)SubjectAttribute.Client);
        if (!q.SearchAll)
        {
            var mine = WorkedOnSince(Context.FindUser(), LocalDate.Today.AddYears(-1));
            clients = clients.Where(mine.Contains).ToArray();
        }

        var compare = CultureInfo.InvariantCulture.CompareInfo;
        return Context.Current<Name>(clients)
            .Select(x => new IdWithText(x.Value.SubjectId, x.Value.GetName()))
            .Where(x => words.All(w => compare.IndexOf(x.Value, w, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0))
            .OrderBy(x => x.Value);
    }

    /// <summary>
    /// The subjects the user entered a version of a data object of, or was engaged at, since the
    /// date.
    /// </summary>
    private HashSet<Uid> WorkedOnSince(Uid? user, LocalDate since)
    {
        var result = new HashSet<Uid>();
        if (user.IsNullOrEmpty()) return result;
        using (var cmd = Context.Connection.CreateCommand())
        {
            cmd.CommandText = """
                SELECT DISTINCT st.subject_id FROM subject_text st JOIN subject_text_value v ON v.subject_text_id = st.id
                WHERE v.entry_by_id = $user AND v.entry_at >= $since AND st.subject_id IS NOT NULL
                """;
            cmd.Parameters.AddWithValue("$user", user.ToGuidString());
            cmd.Parameters.AddWithValue("$since", DateKey.Of(since));
            using var reader = cmd.ExecuteReader();
            while (reader.Read()) result.Add(DateKey.Uid(reader, 0)!);
        }

        foreach (var engagement in new EngagementStore(Context.Connection).Find(since, null, [user!], null))
            result.Add(engagement.EngagedAtSubjectId);
        return result;
    }

    /// <summary>
    /// The member accounts of the tenant the store knows: each subject whose Vmgr names that
    /// tenant and one of the member numbers, with its name and address.
    /// </summary>
    private IEnumerable<Account> Accounts(AccountQuery q)
    {
        var members = Context.Current<Vmgr>(null)
            .Where(x => string.Equals(x.Value.Tenant, q.Tenant, StringComparison.OrdinalIgnoreCase) && q.AccountIds.Contains(x.Value.MitgliedNr))
            .Select(x => x.Value).ToArray();
        var subjects = members.Select(x => x.SubjectId).ToArray();
        var names = Context.Current<Name>(subjects).ToDictionary(x => x.Value.SubjectId, x => x.Value.GetName());
        var addresses = Context.Current<Address>(subjects).GroupBy(x => x.Value.SubjectId).ToDictionary(x => x.Key, x => x.First().Value);
        return members.Select(x =>
        {
            var address = addresses.GetValueOrDefault(x.SubjectId);
            return new Account
            {
                AccountId = x.MitgliedNr,
                Name = names.GetValueOrDefault(x.SubjectId) ?? string.Empty,
                Street = address?.Street ?? string.Empty,
                Postcode = address?.Postcode ?? string.Empty,
                City = address?.City ?? string.Empty,
            };
        });
    }

    private static bool IsValidToday(LocalDate? from, LocalDate? to) =>
        (from == null || from.Date <= LocalDate.Today) && (to == null || to.Date >= LocalDate.Today);
}
