/*
 * Lists every client the signed-in user is engaged with on a tour from yesterday through the next
 * seven days, with each client's notes from the last two weeks. Initialization sends one tours
 * query for the user's own subject id and loads names for every engaged subject. It then builds
 * one row per subject, sorted by name, and sends a single notes query for all of those subjects.
 * The notes are split per subject into the entries list that rendering reads, and an empty result
 * at any step leaves that list empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Cqrs.RNotes;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Poco.RazorComponents.Care;

namespace Telbezo.Data.Views.Components.Pages;

[Route("/ReportsOfMyClients")]
public class ReportsOfMyClients : ComponentBase
{
    /// <summary>
    /// Set before the first await, so a repeated call on the same instance returns early instead of
    /// appending the same entries a second time.
    /// </summary>
    private bool isInitialized;

    [Inject]
    private ICmdQryEngine cmdQryEngine { get; set; }

    [Inject]
    private IAuthenticationContext authenticationContext { get; set; }

    [Inject]
    private IInformationProviderFactory infoProviderFactory { get; set; }

    [Inject]
    private ISystemClock systemClock { get; set; } = new SystemClock();

    private List<Entry> entries { get; } = new();

    public record Entry(Uid SubjectId, string Name, RNote[] RNotes);

    protected override async Task OnInitializedAsync()
    {
        // If any injected service is missing, initialization ends silently and entries stays
        // empty.
        if (cmdQryEngine == null || authenticationContext == null || infoProviderFactory == null ||
            systemClock == null)
        {
            return;
        }

        if (isInitialized)
        {
            return;
        }
        isInitialized = true;
        var authenticationState = await authenticationContext.GetPrincipal();

        var toursQuery = new GetSubjectToursQuery
        {
            Type = SubjectTourType.BySubjectEngagement,
            From = systemClock.LdToday().AddDays(-1),
            To = systemClock.LdToday().AddDays(7),
        };
        var ownSubjectId = authenticationState.GetSubjectId();
        // Without a subject id for the user, no query is sent and no clients are shown.
        if (ownSubjectId == null)
        {
            return;
        }
        toursQuery.SubjectIds.Add(ownSubjectId);

        var myClients = (await cmdQryEngine.QueryEx(toursQuery)).ToArray();

        if (myClients.Length == 0)
        {
            return;
        }

        var subjectNameProvider = infoProviderFactory.OfName();
        // Catch is awaited with every distinct engaged subject before any GetSync call below reads
        // a name for one of them.
        await subjectNameProvider.Catch(myClients.SelectMany(x => x.EngagedAtSubjectIds).Distinct());
        // Grouping by subject id removes duplicates, so tours listing subjects A,B and B,C give
        // three rows: A, B and C.
        var s = myClients.SelectMany(x =>
                x.EngagedAtSubjectIds.Select(xx =>
                    new { StartDate = LocalDate.Max(x.Date.Date, systemClock.LdToday()), SubjectId = xx }))
            .GroupBy(x => x.SubjectId).Select(x =>
                new { SubjectId = x.Key, Name = subjectNameProvider.GetSync(x.Key) }).ToArray();
        var mc = s.OrderBy(x => x.Name);

        var q = new RNotesBySubjectIdQuery
        {
            From = LocalDate.Today.AddDays(-14),
            To = LocalDate.Today.DayEndDate(),
            IncludePinned = true,
            IncludeLongNotes = true,
            SubjectIds = string.Join(",", s.Select(x => x.SubjectId).Distinct().Select(x => x.ToGuidString())),
        };

        var MessageContainers = await cmdQryEngine.QueryEx(q);

        var m = MessageContainers;
        // Deleted notes are dropped once here, so each entry below only has to filter by subject.
        var rnotes = m.SelectMany(x => x.UnpackMany<RNote>()).Where(x => !x.IsDeleted).OrderByDescending(x => x.From)
            .ToArray();

        // mc is a deferred ordering that is evaluated here, so entries come out sorted by name. A
        // subject with no matching notes still gets an entry, with an empty array.
        entries.AddRange(
            mc.Select(x => new Entry(x.SubjectId, x.Name, rnotes.Where(xx => xx.SubjectId == x.SubjectId)
                .OrderByDescending(c => c.From)
                .ToArray())));
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (entries.Count == 0)
        {
            __builder.AddMarkupContent(0, "<h1 class=\"text-xl m-10 sm:text-2xl text-gray-600\">Keine Klienten</h1>");
        }
        foreach (var entry in entries)
        {
            __builder.OpenElement(1, "h1");
            __builder.AddAttribute(2, "class", "text-lg sm:text-xl");
            __builder.AddContent(3, entry.Name);
            __builder.CloseElement();
            if (entry.RNotes.Length == 0)
            {
                __builder.AddMarkupContent(4, "<p class=\"font-light\">keine Berichte</p>");
            }
            foreach (var rnote in entry.RNotes)
            {
                __builder.OpenComponent<RNoteComponent>(5);
                __builder.AddComponentParameter(6, "RNote", rnote);
                __builder.CloseComponent();
            }
        }
    }
}
