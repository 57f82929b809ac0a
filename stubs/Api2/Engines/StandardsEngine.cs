// Stand-in for api2: the standards catalogue messages (cqrs/standards, cqrs/labels).
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Standards;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// Answers from the tenant's standard tasks and reasons: a title is the keyword, the labels of a
/// standard are its tag list (LabelHelper's form, entries joined by ';'). A keyword search finds
/// the tasks whose keyword holds every searched text; the best ranked come first.
/// </summary>
public sealed class StandardsEngine(TenantDbContext context) : Engine(context)
{
    private StandardsCatalogue Catalogue => new(Context.Connection);

    public override Task<IQueryResult> QueryAsync(IQuery query) =>
        Found(query) is { } result ? Task.FromResult<IQueryResult>(result) : base.QueryAsync(query);

    private MessageContainer? Found(IQuery query) => query switch
    {
        FindStdTasks q => Answer(Catalogue.Tasks().Where(x => q.Ids.Contains(x.Id)), StdTask.Descriptor),
        FindStandardTasksForKeywordQuery q => Titles(Ranked(Catalogue.Tasks()
            .Where(x => q.Keywords.All(k => (x.Keyword ?? string.Empty).Contains(k.Trim(), StringComparison.CurrentCultureIgnoreCase))))),
        FindAllStandardTitlesQuery => Answer(Catalogue.Reasons().Select(x => new IdWithText(x.Id, x.Keyword))
            .Concat(Catalogue.Tasks().Select(x => new IdWithText(x.Id, x.Keyword))), IdWithText.Descriptor),
        FindStandardTaskTitlesQuery q => Titles(Catalogue.Tasks().Where(x => q.Ids.Contains(x.Id))),
        FindStandardTitlesQuery q => Answer(Catalogue.Reasons().Where(x => q.Ids.Contains(x.Id)).Select(x => new IdWithText(x.Id, x.Keyword)),
            IdWithText.Descriptor),
        StdReasonLabelsQuery q => Answer(Catalogue.Reasons().Where(x => q.Ids.Contains(x.Id)).Select(x => new IdWithText(x.Id,
            string.IsNullOrEmpty(q.LabelName)
                ? x.TagList
                : string.Join(LabelHelper.Seperatorstring, LabelHelper.GetLabelValuesOfCategory(x.TagList, q.LabelName)))), IdWithText.Descriptor),
        FindEntriesQuery q => Entries(q),
        _ => null,
    };

    /// <summary>
    /// The standard reasons (label type 1) or tasks (2) that carry every given label, at most
    /// take of them (all for 0).
    /// </summary>
    private MessageContainer Entries(FindEntriesQuery q)
    {
        var labels = LabelHelper.GetTuples(q.Labels).ToArray();
        var entries = q.LabelType switch
        {
            1 => Catalogue.Reasons().OrderByDescending(x => x.Rank).Select(x => (x.Id, x.Keyword, x.TagList)),
            LabelType.Taetigkeit => Ranked(Catalogue.Tasks()).Select(x => (x.Id, x.Keyword, x.TagList)),
            _ => throw new NotSupportedException($"api2 stand-in: no entries of label type {q.LabelType}"),
        };
        var found = entries.Where(x => labels.All(l => LabelHelper.GetTuples(x.TagList).Contains(l)))
            .Select(x => new IdWithText(x.Id, x.Keyword));
        return Answer(q.Take > 0 ? found.Take(q.Take) : found, IdWithText.Descriptor);
    }

    private static IEnumerable<StdTask> Ranked(IEnumerable<StdTask> tasks) => tasks.OrderByDescending(x => x.Rank).ThenBy(x => x.Keyword);

    private static MessageContainer Titles(IEnumerable<StdTask> tasks) =>
        Answer(tasks.Select(x => new IdWithText(x.Id, x.Keyword)), IdWithText.Descriptor);
}
