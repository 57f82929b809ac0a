/*
 * Shows the branches and groups assigned to one subject as two side-by-side columns under a
 * section header. The header offers an edit command only when the cascaded permission check allows
 * it. OnInitializedAsync passes SubjectId and Date to the injected BranchesClientScope, and
 * BuildRenderTree then lists that scope's Branches and Groups.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Adm;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Administration;

public class BranchesClientComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Unlike the grid below, the header is rendered even when the scope is null.
        __builder.OpenComponent<SectionHeader>(0);
        __builder.AddComponentParameter(1, "Model", HeaderModel());
        __builder.CloseComponent();

        if (BranchesClientScope != null)
        {
            // The two-column grid gets exactly four cells: two captions, then one div holding
            // every branch and one holding every group. The lists therefore sit side by side with
            // no row-by-row pairing of a branch with a group.
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "grid grid-cols-2 gap-0");
            __builder.AddMarkupContent(4, "<div class=\"text-sm mb-0 font-medium overflow-hidden text-ellipsis\">Bereich</div>\r\n        ");
            __builder.AddMarkupContent(5, "<div class=\"text-sm mb-0 font-medium overflow-hidden text-ellipsis\">Gruppe</div>\r\n\r\n        ");

            __builder.OpenElement(6, "div");
            foreach (var e in BranchesClientScope.Branches)
            {
                __builder.OpenElement(7, "div");
                __builder.AddContent(8, e);
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.AddMarkupContent(9, "\r\n\r\n        ");

            __builder.OpenElement(10, "div");
            foreach (var e in BranchesClientScope.Groups)
            {
                __builder.OpenElement(11, "div");
                __builder.AddContent(12, e);
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();
        }

    }


    [CascadingParameter]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;

    private SectionHeaderScope HeaderModel()
    {
        var model = new SectionHeaderScope("Bereiche", string.Empty, string.Empty);
        // The "EditBranchesClient" command, carrying the subject id, is added only when CanExecute
        // approves it for this subject; otherwise the header has no commands.
        if (CanExecute.Invoke("EditBranchesClient", new CanExecuteContainer.Subject2(SubjectId)))
        {
            model = model.AddCommand(new SectionHeaderScope.Command(
                "EditBranchesClient",
                "ändern",
                [
                    ("subjectid", $"{SubjectId}"),

                ]));
        }
        return model;
    }

    #region Required Properties

    /// <summary>
    /// Subject: Uid
    /// </summary>
    [Parameter, EditorRequired] public Guid? SubjectId { get; set; }

    #endregion
    #region Optional Properties

    [Parameter] public DateTime? Date { get;set; }

    #endregion
    #region Dependecy Injektion

    [Inject] private BranchesClientScope BranchesClientScope { get; set; } = null!;

    #endregion
    
    protected override async Task OnInitializedAsync()
    {
        // When SubjectId is missing, the scope is not asked to load anything.
        if (SubjectId.HasValue && BranchesClientScope != null)
        {
            var subjectId = SubjectId.ToUidEx();
            await BranchesClientScope.SetSubjectId(subjectId, Date.ToLocalDateEx());
        }
        await base.OnInitializedAsync();
    }
}
