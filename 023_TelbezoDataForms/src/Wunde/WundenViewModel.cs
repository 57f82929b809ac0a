/*
 * Loads every stored version of the wound-description form for one subject and groups the versions
 * by object id, taking the groups in key order. Each group becomes one entry built from its newest
 * version, and a group is dropped when that version is hidden. While the newest view model still
 * reports something missing, up to four older versions are parsed and merged into it with
 * ApplyAgg. Entries and ObjectIds stay empty until SetSubjectId has finished.
 */
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.References;

namespace Telbezo.Data.Forms.Wunde;

/// <summary>
/// The open wounds of a client: per wound (ObjectId) its latest documentation, with the photos of
/// partial wounds taken from up to four earlier versions where the latest has none.
/// </summary>
public class WundenViewModel(ICmdQryEngine engine)
{
    public record Entry(string Name, Wundbeschreibungen Wundbeschreibungen, WundbeschreibungenViewModel FormVM, FormContext Context);

    public Uid SubjectId { get; private set; } = Uid.Empty;

    public Entry[] Entries { get; private set; } = [];

    public IEnumerable<string> ObjectIds => Entries.Select(x => x.Wundbeschreibungen.ObjectId);

    public async Task SetSubjectId(Uid subjectId)
    {
        SubjectId = subjectId;
        var references = await engine.QueryEx(new GetFormReferencesOfFormTypeQuery
        {
            SubjectId = subjectId,
            FormType = Wundbeschreibungen.FormType,
        });
        var entries = new List<Entry>();
        foreach (var versions in references.GroupBy(x => x.ObjectId).OrderBy(x => x.Key))
        {
            // Newest DateFrom comes first, so ordered[0] is the latest version; GroupBy yields no
            // empty groups, so the index always exists.
            var ordered = versions.OrderByDescending(x => x.FormContainerTuple.Reference.DateFrom).ToArray();
            var (latest, context, vm) = await CreateVM(subjectId, ordered[0]);
            if (latest.IsHidden) continue;
            foreach (var earlier in ordered.Skip(1).Take(4))
            {
                // Stops as soon as nothing is missing: with versions v5 to v1, v4 is read first
                // and v1 only if v4 to v2 leave gaps.
                if (!vm.IsMissing()) break;
                var (_, _, earlierVM) = await CreateVM(subjectId, earlier);
                vm.ApplyAgg(earlier.FormContainerTuple.Reference.SubjectTextId, earlierVM);
            }
            // The reference name wins; an empty one falls back to the form's keyword.
            entries.Add(new Entry(string.IsNullOrEmpty(ordered[0].Name) ? latest.Keyword : ordered[0].Name, latest, vm, context));
        }
        // Entries is replaced only once the whole loop has finished.
        Entries = [.. entries];
    }

    private static async Task<(Wundbeschreibungen, FormContext, WundbeschreibungenViewModel)> CreateVM(Uid subjectId, GetFormReferencesResult result)
    {
        var form = Wundbeschreibungen.Parser.ParseFrom(result.FormContainerTuple.Container.Data);
        var context = FormContext.Start.Add("SubjectId", subjectId)
            .AddFormReference(result.FormContainerTuple.Reference)
            .AddObjectId(result.ObjectId);
        var vm = new WundbeschreibungenViewModel();
        await ((IFormVM)vm).SetData(context, form);
        return (form, context, vm);
    }
}
