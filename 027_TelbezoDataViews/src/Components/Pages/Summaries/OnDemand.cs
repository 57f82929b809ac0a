/*
 * A page component that shows a summary for a branch and gets its data from an injected filler
 * when it initializes. OnInitializedAsync passes the page to OnDemandDataFiller. The filler
 * queries the last signed on-demand summary for the branch given in the query string. It looks up
 * subject names and standard-task keywords through information providers, then appends task and
 * journal rows to the page's lists and dictionaries.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Telbezo.Data.Cqrs;

namespace Telbezo.Data.Views.Components.Pages.Summaries;

public partial class OnDemand : ComponentBase
{
    [Inject]
    IComponentDataFiller<OnDemand>? DataFiller { get; set; }

    /// <summary>
    /// The branch to show, taken from the query string.
    /// </summary>
    [SupplyParameterFromQuery]
    public Guid BranchId { get; set; }

    // Filled by OnDemandDataFiller.
    public List<DataPT> DataPTs { get; } = [];
    public List<DataJE> DataJEs { get; } = [];
    /// <summary>
    /// Subject id to the name returned by the name provider.
    /// </summary>
    public Dictionary<Guid, string> Subjects { get; } = [];
    /// <summary>
    /// Standard task id to the text returned by the standard-task provider.
    /// </summary>
    public Dictionary<Guid, string> Keywords { get; } = [];

    public OnDemand()
    {
    }

    protected override async Task OnInitializedAsync()
    {
        // With no filler set, the lists and dictionaries stay empty.
        if (DataFiller != null)
            await DataFiller.Fill(this);
    }

    public record DataPT(Guid SubjectId, Guid PTaskId, Guid StandardTaskId);
    public record DataJE(Guid SubjectId, Guid StandardTaskId, DateTime Date);
}

public class OnDemandDataFiller(
    Cqrs.ICmdQryEngine cmdQryEngine,
    InformationProvider.IInformationProviderFactory informtionProviderFactory,
    ILogger<OnDemandDataFiller> logger) : IComponentDataFiller<OnDemand>
{
    Cqrs.ICmdQryEngine _cmdQryEngine = cmdQryEngine;
    InformationProvider.IInformationProviderFactory _informtionProviderFactory = informtionProviderFactory;
    ILogger<OnDemandDataFiller> _logger = logger;

    /// <summary>
    /// Appends to the component's collections without clearing them. If a dependency is null or the
    /// query returns null, it returns having added nothing.
    /// </summary>
    public async Task Fill(OnDemand component)
    {
        _logger.LogDebug("Fill");
        if (_informtionProviderFactory == null || _cmdQryEngine == null)
            return;

        var nameProvider = _informtionProviderFactory.OfName();
        var keywordProvider = _informtionProviderFactory.OfStandardTask();

        // The page's Guid is converted with ToUidEx for the query, and result ids are converted
        // back with ToGuid.
        var q = new Cqrs.Summaries.OnDemandLastSignedQuery
        {
            BranchId = component.BranchId.ToUidEx(),
        };
        var result = await _cmdQryEngine.QueryOneEx(q);
        if( result == null )
        {
            _logger.LogWarning("got no result!");
            return;
        }

        // Distinct stops Dictionary.Add from throwing when several tasks share a subject. Subjects
        // that appear only in journals are not looked up.
        var subjects = result.PTasks.Select(x => x.SubjectId).Distinct().ToArray();
        await nameProvider.Catch(subjects);

        foreach (var x in subjects)
            component.Subjects.Add(x.ToGuid(), nameProvider.GetSync(x));

        // The whole distinct id set goes to Catch and is awaited before any GetSync read.
        var standardIds = result.PTasks.Select(x => x.StandardTaskId).Distinct().ToArray();
        await keywordProvider.Catch(standardIds);

        foreach (var x in standardIds)
            component.Keywords.Add(x.ToGuid(), keywordProvider.GetSync(x));

        component.DataPTs.AddRange(result.PTasks.Select(x => new OnDemand.DataPT(x.SubjectId.ToGuid(), x.SubjectTextId.ToGuid(), x.StandardTaskId.ToGuid())));
        // Journal rows are added as they come, without their own name or keyword lookups.
        component.DataJEs.AddRange(result.Journals.Select(x => new OnDemand.DataJE(x.SubjectId.ToGuid(), x.StandardTaskId.ToGuid(), x.Date.ToDateTime())));
    }
}
