/*
 * Shows, for one day, which clients each staff member of the user's branch is engaged with, and
 * lets the user take ticked clients over. OnInitializedAsync sets Date and calls Fill. Fill
 * queries the engagements, resolves names and rebuilds Entries as staff rows that hold client
 * rows. IncDate, DecDate and Engage each change Date or the data and then call Fill again.
 * Checkbox ticks are stored on the ClientEntry objects themselves, so CanEngage and Engage read
 * them directly. Every Fill replaces those objects, which clears all ticks.
 */
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.InformationProvider;
using Telbezo.Server.Shared;

namespace Telbezo.Server.Pages.Team
{
    /// <summary>
    /// Access needs an authenticated user; the nested attribute below makes the page interactive on
    /// the server without prerendering.
    /// </summary>
    [Authorize]
    [Layout(typeof(TeamLayout))]
    [Route("/team/engagements")]
    [Engagements.ServerRenderModeWithoutPrerenderAttribute]
    public class Engagements : ComponentBase
    {
        [Inject] ISystemClock SystemClock { get; set; }
        [Inject] ICmdQryEngine cmdQryEngine { get; set; }
        [Inject] IInformationProviderFactory InformationProviderFactory { get; set; }
        [Inject] AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        /// <summary>
        /// Counter handed to each new ClientEntry; it keeps growing across Fill calls, so ids stay
        /// distinct for the life of the component.
        /// </summary>
        int _id;
        public StaffEntry[] Entries { get; set; } = [];

        public DateTime Date { get; set; }
        /// <summary>
        /// Date can step forward while it is at most seven days after today, so the furthest
        /// reachable day is today plus eight; both bounds compare against DateTime.Today rather
        /// than SystemClock.
        /// </summary>
        public bool CanIncDate => Date <= DateTime.Today.AddDays(7);
        /// <summary>
        /// Stepping back is allowed only while Date is after today minus seven, so today minus
        /// seven is the earliest reachable day.
        /// </summary>
        public bool CanDecDate => Date > DateTime.Today.AddDays(-7);

        /// <summary>
        /// True when any client row under any staff row is ticked; it decides whether the assign
        /// button is rendered.
        /// </summary>
        public bool CanEngage => Entries.SelectMany(x => x.Entries).Where(x => x.IsSelected).Any();

        public async Task IncDate()
        {
            Date = Date.AddDays(1);
            await Fill();
        }
        public async Task DecDate()
        {
            Date = Date.AddDays(-1);
            await Fill();
        }
        public async Task Engage()
        {
            var selected = Entries.SelectMany(x => x.Entries).Where(x => x.IsSelected).ToArray();
            if (selected.Any())
            {
                var user=(await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
                // The current user's id comes from the first subjectid claim.
                var subjectId = Uid.Parse(user.Claims.Where(x => x.Type == "subjectid").Select(x => x.Value).FirstOrDefault());

                // Clients already engaged with the current user, taken from the user's own staff
                // row if that row is among the loaded entries.
                var myClients = Entries.Where(x => x.SubjectId == subjectId).SelectMany(x => x.Entries)
                    .Select(x => x.EngagedAtSubjectId).ToArray();

                foreach (var x in selected)
                {
                    // Clients the user already has are skipped; for example, ticking A (already
                    // the user's) and B sends a command only for B.
                    if (!myClients.Contains(x.EngagedAtSubjectId))
                    {
                        x.IsSelected = false;
                        // Records the client under the current user for the shown day and carries
                        // over the row's ContextId.
                        SetSubjectEngagementCommand setSubjectEngagementCommand = new()
                        {
                            ContextId = x.ContextId,
                            Date = Date.ToLocalDateEx(),
                            EngagedAtSubjectId = x.EngagedAtSubjectId,
                            SubjectId = subjectId
                        };

                        await cmdQryEngine.ExecuteAsync(setSubjectEngagementCommand);
                    }
                }
            }
            // Reloads even when nothing was ticked; the rebuilt rows all start unticked.
            await Fill();
        }

        protected override async Task OnInitializedAsync()
        {
            Date = SystemClock.LdToday().ToDateTime();

            await Fill();

            await base.OnInitializedAsync();
        }

        async Task Fill()
        {
            var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            // A branchid value that is not a GUID becomes Guid.Empty, and so does a missing claim,
            // because FirstOrDefault over Guid yields its default.
            var branchid = user.Claims.Where(x => x.Type == "branchid").Select(x => Guid.TryParse(x.Value, out var z) ? z : Guid.Empty).FirstOrDefault();
            
            // The range covers only the day in Date, from that date to its day end.
            GetSubjectEngagementsOfSourceQuery query = new(){
                BranchId = branchid.ToUidEx(),
                DateFrom = Date.ToLocalDateEx(),
                DateTo = Date.DayEndDate().ToLocalDateEx()
            };

            var r = await cmdQryEngine.QueryEx(query);
            
            var nameProvider = InformationProviderFactory.OfName();
            // Staff and client ids are both preloaded into the name provider, so the GetSync calls
            // below can read names without awaiting.
            await nameProvider.Catch(r.Select(x => x.SubjectId));
            await nameProvider.Catch(r.Select(x => x.EngagedAtSubjectId));

            // One StaffEntry per staff member; the order here does not matter because the list is
            // sorted by name at the end.
            var result = r.OrderBy(x => x.SubjectId).GroupBy(x => x.SubjectId).Select(x => new StaffEntry
                {
                    SubjectId= x.Key,
                    Name=nameProvider.GetSync(x.Key),
                }).ToArray();

            // Client ids that occur in more than one returned row; for example, client A listed
            // under staff X and under staff Y counts 2, gets HasMultiple and is shown with an
            // asterisk.
            Uid[] multiple = r.Select(x => x.EngagedAtSubjectId).GroupBy(x => x).Where(x => x.Count() > 1).Select(x => x.Key).ToArray();

            foreach(var e in result)
            {
                // Each staff row gets only its own clients, ordered by Sort and then by client
                // name to break ties.
                e.Entries = r.Where(x => x.SubjectId == e.SubjectId)
                    .OrderBy(x => x.Sort).ThenBy(x => nameProvider.GetSync(x.EngagedAtSubjectId))
                    .Select(x => new ClientEntry(_id++)
                    {
                        EngagedAtSubjectId = x.EngagedAtSubjectId,
                        Name = nameProvider.GetSync(x.EngagedAtSubjectId),
                        Info = x.Info,
                        HasMultiple = multiple.Contains(x.EngagedAtSubjectId),
                        ContextId= x.ContextId
                    }).ToArray();
            }
            // Staff rows are shown alphabetically by name.
            Entries = result.OrderBy(x => x.Name).ToArray();
        }

        void ChangeIsSelected(ClientEntry? e)
        {
            if (e != null)
            {
                e.IsSelected = !e.IsSelected;
                StateHasChanged();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants per call site, as render tree diffing needs;
            // the loops below reuse the same numbers on every iteration.
            builder.AddMarkupContent(0, "<div class=\"text-xl text-gray-700 my-2\">Arbeitsteilung</div>");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "flex justify-between items-center bg-gray-200");

            builder.OpenElement(3, "p");
            builder.AddAttribute(4, "class", "mx-2 mt-2 text-lg");
            builder.AddContent(5, Date.ToString("ddd dd. MMM yyyy"));
            builder.CloseElement();

            // The assign button appears only while at least one client is ticked.
            if (CanEngage)
            {
                builder.OpenComponent<FluentButton>(6);
                builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Engage));
                builder.AddComponentParameter(8, "Appearance", (Appearance?)Appearance.Accent);
                builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(content => content.AddContent(10, "Mir Zuteilen")));
                builder.CloseComponent();
            }

            builder.OpenElement(11, "div");
            if (CanDecDate)
            {
                builder.OpenComponent<FluentButton>(12);
                builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DecDate));
                builder.AddComponentParameter(14, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<FluentIcon<Icons.Regular.Size24.CaretLeft>>(15);
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            }
            if (CanIncDate)
            {
                builder.OpenComponent<FluentButton>(16);
                builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, IncDate));
                builder.AddComponentParameter(18, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<FluentIcon<Icons.Regular.Size24.CaretRight>>(19);
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.CloseElement();

            if (Entries != null && Entries.Any())
            {
                builder.OpenElement(20, "table");
                builder.AddAttribute(21, "class", "table-auto");
                foreach (var entry in Entries)
                {
                    builder.OpenElement(22, "tr");
                    builder.AddAttribute(23, "class", "border border-gray-300");

                    builder.OpenElement(24, "td");
                    builder.AddAttribute(25, "valign", "top");
                    builder.OpenElement(26, "p");
                    builder.AddAttribute(27, "class", "mx-2 text-lg");
                    builder.AddContent(28, entry.Name);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(30, "td");
                    builder.OpenElement(31, "ul");
                    builder.AddAttribute(32, "class", "list-none list-inside mx-5");
                    foreach (var item in entry.Entries)
                    {
                        builder.OpenElement(33, "li");
                        builder.AddAttribute(34, "class", "mx-2");

                        builder.OpenComponent<FluentCheckbox>(35);
                        // The callback's receiver is this component, so the page re-renders after
                        // each tick; CanEngage is then evaluated again and the assign button shows
                        // or hides.
                        builder.AddComponentParameter(36, "Value", item.IsSelected);
                        // Writes the tick straight into the ClientEntry, which is the state CanEngage
                        // and Engage read.
                        builder.AddComponentParameter(37, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { item.IsSelected = value; }));
                        // ValueExpression points the checkbox at item.IsSelected, while Value and
                        // ValueChanged make up the two-way binding by hand.
                        builder.AddComponentParameter(38, "ValueExpression", (Expression<Func<bool>>)(() => item.IsSelected));
                        builder.AddComponentParameter(39, "ChildContent", (RenderFragment)(content =>
                        {
                            content.AddContent(40, item.Name);
                            if (!string.IsNullOrEmpty(item.Info))
                            {
                                content.OpenElement(41, "span");
                                content.AddAttribute(42, "class", "text-xs mx-1 font-light");
                                content.AddContent(43, item.Info);
                                content.CloseElement();
                            }
                            // Clients engaged more than once on this day get a trailing asterisk.
                            content.AddContent(44, item.HasMultiple ? "*" : "");
                        }));
                        builder.CloseComponent();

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
        /// One staff member together with the clients engaged with that member on the shown day.
        /// </summary>
        public class StaffEntry
        {
            public Uid SubjectId { get; set; }
            public string? Name { get; set; }

            public ClientEntry[] Entries{ get; set; } = [];
        }

        /// <summary>
        /// One client row under a staff member; IsSelected holds the checkbox state until the next
        /// Fill replaces the row.
        /// </summary>
        public class ClientEntry
        {
            public ClientEntry(int id)
            {
                Id = id;
            }
            public int Id { get; }
            public Uid EngagedAtSubjectId { get; set; }
            public string? Name { get; set; }
            public string? Info { get; set; }
            public bool HasMultiple { get; set; }
            public bool IsSelected { get; set; }
            public int ContextId { get; set; }

        }

        /// <summary>
        /// Because prerendering is off, OnInitializedAsync and its query run only in the live
        /// server circuit and not also in a static first pass.
        /// </summary>
        private sealed class ServerRenderModeWithoutPrerenderAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveServerRenderMode(prerender: false);
        }
    }
}
