/*
 * Sorts the allocated external and holiday signing schedules inside one timing period into before,
 * during and after the period's main window, and shows each keyword group as a coloured list item.
 * TimingPeriodsSchedulesComponent builds an accordion with one item per period. Each item hosts a
 * TimingPeriodSchedulesComponent that shares the same SigningDataScope. The sorting runs once in
 * OnInitializedAsync and fills the three arrays that BuildRenderTree reads in the order earlier,
 * current, later.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Common.Interval;
using Telbezo.Data.Scopes;
using Telbezo.Data.Cqrs;

namespace Telbezo.Data.Poco.RazorComponents.Care.Signing;

public class TimingPeriodSchedulesComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "ul");

        // Each keyword group lands in exactly one of the three arrays, because the filters in
        // OnInitializedAsync exclude one another and together cover every non-empty group.
        foreach (var ss in SigningSchedulesPrev)
        {
            __builder.OpenElement(1, "li");
            __builder.AddAttribute(2, "class", "bg-neutra");
            __builder.OpenComponent<GroupedSigningSchedulesComponent>(3);
            __builder.AddComponentParameter(4, "Entity", ss);
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        foreach (var ss in SigningSchedulesNow)
        {
            __builder.OpenElement(5, "li");
            __builder.AddAttribute(6, "class", "bg-info");
            __builder.OpenComponent<GroupedSigningSchedulesComponent>(7);
            __builder.AddComponentParameter(8, "Entity", ss);
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        foreach (var ss in SigningSchedulesLater)
        {
            __builder.OpenElement(9, "li");
            __builder.AddAttribute(10, "class", "bg-gray-200");
            __builder.OpenComponent<GroupedSigningSchedulesComponent>(11);
            __builder.AddComponentParameter(12, "Entity", ss);
            __builder.CloseComponent();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }

    [Parameter] public SigningDataScope SigningDataScope { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // With no scope, all three arrays stay empty and only an empty list is rendered.
        if (SigningDataScope == null) { return; }

        var timingContext = await TimingContextProvider.Get();
        var strategy = new SigningScheduleGroupingStrategy(timingContext);

        // Every entry starts with Block 0, and only the loop below changes it, so any entry that
        // loop skips counts as current.
        var schedules = SigningDataScope.Schedules
            .Where(x => Block.IsWithin(x.Date, x.Span))
            .Where(x => x.Cause == Cause.External || x.Cause == Cause.Holidays)
            .Select(x => (RTime: TimeSpan.FromMinutes(x.Date.TimeValue), Span: x.Span, Block: 0, Schedule: x))
            .ToArray();

        // Several positive-length schedules that share one planned task are laid end to end. The
        // first entry's span is split evenly, and each entry gets a consecutive start from the
        // first entry's time. For example, three entries whose first starts at 600 minutes with a
        // 90 minute span become 600, 630 and 660, each 30 minutes long.
        foreach (var x in schedules.Where(x => x.Span > TimeSpan.Zero).GroupBy(x => x.Schedule.PlanedTask.Id).Select(x => x.ToArray()).Where(x => x.Length > 1))
        {
            var span = TimeSpan.FromMinutes(x[0].Span.TotalMinutes / x.Length);
            var st = x[0].RTime;
            foreach (var i in x)
            {
                // The tuple is a value type, so the array slot is found by value equality and the
                // changed copy must be written back.
                var index = schedules.IndexOf(i);
                var entry = schedules[index];
                entry.RTime = st;
                entry.Span = span;
                entry.Block = IntervalBlock(st, span);
                schedules[index] = entry;
                st = st.Add(span);
            }
        }

        var groups = schedules.Where(x => x.Schedule.SignCode == SignCode.Allocated)
            .GroupBy(x => x.Schedule.Keyword)
            .ToArray();

        // A group counts as earlier if some entry lies before the window and none lies inside it.
        // A group with entries both before and after the window but none inside also goes here.
        SigningSchedulesPrev = groups.Where(x => x.Any(c => c.Block < 0) && x.All(i => i.Block != 0))
            .Select(x => new GroupedSigningSchedules(x.Key, x.Select(c => c.Schedule).ToArray())).ToArray();

        SigningSchedulesNow = groups.Where(x => x.Any(c => c.Block == 0))
            .Select(x => new GroupedSigningSchedules(x.Key, x.Select(c => c.Schedule).ToArray())).ToArray();

        SigningSchedulesLater = groups.Where(x => x.All(c => c.Block > 0))
            .Select(x => new GroupedSigningSchedules(x.Key, x.Select(c => c.Schedule).ToArray())).ToArray();

        #region Local Funcs

        // -1: prev, 0: now, 1: later
        int IntervalBlock(TimeSpan start, TimeSpan span)
        {
            // The entry's midpoint decides the result. With MinutesToStart 480 and
            // MinutesStartToEnd 240 the window runs from 480 to 720, so a 60 minute entry starting
            // at 700 has midpoint 730 and returns 1.
            var hb = start.TotalMinutes + span.TotalMinutes / 2;
            if (hb < Block.MinutesToStart) { return -1; }
            if (hb > Block.MinutesToStart + Block.MinutesStartToEnd) { return 1; }
            return 0;
        }

        #endregion

        base.OnInitialized();
    }

    [Parameter] public TimingPeriodDef Block { get; set; } = TimingPeriodDef.Empty;

    [Inject] private ITimingContextProvider TimingContextProvider { get; set; } = new TimingContextProvider(null);

    private GroupedSigningSchedules[] SigningSchedulesPrev { get; set; } = [];

    private GroupedSigningSchedules[] SigningSchedulesNow { get; set; } = [];

    private GroupedSigningSchedules[] SigningSchedulesLater { get; set; } = [];

}

public class TimingPeriodsSchedulesComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "join join-vertical lg:join-horizontal bg-base-100");

        foreach (var block in Blocks)
        {
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "collapse collapse-arrow join-item border-base-300 border");
            // All radio inputs share one name, so the browser keeps only one checked and only one
            // accordion item is open at a time.
            __builder.AddMarkupContent(4, "<input type=\"radio\" name=\"my-accordion-4\" checked=\"checked\">\r\n            ");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "collapse-title font-semibold");
            __builder.AddContent(7, block.Keyword);
            __builder.CloseElement();
            __builder.AddMarkupContent(8, "\r\n            ");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "collapse-content text-sm");
            __builder.OpenComponent<TimingPeriodSchedulesComponent>(11);
            __builder.AddComponentParameter(12, "Block", block);
            __builder.AddComponentParameter(13, "SigningDataScope", SigningDataScope);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }

    [Parameter] public SigningDataScope SigningDataScope { get; set; } = null!;

    [Parameter] public TimingPeriodDef[] Blocks { get; set; } = [];

}
