/*
 * Shows a documentation dossier for one signing subject, followed by an htmx form that fetches
 * earlier data. When parameters are set, a DocumentationListScope is built once from the subject's
 * Options and filled with the clustered packages returned by
 * DocumentationListPackageProvider.GetPackages. The render passes those packages to
 * ClusteredPackageComponent. It then emits a form that posts date, subjectid, IncludeRNotes and
 * IncludeJournals, which are the parameter names of SubjectDossierPartial. After each render, the
 * wrapper div's id is passed to the script function window.tdHtmx.htmxProcessId.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Scopes.Care;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SigningSubjectDossier : ComponentBase
{
    [Parameter] public SigningSubject? SigningSubject { get; set; }

    /// <summary>
    /// A new Guid for each component instance becomes the wrapper div's id, which is what the
    /// script call after render uses to find that div.
    /// </summary>
    private Guid Id { get; } = Guid.NewGuid();

    private DocumentationListScope? DocumentationListScope { get; set; }

    [Inject] private DocumentationListPackageProvider DocumentationListPackageProvider { get; set; }
        
    [Inject] private IJSRuntime? JSRuntime { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        // The null check on DocumentationListScope makes the scope and its packages load only
        // once. Later parameter updates, even with a different SigningSubject, do not reload it.
        if (SigningSubject != null
            && DocumentationListPackageProvider != null
            && DocumentationListScope == null)
        {
            DocumentationListScope = new()
            {
                SubjectId = SigningSubject.Options.SubjectId,
                From = SigningSubject.Options.From,
                To = SigningSubject.Options.To
            };

            DocumentationListScope.ClusteredPackages
                .AddRange(await DocumentationListPackageProvider.GetPackages(SigningSubject));
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (JSRuntime != null)
        {
           // Runs after every render, not only the first one, so the call is repeated whenever the
           // component re-renders.
           await JSRuntime.InvokeVoidAsync("window.tdHtmx.htmxProcessId", $"{Id}");
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", Id);
        __builder.OpenComponent<ClusteredPackageComponent>(2);
        // Until the scope has been built, this passes null as Packages.
        __builder.AddComponentParameter(3, "Packages", (object) DocumentationListScope?.ClusteredPackages);
        __builder.CloseComponent();
        __builder.AddMarkupContent(4, "\r\n\r\n    ");
        __builder.OpenElement(5, "form");
        __builder.AddAttribute(6, "hx-post", "subjectdossierpartial");
        // A click on the form or a submit sends the post, and the "consume" modifier stops the
        // submit event from also triggering htmx on enclosing elements.
        __builder.AddAttribute(7, "hx-trigger", "click,submit consume");
        // Stops the browser's normal form submission, so only the htmx request is sent.
        __builder.AddEventPreventDefaultAttribute(8, "onsubmit", true);
        // Sends along the anti-forgery token from the nearest preceding element with that name.
        __builder.AddAttribute(9, "hx-include", "previous [name='__RequestVerificationToken']");
        __builder.AddAttribute(10, "hx-swap", "outerHTML");
        __builder.OpenElement(11, "input");
        __builder.AddAttribute(12, "hidden");
        __builder.AddAttribute(13, "name", "date");
        // Posts the day before the scope's From date, formatted as yyyyMMdd, so the next chunk of
        // data ends just before the range already shown. Nothing is posted when From is not set.
        __builder.AddAttribute(14, "value", (string) DocumentationListScope?.From?.AddDays(-1.0).ToString("yyyyMMdd"));
        __builder.CloseElement();
        __builder.AddMarkupContent(15, "\r\n        ");
        __builder.OpenElement(16, "input");
        __builder.AddAttribute(17, "hidden");
        __builder.AddAttribute(18, "name", "subjectid");
        __builder.AddAttribute(19, "value", SigningSubject?.Options.SubjectId.ToGuidString());
        __builder.CloseElement();
        // These two flags are sent as fixed literal markup, so the next chunk always requests both
        // RNotes and journals.
        __builder.AddMarkupContent(20, "\r\n        <input hidden name=\"IncludeRNotes\" value=\"true\">\r\n        <input hidden name=\"IncludeJournals\" value=\"true\">\r\n        ");
        __builder.AddMarkupContent(21, "<button type=\"submit\" class=\"btn btn-sm m-1\">weitere Daten laden...</button>");
        __builder.CloseElement();
        __builder.CloseElement();
    }
        
}
