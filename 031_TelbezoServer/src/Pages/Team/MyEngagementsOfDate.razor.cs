/*
 * Page that lists the signed-in user's clients for a single day and lets the user claim or change
 * engagements by clicking buttons. OnInitializedAsync reads the day from the route and the subject
 * id from the user's claims. It then configures the injected EngagementsViewModel for a one-day
 * window, loads it, and enriches it through FillEngagementsInfoStrategy. BuildRenderTree draws one
 * table row per entry, showing that entry's item for the chosen day. Each button sends its clicked
 * object back to the view model through SetEngagement.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Infrastructure.Care.Engagements;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Team;

[Authorize]
[Layout(typeof(TeamLayout))]
[Route("/team/myengagements/{dateAsString}")]
[MyEngagementsOfDate.InteractiveServerRenderModeAttribute]
public class MyEngagementsOfDate : ComponentBase
{
    [Parameter]
    public string DateAsString { get; set; } = null!;

    [Inject]
    public EngagementsViewModel EngagementsViewModel { get; set; } = null!;

    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;

    [Inject]
    private ICmdQryEngine CmdQryEngine { get; set; } = null!;

    public DateTime Date { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Only an exact eight-digit year-month-day string parses, with the time at midnight.
        // Anything else, including an empty segment, falls back to today, which is also midnight,
        // so the date comparison in BuildRenderTree matches either way.
        Date = DateTime.TryParseExact(DateAsString, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime parsedDate)
            ? parsedDate
            : DateTime.Today;

        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        ClaimsPrincipal u = authState.User;
        // Takes the first claim of type "subjectid", which identifies the subject whose
        // engagements are loaded.
        var subjectId = Uid.Parse(u.Claims.Where(x => x.Type == "subjectid").Select(x => x.Value).FirstOrDefault()!);
        // Days and DateFrom are set before Init is awaited, so they are already in place when Init
        // runs.
        EngagementsViewModel.Settings.Days = 1;
        EngagementsViewModel.Settings.DateFrom = Date;
        await EngagementsViewModel.Init();
        await EngagementsViewModel.SetCurrentSubjectId(subjectId);
        // Waits for the view model's busy task to complete, so that FillLp starts only after that
        // work is finished.
        await EngagementsViewModel.IsBusyTask;

        var fillStrategy = new FillEngagementsInfoStrategy(this.EngagementsViewModel, CmdQryEngine);
        await fillStrategy.FillLp();

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Takes either a single EngagementEngaged or a whole EngagementItem, depending on which kind
    /// of button was clicked, and leaves it to the view model to handle.
    /// </summary>
    public async Task SetEngagement(object context)
    {
        await this.EngagementsViewModel.SetMyEngagement(context);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position, so loop iterations reuse them. They must
        // stay constant for Blazor's diffing to match elements between renders.
        builder.OpenElement(0, "h3");
        builder.AddAttribute(1, "class", "text-xl text-gray-700 my-2");
        builder.AddContent(2, "Meine KlientInnen ");
        builder.AddContent(3, Date.ToString("ddd dd.MM.yyyy"));
        builder.CloseElement();

        // Until the view model has entries, only the heading is rendered.
        if (EngagementsViewModel.Entries == null)
        {
            return;
        }

        builder.OpenElement(4, "table");
        builder.AddAttribute(5, "class", "table-fixed border-collapse w-full max-w-sm p-0");
        foreach (EngagementEntry entry in EngagementsViewModel.Entries)
        {
            // Picks this entry's item whose Date equals the page date exactly.
            EngagementItem item = entry.Items.Where(x => x.Date == Date).FirstOrDefault()!;

            builder.OpenElement(6, "tr");

            builder.OpenElement(7, "td");
            builder.OpenElement(8, "div");
            // Absent clients get a grey name background.
            builder.AddAttribute(9, "class", "font-semibold truncate " + (item.IsAbsent ? "bg-gray-200" : "") + " ");
            builder.AddContent(10, entry.Name);
            if (!string.IsNullOrEmpty(entry.Info))
            {
                builder.OpenElement(11, "span");
                builder.AddAttribute(12, "class", "text-xs font-light mx-1");
                builder.AddContent(13, entry.Info);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(14, "\r\n                    ");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "flex flex-col");
            foreach (string info in item.Infos)
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "text-sm font-extralight");
                builder.AddContent(19, info);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            if (item.Engaged.Length != 0)
            {
                // Splits the row among the buttons. One engagement uses w-48, two use w-24 each,
                // which adds up to the same total width, and three use w-16 each. Four or more all
                // use w-12.
                string widthClass = item.Engaged.Length switch
                {
                    1 => "w-48",
                    2 => "w-24",
                    3 => "w-16",
                    _ => "w-12"
                };

                builder.OpenElement(20, "td");
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "flex flex-row justify-between");
                foreach (EngagementEngaged engaged in item.Engaged)
                {
                    builder.OpenElement(23, "button");
                    // A foreach variable is new on each iteration, so each button's lambda passes
                    // its own engaged object.
                    builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => SetEngagement(engaged)));
                    // Both branches draw the same yellow border, and only engagements that are the
                    // user's or someone else's get rounded corners. The user's own engagements are
                    // shaded blue, others' grey.
                    builder.AddAttribute(25, "class", widthClass + " flex flex-row p-1 "
                        + (engaged.IsMine || engaged.IsOthers ? "border-2 border-yellow-500 rounded-md" : "border-2 border-yellow-500")
                        + " border-yellow-500 "
                        + (engaged.IsMine ? "bg-blue-100" : engaged.IsOthers ? "bg-gray-200" : ""));
                    builder.OpenElement(26, "div");
                    builder.AddAttribute(27, "class", "flex flex-col");
                    builder.OpenElement(28, "div");
                    builder.AddAttribute(29, "class", "text-sm");
                    builder.AddContent(30, engaged.InfoInitial);
                    builder.CloseElement();
                    builder.AddMarkupContent(31, "\r\n                                        ");
                    builder.OpenElement(32, "div");
                    builder.AddAttribute(33, "class", "text-sm font-extralight");
                    builder.AddContent(34, engaged.Info);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(35, "\r\n                                    <div class=\"h-4\"></div>");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(36, "td");
                builder.AddAttribute(37, "class", "border-2 border-gray-300");
                builder.OpenElement(38, "button");
                // With no engagements on this item, one wide button sends the whole item instead
                // of a single engagement.
                builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => SetEngagement(item)));
                builder.AddAttribute(40, "class", "w-48 flex flex-row p-1 justify-between");
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "flex flex-col");
                foreach (EngagementEngaged engaged in item.Engaged)
                {
                    builder.OpenElement(43, "div");
                    builder.AddAttribute(44, "class", "text-sm font-semibold");
                    builder.AddContent(45, engaged.Info);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// The false argument turns off prerendering, so this page renders only once the interactive
    /// server connection exists, and OnInitializedAsync runs once there instead of also during a
    /// prerender.
    /// </summary>
    private sealed class InteractiveServerRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(false);
    }
}
