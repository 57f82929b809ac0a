/*
 * Builds one flex row from the SectionHeaderScope: the title always, the second title and subject
 * only when present, then the command buttons. The buttons get no click handlers; their behaviour
 * rests only on the data attributes from GetDataAttributes2.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Scopes;

namespace Telbezo.Data.Poco.RazorComponents.Components;

/// <summary>
/// Heading of a section: title, second title and subject, then one button per command carrying the
/// command's data attributes (data-commandid, data-subjectid, ...) for the command handler around it.
/// </summary>
public class SectionHeader : ComponentBase
{
    [Parameter, EditorRequired] public SectionHeaderScope Model { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // HiddenPrint hides the whole row when printing; the command buttons are hidden in print
        // on their own either way.
        builder.AddAttribute(1, "class", "flex flex-wrap items-center gap-2" + (Model.HiddenPrint ? " print:hidden" : ""));
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "text-xl");
        builder.AddContent(4, Model.Title);
        builder.CloseElement();
        // Null or empty second titles add no span at all.
        if (!string.IsNullOrEmpty(Model.Title2))
        {
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "text-gray-600");
            builder.AddContent(7, Model.Title2);
            builder.CloseElement();
        }
        // Whether the subject shows is decided by the scope's ShowSubject, not by Subject being
        // empty.
        if (Model.ShowSubject())
        {
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "text-sm text-gray-500");
            builder.AddContent(10, Model.Subject);
            builder.CloseElement();
        }
        foreach (var command in Model.Commands)
        {
            // The same sequence numbers repeat in each pass, as usual in a loop; with no key set,
            // buttons are matched by position when the commands change.
            builder.OpenElement(11, "button");
            // type="button" keeps a click from submitting any form the heading sits in.
            builder.AddAttribute(12, "type", "button");
            builder.AddAttribute(13, "class", "btn btn-xs print:hidden");
            builder.AddMultipleAttributes(14, command.GetDataAttributes2());
            builder.AddContent(15, command.Name);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
