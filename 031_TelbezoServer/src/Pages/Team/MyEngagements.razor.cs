/*
 * Shows the signed-in user's engagements, one table row per day from today through the following
 * week, and lets the user reorder the engagements within a day. Fill reads the user's "subjectid"
 * claim, queries the engagements for the date window, preloads the names of the engaged subjects
 * and builds the per-day Entries. When sorting is switched on, the up and down buttons call
 * ChangeSort. ChangeSort works out a new Sort value from the neighbouring engagements, sends a
 * move command and then runs Fill again. BuildRenderTree draws the heading, the sort checkbox and
 * the day table from Entries and CanSort.
 */
using System.Linq.Expressions;
using System.Numerics;
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Poco;
using Telbezo.Server.Services;
using Telbezo.Utils;
using Telbezo.Server.Shared;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Server.Pages.Team;

[Authorize]
[Layout(typeof(TeamLayout))]
[Route("/team/myengagements")]
[MyEngagements.InteractiveServerWithoutPrerender]
public class MyEngagements : ComponentBase
{
    [Inject]
    ICmdQryEngine cmdQryEngine { get; set; } = null!;
    [Inject]
    IInformationProviderFactory InformationProviderFactory { get; set; } = null!;
    [Inject]
    AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;
    [Inject]
    NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Holds one tuple per date in the queried range, in date order. Days without engagements still
    /// appear, with an empty array, because the rows come from the date range rather than from the
    /// query result.
    /// </summary>
    public (DateTime Date, Entry[] Entries)[] Entries { get; set; } = [];
    public bool CanSort { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await Fill();
        await base.OnInitializedAsync();
    }
    private async Task Fill()
    {
        var state = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        var user = state.User;
        // Uses the value of the first "subjectid" claim on the current user.
        Uid? uid = Uid.Parse(user.Claims.Where(x => x.Type == "subjectid").Select(x => x.Value).FirstOrDefault());

        var from = LocalDate.Today;
        // The window starts today and ends seven days after the end of today.
        var query = new GetSubjectEngagementsOfSourceQuery { OfSubjectId = uid, DateFrom = from, DateTo = from.DayEndDate().AddDays(7) };
        var list = await cmdQryEngine.QueryEx(query);

        var nameProvider = InformationProviderFactory.OfName();
        // Loads the names of all engaged subjects in one batch, so the GetSync calls in the
        // ordering and projection below can resolve names synchronously.
        await nameProvider.Catch(list.Select(x => x.EngagedAtSubjectId));
        // Each date in the range gets that day's engagements, ordered by Sort and, where Sort
        // values are equal, by the subject's name.
        Entries = new DateRange(query.DateFrom, query.DateTo).GetEnum().Select(d => (d.ToDateTime(), list
            .Where(x => x.Date == d)
            .OrderBy(x => x.Sort)
            .ThenBy(x => nameProvider.GetSync(x.EngagedAtSubjectId))
            .Select(x => new Entry { SubjectId = x.EngagedAtSubjectId, Engagement = x, Name = nameProvider.GetSync(x.EngagedAtSubjectId) })
            .ToArray()))
            .ToArray();
    }
    private void NavigateToDate(DateTime date)
    {
        // The date is appended to the current URI as a yyyyMMdd path segment.
        string r = $"{NavigationManager.Uri.TrimEnd('/')}/{date:yyyyMMdd}";
        NavigationManager.NavigateTo(r);
    }
    private Task Down(SubjectEngagement engagement)
    {
        return ChangeSort(engagement, +1);
    }
    private Task Up(SubjectEngagement engagement)
    {
        return ChangeSort(engagement, -1);
    }
    private async Task ChangeSort(SubjectEngagement engagement, int dir)
    {
        // Finds the first day group holding an engagement that is == to the given one and takes
        // that day's engagements in display order; First throws if no day holds it.
        var e = Entries.Where(x => x.Entries.Any(y => y.Engagement == engagement)).First().Entries.Select(x => x.Engagement).ToList();
        var index = e.IndexOf(engagement);
        dir = dir > 0 ? 1 : -1;
        // oldIndex is the neighbour the engagement moves past, and old2Index is the next one
        // beyond it in the same direction. For Sorts [100,200,300], moving index 2 up gives
        // oldIndex 1 and old2Index 0, so the new Sort is (200+100)/2 = 150.
        int oldIndex = index + dir;
        // Moves past either end return without sending any command; the disabled buttons in
        // BuildRenderTree match these limits.
        if (oldIndex >= e.Count) //go out of upper limit
            return;
        if (oldIndex < 0) //go out of lower limit
            return;
        int old2Index = oldIndex + dir;
        int newSortIndex;
        // At the ends there is no second neighbour, so the value is stepped 100 beyond the
        // outermost one. With [100,200,300], moving index 1 up gives 100-100 = 0, and moving index
        // 1 down gives 300+100 = 400.
        if (old2Index < 0)
            newSortIndex = e[0].Sort - 100;
        else if (old2Index >= e.Count)
            newSortIndex = e[oldIndex].Sort + 100;
        else
            newSortIndex = (e[oldIndex].Sort + e[old2Index].Sort) / 2;
        var cmd = new MoveSubjectEngagementCommand { Id = engagement.Id, Sort = newSortIndex };
        await cmdQryEngine.ExecuteAsync(cmd);
        // Reloads from the query, so the displayed order reflects the stored Sort values after the
        // move.
        await Fill();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<div class=\"text-xl text-gray-700 my-2\">Meine KlientInnen</div>");
        // The heading always renders; the checkbox and the table render only when there is at
        // least one day.
        if (Entries != null && Entries.Any())
        {
            // Passing Value, ValueChanged and ValueExpression together does by hand what
            // @bind-Value does. The callback sets CanSort, and the re-render that follows the
            // event shows or hides the arrow buttons.
            Expression<Func<bool>> canSortExpression = () => CanSort;
            builder.OpenComponent<FluentCheckbox>(1);
            builder.AddComponentParameter(2, "Label", "Sortieren");
            builder.AddComponentParameter(3, "Class", "float-right my-2");
            builder.AddComponentParameter(4, "Value", CanSort);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { CanSort = value; }));
            builder.AddComponentParameter(6, "ValueExpression", canSortExpression);
            builder.CloseComponent();

            builder.OpenElement(7, "table");
            builder.AddAttribute(8, "class", "table-auto ");
            foreach (var entry in Entries)
            {
                builder.OpenElement(9, "tr");
                builder.AddAttribute(10, "class", "border border-gray-300");

                builder.OpenElement(11, "td");
                builder.AddAttribute(12, "valign", "top");
                builder.OpenComponent<FluentButton>(13);
                // foreach gives a new entry variable on each pass, so each date button navigates
                // to its own day.
                builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateToDate(entry.Date)));
                builder.AddComponentParameter(15, "Appearance", Appearance.Accent);
                builder.AddComponentParameter(16, "Class", "w-full p-1");
                builder.AddAttribute(17, "ChildContent", new RenderFragment(content =>
                {
                    // Shows the abbreviated weekday followed by the date in day.month.year form.
                    content.AddContent(18, entry.Date.ToString("ddd dd.MM.yyyy"));
                }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(20, "td");
                builder.OpenElement(21, "div");
                for (int i = 0; i < entry.Entries.Length; i++)
                {
                    // Copied into a local so the button lambdas capture this item and not the
                    // shared loop counter i, which would point past the array by the time a button
                    // is clicked.
                    var item = entry.Entries[i];
                    builder.OpenElement(22, "p");
                    builder.AddAttribute(23, "class", "truncate");
                    if (CanSort)
                    {
                        builder.OpenComponent<FluentButton>(24);
                        builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Up(item.Engagement)));
                        builder.AddComponentParameter(26, "Appearance", Appearance.Outline);
                        // The first row's up button and the last row's down button are disabled.
                        builder.AddComponentParameter(27, "Disabled", i == 0);
                        builder.AddComponentParameter(28, "Class", "btn-sm m-0");
                        builder.AddAttribute(29, "ChildContent", new RenderFragment(content =>
                        {
                            content.OpenComponent<FluentIcon<Icons.Regular.Size24.CaretUp>>(30);
                            content.AddComponentParameter(31, "Color", Color.Neutral);
                            content.CloseComponent();
                        }));
                        builder.CloseComponent();

                        builder.OpenComponent<FluentButton>(32);
                        builder.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Down(item.Engagement)));
                        builder.AddComponentParameter(34, "Appearance", Appearance.Outline);
                        builder.AddComponentParameter(35, "Disabled", i == entry.Entries.Length - 1);
                        builder.AddComponentParameter(36, "Class", "btn-sm  m-0 p-0");
                        builder.AddAttribute(37, "ChildContent", new RenderFragment(content =>
                        {
                            content.OpenComponent<FluentIcon<Icons.Regular.Size24.CaretDown>>(38);
                            content.AddComponentParameter(39, "Color", Color.Neutral);
                            content.CloseComponent();
                        }));
                        builder.CloseComponent();
                    }
                    builder.AddContent(40, item.Name);
                    // The engagement's Info text is added in a small span only when it is not
                    // empty.
                    if (!string.IsNullOrEmpty(item.Engagement.Info))
                    {
                        builder.OpenElement(41, "span");
                        builder.AddAttribute(42, "class", "text-xs font-light mx-1");
                        builder.AddContent(43, item.Engagement.Info);
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }

    /// <summary>
    /// One row of a day: the engaged subject's id, its resolved name and the engagement itself.
    /// Fill sets these three properties; it does not set the nested Entries array.
    /// </summary>
    public class Entry
    {
        public Uid SubjectId { get; set; } = null!;
        public string Name { get; set; } = null!;
        public SubjectEngagement Engagement { get; set; } = null!;
        public Entry[] Entries { get; set; } = [];
    }

    /// <summary>
    /// Selects interactive server rendering with prerendering turned off, so the page renders only
    /// in the interactive session and not also during a prerender pass.
    /// </summary>
    private sealed class InteractiveServerWithoutPrerenderAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(false);
    }
}
