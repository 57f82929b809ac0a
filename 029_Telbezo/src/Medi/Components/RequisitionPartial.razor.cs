using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Medi.Cqrs;

namespace Telbezo.Medi.Components;

/// <summary>
/// Order state of one medication. An Entry.Id above zero counts as ordered and shows edit fields
/// and a remove button. Zero or below, including the default new(), shows the order button.
/// </summary>
public class RequisitionPartial : ComponentBase
{
    [Parameter]
    public RequisitionEntry Entry { get; set; } = new();

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "text-xl font-semibold mb-3");
        __builder.AddContent(2, Entry.MediName);
        __builder.CloseElement();

        __builder.AddMarkupContent(3, "\r\n");

        __builder.OpenElement(4, "div");
        __builder.AddContent(5, Entry.SeniorName);
        __builder.CloseElement();

        if (Entry.Id > 0)
        {
            __builder.AddMarkupContent(6, "<div class=\"text-xl\">\r\n        Bestellt\r\n    </div>\r\n    ");

            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "text-sm text-base-content/70");

            __builder.AddMarkupContent(9, "\r\n        zuletzt geändert von ");
            __builder.AddContent(10, Entry.PflegerName);
            __builder.AddContent(11, " am ");
            __builder.AddContent(12, Entry.Date.ToDateTime().ToLocalTime().ToString("dd.MM.yyyy HH:mm"));
            __builder.CloseElement();

            __builder.AddMarkupContent(13, "<label class=\"label mt-4\" for=\"amount\">Menge</label>\r\n    ");

            // ---------------------------------------------------------
            // Menge
            // ---------------------------------------------------------
            __builder.OpenElement(14, "input");
            // The ids match the label "for" values above, so clicking a label focuses its field.
            __builder.AddAttribute(15, "id", "amount");
            __builder.AddAttribute(16, "name", "amount");
            __builder.AddAttribute(17, "value", Entry.Amount);
            __builder.AddAttribute(18, "maxlength", "50");

            __builder.AddAttribute(19, "hx-post", "SetRequisitionAmount");
            // Posts 500 ms after the last key that actually changed the value, and again on
            // change. Typing "10 Stk" in one go therefore sends a single request.
            __builder.AddAttribute(20, "hx-trigger", "keyup changed delay:500ms, change");
            __builder.AddAttribute(21, "hx-vals", "{\"seniorMedikamentId\":\"" + Entry.SeniorMedikamentId + "\"}");
            __builder.AddAttribute(22, "hx-include", "previous [name='__RequestVerificationToken']");
            __builder.AddAttribute(23, "hx-swap", "none");

            __builder.AddAttribute(24, "class", "input input-bordered w-full");
            __builder.CloseElement(); // input

            __builder.AddMarkupContent(25, "<label class=\"label mt-4\" for=\"bemerkung\">Bemerkung</label>\r\n    ");

            // ---------------------------------------------------------
            // Bemerkung
            // ---------------------------------------------------------
            __builder.OpenElement(26, "textarea");
            __builder.AddAttribute(27, "id", "bemerkung");
            __builder.AddAttribute(28, "name", "bemerkung");
            __builder.AddAttribute(29, "rows", "2");

            // HTMX Attribute
            __builder.AddAttribute(30, "hx-post", "SetRequisitionNote");
            __builder.AddAttribute(31, "hx-trigger", "keyup changed delay:500ms, change");
            __builder.AddAttribute(32, "hx-vals", "{\"seniorMedikamentId\":\"" + Entry.SeniorMedikamentId + "\"}");
            __builder.AddAttribute(33, "hx-include", "previous [name='__RequestVerificationToken']");
            __builder.AddAttribute(34, "hx-swap", "none");

            __builder.AddAttribute(35, "class", "textarea textarea-bordered w-full resize-none overflow-hidden min-h-12! [field-sizing:content]");

            // A textarea's value is its content, so the note goes here rather than into a value
            // attribute.
            __builder.AddContent(36, Entry.Note);

            __builder.CloseElement(); // textarea

            // ---------------------------------------------------------
            // Delete Button
            // ---------------------------------------------------------
            __builder.OpenElement(37, "div");
            __builder.AddAttribute(38, "class", "flex flex-row gap-2 mt-4");

            __builder.OpenElement(39, "button");
            __builder.AddAttribute(40, "class", "btn btn-error");
            // Both RemoveRequisition and AddRequisition replace the inner HTML of #requisition.
            // Their responses must re-render this partial so the page shows the other state.
            __builder.AddAttribute(41, "hx-post", "RemoveRequisition");
            __builder.AddAttribute(42, "hx-vals", "{\"seniorMedikamentId\":\"" + Entry.SeniorMedikamentId + "\"}");
            __builder.AddAttribute(43, "hx-include", "previous [name='__RequestVerificationToken']");
            __builder.AddAttribute(44, "hx-confirm", $"Bestellung von {Entry.MediName} für {Entry.SeniorName} wirklich entfernen?");

            __builder.AddAttribute(45, "hx-target", "#requisition");
            __builder.AddAttribute(46, "hx-swap", "innerHTML");
            __builder.AddAttribute(47, "hx-disable", "this");

            __builder.AddMarkupContent(48, "\r\n            Bestellung entfernen\r\n        ");
            __builder.CloseElement(); // button
            __builder.CloseElement(); // div
        }
        else
        {
            __builder.AddMarkupContent(49, "<div class=\"text-xl\">Nicht bestellt</div>");

            __builder.OpenElement(50, "div");
            __builder.AddAttribute(51, "class", "flex flex-row gap-2 mt-4");

            __builder.OpenElement(52, "button");
            __builder.AddAttribute(53, "class", "btn btn-primary");
            __builder.AddAttribute(54, "hx-post", "AddRequisition");
            __builder.AddAttribute(55, "hx-vals", "{\"seniorMedikamentId\":\"" + Entry.SeniorMedikamentId + "\"}");
            __builder.AddAttribute(56, "hx-include", "previous [name='__RequestVerificationToken']");
            __builder.AddAttribute(57, "hx-target", "#requisition");
            __builder.AddAttribute(58, "hx-swap", "innerHTML");
            __builder.AddAttribute(59, "hx-disable", "this");

            __builder.AddMarkupContent(60, "\r\n            Bestellen\r\n        ");
            __builder.CloseElement(); // button

            __builder.AddMarkupContent(61, "\r\n        ");
            __builder.AddMarkupContent(62, "<a class=\"btn\" href=\"./requisitions\">Zur Bestellliste</a>");
            __builder.CloseElement(); // div
        }
    }
}
