/*
 * Loads and shows a subject's clustered documentation packages for a date range, but only when
 * From is given. If To is missing, DateTimeHelper.DayEndDate(From) is used as the end. Pinned
 * RNote ids are fetched only when Date is unset, and the pinned list, whether filled or empty, is
 * passed on to GetPackages with Date. Nothing renders until the scope exists.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Common;
using Telbezo.Data.Scopes.Care;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SubjectDossierComponent : ComponentBase
{
    [EditorRequired]
    [Parameter]
    public Guid? SubjectId { get; set; }
    
    [Parameter]
    public DateTime? Date { get; set; }

    [Parameter]
    public DateTime? From { get; set; }

    [Parameter]
    public DateTime? To { get; set; }
    
    private DocumentationListScope? DocumentationListScope { get; set; }

    [Inject]
    private DocumentationListPackageProvider DocumentationListPackageProvider { get; set; }

    protected override async Task OnInitializedAsync()
    {
        if (From.HasValue && DocumentationListPackageProvider != null)
        {
            // Defaulting To here makes To.Value safe in the DateRange below and fills it before
            // the scope's To is set.
            if (!To.HasValue)
            {
                To = DateTimeHelper.DayEndDate(From.Value);
            }

            DateRange range = new(From.Value, To.Value);
            DocumentationListScope = new()
            {
                SubjectId = SubjectId.ToUidEx(),
                From = From.ToLocalDateEx(),
                To = To.ToLocalDateEx()
            };

            if (!Date.HasValue)
            {
                DocumentationListScope.PinnedRNotes.AddRange(await DocumentationListPackageProvider
                    .GetPinnedRNoteIds(SubjectId.ToUidEx()));
            }

            DocumentationListScope.ClusteredPackages
                .AddRange(await DocumentationListPackageProvider
                    .GetPackages(SubjectId.ToUidEx(), range, true, true,
                        DocumentationListScope.PinnedRNotes, Date.ToLocalDateEx()));
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if(DocumentationListScope != null)
        {
            __builder.OpenComponent<ClusteredPackageComponent>(0);
            __builder.AddComponentParameter(1, "Packages", DocumentationListScope.ClusteredPackages);
            __builder.CloseComponent();
        }
    }
}
