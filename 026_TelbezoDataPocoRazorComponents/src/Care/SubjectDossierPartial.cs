/*
 * Renders one chunk of a subject's documentation that ends on Date, plus an htmx form that loads
 * the next, earlier chunk. On init, the packages come from a window that starts at the first day
 * of the month three months before Date and ends at Date's day end. If that window is empty, it
 * jumps back once to the previous date that has a package. The form posts the day before the
 * window's start and swaps itself for the response. This keeps chaining backwards until a response
 * has no packages and shows the "keine weiteren Daten" marker instead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telbezo.Common;
using Telbezo.Data.Scopes.Care;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SubjectDossierPartial : ComponentBase
{
    [Parameter] public bool IncludeRNotes { get; set; } = true;
    [Parameter] public bool IncludeJournals { get; set; } = true;
    [Parameter] public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;

    private DocumentationListScope? DocumentationListScope { get; set; }

    [Inject]
    private DocumentationListPackageProvider DocumentationListPackageProvider { get; set; } = default!;

    [Parameter] public DateTime Date { get; set; }

    [Parameter] public Guid SubjectId { get; set; }


    protected override async Task OnInitializedAsync()
    {
        // Without the injected provider, the scope stays null and the render falls through to the
        // no-data marker.
        if (DocumentationListPackageProvider == null)
        {
            return;
        }

        LocalDate to = Date.ToLocalDateEx();

        // Example: for Date on day 15 of month M, the window runs from day 1 of month M-3 through
        // day 15 of month M.
        DateRange range = new(to.AddMonths(-3).FirstDateInMonth(), to.DayEndDate());
        Uid subjectId = SubjectId.ToUidEx();

        DocumentationListScope = new DocumentationListScope
        {
            SubjectId = subjectId,
            From = range.From,
            To = range.To,
        };

        // Pinned RNote ids are loaded for every chunk and passed to every GetPackages call,
        // including the fallback.
        DocumentationListScope.PinnedRNotes.AddRange(await DocumentationListPackageProvider
            .GetPinnedRNoteIds(subjectId));
        
        DocumentationListScope.ClusteredPackages
            .AddRange(await DocumentationListPackageProvider
                .GetPackages(subjectId, range, IncludeJournals, IncludeRNotes,
                    DocumentationListScope.PinnedRNotes));

        // An empty window does not end the chain yet. The code looks for an older package before
        // range.From and rebuilds a window ending on that date, but it tries this fallback only
        // once.
        if (DocumentationListScope.ClusteredPackages.Count == 0)
        {
            LocalDate? date = await DocumentationListPackageProvider.FindDateOfPreviousPackage(subjectId, range.From);
            if (date != null)
            {
                range = new DateRange(date.AddMonths(-3).FirstDateInMonth(), date.DayEndDate());
                // Only From is moved forward. The form below posts From minus one day, so the next
                // chunk continues before the fallback window.
                DocumentationListScope.From = range.From;
                DocumentationListScope.ClusteredPackages
                    .AddRange(await DocumentationListPackageProvider
                        .GetPackages(subjectId, range, IncludeJournals, IncludeRNotes,
                            DocumentationListScope.PinnedRNotes));
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (DocumentationListScope?.ClusteredPackages.Count > 0)
        {
            __builder.OpenComponent<CanExecuteComponent>(0);
            __builder.AddComponentParameter(1, "CanExecute", CanExecute);
            
            // The packages render as ChildContent of CanExecuteComponent, which gets the
            // CanExecute container. That container defaults to CanExecuteContainer.AlwaysFalse.
            __builder.AddAttribute(2, "ChildContent", (RenderFragment) (__builder2 =>
            {
                __builder2.OpenComponent<ClusteredPackageComponent>(3);
                __builder2.AddComponentParameter(4, "Packages", DocumentationListScope?.ClusteredPackages);
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.OpenElement(5, "form");
            __builder.AddAttribute(6, "hx-post", "subjectdossierpartial");
            // "intersect once" sends the post the first time the form scrolls into view, so
            // scrolling alone loads the next chunk. A click or a submit also sends it.
            __builder.AddAttribute(7, "hx-trigger", "intersect once,click,submit consume");
            __builder.AddEventPreventDefaultAttribute(8, "onsubmit", true);
            __builder.AddAttribute(9, "hx-include", "previous [name='__RequestVerificationToken']");
            // The response replaces the whole form, so each loaded chunk brings its own form for
            // the chunk before it.
            __builder.AddAttribute(10, "hx-swap", "outerHTML ");
            __builder.OpenElement(11, "input");
            __builder.AddAttribute(12, "hidden");
            __builder.AddAttribute(13, "name", "date");
            // The next request's Date is the day before this window's From, so consecutive chunks
            // do not overlap.
            __builder.AddAttribute(14, "value", (string) DocumentationListScope?.From?.AddDays(-1.0).ToString("yyyyMMdd"));
            __builder.CloseElement();
            __builder.AddMarkupContent(15, "\r\n        ");
            __builder.OpenElement(16, "input");
            __builder.AddAttribute(17, "hidden");
            __builder.AddAttribute(18, "name", "subjectid");
            __builder.AddAttribute(19, "value", SubjectId);
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\r\n        ");
            __builder.OpenElement(21, "input");
            __builder.AddAttribute(22, "hidden");
            __builder.AddAttribute(23, "name", "IncludeRNotes");
            // The current include flags are sent back, so every later chunk keeps the same RNote
            // and journal filters.
            __builder.AddAttribute(24, "value", IncludeRNotes ? "true" : "false");
            __builder.CloseElement();
            __builder.AddMarkupContent(25, "\r\n        ");
            __builder.OpenElement(26, "input");
            __builder.AddAttribute(27, "hidden");
            __builder.AddAttribute(28, "name", "IncludeJournals");
            __builder.AddAttribute(29, "value", IncludeJournals ? "true" : "false");
            __builder.CloseElement();
            __builder.AddMarkupContent(30, "\r\n        ");
            __builder.AddMarkupContent(31, "<button type=\"submit\" class=\"btn btn-sm m-1\">weitere Daten Laden...</button>");
            __builder.CloseElement();
        }
        else
        {
            // An empty response ends the chain, because this marker has no form to trigger another
            // request.
            __builder.AddMarkupContent(32, "<div class=\"bg-info\">- - - keine weiteren Daten - - -</div>");
        }
    }
}
