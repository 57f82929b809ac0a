/*
 * OnParametersSetAsync does the work each time parameters are set. It queries the engagements in
 * the date window, hands every engaged-at client id to the name and badge providers, and stores
 * one entry per day in Dates. BuildRenderTree only reads Dates: it draws a heading for each day
 * and a link for each engagement, pointing at a page offset by whole days from today.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Server.Components;

/// <summary>
/// The start page's list: for today and the next Days-1 days, the clients the signed-in employee
/// (SubjectId) is engaged at, each with name, badge and note, linking to the client's doku page of
/// that day (in the native app to its native doku page). Without a subject nothing is listed.
/// </summary>
public class SubjectEngagements : ComponentBase
{
    [Parameter] public Guid SubjectId { get; set; }

    [Parameter] public int Days { get; set; } = 1;

    [Parameter] public bool FromNativeApp { get; set; }

    [Inject] private ICmdQryEngine CmdQryEngine { get; set; } = null!;

    [Inject] private IInformationProviderFactory InformationProviderFactory { get; set; } = null!;

    private SubjectEngagementsDate[] Dates { get; set; } = [];

    protected override async Task OnParametersSetAsync()
    {
        // A Days value below 1 would give an empty or inverted window, so it is treated like a
        // missing subject: Dates is cleared and nothing renders.
        if (SubjectId == Guid.Empty || Days < 1)
        {
            Dates = [];
            return;
        }

        var from = LocalDate.Today;
        // DateTo is the end of today moved forward Days-1 days. With Days = 3, the window runs
        // from today to the end of the day after tomorrow.
        var query = new GetSubjectEngagementsOfSourceQuery { OfSubjectId = SubjectId.ToUidEx(), DateFrom = from, DateTo = from.DayEndDate().AddDays(Days - 1) };
        var list = await CmdQryEngine.QueryEx(query);

        var names = InformationProviderFactory.OfName();
        var badges = InformationProviderFactory.OfBadge();
        // Each engaged-at id is passed once to both providers, and both Catch calls are awaited
        // before any GetSync call below, which the sorting and the rows rely on.
        var ids = list.Select(x => x.EngagedAtSubjectId).Distinct().ToArray();
        await names.Catch(ids);
        await badges.Catch(ids);

        // One SubjectEngagementsDate is built for each day DateRange enumerates, and a day without
        // engagements gets an empty list. A day's engagements are ordered by Sort, then by client
        // name.
        Dates = new DateRange(query.DateFrom, query.DateTo).GetEnum().Select(d => new SubjectEngagementsDate
        {
            SubjectId = SubjectId,
            Date = d.ToDateTime(),
            Engagements = list.Where(x => x.Date == d)
                .OrderBy(x => x.Sort)
                .ThenBy(x => names.GetSync(x.EngagedAtSubjectId))
                .Select(x => new SubjectEngagementInfo
                {
                    SubjectId = x.EngagedAtSubjectId.ToGuid(),
                    Name = names.GetSync(x.EngagedAtSubjectId),
                    Badge = badges.GetSync(x.EngagedAtSubjectId),
                    Note = x.Note,
                })
                .ToArray(),
        }).ToArray();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        foreach (var date in Dates)
        {
            // Whole days from today to this day's date, used as the doku page offset. Tomorrow
            // gives 1, so the link reads subject/{id}/doku/1.
            int diff = (int)date.Date.Subtract(DateTime.Today).TotalDays;
            // Sequence numbers are fixed by source position and repeat on every loop pass, as the
            // render tree diff expects.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "my-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "text-gray-600");
            builder.AddContent(4, date.Name);
            builder.CloseElement();
            foreach (var engagement in date.Engagements)
            {
                builder.OpenElement(5, "a");
                builder.AddAttribute(6, "class", "flex items-center btn btn-ghost justify-start w-full");
                builder.AddAttribute(7, "href", FromNativeApp
                    ? $"nativeApp/Subject/{engagement.SubjectId}/doku/{diff}"
                    : $"subject/{engagement.SubjectId}/doku/{diff}");
                builder.AddContent(8, engagement.Name);
                builder.OpenComponent<Data.Poco.RazorComponents.BagesComponent>(9);
                builder.AddComponentParameter(10, nameof(Data.Poco.RazorComponents.BagesComponent.BadgeText), engagement.Badge);
                builder.CloseComponent();
                // The note span is emitted only for a non-empty note.
                if (!string.IsNullOrEmpty(engagement.Note))
                {
                    builder.OpenElement(11, "span");
                    builder.AddAttribute(12, "class", "text-xs font-light mx-1");
                    builder.AddContent(13, engagement.Note);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
