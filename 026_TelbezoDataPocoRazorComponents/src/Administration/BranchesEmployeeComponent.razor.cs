/*
 * Renders a subject's branch memberships: a header with an optional edit command, then a grid
 * pairing each branch with a permission. When a SubjectId is given, OnInitializedAsync converts it
 * and loads the injected scope, and the grid lists the scope's Branches.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Common;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Administration;

public class BranchesEmployeeComponent : ComponentBase
{
    [Inject]
    private BranchesEmployeeScope BranchesEmployeeScope { get; set; } = null!;

    /// <summary>
    /// EditorRequired only produces a design-time warning, so the value can still be null; then the
    /// scope is never loaded.
    /// </summary>
    [Parameter, EditorRequired]
    public Guid? SubjectId { get; set; }

    [CascadingParameter]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
    private SectionHeaderScope HeaderModel()
    {
        var result = new SectionHeaderScope(
            "Bereiche",
            string.Empty,
            string.Empty,
            false);

        // SubjectId is passed as it is, including null, and a null id interpolates to an empty
        // "subjectid" value.
        if (CanExecute.Invoke("EditBranchesEmployee", new CanExecuteContainer.Subject2(SubjectId)))
        {
            result = result.AddCommand(new SectionHeaderScope.Command(
                "EditBranchesEmployee",
                "ändern",
                ("subjectid", $"{SubjectId}")));
        }

        return result;
    }

    protected override async Task OnInitializedAsync()
    {
        // The conversion below is reached only with a value, so ToUidEx never sees a null here.
        if (SubjectId.HasValue && BranchesEmployeeScope is not null)
        {
            Uid subject = SubjectId.ToUidEx();
            await BranchesEmployeeScope.SetSubjectId(subject);
        }

        await base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SectionHeader>(0);
        builder.AddComponentParameter(1, "Model", HeaderModel());
        builder.CloseComponent();

        if (BranchesEmployeeScope is not null)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "grid grid-cols-2 gap-0");
            builder.AddMarkupContent(4, "<div class=\"text-sm mb-0 font-medium overflow-hidden text-ellipsis\">Bereich</div>\r\n        ");
            builder.AddMarkupContent(5, "<div class=\"text-sm mb-0 font-medium overflow-hidden text-ellipsis\">Berechtigung</div>");

            // Each entry adds two cells, the key on the left and the value on the right, so one
            // pair fills one grid row under the two headings. An empty collection leaves only the
            // headings.
            foreach (var branch in BranchesEmployeeScope.Branches)
            {
                builder.OpenElement(6, "div");
                builder.AddContent(7, branch.Key);
                builder.CloseElement();
                builder.AddMarkupContent(8, "\r\n            ");
                builder.OpenElement(9, "div");
                builder.AddContent(10, branch.Value);
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}
