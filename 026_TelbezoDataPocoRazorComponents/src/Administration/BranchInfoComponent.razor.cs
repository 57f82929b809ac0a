/*
 * Renders the branch details panel: a section header whose edit commands depend on the cascaded
 * permission check, then the tenant name, the address and a two-column grid of the branch's
 * children and groups. All shown data comes from the injected BranchInfoScope. OnInitializedAsync
 * loads it through SetBranch, and its values appear once that await finishes and the component
 * renders again. The header model is rebuilt on every render, so the permission checks run again
 * each time.
 */
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Administration;

public class BranchInfoComponent : ComponentBase
{
    [Inject]
    private BranchInfoScope BranchInfoScope { get; set; } = null!;

    /// <summary>
    /// Used when no ancestor cascades a value; every header command below is gated by what this
    /// returns.
    /// </summary>
    [CascadingParameter]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
    /// <summary>
    /// Starts from a header with only a title, then appends one command per permitted action in a
    /// fixed order. AddCommand's result is reassigned because the header value is replaced, not
    /// changed in place.
    /// </summary>
    private SectionHeaderScope HeaderModel()
    {
        var result = new SectionHeaderScope(
            "Bereiche",
            string.Empty,
            string.Empty,
            false);

        // With a null scope the subject id is null and the "subjectid" value interpolates to an
        // empty string.
        if (CanExecute.Invoke("EditBranchName", new CanExecuteContainer.Subject(BranchInfoScope?.BranchId)))
        {
            result = result.AddCommand(new SectionHeaderScope.Command(
                "EditBranchName",
                "Adresse ändern",
                ("subjectid", $"{BranchInfoScope?.BranchId}")));
        }

        if (CanExecute.Invoke("EditBranch", new CanExecuteContainer.Subject(BranchInfoScope?.BranchId)))
        {
            result = result.AddCommand(new SectionHeaderScope.Command(
                "EditBranch",
                "Bereiche ändern",
                ("subjectid", $"{BranchInfoScope?.BranchId}")));
        }

        if (CanExecute.Invoke("EditGroups", new CanExecuteContainer.Subject(BranchInfoScope?.BranchId)))
        {
            result = result.AddCommand(new SectionHeaderScope.Command(
                "EditGroups",
                "Gruppen ändern",
                ("subjectid", $"{BranchInfoScope?.BranchId}")));
        }

        return result;
    }

    protected override async Task OnInitializedAsync()
    {
        // Awaited before the base call, so the scope is loaded by the time initialization
        // completes.
        if (BranchInfoScope is not null) await BranchInfoScope.SetBranch();

        await base.OnInitializedAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SectionHeader>(0);
        builder.AddComponentParameter(1, "Model", HeaderModel());
        builder.CloseComponent();

        // Without a scope only the header is rendered.
        if (BranchInfoScope is not null)
        {
            builder.OpenElement(2, "p");
            builder.AddContent(3, BranchInfoScope.TenantName);
            builder.CloseElement();

            if (!string.IsNullOrEmpty(BranchInfoScope.AddressText))
            {
                // Encoding first and then turning newlines into <br /> keeps line breaks without
                // letting the text add markup: "A & B\nC" becomes "A &amp; B<br />C".
                builder.AddContent(4, (MarkupString)WebUtility.HtmlEncode(BranchInfoScope.AddressText).Replace("\n", "<br />"));
            }

            builder.AddMarkupContent(5, "<hr>");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "grid grid-cols-2 gap-0");
            builder.AddMarkupContent(8, "<div class=\"text-sm mb-0 font-medium overflow-hidden text-ellipsis\">Bereich</div>\r\n        ");
            builder.AddMarkupContent(9, "<div class=\"text-sm mb-0 font-medium overflow-hidden text-ellipsis\">Gruppe</div>\r\n\r\n\r\n        ");

            // The two headings fill the first grid row, so this div and the groups div form the
            // second row as left and right columns.
            builder.OpenElement(10, "div");
            // Each child is shown qualified by the branch name, for example branch "Nord" and
            // child "Lager" give "Nord.Lager".
            foreach (string child in BranchInfoScope.Children)
            {
                builder.OpenElement(11, "div");
                builder.AddContent(12, BranchInfoScope.BranchName);
                builder.AddContent(13, ".");
                builder.AddContent(14, child);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.AddMarkupContent(15, "\r\n\r\n        ");

            builder.OpenElement(16, "div");
            foreach (string group in BranchInfoScope.Groups)
            {
                builder.OpenElement(17, "div");
                builder.AddContent(18, group);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
