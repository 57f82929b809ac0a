/*
 * Renders a small htmx search block: a hidden medicationid field, a search input that posts to
 * medication/searchaspcode, and an empty aspcodes div that receives the response.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telbezo.Data.Poco.RazorComponents.Medi;

/// <summary>
/// The search for a new entry: typing asks medication/searchaspcode for the Asp entries whose name
/// starts with the text; the cards below offer them for medication/addaspcode.
/// </summary>
public class AddMedicationEntryComponent : ComponentBase
{
    [Parameter] public Uid? MedicationId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card card-sm bg-base-100 border border-gray-600 p-1");
        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "type", "hidden");
        builder.AddAttribute(4, "name", "medicationid");
        // The medication id is kept in the markup as the hidden field medicationid.
        builder.AddAttribute(5, "value", MedicationId.ToGuidString());
        builder.CloseElement();
        builder.OpenElement(6, "input");
        builder.AddAttribute(7, "class", "input input-sm");
        builder.AddAttribute(8, "type", "search");
        builder.AddAttribute(9, "name", "search");
        builder.AddAttribute(10, "placeholder", "Medikament suchen");
        builder.AddAttribute(11, "hx-post", "medication/searchaspcode");
        // htmx posts 300 ms after the last input, and only when the value has changed.
        builder.AddAttribute(12, "hx-trigger", "input changed delay:300ms");
        // "next .aspcodes" targets the first following element with that class, the div right
        // below, so each block's search fills its own list.
        builder.AddAttribute(13, "hx-target", "next .aspcodes");
        builder.CloseElement();
        // Empty at first render; only the search response fills it.
        builder.AddMarkupContent(14, "<div class=\"aspcodes flex flex-row flex-wrap\"></div>");
        builder.CloseElement();
    }
}
