/*
 * Renders one collapsible section for a group of requisition entries. The title is Title or, when
 * that is empty, the group key's Name. The group's entries go to RequisitionEntriesComponent with
 * the delete button hidden and selection checkboxes shown.
 */
using Microsoft.AspNetCore.Components;
using System.Linq;
using Telbezo.Data.Medi.Cqrs;

namespace Telbezo.Medi.Components
{
    public class DocRequisitionSection : ComponentBase
    {
        [Parameter]
        public required IGrouping<Realm, RequisitionEntry> Group { get; set; }

        [Parameter]
        public bool Open { get; set; }

        [Parameter]
        public bool IsChecked { get; set; }

        [Parameter]
        public string Title { get; set; } = string.Empty;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "collapse collapse-arrow border-base-300 bg-base-100 border");
            __builder.OpenElement(2, "input");
            __builder.AddAttribute(3, "type", "checkbox");
            // The checkbox drives the collapse; Open only sets whether the section starts
            // expanded.
            __builder.AddAttribute(4, "checked", Open);
            __builder.CloseElement();
            __builder.AddMarkupContent(5, "\r\n    ");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "collapse-title font-semibold");
            __builder.AddContent(8, string.IsNullOrEmpty(Title) ? Group.Key.Name : Title);
            __builder.CloseElement();
            __builder.AddMarkupContent(9, "\r\n    ");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "collapse-content");
            __builder.OpenComponent<RequisitionEntriesComponent>(12);
            // ToArray copies the grouping's entries into an array for the child's Entries
            // parameter.
            __builder.AddComponentParameter(13, "Entries", Group.ToArray());
            __builder.AddComponentParameter(14, "ShowDeleteButton", false);
            __builder.AddComponentParameter(15, "ShowCheckbox", true);
            // IsChecked is handed to the child unchanged.
            __builder.AddComponentParameter(16, "IsChecked", IsChecked);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
